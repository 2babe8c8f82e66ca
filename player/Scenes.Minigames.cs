// The mini-game scenes (04_Minigame_0..2) as the editor would have saved them.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void Minigame0() {
		Make.MainCamera(new Vector3(0f, 8f, -2.5f)).AddComponent<Minigame_0_CameraManager>();
		GameObject game = Make.Obj("Minigame");
		game.AddComponent<Minigame_0_Spawner>();
		Minigame_0_Manager manager = game.AddComponent<Minigame_0_Manager>();
		Minigame_0_UI ui = game.AddComponent<Minigame_0_UI>();
		ui.window = MinigameWindows(out ui.label, out GameObject canvas);
		ui.indicator = Make.Slider("indicator", canvas.transform, 0f, 100f, 0f);

		// Across all five lanes (x -4..4); the dogs start at z 2.
		GameObject finish = Make.Obj("Finish", new Vector3(0f, 0f, 30f));
		Box(finish, new Vector3(12f, 2f, 1f), true);
		finish.AddComponent<Minigame_0_Finish>().miniManager = manager;
	}

	static void Minigame1() {
		Make.MainCamera(new Vector3(0f, 2f, -2f));
		GameObject game = Make.Obj("Minigame");
		game.AddComponent<Minigame_1_Spawner>();
		game.AddComponent<Minigame_1_Manager>();
		Minigame_1_UI ui = game.AddComponent<Minigame_1_UI>();
		ui.window = MinigameWindows(out ui.label, out GameObject canvas);
		// The run ends when the bar reaches 0 or 100, so it starts in the middle.
		ui.indicator = Make.Slider("indicator", canvas.transform, 0f, 100f, 50f);
	}

	static void Minigame2() {
		Make.MainCamera(new Vector3(0f, 5f, -2f)).AddComponent<Minigame_2_CameraManager>();
		GameObject game = Make.Obj("Minigame");
		game.AddComponent<Minigame_2_Spawner>();
		Minigame_2_Manager manager = game.AddComponent<Minigame_2_Manager>();
		manager.obstacle = Resources.Load("Prefabs/Singleplayer/Minigame_2/Obstacle") as GameObject;
		Minigame_2_UI ui = game.AddComponent<Minigame_2_UI>();
		ui.window = MinigameWindows(out ui.label, out _);

		// Past the last obstacle (z 118), across the three lanes (x -2, 0, 2).
		GameObject finish = Make.Obj("Finish", new Vector3(0f, 0f, 125f), null, "Finish");
		Box(finish, new Vector3(8f, 2f, 1f), true);
		finish.AddComponent<Minigame_2_Finish>().miniManager = manager;
	}

	// 0 start (label 6 the rules), 1 pause (7 question, 8 quit), 2 loading (0), 3 countdown (1),
	// 4 result (2..5), 5 in-game buttons; the UI's Start opens 0.
	static GameObject[] MinigameWindows(out Text[] labels, out GameObject canvas) {
		canvas = Make.Canvas();
		GameObject[] w = new GameObject[6];
		for (int i = 0; i < 5; i++) Window(w, i, canvas.transform, false);
		Window(w, 5, canvas.transform, true);
		labels = Make.Labels("label", 9, canvas.transform);
		Put(labels, w[0], 6);
		Put(labels, w[1], 7, 8);
		Put(labels, w[2], 0);
		Put(labels, w[3], 1);
		Put(labels, w[4], 2, 3, 4, 5);
		return w;
	}
}
