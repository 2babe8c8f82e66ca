/*
 * When the player enters its trigger, takes 10 off the prize held by the object tagged Finish.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Minigame_2_Obstacle : MonoBehaviour {
	public Minigame_2_Finish miniFinish;
	public int dogPrize;

	void Start() {
		dogPrize = 50;
		miniFinish = GameObject.FindGameObjectWithTag("Finish").GetComponent<Minigame_2_Finish>();
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player") {
			miniFinish.dogPrize -= 10;
		}
	}
}
