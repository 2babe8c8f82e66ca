// Stand-in for the networking client's (PUN classic) small types: players, targets, states, room options.

public class PhotonPlayer {
	public readonly int ID;

	public PhotonPlayer(int id) {
		ID = id;
	}
}

/// <summary>
/// This stub has only three targets, while PUN also has Others, MasterClient and buffered variants.
/// </summary>
public enum PhotonTargets { All, AllBuffered, AllViaServer }

public enum ClientState { ConnectingToMasterserver, ConnectedToMaster, Joining, Joined, Disconnected }

public enum ConnectionState { Disconnected, Connecting, Connected }

public class RoomOptions {
	public byte MaxPlayers;
}

public class TypedLobby {
}

public class PhotonStream {
}

public class PhotonMessageInfo {
}

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute {
}

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView {
			get { return GetComponent<PhotonView>(); }
		}
	}
}
