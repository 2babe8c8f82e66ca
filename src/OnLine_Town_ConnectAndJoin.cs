using UnityEngine;

/// <summary>
/// Connects to the game server and joins a random town room of up to 20 players, or creates one when
/// none is free; reports no server and a full server to the town UI.
/// </summary>
public class OnLine_Town_ConnectAndJoin : MonoBehaviour {
	public OnLine_Town_UI tGUI;

	void Start(){
		PhotonNetwork.ConnectUsingSettings("1.0");
	}

	void OnConnectedToMaster(){
		PhotonNetwork.JoinRandomRoom(null, 20);
	}

	void OnPhotonRandomJoinFailed(){
		PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = 20 }, null);
	}

	void OnFailedToConnectToPhoton(){
		tGUI.noInternet = true;
	}

	void OnPhotonMaxCccuReached(){
		tGUI.ccuMax = true;
	}
}
