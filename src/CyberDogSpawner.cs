using UnityEngine;
using System;

/// <summary>
/// Spawns the cyber dog at this position unless it was already caught today.
/// </summary>
public class CyberDogSpawner : MonoBehaviour
{
	public MyHomeGUI mGUI;
	
	private int day;
	private int lastDay;
	private int isCyberDogWasCaught;
	private GameObject cyberDog;

	void Start()
	{
		day = DateTime.Now.Day;
		lastDay = PlayerPrefs.GetInt("LastDay");
		isCyberDogWasCaught = PlayerPrefs.GetInt("IsCyberWasCaught");

		// CatchMe stores the day of the month with the caught flag. Only that day is compared, so on
		// any other day the stored flag is ignored.
		if(day != lastDay)
		{
			isCyberDogWasCaught = 0;
		}
		
		if(isCyberDogWasCaught == 0)
		{
			SpawnCyberDog();
		}
	}

	void SpawnCyberDog()
	{
		cyberDog = Instantiate(Resources.Load("Prefabs/Singleplayer/Dogs/SP_Dog_Cyber"), transform.position, Quaternion.identity) as GameObject;
		cyberDog.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Resources.Load<Texture2D>("DogFur/dog_cyber"));
		// Sent by message because AssignGUI is private in CyberDogController.
		cyberDog.SendMessage("AssignGUI", mGUI);
	}
}
