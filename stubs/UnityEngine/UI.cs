// Stand-in for the engine's UI kit (UnityEngine.UI) and RectTransform: the values the scripts set and the player shows; nothing is drawn.
namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition { get; set; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
	}

	public class Image : Behaviour
	{
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
		public Sprite sprite { get; set; }
	}

	/// <summary>value stays within minValue..maxValue.</summary>
	public class Slider : Behaviour
	{
		float min, max = 1f, current;

		public float minValue { get { return min; } set { min = value; this.value = current; } }
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
	}

	public class InputField : Behaviour
	{
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
	}

	public class Toggle : Behaviour
	{
		public bool isOn { get; set; }
	}

	public class ToggleGroup : Behaviour
	{
		public bool allowSwitchOff { get; set; }
	}
}
