/*
 * Runs the timing race. StartGame sends Ready to the player's dog and Ready_AI to four opponents
 * held by Minigame_0_Spawner, then starts SpeedUpAI. While the game runs, Update sweeps the UI
 * slider between 0 and 100 and grades each left click by the slider's position, sending SpeedUp to
 * the player's dog. StopGame, called from Minigame_0_Finish, ends the race, shows the placing and
 * rewards, and adds the prize to saved money and to experience.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_0_Manager : MonoBehaviour
{
	public ObscuredBool isGameStarted;
	private ObscuredBool incIndicator;
	private Minigame_0_Spawner miniSpawner;
	private Minigame_0_UI miniGUI;
	/// <summary>
	/// One slot per opponent, rewritten on every SpeedUpAI pass.
	/// </summary>
	private ObscuredInt[] chance;
	
	void Start()
	{
		isGameStarted = false;
		miniSpawner = GetComponent<Minigame_0_Spawner>();
		miniGUI = GetComponent<Minigame_0_UI>();
		chance = new ObscuredInt[4];
	}
	
	void Update()
	{
		if(isGameStarted)
		{
			// Reverses direction at either end; at 32 per second, one sweep from 0 to 100 takes
			// about 3.1 seconds.
			if(miniGUI.indicator.value >= 100)
			{
				incIndicator = false;
			}
			else if(miniGUI.indicator.value <= 0)
			{
				incIndicator = true;
			}
			
			if(incIndicator)
			{
				miniGUI.indicator.value += Time.deltaTime * 32.0f;
			}
			else
			{
				miniGUI.indicator.value -= Time.deltaTime * 32.0f;
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				// Grades: 46–54 sends 0 (speed 3.7), 22–46 and 54–78 send 1 (2.7), and 0–22 and
				// 78–100 send 2 (1.7). Example: a click at 60 sends SpeedUp 1.
				if(miniGUI.indicator.value >= 46 && miniGUI.indicator.value <= 54)
				{
					miniSpawner.myDog.SendMessage("SpeedUp", 0);
				}
				else if(miniGUI.indicator.value >= 0 && miniGUI.indicator.value <= 22)
				{
					miniSpawner.myDog.SendMessage("SpeedUp", 2);
				}
				else if(miniGUI.indicator.value > 22 && miniGUI.indicator.value < 46)
				{
					miniSpawner.myDog.SendMessage("SpeedUp", 1);
				}
				else if(miniGUI.indicator.value >= 78 && miniGUI.indicator.value <= 100)
				{
					miniSpawner.myDog.SendMessage("SpeedUp", 2);
				}
				else if(miniGUI.indicator.value > 54 && miniGUI.indicator.value < 78)
				{
					miniSpawner.myDog.SendMessage("SpeedUp", 1);
				}
				
				// Each click restarts the sweep from 0 going up, so the slider needs about 1.4
				// seconds to climb back into the 46–54 band.
				miniGUI.indicator.value = 0.0f;
				incIndicator = true;
			}
		}
	}
	
	public void StartGame()
	{
		miniSpawner.myDog.SendMessage("Ready");
		
		miniSpawner.opponentsDog[0].SendMessage("Ready_AI");
		miniSpawner.opponentsDog[1].SendMessage("Ready_AI");
		miniSpawner.opponentsDog[2].SendMessage("Ready_AI");
		miniSpawner.opponentsDog[3].SendMessage("Ready_AI");
		
		isGameStarted = true;
		// Started by name so that StopGame can end it with StopCoroutine using the same string.
		StartCoroutine("SpeedUpAI", 1.8f);
	}
	
	public void StopGame(int prize)
	{
		isGameStarted = false;
		StopCoroutine("SpeedUpAI");
		
		miniGUI.indicator.value = 0;
		
		miniGUI.window[4].SetActive(true);
		miniGUI.label[2].text = LanguageManager.miniGamesText[0]; //You finished at...
		
		// The prize maps to the placing: 50 is first and 10 is fifth. Example: if two opponents
		// finish first, the prize is 30, the label reads third place, and experience is floor(30 ×
		// 1.4) = 42.
		if(prize == 50)
		{
			miniGUI.label[3].text = LanguageManager.miniGamesText[1] + 1; //1-th place
		}
		if(prize == 40)
		{
			miniGUI.label[3].text = LanguageManager.miniGamesText[1] + 2; //2-th place
		}
		if(prize == 30)
		{
			miniGUI.label[3].text = LanguageManager.miniGamesText[1] + 3; //3-th place
		}
		if(prize == 20)
		{
			miniGUI.label[3].text = LanguageManager.miniGamesText[1] + 4; //4-th place
		}
		if(prize == 10)
		{
			miniGUI.label[3].text = LanguageManager.miniGamesText[1] + 5; //5-th place
		}
		
		miniGUI.label[4].text = LanguageManager.miniGamesText[2] + prize; //Money prize: 
		miniGUI.label[5].text = LanguageManager.miniGamesText[3] + Mathf.FloorToInt(prize * 1.4f); //Experience got:
		
		ObscuredPrefs.SetInt("PlayerMoney", ObscuredPrefs.GetInt("PlayerMoney") + prize);
		
		DogStats.dogHappiness = 100;
		
		float exp = Mathf.Floor(prize * 1.4f);
		DogStats.AddExp(exp);
	}
	
	private IEnumerator SpeedUpAI(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		if(isGameStarted)
		{
			for(int i = 0; i < 4; i++)
			{
					// Integer Random.Range gives 0 to 99. Values 0–2 (3%) send grade 2, values
					// 3–10 (8%) send grade 1, and the other 89% send grade 0, the top speed.
					chance[i] = Random.Range(0, 100);
				
					if(chance[i] <= 2)
					{
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 2);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 2);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 2);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 2);
					}
					else if(chance[i] >= 3 && chance[i] <= 10)
					{
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 1);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 1);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 1);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 1);
					}
					else if(chance[i] >= 11 && chance[i] <= 100)
					{
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 0);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 0);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 0);
						miniSpawner.opponentsDog[i].SendMessage("SpeedUp_AI", 0);
					}
			}

			// Each pass schedules the next one 1.8 seconds later, but only while the game is still
			// running.
			StartCoroutine("SpeedUpAI", 1.8f);
		}
		else
		{
			StopCoroutine("SpeedUpAI");
		}
	}
}
