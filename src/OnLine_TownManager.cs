/*
 * Keeps a shared chat log: each message goes by RPC to every client, and each client appends it,
 * trims the list to the newest 32 and redraws the chat label.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OnLine_TownManager : Photon.MonoBehaviour {
	public OnLine_Town_UI tGUI;
	public List<string> messages;
	
	public void PostChatMessage(string dogName,string chatMessage) {
		object[] message = new object[] {dogName,chatMessage};
		photonView.RPC("PostMessage",PhotonTargets.All,message);
	} // PostChatMessage()...
	
	[PunRPC]
	public void PostMessage(string dName,string message) {
		string aMessage = dName+": "+message;
		messages.Add(aMessage);
		// The 33rd message drops the oldest one, so at most 32 are kept.
		if(messages.Count>32) {
			messages.RemoveAt(0);
		}
		UpdateChatBox();
	} // PostMessage()...
	
	private void UpdateChatBox() {
		// The label is rebuilt from scratch each time, with every line prefixed by a newline.
		tGUI.label[3].text = string.Empty;
		for(int i=0;i<messages.Count;i++) {
			tGUI.label[3].text += "\n" + messages[i];
		}
	} // UpdateChatBox()...
	
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
	} // OnPhotonSerializeView()...
} // class...
