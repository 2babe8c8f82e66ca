/*
 * Each array is a public static field, so assigning an element anywhere changes that text for
 * every later reader. Callers pick a text only by its position, so inserting, removing or
 * reordering an entry shifts every index after it.
 */
using UnityEngine;

/// <summary>
/// The English texts of the UI, read by index.
/// </summary>
public static class LanguageManager {
	/// <summary>
	/// Eighteen entries, indices 0 to 17.
	/// </summary>
	public static string[] uiText = {
		"Level: ",
		"Age: ",
		"Menu",
		"Shop",
		"Barber",
		"Mini-games",
		"Main menu",
		"Stand",
		"Sit",
		"Lie",
		"Jump",
		"Dash",
		"Back",
		"Go to the online town?",
		"Online Town",
		"Offline Town",
		"Dog Park",
		"Trails"
	};

	/// <summary>
	/// Only index 10 has text; the ten empty strings hold indices 0 to 9 so that "Quit" stays at
	/// 10.
	/// </summary>
	public static string[] menuText = {
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"Quit"
	};

	/// <summary>
	/// Thirteen entries, indices 0 to 12.
	/// </summary>
	public static string[] shopText = {
		"Shop",
		"Buy",
		"Wear",
		"Hats",
		"Glasses",
		"Apply",
		"Kennels",
		"Food",
		"Skins",
		"Wings",
		"Clothes",
		"Socks",
		"Collars"
	};

	/// <summary>
	/// Thirty entries, indices 0 to 29. Index 25 is empty but still takes its slot, and index 29 is
	/// the bad-words message.
	/// </summary>
	public static string[] onlineText = {
		"Connecting to online Quest Town",
		"Connected to Town",
		"Waiting for an opponent",
		"No net connection! Please, try to connect again..",
		"Please, play in offline mode",
		"No free slots to enter in Town",
		"No internet",
		"\u2642 ",
		"\u2640 ",
		"Level: ",
		"Age: ",
		"Do you want to leave game?",
		"Please wait..",
		"Where would you like to go?",
		"Offline Town",
		"Arena",
		"No",
		"Yes",
		"Arena",
		"Do you want to go to the Arena?",
		"Confirm when you are ready",
		"You won!",
		"You lost!",
		"Draw!",
		"Your opponent left the game.",
		"",
		"Internet connection needed",
		"You can't do it",
		"Players: ",
		"Bad words are not allowed."
	};

	/// <summary>
	/// Eight entries, indices 0 to 7.
	/// </summary>
	public static string[] miniGamesText = {
		"You finished at",
		"Place: ",
		"Money prize: ",
		"Experience got: ",
		"Tap at the right moment to run faster!",
		"Keep your balance as long as you can!",
		"Switch lanes and dodge the obstacles!",
		"Do you want to quit?"
	};
}
