// Stand-in for the networking client's (PUN classic) small types: players, targets, states, room options.

public class PhotonPlayer {
	public readonly int ID;
	public string name;

	public PhotonPlayer(int id, string name) {
		ID = id;
		this.name = name;
	}

	public override string ToString() {
		return "#" + ID + " '" + name + "'";
	}
}

public enum PhotonTargets { All, AllBuffered, AllViaServer }

public enum ClientState { ConnectingToMasterserver, ConnectedToMaster, Joining, Joined, Disconnected }

public enum ConnectionState { Disconnected, Connecting, Connected }

public enum DisconnectCause { ExceptionOnConnect }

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
