// Stand-in for the touch joystick package (TouchControlsKit): axes the player sets and the scripts read.
using System.Collections.Generic;
using UnityEngine;

namespace TouchControlsKit
{
	public enum EAxisType { Horizontal, Vertical }

	public static class TCKInput
	{
		static readonly Dictionary<string, Vector2> axes = new Dictionary<string, Vector2>();

		public static float GetAxis(string controllerName, EAxisType axisType)
		{
			axes.TryGetValue(controllerName, out Vector2 v);
			return axisType == EAxisType.Horizontal ? v.x : v.y;
		}

		/// <summary>Held until set again.</summary>
		public static void SetAxis(string controllerName, float x, float y) { axes[controllerName] = new Vector2(x, y); }

		internal static void Clear() { axes.Clear(); }
	}
}
