/*
 * Spawns the local player's arena dog on joining a room and picks its side by role: the master
 * client becomes player one and any other client player two. Each dog loses its name label, gets a
 * controller, and is linked to the game manager and the connect-and-join component. SetupCharacter
 * then sends its look to every client.
 */
using UnityEngine;

public class Online_Arena_Spawn_Player : MonoBehaviour {
	public Online_Arena_ConnectAndJoin o_caj_00;
	public Online_Arena_GameManager o_Arena_gm;
	private Online_Arena_PlayerInit oPI;
	private Vector3 position;
	
	private void OnJoinedRoom() {
		CreatePlayerObject();
	} // OnJoinedRoom()...
	
	private void CreatePlayerObject() {
		if(PhotonNetwork.isMasterClient) {
			// The master starts at x = -1 turned 90°, the other player at x = 1 turned 270°, so
			// the two dogs face each other across x = 0.
			position = new Vector3(-1f,0f,-0.5f);
			GameObject thePlayerDog = PhotonNetwork.Instantiate("Prefabs/OnLine/Arena/OnLine_Dog_"+CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogBreed"),position,Quaternion.Euler(0,90,0),0);
			Destroy(thePlayerDog.GetComponentInChildren<TextMesh>());
			thePlayerDog.AddComponent<Online_Arena_PlayerController>();
			oPI = thePlayerDog.GetComponent<Online_Arena_PlayerInit>();
			oPI.oGM = o_Arena_gm;
			o_Arena_gm.onlinePlayerOne = thePlayerDog;
			thePlayerDog.SendMessage("SetupCharacter");
			o_caj_00.opi = oPI;
		}
		else {
			position = new Vector3(1f,0f,-0.5f);
			GameObject theOtherPlayerDog = PhotonNetwork.Instantiate("Prefabs/OnLine/Arena/OnLine_Dog_"+CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogBreed"),position,Quaternion.Euler(0,270,0),0);
			Destroy(theOtherPlayerDog.GetComponentInChildren<TextMesh>());
			theOtherPlayerDog.AddComponent<Online_Arena_PlayerController>();
			oPI = theOtherPlayerDog.GetComponent<Online_Arena_PlayerInit>();
			oPI.oGM = o_Arena_gm;
			o_Arena_gm.onlinePlayerTwo = theOtherPlayerDog;
			theOtherPlayerDog.SendMessage("SetupCharacter");
			o_caj_00.opi = oPI;
		} // else...
	} // CreatePlayerObject()...	
} // class...
