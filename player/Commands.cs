// The player's input: one typed command a line, acting as the screen, buttons, keys and touch would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TouchControlsKit;

/// <summary>
/// Reads one typed line, acts on the game the way the screen, buttons, keys and touch would, and
/// returns a reply. An empty reply means success. Any other reply is a message for the player.
/// </summary>
public static class Commands {
	/// <summary>
	/// Defaults to a plain World.Step. Program swaps in its paced step, so a "wait" there also
	/// keeps to real time.
	/// </summary>
	public static Action StepFrame = World.Step;

	/// <summary>
	/// Press only calls methods on behaviours whose type comes from the assembly that holds
	/// MainMenu. This keeps engine and library components out of the search.
	/// </summary>
	static readonly Assembly GameScripts = typeof(MainMenu).Assembly;
	/// <summary>
	/// Numbers parse and print the same way whatever the machine's locale, so "0.5" always means
	/// one half.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// The first word is the command. The rest is everything after the first space, trimmed. The
	/// args are the rest split on spaces with empty pieces dropped. For example, "press  Buy 3"
	/// gives command "press", rest "Buy 3" and args ["Buy", "3"]. "type" uses the whole rest, so
	/// the text it enters keeps its inner spaces.
	/// </summary>
	public static string Execute(string line) {
		string trimmed = line.Trim();
		int space = trimmed.IndexOf(' ');
		string command = space < 0 ? trimmed : trimmed.Substring(0, space);
		string rest = space < 0 ? "" : trimmed.Substring(space + 1).Trim();
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (command) {
				case "": return "";
				case "wait":
					// Seconds become a whole number of frames. If FrameTime is 1/30, "wait 0.5"
					// runs 15 frames. A zero or negative wait runs none.
					int frames = (int)Math.Round(float.Parse(args[0], Inv) / World.FrameTime);
					for (int i = 0; i < frames; i++) StepFrame();
					return "";
				case "press": return Press(args[0], args.Length > 1 ? args[1] : null);
				case "type": return Type(rest);
				case "key":
					// The key name is matched without regard to case, so "escape" works. An
					// unknown name throws ArgumentException and is reported as bad arguments.
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
					return "";
				case "click":
					Input.PressMouse(0);
					return "";
				case "touch":
					// Only "left" and "right" are accepted, as fixed screen points. Anything else
					// throws FormatException. The second argument is the touch duration in
					// seconds.
					Vector2 at = args[0] == "left" ? new Vector2(200, 240) : args[0] == "right" ? new Vector2(600, 240) : throw new FormatException("left or right");
					Input.Touch(at, float.Parse(args[1], Inv));
					return "";
				case "joystick":
					TCKInput.SetAxis("Joystick0", float.Parse(args[0], Inv), float.Parse(args[1], Inv));
					return "";
				case "show": return Show();
				// Program stops on "quit" itself before calling Execute. Here it only returns
				// empty instead of "unknown command".
				case "quit": return "";
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException) {
			// A missing argument (indexing an empty args array) or a number that fails to parse or
			// overflows ends up here. The loop goes on instead of crashing. Other exception types
			// still propagate.
			return "bad arguments: " + trimmed;
		}
		// Reached only when no case matched the command word.
		return "unknown command: " + trimmed;
	}

	/// <summary>
	/// Searches the active objects in hierarchy order and invokes the first public instance method
	/// with the given name. It takes no parameters when no argument was given and one parameter
	/// when one was. Only that first match runs, so an earlier object with the same method name
	/// takes precedence.
	/// </summary>
	static string Press(string method, string arg) {
		int wanted = arg == null ? 0 : 1;
		ILookup<GameObject, MonoBehaviour> behaviours = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().ToLookup(b => b.gameObject);
		foreach (GameObject go in Hierarchy()) {
			foreach (MonoBehaviour behaviour in behaviours[go]) {
				if (behaviour.GetType().Assembly != GameScripts) continue;
				foreach (MethodInfo m in behaviour.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
					// Checking DeclaringType as well leaves out public methods inherited from the
					// engine's base classes.
					if (m.Name != method || m.DeclaringType.Assembly != GameScripts || m.GetParameters().Length != wanted) continue;
					// The argument is parsed as an int only once a method matches. A non-numeric
					// argument then throws FormatException, which Execute reports as bad
					// arguments.
					object[] values = wanted == 0 ? new object[0] : new[] { Convert(int.Parse(arg, Inv), m.GetParameters()[0].ParameterType) };
					try {
						m.Invoke(behaviour, values);
					} catch (TargetInvocationException e) {
						// The full inner exception goes to the error stream. Only its message goes
						// back to the player.
						Console.Error.WriteLine(e.InnerException);
						return "error in " + method + ": " + e.InnerException.Message;
					}
					return "";
				}
			}
		}
		return "no active button calls " + method;
	}

	/// <summary>
	/// An int or object parameter gets the value as it is. Otherwise, a public static implicit
	/// conversion from int declared on the target type is used, such as one on a wrapper struct.
	/// Failing that, System.Convert.ChangeType does the conversion, for example to float or long.
	/// </summary>
	static object Convert(int value, Type type) {
		if (type == typeof(int) || type == typeof(object)) return value;
		MethodInfo implicitOp = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
			.FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType == typeof(int));
		if (implicitOp != null) return implicitOp.Invoke(null, new object[] { value });
		return System.Convert.ChangeType(value, type, Inv);
	}

	/// <summary>
	/// Sets the text of the first active InputField in hierarchy order directly.
	/// </summary>
	static string Type(string text) {
		foreach (GameObject go in Hierarchy()) {
			InputField field = go.GetComponent<InputField>();
			if (field != null) {
				field.text = text;
				return "";
			}
		}
		return "no active input field";
	}

	/// <summary>
	/// Builds a text picture of the screen. It starts with the scene, graphics and sound, and the
	/// main camera's position. Then, for each active object in hierarchy order, it adds a line for
	/// each thing a player could see or hear on it.
	/// </summary>
	static string Show() {
		StringBuilder screen = new StringBuilder("scene: " + World.SceneName + "\n");
		Camera camera = Camera.main;
		// The effects flag is read from the Antialiasing component that Make.MainCamera adds to
		// every camera it builds.
		bool effects = camera != null && camera.GetComponent<UnityStandardAssets.ImageEffects.Antialiasing>().enabled;
		screen.Append(string.Format("graphics: quality {0}, effects {1}, sound {2}\n",
			QualitySettings.GetQualityLevel(), effects ? "on" : "off", AudioListener.volume > 0 ? "on" : "off"));
		if (camera != null) screen.Append(At(camera.gameObject)).Append('\n');
		foreach (GameObject go in Hierarchy()) {
			string name = go.name;
			string lower = name.ToLowerInvariant();
			// These prefixes match the names the scene builders give windows, panels and buttons.
			// So the open screens show up as a list.
			if (lower.StartsWith("window") || lower.StartsWith("panels") || lower.StartsWith("button")) screen.Append(name).Append('\n');
			Text text = go.GetComponent<Text>();
			if (text != null) AppendText(screen, name, text.text);
			TextMesh mesh = go.GetComponent<TextMesh>();
			if (mesh != null) AppendText(screen, name, mesh.text);
			Slider slider = go.GetComponent<Slider>();
			if (slider != null) screen.Append(name).Append(": ").Append(slider.value.ToString("0.0", Inv)).Append('\n');
			Image image = go.GetComponent<Image>();
			// Full images are skipped unless their name contains "bar". A dogBar at 1.00 is still
			// listed, while a full decorative image is not.
			if (image != null && (image.fillAmount < 1f || lower.Contains("bar")))
				screen.Append(name).Append(": ").Append(image.fillAmount.ToString("0.00", Inv)).Append('\n');
			Animator animator = go.GetComponent<Animator>();
			// Animated objects show their position and the names of their bool parameters that are
			// currently true.
			if (animator != null) {
				screen.Append(At(go));
				string[] on = animator.parameters
					.Where(a => a.type == AnimatorControllerParameterType.Bool && animator.GetBool(a.name))
					.Select(a => a.name).ToArray();
				if (on.Length > 0) screen.Append(" [").Append(string.Join(", ", on)).Append(']');
				screen.Append('\n');
			} else if (name.EndsWith("(Clone)")) {
				screen.Append(At(go));
				if (go.transform.parent != null) screen.Append(" under ").Append(Owner(go.transform.parent.gameObject));
				screen.Append('\n');
			}
			foreach (Renderer renderer in go.GetComponents<Renderer>()) {
				string[] materials = renderer.materials.Where(m => m != null).Select(Describe).ToArray();
				if (materials.Length > 0) screen.Append(Owner(go)).Append(": ").Append(string.Join(", ", materials)).Append('\n');
			}
			ParticleSystem particles = go.GetComponent<ParticleSystem>();
			if (particles != null) screen.Append(Owner(go)).Append(particles.emission.enabled ? ": emitting\n" : ": not emitting\n");
			AudioSource audio = go.GetComponent<AudioSource>();
			if (audio != null && audio.isPlaying) screen.Append(Owner(go)).Append(": playing ").Append(audio.clip.name).Append('\n');
		}
		// Each entry ends in a newline, so the last one is trimmed off the reply.
		return screen.ToString().TrimEnd('\n');
	}

	static string At(GameObject go) {
		Vector3 p = go.transform.position;
		// Example: a camera at (0, 8, -4.5) prints as "Main Camera at (0.0, 8.0, -4.5)".
		return string.Format(Inv, "{0} at ({1:0.0}, {2:0.0}, {3:0.0})", go.name, p.x, p.y, p.z);
	}

	// The object's name, with the root it belongs to when it is a part.
	static string Owner(GameObject go) {
		// Example: "body" under a root named "dog(Clone)" gives "body of dog(Clone)". A root
		// object gives just its own name.
		Transform root = go.transform.root;
		return root == go.transform ? go.name : go.name + " of " + root.name;
	}

	// A material's name and the textures set on it, by slot.
	static string Describe(Material material) {
		// Only slots that actually hold a texture are listed, each as the slot name followed by
		// the texture's name.
		string[] slots = material.GetTexturePropertyNames().Where(slot => material.GetTexture(slot) != null)
			.Select(slot => slot + " " + material.GetTexture(slot).name).ToArray();
		return (material.name == "" ? "unnamed" : material.name) + (slots.Length > 0 ? " [" + string.Join(", ", slots) + "]" : "");
	}

	static void AppendText(StringBuilder screen, string name, string text) {
		// Outer newlines are removed first, so a text holding only newlines, or null, adds
		// nothing. Inner lines are indented by four spaces under the name.
		text = text?.Trim('\n');
		if (string.IsNullOrEmpty(text)) return;
		screen.Append(name).Append(": ").Append(text.Replace("\n", "\n    ")).Append('\n');
	}

	// Active objects, roots in creation order, each followed by its children (depth first).
	static List<GameObject> Hierarchy() {
		List<GameObject> result = new List<GameObject>();
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			// Walks start only from parentless transforms. Each active object is therefore listed
			// exactly once, inside its root's walk.
			if (root.parent == null) Walk(root, result);
		}
		return result;
	}

	static void Walk(Transform t, List<GameObject> result) {
		// An inactive object hides its whole subtree, the same as activeInHierarchy does for every
		// descendant.
		if (!t.gameObject.activeInHierarchy) return;
		result.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), result);
	}
}
