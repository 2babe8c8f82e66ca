/*
 * Spins the object about its own Y axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class Headgear_Rotator : MonoBehaviour
{
	public float rotationSpeed;
	
	void LateUpdate()
	{
		transform.Rotate(0.0f, rotationSpeed * Time.deltaTime, 0.0f, Space.Self);
	}
}
