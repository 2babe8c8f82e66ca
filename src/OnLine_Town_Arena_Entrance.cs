/*
 * Opens the arena prompt when the local player's own networked dog enters.
 */
using UnityEngine;

public class OnLine_Town_Arena_Entrance : MonoBehaviour {
	public OnLine_Town_UI townGUI;
	void OnTriggerEnter(Collider coll) {
		if(coll.GetComponent<PhotonView>().isMine) {
			townGUI.ArenaAsk();
		} // if is mine...
	} // OnTriggerEnter()...
} // class...
