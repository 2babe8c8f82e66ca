/*
 * Ends the run when the player crosses; each non-player crossing before that lowers the prize of
 * 50 by 10, with a floor of 10.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_2_Finish : MonoBehaviour {
	public Minigame_2_Manager miniManager;
	public ObscuredInt dogPrize;

	void Start() {
		dogPrize = 50;
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			other.SendMessage("Stop");
			if(dogPrize < 10) {
				dogPrize = 10;
			}
			miniManager.StopGame(dogPrize);
		}else{
			other.SendMessage("Stop_AI");
			dogPrize -= 10;
		}
	}
}
