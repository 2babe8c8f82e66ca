/*
 * Each LateUpdate eases the camera toward a point 5 units up and 2.5 behind the dog set by
 * AssignPlayerDog.
 */
using UnityEngine;

public class Minigame_2_CameraManager : MonoBehaviour {
	public GameObject playerDog;

	void LateUpdate() {
		if(playerDog != null) {
			transform.position = Vector3.Lerp(transform.position, new Vector3(playerDog.transform.position.x, 5f, playerDog.transform.position.z-2.5f), Time.deltaTime*6f);
		}
	}

	private void AssignPlayerDog(GameObject pDog) {
		playerDog = pDog;
	}
}
