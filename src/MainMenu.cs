using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Xml.Serialization;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif

public class MainMenu : MonoBehaviour {
	private MainMenuGUI mGUI;

	private int dogExist;

	private GameObject menuDogNew;
	private GameObject menuDog;
	private GameObject menuKennel;

	private AsyncOperation asyncLoading = null;

	public Transform pos_0;
	public Transform pos_1;

	private Transform menuDogHead;
	private Transform menuDogSpine;

	private int graphicsLevel;
	private int audioLevel;

	public int day;
	private int lastDay;

	private ObscuredInt isPlayerRewarded;

	private float fillFloat;

	void Start(){
		asyncLoading = null;
		mGUI = this.GetComponent<MainMenuGUI>();

		//Set Graphics level
		graphicsLevel = PlayerPrefs.GetInt("GraphicsLevel");

		//Set Audio Level
		audioLevel = PlayerPrefs.GetInt("AudioLevel");

		Settings_Graphics(graphicsLevel);
		Settings_Audio(audioLevel);

		//Is dog exist?
		dogExist = ObscuredPrefs.GetInt ("DogExist");
		if (dogExist == 0) {
			mGUI.window[9].SetActive(false);
		} else {
			//Instantiate the dog
			menuDog = Instantiate(Resources.Load("Prefabs/Shop/DummyDog_"+ ObscuredPrefs.GetInt ("DogBreed")), new Vector3(0.5f, 0.5f, 1.5f), Quaternion.Euler(0,225,0)) as GameObject;

			//Change fur colour
			menuDog.GetComponentInChildren<SkinnedMeshRenderer> ().material.SetTexture ("_MainTex", Resources.Load<Texture>("DogFur/dog_" + ObscuredPrefs.GetInt ("DogColour")));
			menuDog.GetComponentInChildren<SkinnedMeshRenderer> ().material.SetTexture ("_ClothTex", Resources.Load<Texture>("Clothes/Cloth_" + ObscuredPrefs.GetInt ("WearedCloth")));
			menuDog.GetComponentInChildren<SkinnedMeshRenderer> ().material.SetTexture ("_SocksTex", Resources.Load<Texture>("Socks/Socks_" + ObscuredPrefs.GetInt ("WearedSocks")));

			//Instantiate the hat to head bone
			menuDogHead = menuDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/cu_puppy_spine2/cu_puppy_neck0/cu_puppy_neck1/cu_puppy_head/headSlot");
			menuDogSpine = menuDog.transform.Find("cu_puppy_spine/cu_puppy_spine1/spineSlot");

			GameObject hat = Instantiate (Resources.Load ("Prefabs/Shop/Hats/ShopHat_" + ObscuredPrefs.GetInt ("WearedHat")), menuDogHead.position, menuDogHead.rotation) as GameObject;
			hat.transform.parent = menuDogHead;

			GameObject glasses = Instantiate (Resources.Load ("Prefabs/Shop/Glasses/ShopGlasses_" + ObscuredPrefs.GetInt ("WearedGlasses")), menuDogHead.position, menuDogHead.rotation) as GameObject;
			glasses.transform.parent = menuDogHead;

			GameObject wings = Instantiate (Resources.Load ("Prefabs/Shop/Wings/Wings_" + ObscuredPrefs.GetInt ("WearedWings")), menuDogSpine.position, menuDogSpine.rotation) as GameObject;
			wings.transform.parent = menuDogSpine;
		}

		//Instantiate the kennel
		menuKennel = Instantiate(Resources.Load("Prefabs/Singleplayer/Kennels/Kennel_"+ ObscuredPrefs.GetInt ("AppliedKennel")), new Vector3(1.2f, 0.5f, 2.2f), Quaternion.Euler(0,225,0)) as GameObject;

		day = System.DateTime.Now.Day;
		lastDay = PlayerPrefs.GetInt("RewardLastDay");
		isPlayerRewarded = ObscuredPrefs.GetInt("IsPlayerRewarded");
		Debug.Log("is player rewarded: " + isPlayerRewarded);

		if(day != lastDay){
			isPlayerRewarded = 0;
			ObscuredPrefs.SetInt("IsPlayerRewarded", 0);
			Debug.Log("new day");
		}

		if(isPlayerRewarded >= 3){
			mGUI.window[12].SetActive(false);
		}
	}

	void LateUpdate(){
		//Android back button
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (mGUI.window[4].activeSelf) { //Settings
				mGUI.window[0].SetActive(true);
				mGUI.Window_Settings();
			}
			else if (mGUI.window[3].activeSelf) { //New Dog Warning
				mGUI.Window_New_Dog_Warning();
			}
			else if (mGUI.window[1].activeSelf) { //Dog Creation
				mGUI.Window_Dog_Creation();
				mGUI.window[0].SetActive(true);
				if(menuDogNew != null){
					menuDogNew.SetActive(false);
				}
			}
			else if (mGUI.window[0].activeSelf) { //Main menu
				mGUI.Window_Ask_Quit();
			}
		}

		//Load scene progress display
		if(asyncLoading != null){
			mGUI.label[14].text = MathFunc.Rounding(asyncLoading.progress, 2) * 100f + "%";
		}

		//Smoothly transdforms camera position
		if(mGUI.window[1].activeSelf && Camera.main.transform.position != pos_1.position){
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, pos_1.position, 3f * Time.deltaTime);
			Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, pos_1.rotation, 5f * Time.deltaTime);
		} else if(!mGUI.window[1].activeSelf && Camera.main.transform.position != pos_0.position){
			Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, pos_0.position, 3f * Time.deltaTime);
			Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, pos_0.rotation, 5f * Time.deltaTime);
		}

		//Rotate reward rays
		if(mGUI.window[0].activeSelf && isPlayerRewarded < 3){
			if(fillFloat < 1){
				fillFloat += Time.deltaTime * 0.5f;
			} else {
				fillFloat = 0;
			}
			mGUI.adRays.fillAmount = MathFunc.Rounding(fillFloat, 3);
		}
	}

	public void Game_Continue(){ 
		mGUI.window[0].SetActive(false);
		mGUI.Window_Loading();

		//Interstitial
		AdsManager.Show_Interstitial_Ad();

		asyncLoading = SceneManager.LoadSceneAsync ("02_MyHome", LoadSceneMode.Single);
	}

	public void Game_New(){ 
		if(dogExist == 0){
			mGUI.window[0].SetActive(false);
			mGUI.Window_Dog_Creation ();
			mGUI.window[6].SetActive(true);
			mGUI.window[7].SetActive(false);
			mGUI.window[8].SetActive(false);
			mGUI.window[10].SetActive(false);
		} else {
			mGUI.Window_New_Dog_Warning();
		}
	}

	public void Game_Settings(){ 
		mGUI.window[0].SetActive(false);
		mGUI.Window_Settings();
	}

	public void Settings_Graphics(int setting){
		if (setting == 0) {
			QualitySettings.SetQualityLevel (0, true);
			Camera.main.SendMessage("FancyGraphicsOff");

			graphicsLevel = 0;
			PlayerPrefs.SetInt("GraphicsLevel", graphicsLevel);
			PlayerPrefs.SetInt("FancyGraphics", 0);
		} else if(setting == 1){
			QualitySettings.SetQualityLevel (1, true);
			Camera.main.SendMessage("FancyGraphicsOff");

			graphicsLevel = 1;
			PlayerPrefs.SetInt("GraphicsLevel", graphicsLevel);
			PlayerPrefs.SetInt("FancyGraphics", 0);
		} else if(setting == 2){
			QualitySettings.SetQualityLevel (1, true);
			Camera.main.SendMessage("FancyGraphicsOn");

			graphicsLevel = 2;
			PlayerPrefs.SetInt("GraphicsLevel", graphicsLevel);
			PlayerPrefs.SetInt("FancyGraphics", 1);
		} else {
			QualitySettings.SetQualityLevel (0, true);
			Camera.main.SendMessage("FancyGraphicsOff");

			graphicsLevel = 0;
			PlayerPrefs.SetInt("GraphicsLevel", graphicsLevel);
			PlayerPrefs.SetInt("FancyGraphics", 0);
		}
	}

	public void Settings_Audio(int setting){
		if (setting == 0) {
			AudioListener.volume = 1;
			audioLevel = setting;
			PlayerPrefs.SetInt("AudioLevel", audioLevel);
		} else if(setting == 1){
			AudioListener.volume = 0;
			audioLevel = setting;
			PlayerPrefs.SetInt("AudioLevel", audioLevel);
		} else {
			AudioListener.volume = 1;
			audioLevel = setting;
			PlayerPrefs.SetInt("AudioLevel", audioLevel);
		}
	}

	public void Game_Quit(){ 
		Application.Quit();

	}

	public void Game_Rate(){ 
		if(Application.platform == RuntimePlatform.Android){
			Application.OpenURL("market://details?id=com.galvaVex.CutePocketPuppy3DPart2");

		}

	}

	public void ChooseGender(int gender){
		ObscuredPrefs.SetInt ("DogGender", gender);
		if(menuDogNew != null){
			if (!menuDogNew.activeSelf) {
				menuDogNew.SetActive (true);
			}
			menuDogNew.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_0"));
		} else {
			menuDogNew = Instantiate(Resources.Load("Prefabs/MainMenu/MainMenuDogNew_0"), new Vector3(0.5f,0.5f,1.5f), Quaternion.Euler( 0, 225, 0)) as GameObject;
			menuDogNew.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_0"));
		}
		mGUI.Window_Gender();
		mGUI.Window_Colour();
	}

	public void ChooseColour(int colour){
		if(menuDogNew != null){
			ObscuredPrefs.SetInt("DogColour", colour);
			if(!menuDogNew.activeSelf){
				menuDogNew.SetActive(true);
			} 
			menuDogNew.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + colour));
		} else {
			ObscuredPrefs.SetInt("DogColour", colour);
			menuDogNew = Instantiate(Resources.Load("Prefabs/MainMenu/MainMenuDogNew_0"), new Vector3(0.5f,0.5f,1.5f), Quaternion.Euler( 0, 225, 0)) as GameObject;
			menuDogNew.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + colour));
		}
	}

	public void ColourToBreed(){
		mGUI.Window_Colour();
		mGUI.Window_Breed();
	}
		
	public void ChooseBreed(int breed){
		ObscuredPrefs.SetInt ("DogBreed", breed);
		if(menuDogNew != null){
			Destroy(menuDogNew.gameObject);
			menuDogNew = Instantiate(Resources.Load("Prefabs/MainMenu/MainMenuDogNew_"+breed), new Vector3(0.5f,0.5f,1.5f), Quaternion.Euler( 0, 225, 0)) as GameObject;
			menuDogNew.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture>("DogFur/dog_" + ObscuredPrefs.GetInt ("DogColour")));
		}
	}

	public void BreedToName(){
		mGUI.Window_Breed();
		mGUI.Window_Name();
	}

	public void Button_Back(){ 
		if(menuDogNew != null){
			menuDogNew.SetActive(false);
		}
		mGUI.Window_Dog_Creation();
		mGUI.window[0].SetActive(true);
	}

	public void Button_Back_Setting(){ 
		if(mGUI.window[4].activeSelf){
			mGUI.window[0].SetActive(true);
			mGUI.Window_Settings();
		}
	}

	public void Button_Play(){
		if (mGUI.nameInputField.text != string.Empty) {
			ObscuredPrefs.SetFloat("DogHunger", 100);
			ObscuredPrefs.SetFloat("DogEndurance", 100);
			ObscuredPrefs.SetFloat("DogHappiness", 100);
			ObscuredPrefs.SetFloat("NextExp", 100);
			ObscuredPrefs.SetFloat("AgeTimer", 1200f);
			ObscuredPrefs.SetInt("PlayerLevel", 1);
			ObscuredPrefs.SetInt("DogAge", 1);
			ObscuredPrefs.SetInt("DogExist", 1);
			ObscuredPrefs.SetString("DogName", mGUI.nameInputField.text);
			mGUI.window[8].SetActive(false);
			mGUI.Window_Loading();

			//Interstitial
			AdsManager.Show_Interstitial_Ad();

			asyncLoading = SceneManager.LoadSceneAsync("02_MyHome");
		} else {
			mGUI.Window_NoName_Warning();
		}
	}

	public void Button_Close_New_Dog_Warning(int warning){
		if(warning == 0){
			mGUI.Window_New_Dog_Warning();
		} else if(warning == 1){
			mGUI.Window_New_Dog_Warning();
			mGUI.window[9].SetActive(false);
			dogExist = 0;
			ObscuredPrefs.SetInt ("DogExist", 0);
			Game_New();
			Destroy(menuDog.gameObject);
			Destroy(menuKennel.gameObject);
			menuKennel = Instantiate(Resources.Load("Prefabs/Singleplayer/Kennels/Kennel_"+ 0), new Vector3(1.2f, 0.5f, 2.2f), Quaternion.Euler(0,225,0)) as GameObject;
		}
	}

	public void Button_Close_Settings(){
		mGUI.window[0].SetActive(true);
		mGUI.Window_Settings();
	}

	public void Button_Close_Ask_Quit(int askQuit){
		if(askQuit == 0){
			mGUI.Window_Ask_Quit();
		} else if(askQuit == 1){
			Game_Quit();
		}
	}
}
