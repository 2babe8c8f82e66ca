// The scenes of the build, as the engine's editor would have saved them: each builder creates the objects, components and inspector values the scripts use.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>
	/// Maps each scene name to its builder. Program loads "00_Intro" first.
	/// </summary>
	public static void RegisterAll() {
		World.RegisterScene("00_Intro", Intro);
		World.RegisterScene("01_MainMenu", MainMenuScene);
		World.RegisterScene("02_MyHome", MyHome);
		World.RegisterScene("03_OnLine_1", Arena);
		World.RegisterScene("03_OnLine_2", Town);
		World.RegisterScene("04_Minigame_0", Minigame0);
		World.RegisterScene("04_Minigame_1", Minigame1);
		World.RegisterScene("04_Minigame_2", Minigame2);
	}

	// "window i" under parent; the array slot is filled too.
	static GameObject Window(GameObject[] windows, int i, Transform parent, bool active, string prefix = "window") {
		// The new window is stored in the array slot and also returned. Callers can then use it as
		// a parent.
		windows[i] = Make.Obj(prefix + " " + i, parent, null, active);
		return windows[i];
	}

	// Moves the listed elements of an array under parent.
	static void Put<T>(T[] items, GameObject parent, params int[] indices) where T : Component {
		// With worldPositionStays false, each element keeps its local values. An index outside the
		// array throws.
		foreach (int i in indices) items[i].transform.SetParent(parent.transform, false);
	}

	static TextMesh WorldText(string name, Vector3 position) {
		return Make.Obj(name, position).AddComponent<TextMesh>();
	}

	/// <summary>
	/// The trigger flag decides whether the box blocks movement or only detects overlaps.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// The intro holds only a camera, an empty canvas and the object with the intro and stats
	/// components.
	/// </summary>
	static void Intro() {
		Make.MainCamera(new Vector3(0f, 1f, -10f));
		Make.Canvas();
		GameObject intro = Make.Obj("Intro");
		intro.AddComponent<IntroToMenu>();
		intro.AddComponent<DogStats>();
	}

	static void MainMenuScene() {
		// Two camera poses for the menu. The camera starts at a copy of pose 0's position and
		// rotation, and the menu gets both transforms.
		GameObject pos0 = Make.Obj("CameraPos_0", new Vector3(0f, 1.5f, -2.5f));
		pos0.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
		GameObject pos1 = Make.Obj("CameraPos_1", new Vector3(0.5f, 1.2f, -0.5f));
		pos1.transform.rotation = Quaternion.Euler(15f, 0f, 0f);
		GameObject cam = Make.MainCamera(pos0.transform.position);
		cam.transform.rotation = pos0.transform.rotation;

		GameObject canvas = Make.Canvas();
		GameObject menuObj = Make.Obj("MainMenu", canvas.transform);
		MainMenuGUI gui = menuObj.AddComponent<MainMenuGUI>();
		MainMenu menu = menuObj.AddComponent<MainMenu>();
		menu.pos_0 = pos0.transform;
		menu.pos_1 = pos1.transform;

		GameObject[] w = new GameObject[13];
		Transform root = menuObj.transform;
		// Windows 6, 7, 8 and 10 sit under the character-creation window 1. Windows 9 and 12 sit
		// active under the main window 0, so they show with it.
		GameObject mainWindow = Window(w, 0, root, true);
		GameObject creation = Window(w, 1, root, false);
		Window(w, 2, root, false);
		Window(w, 3, root, false);
		Window(w, 4, root, false);
		Window(w, 5, root, false);
		Window(w, 6, creation.transform, false);
		Window(w, 7, creation.transform, false);
		Window(w, 8, creation.transform, false);
		Window(w, 9, mainWindow.transform, true);
		Window(w, 10, creation.transform, false);
		Window(w, 11, root, false);
		Window(w, 12, mainWindow.transform, true);
		gui.window = w;

		// Of the 15 labels, only label 14 is moved, into window 2. The rest stay under the menu
		// object.
		gui.label = Make.Labels("label", 15, root);
		Put(gui.label, w[2], 14);
		gui.adRays = Make.Obj("adRays", w[12].transform).AddComponent<Image>();
		// The name input sits in window 8, under creation, so it is active only while both windows
		// are open.
		gui.nameInputField = Make.InputField("nameInputField", w[8].transform);
	}
}
