using UnityEngine;

public static class MathFunc {
	// 0.456f with 2 digits gives 0.46f.
	public static float Rounding(float value, int digits){
		return (float)System.Math.Round(value, digits, System.MidpointRounding.AwayFromZero);
	}
}
