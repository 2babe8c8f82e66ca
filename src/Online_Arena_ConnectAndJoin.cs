using UnityEngine;

/// <summary>
/// Connects to the game server and joins a random two-player arena room, or creates one when none is
/// free; reports no server and a full server to the connection status.
/// </summary>
public class Online_Arena_ConnectAndJoin : MonoBehaviour {
	public Online_Arena_PlayerInit opi;
	public Online_Arena_ShowConnectionStatus status;

	void Start(){
		PhotonNetwork.ConnectUsingSettings("1.0");
	}

	void OnConnectedToMaster(){
		PhotonNetwork.JoinRandomRoom(null, 2);
	}

	void OnPhotonRandomJoinFailed(){
		PhotonNetwork.CreateRoom(null, new RoomOptions() { MaxPlayers = 2 }, null);
	}

	void OnFailedToConnectToPhoton(){
		status.noInternet = true;
	}

	void OnPhotonMaxCccuReached(){
		status.ccuMax = true;
	}
}
