/*
 * Runs the minigame's screen flow: a start panel, then a countdown that sends StartGame to the
 * manager on this object. The player can pause with a button or Escape, which works through
 * Time.timeScale. Quitting saves stats and loads 02_MyHome.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Minigame_0_UI : MonoBehaviour {
	private Minigame_0_Manager miniManager;
	private AsyncOperation asyncLoading;

	public GameObject[] window;
	public Text[] label;
	public Slider indicator;
	private int cntDown;

	void Start() {
		miniManager = GetComponent<Minigame_0_Manager>();
		asyncLoading = null;
		window[0].SetActive(true);
		cntDown = 3;
		// Labels 6 to 8 get their localized text once; the countdown shown in label[1] starts from
		// 3.
		label[6].text = LanguageManager.miniGamesText[4];
		label[7].text = LanguageManager.miniGamesText[7];
		label[8].text = LanguageManager.menuText[10];
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// window[2] is on only after quitting, so Escape neither pauses nor resumes while the
			// scene loads.
			if(window[1].activeSelf == true && window[2].activeSelf == false) {
				Time.timeScale = 1f;
				window[1].SetActive(false);
			}else if(window[1].activeSelf == false && window[2].activeSelf == false) {
				Time.timeScale = 0f;
				window[1].SetActive(true);
			}
		}

		// LOADING SCREEN UPDATE
		if(asyncLoading != null) {
			label[0].text = ( MathFunc.Rounding(asyncLoading.progress, 2)*100 ).ToString()+"%";
		}
	}

	public void Button_Quit_Yes() {
		DogStats.SaveStats();
		// Time must run again because quitting can happen from the pause panel, where timeScale is
		// 0.
		Time.timeScale = 1f;
		window[0].SetActive(false);
		window[1].SetActive(false);
		window[2].SetActive(true);
		window[3].SetActive(false);
		window[4].SetActive(false);
		window[5].SetActive(false);
		indicator.gameObject.SetActive(false);
		AdsManager.Show_Interstitial_Ad();
		asyncLoading = SceneManager.LoadSceneAsync("02_MyHome");
	}

	public void Button_Quit_No() {
		Time.timeScale = 1f;
		window[1].SetActive(false);
	}

	public void Button_Start() {
		window[0].SetActive(false);
		window[3].SetActive(true);
		StartCoroutine("Countdown", 1f);
	}

	public void Button_Pause() {
		if(window[1].activeSelf == false && window[2].activeSelf == false) {
			Time.timeScale = 0f;
			window[1].SetActive(true);
		}
	}

	/// <summary>
	/// Runs again each second, showing 2, 1 and then 0; the next pass hides window[3] and sends
	/// StartGame, about four seconds after the start button. WaitForSeconds uses scaled time, so
	/// pausing holds the countdown.
	/// </summary>
	IEnumerator Countdown(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		if(cntDown > 0) {
			cntDown--;
			label[1].text = cntDown.ToString();
			StartCoroutine("Countdown", 1f);
		}else{
			window[3].SetActive(false);
			miniManager.SendMessage("StartGame");
		}
	}
}
