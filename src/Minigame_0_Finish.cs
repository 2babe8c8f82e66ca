/*
 * Starts the prize at 50 and takes 10 off for each non-player dog that enters the trigger before
 * the player; the player's arrival stops its dog and hands the current prize to StopGame.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_0_Finish : MonoBehaviour
{
	public Minigame_0_Manager miniManager;
	private ObscuredInt dogPrize;
	
	void Start()
	{
		dogPrize = 50;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			other.SendMessage("Stop");
			miniManager.StopGame(dogPrize);
		}
		else
		{
			other.SendMessage("Stop_AI");
			dogPrize = dogPrize - 10;
		}
	}
}
