/*
 * On joining a room, spawns the local dog by its saved breed and wires it to the controller, the
 * camera and the town UI. It then refreshes the player-count label every 5 s.
 */
using UnityEngine;

public class OnLine_Town_Spawner : MonoBehaviour {
	public OnLine_Town_UI tGUI;
	private Vector3 position;
	
	void OnJoinedRoom() {
		CreatePlayerObject();
		// The first count update comes after 0.2 s, then one every 5 s.
		InvokeRepeating("UpdatePlayersAmount",0.2f,5f);
	} // OnJoinedRoom()...
	
	private void CreatePlayerObject() {
		position = new Vector3(0,3,0);
		GameObject onLineDog = PhotonNetwork.Instantiate("Prefabs/OnLine/Dogs/OnLine_Dog_"+CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogBreed"),position,Quaternion.identity,0);
		onLineDog.AddComponent<OnLine_Dog_Controller_Town>();
		onLineDog.SendMessage("SetupCharacter");
		// SendMessage lets whichever component on the main camera has AssignPlayerDog take this
		// dog as its follow target.
		Camera.main.SendMessage("AssignPlayerDog",onLineDog);
		tGUI.onlineDog = onLineDog;
	} // CreatePlayerObject()...
	
	void UpdatePlayersAmount() {
		tGUI.label[14].text = LanguageManager.onlineText[28]+PhotonNetwork.playerList.Length;
	} // UpdatePlayersAmount()...
} // class...
