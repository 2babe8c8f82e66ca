// Stand-in for the networking client's PhotonNetwork (PUN classic): a TCP client of the stand-in game server (stubs/Server).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork {
	static Connection conn;
	static ClientState state = ClientState.Disconnected;
	static readonly SortedDictionary<int, PhotonPlayer> room = new SortedDictionary<int, PhotonPlayer>();
	static int localActor = -1;
	static int lastViewNumber;
	static int frame;
	static string localName = "";
	static readonly Dictionary<int, string> lastSync = new Dictionary<int, string>();

	public static string playerName {
		get { return localName; }
		set { localName = value ?? ""; }
	}

	public static ClientState connectionStateDetailed {
		get { return state; }
	}

	public static ConnectionState connectionState {
		get {
			if (state == ClientState.Disconnected) return ConnectionState.Disconnected;
			return state == ClientState.ConnectingToMasterserver ? ConnectionState.Connecting : ConnectionState.Connected;
		}
	}

	public static PhotonPlayer[] playerList {
		get { return room.Values.ToArray(); }
	}

	public static bool isMasterClient {
		get { return state == ClientState.Joined && room.Keys.First() == localActor; }
	}

	internal static int LocalActor {
		get { return localActor; }
	}

	/// <summary>
	/// The gameVersion argument is ignored, and the address comes from PHOTON_SERVER or
	/// localhost:5055. In PUN, the settings asset picks the server and the version separates
	/// players.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion) {
		if (conn != null) {
			Debug.LogWarning("ConnectUsingSettings: already connected");
			return false;
		}
		World.FrameStarted -= Pump;
		World.FrameStarted += Pump;
		string address = Environment.GetEnvironmentVariable("PHOTON_SERVER");
		if (string.IsNullOrEmpty(address)) address = "localhost:5055";
		int colon = address.LastIndexOf(':');
		conn = new Connection(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
		state = ClientState.ConnectingToMasterserver;
		return true;
	}

	/// <summary>
	/// No callback is raised here, while PUN reports OnDisconnectedFromPhoton after a disconnect.
	/// </summary>
	public static void Disconnect() {
		if (conn == null) return;
		Drop();
	}

	/// <summary>
	/// The property filter is ignored, so rooms match only on max players, unlike PUN.
	/// </summary>
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers) {
		return Join("join", expectedMaxPlayers);
	}

	/// <summary>
	/// The room name and lobby are ignored, so every room is unnamed, unlike PUN.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		return Join("create", roomOptions == null ? 0 : roomOptions.MaxPlayers);
	}

	static bool Join(string op, int maxPlayers) {
		if (state != ClientState.ConnectedToMaster) {
			Debug.LogError(op + " room: not connected to the master server (" + state + ")");
			return false;
		}
		state = ClientState.Joining;
		conn.Send(new JsonObject { ["op"] = op, ["max"] = maxPlayers, ["name"] = localName });
		return true;
	}

	public static void LoadLevel(string levelName) {
		SceneManager.LoadScene(levelName);
	}

	/// <summary>
	/// The group argument is ignored here, while PUN uses it as an interest group.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) {
		if (state != ClientState.Joined) {
			Debug.LogError("PhotonNetwork.Instantiate " + prefabName + ": not in a room");
			return null;
		}
		int viewID = localActor * 1000 + ++lastViewNumber;
		GameObject go = Build(prefabName, position, rotation, viewID, localActor);
		if (go != null) {
			Raise("others", true, new JsonObject { ["k"] = "inst", ["path"] = prefabName, ["view"] = viewID, ["pos"] = Wire.Vec(position), ["rot"] = Wire.Rot(rotation) });
		}
		return go;
	}

	static GameObject Build(string prefabName, Vector3 position, Quaternion rotation, int viewID, int owner) {
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null) {
			Debug.LogError("PhotonNetwork.Instantiate: no prefab at Resources/" + prefabName);
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
		PhotonView view = go.GetComponent<PhotonView>();
		if (view == null) {
			Debug.LogError("PhotonNetwork.Instantiate: " + prefabName + " has no PhotonView");
			return go;
		}
		view.viewID = viewID;
		view.ownerId = owner;
		return go;
	}

	internal static void RPC(PhotonView view, string method, PhotonTargets target, object[] args) {
		if (state != ClientState.Joined) {
			Debug.LogWarning("RPC " + method + ": not in a room, not sent");
			return;
		}
		JsonObject data = new JsonObject { ["k"] = "rpc", ["view"] = view.viewID, ["m"] = method, ["args"] = Wire.Args(args) };
		if (target == PhotonTargets.AllViaServer) {
			Raise("all", false, data);
			return;
		}
		view.Execute(method, args);
		Raise("others", target == PhotonTargets.AllBuffered, data);
	}

	static void Raise(string to, bool buffered, JsonObject data) {
		conn.Send(new JsonObject { ["op"] = "ev", ["to"] = to, ["buf"] = buffered, ["data"] = data });
	}

	static void Drop() {
		conn.Close();
		conn = null;
		state = ClientState.Disconnected;
		room.Clear();
	}

	// Runs on the main thread at the start of every frame.
	static void Pump() {
		Connection c = conn;
		while (c != null && c == conn && c.Inbox.TryDequeue(out JsonObject msg)) Handle(msg);
		// Observed state goes out every third frame and only when it has changed, not at PUN's
		// serialize send rate.
		if (c != null && c == conn && state == ClientState.Joined && ++frame % 3 == 0) SendSync();
	}

	static void Handle(JsonObject msg) {
		switch ((string)msg["op"]) {
			case "welcome":
				state = ClientState.ConnectedToMaster;
				Callback("OnConnectedToMaster");
				break;
			case "full":
				Drop();
				Callback("OnPhotonMaxCccuReached");
				break;
			case "connectFailed":
				Drop();
				Callback("OnFailedToConnectToPhoton");
				break;
			// Losing the connection raises no callback here, unlike PUN's OnConnectionFail or
			// OnDisconnectedFromPhoton.
			case "closed":
				Drop();
				break;
			case "joinFailed":
				state = ClientState.ConnectedToMaster;
				Callback("OnPhotonRandomJoinFailed");
				break;
			case "joined":
				localActor = (int)msg["actor"];
				lastViewNumber = 0;
				lastSync.Clear();
				room.Clear();
				foreach (JsonNode p in msg["players"].AsArray()) room[(int)p["id"]] = new PhotonPlayer((int)p["id"]);
				state = ClientState.Joined;
				Callback("OnJoinedRoom");
				break;
			// No OnPhotonPlayerConnected is raised here, unlike PUN.
			case "enter": {
				PhotonPlayer p = new PhotonPlayer((int)msg["id"]);
				room[p.ID] = p;
				lastSync.Clear();
				break;
			}
			// No OnPhotonPlayerDisconnected is raised here, unlike PUN.
			case "left": {
				int id = (int)msg["id"];
				if (!room.Remove(id)) break;
				foreach (PhotonView v in PhotonView.Live()) {
					if (v.ownerId == id) UnityEngine.Object.Destroy(v.gameObject);
				}
				break;
			}
			case "ev":
				HandleEvent((int)msg["from"], msg["data"].AsObject());
				break;
		}
	}

	static void HandleEvent(int from, JsonObject data) {
		string kind = (string)data["k"];
		int viewID = (int)data["view"];
		if (kind == "inst") {
			Build((string)data["path"], Wire.ToVec(data["pos"]), Wire.ToRot(data["rot"]), viewID, from);
			return;
		}
		PhotonView view = PhotonView.Find(viewID);
		if (kind == "rpc") {
			if (view == null) Debug.LogWarning("RPC " + (string)data["m"] + " for unknown view " + viewID + " dropped");
			else view.Execute((string)data["m"], Wire.FromArgs(data["args"].AsArray()));
		}
		else if (kind == "sync" && view != null && !view.isMine) {
			view.ApplyState(data["state"].AsObject());
		}
	}

	static void SendSync() {
		if (room.Count < 2) return;
		foreach (PhotonView v in PhotonView.Live()) {
			if (!v.isMine || v.ObservedComponents == null || v.ObservedComponents.Count == 0) continue;
			JsonObject s = v.State();
			string text = s.ToJsonString();
			if (lastSync.TryGetValue(v.viewID, out string last) && last == text) continue;
			lastSync[v.viewID] = text;
			Raise("others", false, new JsonObject { ["k"] = "sync", ["view"] = v.viewID, ["state"] = s });
		}
	}

	// Calls the method by name on every active behaviour.
	static void Callback(string name) {
		foreach (UnityEngine.MonoBehaviour b in World.ActiveBehaviours().ToList()) {
			if (b != null) Messages.Invoke(b, name, new object[0]);
		}
	}

	class Connection {
		public readonly ConcurrentQueue<JsonObject> Inbox = new ConcurrentQueue<JsonObject>();
		readonly TcpClient tcp = new TcpClient();
		StreamWriter writer;

		public Connection(string host, int port) {
			new Thread(() => Run(host, port)) { IsBackground = true }.Start();
		}

		void Run(string host, int port) {
			try {
				tcp.Connect(host, port);
				writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException) {
				Inbox.Enqueue(new JsonObject { ["op"] = "connectFailed" });
				return;
			}
			try {
				StreamReader reader = new StreamReader(tcp.GetStream());
				string line;
				while ((line = reader.ReadLine()) != null) Inbox.Enqueue(JsonNode.Parse(line).AsObject());
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
			}
			Inbox.Enqueue(new JsonObject { ["op"] = "closed" });
		}

		public void Send(JsonObject msg) {
			if (writer == null) return;
			try {
				writer.WriteLine(msg.ToJsonString());
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
			}
		}

		public void Close() {
			tcp.Close();
		}
	}
}
