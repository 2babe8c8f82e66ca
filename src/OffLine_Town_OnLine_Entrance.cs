/*
 * Opens the online-town prompt when a Player-tagged collider enters.
 */
using UnityEngine;

public class OffLine_Town_OnLine_Entrance : MonoBehaviour {
	public MyHomeGUI myGUI;
	void OnTriggerEnter(Collider coll) {
		if(coll.tag == "Player") {
			myGUI.OnLineTownAsk();
		}
	}
} // class...
