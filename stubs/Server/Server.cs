// Stand-in for the game server: a relay on 127.0.0.1 speaking JSON lines over TCP, with rooms, actors and buffered events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

static class Server {
	class Client {
		public StreamWriter Out;
		public Room Room;
		public int Actor;
	}

	class Room {
		public int Id;
		public int Max;
		public int NextActor = 1;
		public readonly List<Client> Members = new List<Client>();
		public readonly List<(int actor, string line)> Buffer = new List<(int, string)>();
	}

	static readonly object gate = new object();
	static readonly List<Room> rooms = new List<Room>();
	static int live, lastRoomId;

	static void Main(string[] args) {
		int port = 5055, maxCcu = int.MaxValue;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--max-ccu") maxCcu = int.Parse(args[i + 1]);
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("listening on 127.0.0.1:" + port);
		while (true) {
			TcpClient tcp = listener.AcceptTcpClient();
			new Thread(() => Serve(tcp, maxCcu)) { IsBackground = true }.Start();
		}
	}

	static void Serve(TcpClient tcp, int maxCcu) {
		Client c = new Client { Out = new StreamWriter(tcp.GetStream()) { AutoFlush = true } };
		lock (gate) {
			if (live >= maxCcu) {
				Console.WriteLine("full: connection refused");
				Send(c, new JsonObject { ["op"] = "full" });
				tcp.Close();
				return;
			}
			live++;
			Send(c, new JsonObject { ["op"] = "welcome" });
		}
		try {
			StreamReader reader = new StreamReader(tcp.GetStream());
			string line;
			while ((line = reader.ReadLine()) != null) {
				JsonObject msg = JsonNode.Parse(line).AsObject();
				lock (gate) Handle(c, msg);
			}
		}
		catch (IOException) {
		}
		lock (gate) {
			live--;
			Leave(c);
		}
		tcp.Close();
	}

	static void Handle(Client c, JsonObject msg) {
		string op = (string)msg["op"];
		if (op == "join" || op == "create") {
			int max = (int)msg["max"];
			string name = (string)msg["name"] ?? "";
			// Rooms match only on free space and equal maximum, where a maximum of 0 matches any
			// size. Photon's matchmaking also skips closed or hidden rooms and filters by
			// properties.
			Room r = op == "create" ? null : rooms.FirstOrDefault(x => (max == 0 || x.Max == max) && (x.Max == 0 || x.Members.Count < x.Max));
			if (r == null && op == "join") {
				Send(c, new JsonObject { ["op"] = "joinFailed" });
				return;
			}
			if (r == null) {
				r = new Room { Id = ++lastRoomId, Max = max };
				rooms.Add(r);
			}
			c.Room = r;
			c.Actor = r.NextActor++;
			r.Members.Add(c);
			JsonArray players = new JsonArray();
			foreach (Client m in r.Members) players.Add(new JsonObject { ["id"] = m.Actor });
			Console.WriteLine("actor " + c.Actor + " '" + name + "' joined room " + r.Id + " (" + r.Members.Count + "/" + r.Max + ")");
			// The joiner's name is only logged and is never sent to the room, while Photon passes
			// each actor's name to the others.
			Send(c, new JsonObject { ["op"] = "joined", ["actor"] = c.Actor, ["players"] = players });
			foreach (var e in r.Buffer) SendLine(c, e.line);
			foreach (Client m in r.Members) if (m != c) Send(m, new JsonObject { ["op"] = "enter", ["id"] = c.Actor });
		}
		else if (op == "ev" && c.Room != null) {
			JsonNode data = msg["data"];
			msg.Remove("data");
			string line = new JsonObject { ["op"] = "ev", ["from"] = c.Actor, ["data"] = data }.ToJsonString();
			string to = (string)msg["to"];
			foreach (Client m in c.Room.Members.ToList()) {
				if (to == "all" || m != c) SendLine(m, line);
			}
			if ((bool)msg["buf"]) c.Room.Buffer.Add((c.Actor, line));
		}
	}

	static void Leave(Client c) {
		Room r = c.Room;
		if (r == null) return;
		r.Members.Remove(c);
		r.Buffer.RemoveAll(e => e.actor == c.Actor);
		Console.WriteLine("actor " + c.Actor + " left room " + r.Id + " (" + r.Members.Count + "/" + r.Max + ")");
		foreach (Client m in r.Members) Send(m, new JsonObject { ["op"] = "left", ["id"] = c.Actor });
		if (r.Members.Count == 0) rooms.Remove(r);
	}

	static void Send(Client c, JsonObject msg) {
		SendLine(c, msg.ToJsonString());
	}

	static void SendLine(Client c, string line) {
		try {
			c.Out.WriteLine(line);
		}
		catch (Exception e) when (e is IOException || e is ObjectDisposedException) {
		}
	}
}
