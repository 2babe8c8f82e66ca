// Stand-in for the engine's standard image effects (UnityStandardAssets.ImageEffects): behaviours that are only switched on or off.
namespace UnityStandardAssets.ImageEffects
{
	public class Antialiasing : UnityEngine.MonoBehaviour { }

	public class BloomOptimized : UnityEngine.MonoBehaviour { }
}
