/*
 * Opens the offline-town prompt when the locally owned networked dog enters.
 */
using UnityEngine;

public class OnLine_Town_OffLine_Entrance : MonoBehaviour {
	public OnLine_Town_UI townGUI;
	void OnTriggerEnter(Collider coll) {
		if(coll.GetComponent<PhotonView>().isMine) {
			townGUI.OffLineTownAsk();
		} // if is mine...
	} // OnTriggerEnter()...
} // class...
