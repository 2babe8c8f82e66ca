using UnityEngine;

public class OnLine_Camera_Manager_Town : MonoBehaviour {
	public GameObject playerDog;

    // LateUpdate is called once per frame
    void LateUpdate () {
		if(playerDog!=null) {
        // Eases toward a point 8 above and 4.5 behind the dog; at 60 fps it closes about 0.067 of
        // the gap per frame.
        transform.position = Vector3.Lerp(transform.position,
            new Vector3(playerDog.transform.position.x, playerDog.transform.position.y + 8.0f, playerDog.transform.position.z - 4.5f), Time.deltaTime * 4.0f);
		} // if player dog != null...
    } // LateUpdate()...
	
	/// <summary>
	/// Reached by name through SendMessage from the spawner.
	/// </summary>
	private void AssignPlayerDog(GameObject pDog) {
		playerDog = pDog;
	} // AssignPlayerDog()...
} // class...
