/*
 * Reads the stored FancyGraphics setting at start and turns this object's antialiasing and bloom
 * effects off for 0 or on for 1; any other value leaves them unchanged.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class FancyGraphicsToggleScript : MonoBehaviour {

	private int fancyGraphics;
	public Antialiasing aa;
	public BloomOptimized bloom;

	void Start () {
		fancyGraphics = PlayerPrefs.GetInt ("FancyGraphics");
		aa = GetComponent<Antialiasing>();
		bloom = GetComponent<BloomOptimized>();
		if (fancyGraphics == 0) {
			FancyGraphicsOff ();
		}
		else if (fancyGraphics == 1){
			FancyGraphicsOn();
		}
	}

	void FancyGraphicsOn () {
		aa.enabled = true;
		bloom.enabled = true;

	}
	void FancyGraphicsOff () {
		aa.enabled = false;
		bloom.enabled = false;
		}
	}
