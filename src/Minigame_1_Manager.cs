/*
 * Runs a balancing game on the UI slider. The slider drifts toward one end at balancePower per
 * second, and touches on the left or right half of the screen push it the other way while the
 * player dog tilts with the value. Every four seconds the drift flips direction and grows
 * stronger. Reaching 0 or 100 ends the game and pays the time-based prize as money and experience.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_1_Manager : MonoBehaviour {
	public ObscuredBool isGameStarted;
	private ObscuredBool incIndicator;
	private Minigame_1_Spawner miniSpawner;
	private Minigame_1_UI miniGUI;
	private float balancePower;
	private float dogPrize;
	private Rect[] touchZone;

	void Start() {
		touchZone = new Rect[2];
		touchZone[0] = new Rect(0f, 0f, Screen.width/2f, Screen.height);
		touchZone[1] = new Rect(Screen.width/2f, 0f, Screen.width/2f, Screen.height);
		balancePower = 32f;
		dogPrize = 0f;
		isGameStarted = false;
		miniSpawner = GetComponent<Minigame_1_Spawner>();
		miniGUI = GetComponent<Minigame_1_UI>();
	}

	void Update() {
		if(isGameStarted) {
			// Dog's Prize
			dogPrize += Time.deltaTime*4f;

			if(miniGUI.indicator.value >= 100f) {
				StopGame(Mathf.FloorToInt(dogPrize));
			}
			else if(miniGUI.indicator.value <= 0f) {
				StopGame(Mathf.FloorToInt(dogPrize));
			}

			if(incIndicator == true) {
				miniGUI.indicator.value += Time.deltaTime*balancePower;
			}else if(incIndicator == false) {
				miniGUI.indicator.value -= Time.deltaTime*balancePower;
			}

			if(Input.touchCount > 0) {
				if(touchZone[0].Contains(Input.GetTouch(0).position)) {
					// A touch pushes at balancePower + 8, so pushing against the drift moves the
					// slider back at a net 8 per second.
					miniGUI.indicator.value -= Time.deltaTime*(balancePower + 8f);
				}else if(touchZone[1].Contains(Input.GetTouch(0).position)) {
					miniGUI.indicator.value += Time.deltaTime*(balancePower + 8f);
				}
			}

			if(miniGUI.indicator.value < 50f) {
				// Both branches tilt by value - 50 degrees about z, e.g. 30 gives -20 and 80 gives
				// 30.
				miniSpawner.myDog.transform.rotation = Quaternion.Euler(0f, 180f, -50f+miniGUI.indicator.value);
			}else if(miniGUI.indicator.value > 50f) {
				miniSpawner.myDog.transform.rotation = Quaternion.Euler(0f, 180f, miniGUI.indicator.value-50f);
			}else{
				miniSpawner.myDog.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			}
		}
	}

	public void StartGame() {
		isGameStarted = true;
		StartCoroutine("ChangeBalance", 4f);
		miniSpawner.myDog.GetComponent<Animator>().SetBool("Standing", true);
	}

	public void StopGame(int prize) {
		isGameStarted = false;
		StopCoroutine("ChangeBalance");
		miniGUI.indicator.value = 0;
		miniGUI.window[4].SetActive(true);
		miniGUI.label[2].text = LanguageManager.miniGamesText[0];
		miniGUI.label[3].text = LanguageManager.miniGamesText[1]+1;
		miniGUI.label[4].text = LanguageManager.miniGamesText[2]+prize.ToString();
		// Experience is prize / 1.4 floored, e.g. 100 gives 71; the place label always shows 1.
		miniGUI.label[5].text = LanguageManager.miniGamesText[3]+Mathf.FloorToInt(prize/1.4f);
		ObscuredPrefs.SetInt("PlayerMoney", ObscuredPrefs.GetInt("PlayerMoney")+prize);
		float expGained = Mathf.Floor(prize/1.4f);
		DogStats.dogHappiness = 100;
		DogStats.AddExp(expGained);
	}

	IEnumerator ChangeBalance(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		if(isGameStarted) {
			if(incIndicator == true) {
				incIndicator = false;
			}else{
				incIndicator = true;
			}
			// Each flip adds 8 to the drift rate: 32 at the start, then 40 after four seconds and
			// 48 after eight.
			balancePower += 8f;
			StartCoroutine("ChangeBalance", 4f);
		}else{
			StopCoroutine("ChangeBalance");
		}
	}
}
