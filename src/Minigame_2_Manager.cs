/*
 * Spawns obstacles a second after load, starts the player dog and speeds it up every second.
 * StopGame turns the prize into a place label, money and experience.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_2_Manager : MonoBehaviour {
	public ObscuredBool isGameStarted;
	private ObscuredBool incIndicator;
	private Minigame_2_Spawner miniSpawner;
	private Minigame_2_UI miniGUI;
	public GameObject obstacle;
	public Vector3[] spawnPos;
	private float[] posX;
	private float[] posZ;

	void Start() {
		isGameStarted = false;
		miniSpawner = GetComponent<Minigame_2_Spawner>();
		miniGUI = GetComponent<Minigame_2_UI>();
		StartCoroutine("SpawnObstacle", 1f);
		// posX is filled after SpawnObstacle starts, which works because that coroutine waits a
		// second before reading it.
		posX = new float[] {-2f, 0f, 2f};
	}

	public void StartGame() {
		miniSpawner.myDog.SendMessage("Ready");
		isGameStarted = true;
		StartCoroutine("IncreaseDogSpeed", 2f);
	}

	public void StopGame(int prize) {
		isGameStarted = false;
		StopCoroutine("IncreaseDogSpeed");
		miniGUI.window[4].SetActive(true);
		miniGUI.label[2].text = LanguageManager.miniGamesText[0];
		// The prize falls by 10 for each earlier finisher or obstacle hit, so 50 shows place 1, 40
		// place 2, and so on down to place 5 for 10 or less.
		if(prize == 50) {
			miniGUI.label[3].text = LanguageManager.miniGamesText[1]+1;
		}
		if(prize == 40) {
			miniGUI.label[3].text = LanguageManager.miniGamesText[1]+2;
		}
		if(prize == 30) {
			miniGUI.label[3].text = LanguageManager.miniGamesText[1]+3;
		}
		if(prize == 20) {
			miniGUI.label[3].text = LanguageManager.miniGamesText[1]+4;
		}
		if(prize <= 10) {
			miniGUI.label[3].text = LanguageManager.miniGamesText[1]+5;
		}
		miniGUI.label[4].text = LanguageManager.miniGamesText[2]+prize.ToString();
		// Experience is prize * 1.4 floored, e.g. 40 gives 56.
		miniGUI.label[5].text = LanguageManager.miniGamesText[3]+Mathf.FloorToInt(prize*1.4f);
		ObscuredPrefs.SetInt("PlayerMoney", ObscuredPrefs.GetInt("PlayerMoney")+prize);
		float expGained = Mathf.Floor(prize*1.4f);
		DogStats.dogHappiness = 100;
		DogStats.AddExp(expGained);
	}

	IEnumerator SpawnObstacle(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		// z = 4, 7, ..., 118 gives 39 obstacles, each in a random lane from posX.
		for(int i = 4; i < 121; i += 3) {
			Instantiate(obstacle, new Vector3(posX[Random.Range(0,3)], 0.5f, i), Quaternion.identity);
		}
	}

	/// <summary>
	/// The first call comes after 2 seconds, then one every second until StopGame stops it.
	/// </summary>
	IEnumerator IncreaseDogSpeed(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		miniSpawner.myDog.SendMessage("IncreaseSpeed");
		StartCoroutine("IncreaseDogSpeed", 1f);
	}
}
