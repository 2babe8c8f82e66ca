using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;

/// <summary>
/// Drives the online town screens: connection status, chat, dog commands, leaving to home or arena,
/// and the ad banner. The window and label arrays are used by index, so their inspector order must
/// match the indices used here.
/// </summary>
public class OnLine_Town_UI : MonoBehaviour
{
	private AsyncOperation asyncLoading;

	public GameObject onlineDog;
	public GameObject[] window;
	public Text[] label;
	public InputField chatInput;
	
	[HideInInspector]
	public bool ccuMax, noInternet;
	
	private bool isPlayerJoined;
	
	public TextMesh offlineTownTextMesh, arenaTextMesh;
	public TextMesh[] parkDirTextMesh;
	
	public OnLine_TownManager townManager;


	void Start()
	{
		asyncLoading = null;
		
		label[4].text = LanguageManager.menuText[10]; //Quit
		
		label[2].text = LanguageManager.onlineText[11]; //Do you want to leave game?
		label[6].text = LanguageManager.onlineText[12]; //Please wait..
		label[7].text = LanguageManager.onlineText[13]; //Where would you like to go?
		label[8].text = LanguageManager.onlineText[14]; //Offline Town
		label[9].text = LanguageManager.onlineText[15]; //Arena
		label[10].text = LanguageManager.onlineText[16]; //No
		label[11].text = LanguageManager.onlineText[17]; //Yes
		label[12].text = LanguageManager.onlineText[27]; //You can't do it
		label[13].text = LanguageManager.onlineText[19]; //Do you want to go to the Arena?
		label[15].text = LanguageManager.onlineText[29]; //Bad words are not allowed.
		
		offlineTownTextMesh.text = LanguageManager.uiText[15]; //Offline Town
		arenaTextMesh.text = LanguageManager.onlineText[18]; //Arena
		
		for(int i = 0; i < 3; i++)
		{
			parkDirTextMesh[i].text = LanguageManager.uiText[16]; //Dog Park
		}
		
		Banner_Show();
	}
	
	void Update()
	{
		//**** Photon Load ****//
		if(isPlayerJoined == false)
        {
			//**** Max ****//
			if(ccuMax == false)
			{
				// This text is rewritten every frame until the player joins, which animates the
				// dots.
				label[0].text = LanguageManager.onlineText[0] + GetConnectingDots(); //Connecting to online Quest Town
        		label[1].text = LanguageManager.onlineText[3]; //No net connection! Please, try to connect again..
            		
				if(noInternet)
				{
					label[0].text = LanguageManager.onlineText[6]; //No internet
					label[1].text = LanguageManager.onlineText[4]; //Please, play in offline mode
				}
				else if(PhotonNetwork.connectionStateDetailed == ClientState.Joined)
            	{
             		label[0].text = LanguageManager.onlineText[1]; //Connected to Town
             		window[0].SetActive(false);
             		window[1].SetActive(true);
             		// Once this is set, the status block never runs again, so later connection
             		// changes are not shown here.
             		isPlayerJoined = true;
            	}
			}
			//**** Non Max ****//
			else if(ccuMax == true)
			{
				label[0].text = LanguageManager.onlineText[5]; //No free slots to enter in Town
				label[1].text = LanguageManager.onlineText[4]; //Please, play in offline mode
			}
        }
		
		// Escape only closes the offline-town question (window 3) and returns to the main town
		// window.
		if(Input.GetKeyDown(KeyCode.Escape) && window[3].activeSelf)
		{
			window[1].SetActive(true);
			window[3].SetActive(false);
		}
		
		//**** Async Loading ****//
		if(asyncLoading != null)
        {
        	label[5].text = MathFunc.Rounding(asyncLoading.progress, 2) * 100.0f + "%";
        }
	}
	
	//**** Send Chat Message ****//
	public void Button_Send_Chat_Message()
	{
		if(townManager != null)
		{
			string lastMessage = chatInput.text;
			
			// The bad-word check runs before the empty check. A flagged message opens the warning
			// and stays in the field.
			if(BadWordsManager.CheckWord(lastMessage) == false)
			{
				// Only the empty string and a single space are rejected. Other whitespace-only
				// text is sent.
				if(lastMessage != string.Empty && lastMessage != " ")
				{
    				townManager.PostChatMessage(PhotonNetwork.playerName, lastMessage);
    				lastMessage = string.Empty;
    				chatInput.text = string.Empty;
					// Moves the chat field back to its lower position after sending.
					Input_Field_Set(1);
				}
			}
			else
			{
				window[6].SetActive(true);
			}
		}
	}
	
	//**** Close Bad Word Warning ****//
	public void Button_Close_Bad_Word_Warning()
	{
		window[6].SetActive(false);
	}
	
	//**** Send Action - Bark ****//
	public void Button_Send_Bark_Sound()
	{
		// SendMessage matches methods by name as a string, so renaming the dog's handlers breaks
		// these buttons without a compile error.
		onlineDog.SendMessage("Bark");
	}

	//**** Send Action - Stand Up ****//
	public void Button_Send_Stand_Command()
	{
		onlineDog.SendMessage("StandUp");
	}

	//**** Send Action - Sit Down ****//
	public void Button_Send_Sit_Command()
	{
		onlineDog.SendMessage("SitDown");
	}

	//**** Send Action - Lie Down ****//
	public void Button_Send_Lie_Command()
	{
		onlineDog.SendMessage("LieDown");
	}

	//**** Send Action - Jump ****//
	public void Button_Send_Jump_Command()
	{
		onlineDog.SendMessage("DoJump");
	}

	//**** Send Action - Dash ****//
	public void Button_Send_Dash_Command()
	{
		onlineDog.SendMessage("DoDash");
	}

	//**** Save Data - Goto Own Town ****//
	public void Button_Quit_Town()
	{
		// Stats are saved before the disconnect and scene change.
		DogStats.SaveStats();
		
		PhotonNetwork.Disconnect();
  		window[0].SetActive(false);
		window[1].SetActive(false);
		window[2].SetActive(true);
		window[3].SetActive(false);
		
		//**** Show Ads ****//
		AdsManager.Show_Interstitial_Ad();
		
		//**** Async Loading ****//
		asyncLoading = SceneManager.LoadSceneAsync("02_MyHome", LoadSceneMode.Single);
	}

	//**** Save Data - Goto Own Town ****//
	public void Button_Town_Yes()
	{
		DogStats.SaveStats();
		
		PhotonNetwork.Disconnect();
  		window[0].SetActive(false);
		window[1].SetActive(false);
		window[2].SetActive(true);
		window[3].SetActive(false);
		// Update overwrites this with the real progress as soon as asyncLoading is set below.
		label[5].text = "100%";
		
		//**** Show Ads ****//
		AdsManager.Show_Interstitial_Ad();
		
		//**** Load Town ****//
		asyncLoading = SceneManager.LoadSceneAsync("02_MyHome", LoadSceneMode.Single);
	}
	
	public void Button_Town_No()
	{
		window[1].SetActive(true);
		window[3].SetActive(false);
	}

	//**** Load Arena ****//
	public void Button_Arena_Yes()
	{
		DogStats.SaveStats();
		
		PhotonNetwork.Disconnect();
  		window[0].SetActive(false);
		window[1].SetActive(false);
		window[2].SetActive(true);
		label[5].text = "100%";
		// The arena loads through PhotonNetwork.LoadLevel and leaves asyncLoading null, so the
		// label keeps showing "100%".
		PhotonNetwork.LoadLevel("03_OnLine_1");
	}
	
	public void Button_Arena_No()
	{
		window[1].SetActive(true);
		window[5].SetActive(false);
	}

	public void ArenaAsk()
	{
		window[1].SetActive(false);
		window[5].SetActive(true);
	}
	
	void Banner_Hide()
	{
		// Stopping by name only affects coroutines started by name, as in Button_Banner_Hide.
		StopCoroutine("ShowBannerThread");
		AdsManager.HideBanner();
		window[4].SetActive(false);
	}

	void Banner_Show()
	{
		AdsManager.ShowBanner();
		window[4].SetActive(true);
	}

	public void Button_Banner_Hide()
	{
		AdsManager.HideBanner();
		window[4].SetActive(false);
		
		StopCoroutine("ShowBannerThread");
		// The timer restarts on every tap, so the banner returns 45 seconds after the last hide.
		StartCoroutine("ShowBannerThread", 45.0f);
	}

	public void OffLineTownAsk()
	{
		window[1].SetActive(false);
		window[3].SetActive(true);
	}
	
	public void Input_Field_Set(int chatField)
	{
		if(chatField == 0)
		{
			// A value of 0 places the field at y 56. Any other value places it at y -184.
			chatInput.GetComponent<RectTransform>().anchoredPosition = new Vector2(-36, 56);
		}
		else
		{
			chatInput.GetComponent<RectTransform>().anchoredPosition = new Vector2(-36, -184);
		}
	}
	
	private IEnumerator ShowBannerThread(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		AdsManager.ShowBanner();
		window[4].SetActive(true);
	}
	
	private string GetConnectingDots()
	{
  		string dots = string.Empty;
  		// This cycles 0 to 3 dots, three steps per second. At 1.0 s, 3 % 4 = 3 gives "...". At 1.5
  		// s, 4.5 % 4 = 0.5 gives "".
  		int dotsCount = Mathf.FloorToInt(Time.timeSinceLevelLoad * 3 % 4);

  		for(int i = 0; i < dotsCount; i++)
  		{
   			dots += ".";
  		}

  		return dots;
 	}
}
