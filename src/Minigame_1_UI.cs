using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Same start, countdown, pause, quit and loading flow as the other minigames, with fixed window
/// and label indices.
/// </summary>
public class Minigame_1_UI : MonoBehaviour {
	private Minigame_1_Manager miniManager;
	private AsyncOperation asyncLoading;

	public GameObject[] window;
	public Text[] label;
	public Slider indicator;
	private int cntDown;

	void Start() {
		miniManager = GetComponent<Minigame_1_Manager>();
		asyncLoading = null;
		window[0].SetActive(true);
		cntDown = 3;
		label[6].text = LanguageManager.miniGamesText[5];
		label[7].text = LanguageManager.miniGamesText[7];
		label[8].text = LanguageManager.menuText[10];
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape toggles pause unless the loading screen, window[2], is showing.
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
			// Progress 0.456 shows as "46%".
			label[0].text = ( MathFunc.Rounding(asyncLoading.progress, 2)*100 ).ToString()+"%";
		}
	}

	public void Button_Quit_Yes() {
		// timeScale is reset before leaving so the home scene does not start paused.
		DogStats.SaveStats();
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
	/// Re-schedules itself each second; shows 2, 1, 0, then starts the game.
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
