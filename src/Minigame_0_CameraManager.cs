/*
 * Eases the camera toward a point 8 units above and 4.5 units behind the dog given through
 * AssignPlayerDog, closing a deltaTime-scaled share of the gap each frame.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_0_CameraManager : MonoBehaviour
{
	public GameObject playerDog;

	void LateUpdate()
	{
		if(playerDog != null)
		{
			transform.position = Vector3.Lerp(transform.position, new Vector3(playerDog.transform.position.x, playerDog.transform.position.y + 8.0f, playerDog.transform.position.z - 4.5f), Time.deltaTime * 4.0f);
		}
	}
	
	void AssignPlayerDog(GameObject pDog)
	{
		playerDog = pDog;
	}
}
