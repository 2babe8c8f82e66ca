// Helpers the scene and prefab builders use to create objects the way the engine's editor would.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Make {
	/// <summary>
	/// Parent and tag are set only when given. The object is deactivated only when asked, so it
	/// starts active by default.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		if (!active) go.SetActive(false);
		return go;
	}

	public static GameObject Obj(string name, Vector3 position, Transform parent = null, string tag = null) {
		GameObject go = Obj(name, parent, tag);
		// The position is set after parenting, so it is a world position, not one relative to the
		// parent.
		go.transform.position = position;
		return go;
	}

	public static Text[] Labels(string prefix, int count, Transform parent) {
		Text[] result = new Text[count];
		// Elements are named "prefix i" and all start under the same parent. The scene builders
		// move chosen ones elsewhere afterwards.
		for (int i = 0; i < count; i++) result[i] = Obj(prefix + " " + i, parent).AddComponent<Text>();
		return result;
	}

	public static Image[] Images(string prefix, int count, Transform parent) {
		Image[] result = new Image[count];
		for (int i = 0; i < count; i++) result[i] = Obj(prefix + " " + i, parent).AddComponent<Image>();
		return result;
	}

	public static Slider Slider(string name, Transform parent, float min, float max, float value) {
		Slider slider = Obj(name, parent).AddComponent<Slider>();
		slider.minValue = min;
		slider.maxValue = max;
		slider.value = value;
		return slider;
	}

	public static InputField InputField(string name, Transform parent) {
		GameObject go = Obj(name, parent);
		// The RectTransform is added before the InputField.
		go.AddComponent<RectTransform>();
		return go.AddComponent<InputField>();
	}

	public static GameObject MainCamera(Vector3 position) {
		// The "MainCamera" tag makes this the object Camera.main returns.
		GameObject go = Obj("Main Camera", position, null, "MainCamera");
		go.AddComponent<Camera>();
		// The toggle script's aa and bloom fields point at the components on this same camera.
		// Show reads the antialiasing one to report effects.
		FancyGraphicsToggleScript fancy = go.AddComponent<FancyGraphicsToggleScript>();
		fancy.aa = go.AddComponent<Antialiasing>();
		fancy.bloom = go.AddComponent<BloomOptimized>();
		return go;
	}

	public static GameObject Canvas() {
		// A bare object named Canvas, with no components. The builders only use it as a parent.
		return Obj("Canvas");
	}
}
