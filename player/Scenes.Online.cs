// The online scenes (03_OnLine_1 arena, 03_OnLine_2 town) as the editor would have saved them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>
	/// Builds the arena. The game manager and the GUI manager hold each other, and the network
	/// object's three components are wired in a chain to the status, the connector and the manager.
	/// </summary>
	static void Arena() {
		Make.MainCamera(new Vector3(0f, 1.5f, -5f));
		GameObject canvas = Make.Canvas();

		GameObject gmObj = Make.Obj("ArenaGameManager");
		// The arena manager uses view ID 1 and the town manager uses 2, so the two never share an
		// ID.
		gmObj.AddComponent<PhotonView>().viewID = 1;
		Online_Arena_GameManager gm = gmObj.AddComponent<Online_Arena_GameManager>();

		GameObject guiObj = Make.Obj("ArenaGUI", canvas.transform);
		Online_Arena_GUI_Manager gui = guiObj.AddComponent<Online_Arena_GUI_Manager>();
		Transform root = guiObj.transform;

		// 0 waiting, 1 game, 2 hand-sign buttons, 3 opponent's sign, 4 own sign, 5 round winner,
		// 6 result, 7 loading, 8 quit question, 9 confirm (its buttons 10 and 11 inside).
		GameObject[] p = new GameObject[12];
		// The "panels" prefix keeps them listed by Show. Only the waiting panel starts active.
		Window(p, 0, root, true, "panels");
		for (int i = 1; i < 10; i++) Window(p, i, root, false, "panels");
		// Buttons 10 and 11 are active inside the confirm panel, so they appear as soon as panel 9
		// opens.
		Window(p, 10, p[9].transform, true, "panels");
		Window(p, 11, p[9].transform, true, "panels");
		gui.panels = p;

		// valueText 1 (the countdowns) stays on the canvas: it runs before the game panel opens.
		gui.valueText = Make.Labels("valueText", 12, root);
		// Index 1 is the only valueText label left out of every Put list.
		Put(gui.valueText, p[8], 0, 4);
		Put(gui.valueText, p[1], 2, 5, 7, 8);
		Put(gui.valueText, p[5], 3);
		Put(gui.valueText, p[9], 6);
		Put(gui.valueText, p[7], 9);
		Put(gui.valueText, p[6], 10, 11);

		// The connection labels are split between the waiting, result and confirm panels.
		gui.connStatus = Make.Labels("connStatus", 6, root);
		Put(gui.connStatus, p[0], 0, 1);
		Put(gui.connStatus, p[6], 2, 3, 4);
		Put(gui.connStatus, p[9], 5);

		gui.gImages = Make.Images("gImages", 2, root);
		// Image 0 shows the opponent's sign in panel 3, and image 1 shows the player's own sign in
		// panel 4.
		Put(gui.gImages, p[3], 0);
		Put(gui.gImages, p[4], 1);
		gui.imageSpr = new Sprite[4];
		// Loads the four sign sprites Sign_0 to Sign_3 that Art registers.
		for (int i = 0; i < gui.imageSpr.Length; i++) gui.imageSpr[i] = Resources.Load<Sprite>("Sprites/Sign_" + i);

		gui.toggleGroup = p[2].AddComponent<ToggleGroup>();
		gui.toggleButtons = new Toggle[3];
		// The three toggle buttons are created under the hand-sign panel, next to its ToggleGroup.
		for (int i = 0; i < gui.toggleButtons.Length; i++) gui.toggleButtons[i] = Make.Obj("toggleButtons " + i, p[2].transform).AddComponent<Toggle>();

		// Two images in the confirm panel, with the ConfCircle sprite loaded for them.
		gui.ConfCircle = Make.Images("ConfCircle", 2, p[9].transform);
		gui.ConfCircleSprite = Resources.Load<Sprite>("Sprites/ConfCircle");

		gui.o_Arena_gm = gm;
		gm.oGUI = gui;

		// One object carries all three arena network components, which refer to each other and to
		// the game and GUI managers.
		GameObject net = Make.Obj("ArenaNetwork");
		Online_Arena_ShowConnectionStatus status = net.AddComponent<Online_Arena_ShowConnectionStatus>();
		status.ogm = gm;
		status.oGUI = gui;
		Online_Arena_ConnectAndJoin connect = net.AddComponent<Online_Arena_ConnectAndJoin>();
		connect.status = status;
		Online_Arena_Spawn_Player spawn = net.AddComponent<Online_Arena_Spawn_Player>();
		spawn.o_caj_00 = connect;
		spawn.o_Arena_gm = gm;
	}

	static void Town() {
		Make.MainCamera(new Vector3(0f, 8f, -4.5f)).AddComponent<OnLine_Camera_Manager_Town>();
		GameObject canvas = Make.Canvas();

		GameObject uiObj = Make.Obj("TownUI", canvas.transform);
		OnLine_Town_UI ui = uiObj.AddComponent<OnLine_Town_UI>();
		Transform root = uiObj.transform;

		// 0 connecting, 1 town main, 2 loading, 3 offline-town question, 4 banner, 5 arena question,
		// 6 bad-word warning.
		GameObject[] w = new GameObject[7];
		// Only the connecting window starts active, and the others wait to be opened.
		Window(w, 0, root, true);
		for (int i = 1; i < w.Length; i++) Window(w, i, root, false);
		ui.window = w;

		// Each of the 16 labels goes under one of the windows. Window 4, the banner, gets none.
		Text[] l = Make.Labels("label", 16, root);
		Put(l, w[0], 0, 1);
		Put(l, w[1], 3, 4, 7, 14);
		Put(l, w[2], 5, 6);
		Put(l, w[3], 2, 8, 10, 11);
		Put(l, w[5], 9, 13);
		Put(l, w[6], 12, 15);
		ui.label = l;
		// Chat input lives in the town's main window, so "type" finds it only while that window is
		// active.
		ui.chatInput = Make.InputField("chatInput", w[1].transform);

		GameObject managerObj = Make.Obj("TownManager");
		managerObj.AddComponent<PhotonView>().viewID = 2;
		OnLine_TownManager manager = managerObj.AddComponent<OnLine_TownManager>();
		manager.tGUI = ui;
		// The message list starts empty rather than null.
		manager.messages = new List<string>();
		ui.townManager = manager;

		GameObject net = Make.Obj("TownNetwork");
		// Both network components get the town UI.
		net.AddComponent<OnLine_Town_ConnectAndJoin>().tGUI = ui;
		net.AddComponent<OnLine_Town_Spawner>().tGUI = ui;

		// The dogs spawn at (0, 3, 0) and land at y 0.
		GameObject arena = Make.Obj("ArenaEntrance", new Vector3(0f, 0f, 8f));
		// The arena entrance (z 8) and the offline-town entrance (z -8) are 2x2x1 trigger boxes.
		// Each has a TextMesh child for its label.
		Box(arena, new Vector3(2f, 2f, 1f), true);
		arena.AddComponent<OnLine_Town_Arena_Entrance>().townGUI = ui;
		ui.arenaTextMesh = Make.Obj("ArenaText", arena.transform).AddComponent<TextMesh>();

		GameObject offline = Make.Obj("OffLineTownEntrance", new Vector3(0f, 0f, -8f));
		Box(offline, new Vector3(2f, 2f, 1f), true);
		offline.AddComponent<OnLine_Town_OffLine_Entrance>().townGUI = ui;
		ui.offlineTownTextMesh = Make.Obj("OffLineTownText", offline.transform).AddComponent<TextMesh>();

		ui.parkDirTextMesh = new TextMesh[3];
		// Three direction signs: two on the sides and one straight ahead.
		Vector3[] signs = { new Vector3(-8f, 1f, 0f), new Vector3(8f, 1f, 0f), new Vector3(0f, 1f, 16f) };
		for (int i = 0; i < ui.parkDirTextMesh.Length; i++) ui.parkDirTextMesh[i] = WorldText("parkDirTextMesh " + i, signs[i]);
	}
}
