/*
 * Shows the intro for three seconds after this object starts, then starts loading the 01_MainMenu
 * scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;


public class IntroToMenu : MonoBehaviour {

	private ObscuredInt day;
	private ObscuredInt lastDay;

	// Use this for initialization
	void Start () {
		StartCoroutine ("LoadMainMenu", 3f);
	}

	IEnumerator LoadMainMenu (float waitTime){
		yield return new WaitForSeconds (waitTime);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("01_MainMenu");
	}
}
