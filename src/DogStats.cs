/*
 * Keeps the dog's needs, age, gender and the player's level and experience in static fields that
 * outlive scene changes, loading them from ObscuredPrefs on start and writing them back when the
 * app loses focus. Each time scene 2 loads, FindGUI binds the MyHomeGUI, reloads values and
 * refreshes labels. Its first run also sets ageStarted, which starts the per-frame decay in
 * LateUpdate and the age coroutines. CheckAge, IncreaseAge and AgeTimer together count down to
 * each birthday and keep the remaining seconds in a field that SaveStats stores.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class DogStats : MonoBehaviour {

	/// <summary>
	/// Static so the static AddExp can reach the GUI; it stays null until FindGUI runs, and each
	/// use outside FindGUI checks for null first.
	/// </summary>
	private static MyHomeGUI myGUI;

	public static ObscuredFloat dogHunger;
	public static ObscuredFloat dogCleanliness;
	public static ObscuredFloat dogToilet;
	public static ObscuredFloat dogEndurance;
	public static ObscuredFloat dogHappiness;
	public static ObscuredFloat playerExp;

	public static ObscuredInt dogAge;
	public static ObscuredInt playerLevel;
	public static ObscuredInt dogGender;

	private static ObscuredFloat ageTimer;
	private static ObscuredFloat nextExp;

	/// <summary>
	/// Set once by FindGUI; while it is 0 the stats don't decay and the age coroutines aren't
	/// running, and later scene 2 loads won't restart them.
	/// </summary>
	private int ageStarted;

	void Start () {
		// Keeps this object and its coroutines alive across scene loads.
		DontDestroyOnLoad(this);
		dogHunger = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("DogHunger");
		dogEndurance = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("DogEndurance");
		dogHappiness = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("DogHappiness");
		dogAge = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogAge");
		playerLevel = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("PlayerLevel");
		playerExp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("PlayerExp");
		nextExp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat ("NextExp");
		dogGender = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("DogGender");
		ageTimer = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("AgeTimer");
		Debug.Log("next: " + nextExp);
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelLoaded;
	}

	void OnLevelLoaded(UnityEngine.SceneManagement.Scene level, UnityEngine.SceneManagement.LoadSceneMode mode) {
		// Build index 2 is the scene holding the object tagged "GUI"; FindGUI waits 0.2 s before
		// looking it up.
		if (level.buildIndex == 2) {
			StartCoroutine("FindGUI", 0.2f);
		}
	}
	
	void LateUpdate () {
		if (ageStarted == 1) {
			if (dogHunger > 0) {
				// Decay per second is 0.5 for hunger, 0.2 for endurance and 0.8 for happiness, so
				// 100 happiness runs out in about 125 s.
				dogHunger = dogHunger - Time.deltaTime * 0.5f;
			}
			if (dogEndurance > 0) {
				dogEndurance = dogEndurance - Time.deltaTime * 0.2f;
			}
			if (dogHappiness > 0) {
				dogHappiness = dogHappiness - Time.deltaTime * 0.8f;
			}
			if (myGUI != null) {
				// Bars treat 100 as full; bar 0 is the experience bar, which AddExp sets.
				myGUI.dogBar[1].fillAmount = dogHunger / 100;
				myGUI.dogBar[2].fillAmount = dogEndurance / 100;
				myGUI.dogBar[3].fillAmount = dogHappiness / 100;
			}
		}
	}

	/// <summary>
	/// Level is not written here because AddExp stores PlayerLevel on each level-up.
	/// </summary>
	public static void SaveStats () {
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat ("DogHunger", dogHunger);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat ("DogEndurance", dogEndurance);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat ("DogHappiness", dogHappiness);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt ("DogAge", dogAge);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat ("AgeTimer", ageTimer);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat ("PlayerExp", playerExp);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat ("NextExp", nextExp);
	}
	void CheckAge () {
		// Reloads from prefs, so the countdown restarts from the last value written by SaveStats
		// or IncreaseAge.
		ageTimer = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat("AgeTimer");
		dogAge = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("DogAge");
		if (myGUI != null) {
			myGUI.label[16].text = LanguageManager.uiText[1] + dogAge.ToString();
		}
		// Stopping first means that when IncreaseAge calls CheckAge again, only one copy of each
		// coroutine is left running.
		StopCoroutine ("IncreaseAge");
		StopCoroutine ("AgeTimer");
		// Example: a stored AgeTimer of 600 ages the dog after 600 s, then IncreaseAge stores 2400
		// s for every year after.
		StartCoroutine ("IncreaseAge", ageTimer);
		StartCoroutine ("AgeTimer", 0f);
		Debug.Log("Age timer: " + ageTimer);

	}	
	IEnumerator IncreaseAge (ObscuredFloat waitTime) {
		yield return new WaitForSeconds (waitTime);
		dogAge++;
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("DogAge", dogAge);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("AgeTimer", 2400);
		CheckAge();
	}
	IEnumerator AgeTimer (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		// Counts the field down once a second so SaveStats can store the seconds left; rounding
		// keeps it whole.
		ageTimer = ageTimer - 1;
		ageTimer = Mathf.Round (ageTimer);
		if (enabled == true)
			StartCoroutine("AgeTimer", 1f);
	}
	public static void AddExp (float exp) { 
		// The threshold is read from prefs on every call; 0 or less, as before any level-up is
		// saved, means 100.
		nextExp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat ("NextExp");
		if (nextExp <= 0)
			nextExp = 100;
		playerExp = playerExp + exp;
		// At most one level per call. Example: 90 exp, threshold 100, gain 20 gives 110, so the
		// level goes up, 10 exp remains and the next threshold is 250.
		if (playerExp >= nextExp){
			playerLevel++;
			playerExp = playerExp - nextExp;
			nextExp = nextExp * 2.5f;
			nextExp = Mathf.RoundToInt(nextExp);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("PlayerLevel", playerLevel);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("PlayerExp", playerExp);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat ("NextExp", nextExp);
			if (myGUI != null) {
				myGUI.label[15].text = LanguageManager.uiText[0] + playerLevel.ToString();
			}
		}
		if (myGUI != null) {
			myGUI.label[15].text = LanguageManager.uiText[0] + playerLevel.ToString();
			// The fill is playerExp / nextExp; 10 of 250 gives 0.04.
			myGUI.dogBar[0].fillAmount = playerExp * 100 / nextExp * 0.01f;
		}
	}
	void OnApplicationFocus (bool focusStatus) {
		if (focusStatus == false) {
			SaveStats();
		}
	}
	
	IEnumerator FindGUI (float waitTime) {
		yield return new WaitForSeconds (waitTime);
		myGUI = GameObject.FindGameObjectWithTag ("GUI").GetComponent<MyHomeGUI>();
		// Yielding a non-null value waits one frame before the next step.
		yield return 1;
		nextExp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat ("NextExp");
		playerLevel = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt ("PlayerLevel");
		dogHunger = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat ("DogHunger");
		dogEndurance = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat ("DogEndurance");
		dogHappiness = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat ("DogHappiness");
		yield return 5;
		// Adding zero only redraws the level label and the experience bar.
		AddExp(0);
		myGUI.label[16].text = LanguageManager.uiText[1] + dogAge.ToString();
		yield return 6;
		if (ageStarted == 0) {
			ageStarted = 1;
			CheckAge ();
		}
	
	}
}
