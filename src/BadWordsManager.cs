using UnityEngine;
using System.Text.RegularExpressions;

public static class BadWordsManager {
	private static string[] badWords = { "damn", "crap", "shit", "bastard", "arse" };

	// True when a whole word of the message, in any case, is on the list.
	public static bool CheckWord(string message){
		if(string.IsNullOrEmpty(message)){
			return false;
		}
		foreach(string word in Regex.Split(message.ToLowerInvariant(), "[^a-z]+")){
			if(System.Array.IndexOf(badWords, word) >= 0){
				return true;
			}
		}
		return false;
	}
}
