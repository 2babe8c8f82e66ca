/*
 * Makes the camera trail the dog once AssignPlayerDog supplies it.
 */
using UnityEngine;

public class SP_CameraManager : MonoBehaviour
{
    public GameObject playerDog;

    void LateUpdate()
    {
        if (playerDog != null)
        {
            // Eases toward 8 units above the dog and 4.5 lower on z; at 60 fps t is about 0.067
            // per frame.
            transform.position = Vector3.Lerp(transform.position, new Vector3(playerDog.transform.position.x, playerDog.transform.position.y + 8f, playerDog.transform.position.z - 4.5f), Time.deltaTime * 4f);
        }
    }

    void AssignPlayerDog(GameObject pDog)
    {
        playerDog = pDog;
    }
}
