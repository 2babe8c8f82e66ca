/*
 * Drives the menu scenes through Game's command runner and checks the printed screen lines, the
 * saved prefs and the spawned scene objects. Play wraps the shared steps: Screen runs commands and
 * then prints the screen as lines, Line and Num read one line, Find and Tex inspect spawned
 * objects, and Menu and Home bring the game to the main menu or to a new dog at home. Most tests
 * begin with Game.Start, directly or through Play.Menu, so prefs written in a setup callback are
 * in place before the wait that carries the intro into the menu. The last test calls
 * MathFunc.Rounding directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

static class Play {
	public static string[] Screen(params string[] commands) {
		// Appending show makes the output describe the state after every command has run.
		// Splitting on newlines lets Assert.Contains on the array match whole lines, so "window 1"
		// does not match "window 12".
		return Game.Do(commands.Append("show").ToArray()).Split('\n');
	}

	public static string Line(string[] screen, string start) {
		// First throws when no line has the prefix, so a missing line fails the test rather than
		// yielding null.
		return screen.First(l => l.StartsWith(start));
	}

	public static float Num(string[] screen, string name) {
		// Takes the text after "name: ", drops a trailing dollar sign and parses it with the
		// invariant culture; for example "adRays: 12.5$" with name adRays gives 12.5.
		return float.Parse(Line(screen, name + ": ").Substring(name.Length + 2).TrimEnd('$'), CultureInfo.InvariantCulture);
	}

	public static Transform Find(string name) {
		// Returns null when no Transform has exactly this name, which the tests use to check that
		// an object is gone.
		return UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);
	}

	public static string Tex(Transform t, string slot) {
		// The texture name on the first skinned mesh under the object shows the dog's colour:
		// colour 3 gives dog_3.
		return t.GetComponentInChildren<SkinnedMeshRenderer>().material.GetTexture(slot).name;
	}

	// The menu with a dog saved as the prefs set by setup.
	public static void Menu(Action setup) {
		Game.Start("00_Intro");
		setup();
		// At 3.2 s the 3 s intro has already switched to the main menu, so the menu reads the
		// prefs that setup wrote just before.
		Game.Do("wait 3.2");
	}

	// A new dog (male, colour 3, breed 2, "Rex") made in the menu and played at home; setup runs as the home loads.
	public static void Home(Action setup = null) {
		Game.Start("00_Intro");
		Game.Do("wait 3.2", "press Game_New", "press ChooseGender 0", "press ChooseColour 3", "press ColourToBreed",
			"press ChooseBreed 2", "press BreedToName", "type Rex", "press Button_Play");
		setup?.Invoke();
		Game.Do("wait 1");
	}
}

public class MenuTests {
	[Fact]
	public void IntroOpensMainMenuAfterThreeSecondsKeepingStats() {
		Game.Start("00_Intro");
		// At 2.8 s the intro is still showing, and 0.4 s later it is not, which brackets the
		// switch at 3 s.
		Assert.Contains("scene: 00_Intro", Play.Screen("wait 2.8"));
		string[] s = Play.Screen("wait 0.4");
		Assert.Contains("scene: 01_MainMenu", s);
		Assert.Contains("window 0", s);
		// Exactly one DogStats after the scene change shows that the intro's instance was carried
		// over and not duplicated.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<DogStats>());
	}

	[Fact]
	public void NewDogIsCreatedStepByStepAndPlayedAtHome() {
		Game.Start("00_Intro");
		Assert.Contains("window 6", Play.Screen("wait 3.2", "press Game_New"));
		Assert.Contains("window 7", Play.Screen("press ChooseGender 1", "press ChooseColour 3"));
		Assert.Contains("window 10", Play.Screen("press ColourToBreed", "press ChooseBreed 2"));
		string[] s = Play.Screen("press BreedToName", "press Button_Play");
		// Play before typing a name leaves the breed window 8 open and shows window 11.
		Assert.Contains("window 8", s);
		Assert.Contains("window 11", s);
		// 0.03 s after Play the loading label reads 90%; the home scene appears after the next
		// second.
		Assert.Contains("label 14: 90%", Play.Screen("type Rex", "press Button_Play", "wait 0.03"));
		s = Play.Screen("wait 1");
		Assert.Contains("scene: 02_MyHome", s);
		Assert.Contains("label 14: Rex", s);
		// Breed 2 spawns SP_Dog_2, and colour 3 picks its texture dog_3.
		Assert.Equal("dog_3", Play.Tex(Play.Find("SP_Dog_2(Clone)"), "_MainTex"));
		Assert.Equal(1, ObscuredPrefs.GetInt("DogExist"));
		// ChooseGender 1 is saved unchanged as DogGender 1, and hunger starts full at 100.
		Assert.Equal(1, ObscuredPrefs.GetInt("DogGender"));
		Assert.Equal(100f, ObscuredPrefs.GetFloat("DogHunger"));
		Assert.Equal("Rex", ObscuredPrefs.GetString("DogName"));
	}

	[Fact]
	public void ContinueShowsTheSavedDogDressedAndItsKennelThenLoadsHome() {
		Play.Menu(() => {
			ObscuredPrefs.SetInt("DogExist", 1);
			ObscuredPrefs.SetInt("DogBreed", 1);
			ObscuredPrefs.SetInt("DogColour", 4);
			ObscuredPrefs.SetInt("WearedHat", 2);
			ObscuredPrefs.SetInt("WearedWings", 3);
			ObscuredPrefs.SetInt("AppliedKennel", 3);
		});
		// With DogExist 1 the menu shows window 9 with a dummy of the saved dog, its clothes and
		// its kennel.
		Assert.Contains("window 9", Play.Screen());
		Transform dog = Play.Find("DummyDog_1(Clone)");
		Assert.Equal("dog_4", Play.Tex(dog, "_MainTex"));
		// Each pref value becomes the prefab's number: WearedHat 2 becomes ShopHat_2 on headSlot,
		// and WearedWings 3 becomes Wings_3 on spineSlot.
		Assert.Equal("headSlot", Play.Find("ShopHat_2(Clone)").parent.name);
		Assert.Equal("spineSlot", Play.Find("Wings_3(Clone)").parent.name);
		Assert.NotNull(Play.Find("Kennel_3(Clone)"));
		Assert.Contains("window 2", Play.Screen("press Game_Continue"));
		// Continue opens window 2 and asks for an interstitial ad, and the home scene follows 0.1
		// s later.
		Assert.Contains("Show_Interstitial_Ad", AdsManager.Requests);
		Assert.Contains("scene: 02_MyHome", Play.Screen("wait 0.1"));
	}

	[Fact]
	public void NewGameWithASavedDogWarnsThenDeletesItAndResetsTheKennel() {
		Play.Menu(() => {
			ObscuredPrefs.SetInt("DogExist", 1);
			ObscuredPrefs.SetInt("AppliedKennel", 2);
		});
		string[] s = Play.Screen("press Game_New");
		// With a saved dog, New opens the warning window 3 and not window 1.
		Assert.Contains("window 3", s);
		Assert.DoesNotContain("window 1", s);
		// Answer 0 only closes the warning; the saved dog stays.
		Assert.DoesNotContain("window 3", Play.Screen("press Button_Close_New_Dog_Warning 0"));
		Assert.Equal(1, ObscuredPrefs.GetInt("DogExist"));
		// Answer 1 sets DogExist to 0, removes the dummy dog, swaps kennel 2 for kennel 0 and goes
		// on to window 6.
		s = Play.Screen("press Game_New", "press Button_Close_New_Dog_Warning 1", "wait 0.03");
		Assert.Contains("window 6", s);
		Assert.DoesNotContain("window 3", s);
		Assert.DoesNotContain("window 0", s);
		Assert.Equal(0, ObscuredPrefs.GetInt("DogExist"));
		Assert.Null(Play.Find("DummyDog_0(Clone)"));
		Assert.Null(Play.Find("Kennel_2(Clone)"));
		Assert.NotNull(Play.Find("Kennel_0(Clone)"));
	}

	[Fact]
	public void SettingsSetGraphicsAndSoundAndAreSaved() {
		Play.Menu(() => { });
		string[] s = Play.Screen("press Game_Settings", "press Settings_Graphics 1", "press Settings_Audio 1");
		Assert.Contains("window 4", s);
		// Audio button 1 turns sound off; graphics button 1 gives quality 1 with effects off, and
		// button 0 gives quality 0.
		Assert.Contains("graphics: quality 1, effects off, sound off", s);
		Assert.Contains("graphics: quality 0, effects off, sound on", Play.Screen("press Settings_Graphics 0", "press Settings_Audio 0"));
		// Graphics button 2 gives quality 1 with effects on and saves GraphicsLevel 2 and
		// FancyGraphics 1; Escape then closes settings back to window 0.
		s = Play.Screen("press Settings_Graphics 2", "key Escape", "wait 0.03");
		Assert.Contains("graphics: quality 1, effects on, sound on", s);
		Assert.Contains("window 0", s);
		Assert.DoesNotContain("window 4", s);
		Assert.Equal(2, PlayerPrefs.GetInt("GraphicsLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("FancyGraphics"));
		s = Play.Screen("press Game_Settings", "press Settings_Audio 1", "press Button_Close_Settings");
		Assert.Contains("window 0", s);
		Assert.DoesNotContain("window 1", s);
		Assert.DoesNotContain("window 4", s);
		// Reloading the scene and stepping one frame shows the saved values applied on load:
		// quality 1 and effects on from level 2, and the sound off chosen last.
		World.LoadScene("01_MainMenu");
		World.Step();
		Assert.Contains("graphics: quality 1, effects on, sound off", Play.Screen());
	}

	[Fact]
	public void BackButtonQuitQuestionQuitRateAndRewardRays() {
		Play.Menu(() => { });
		// Escape in a submenu returns to window 0; Escape on window 0 opens the quit question,
		// window 5.
		Assert.Contains("window 0", Play.Screen("press Game_New", "key Escape", "wait 0.03"));
		Assert.Contains("window 5", Play.Screen("key Escape", "wait 0.03"));
		Assert.DoesNotContain("window 5", Play.Screen("press Button_Close_Ask_Quit 0"));
		Assert.False(World.QuitRequested);
		// Answer 1 requests quit, while answer 0 only closed the question.
		Game.Do("key Escape", "wait 0.03", "press Button_Close_Ask_Quit 1");
		Assert.True(World.QuitRequested);
		// Rate prints its OpenURL call to the console, so stdout is captured and restored in
		// finally even if the press throws.
		TextWriter stdout = Console.Out;
		StringWriter captured = new StringWriter();
		Console.SetOut(captured);
		try { Game.Do("press Game_Rate"); } finally { Console.SetOut(stdout); }
		Assert.StartsWith("OpenURL: market://", captured.ToString());
		float rays = Play.Num(Play.Screen(), "adRays");
		// The value changes within 0.3 s, so the reward rays animate while the reward button is
		// shown.
		Assert.NotEqual(rays, Play.Num(Play.Screen("wait 0.3"), "adRays"));
	}

	[Fact]
	public void RewardButtonHidesAfterThreeRewardsTodayAndComesBackOnAnotherDay() {
		Play.Menu(() => {
			// Three rewards stamped with today's day hide reward window 12 and its rays.
			ObscuredPrefs.SetInt("IsPlayerRewarded", 3);
			PlayerPrefs.SetInt("RewardLastDay", DateTime.Now.Day);
		});
		string[] s = Play.Screen("wait 0.3");
		Assert.DoesNotContain("window 12", s);
		Assert.DoesNotContain(s, l => l.StartsWith("adRays"));
		// Day % 28 + 1 is a valid day that differs from today: day 28 gives 1, day 31 gives 4 and
		// day 5 gives 6.
		PlayerPrefs.SetInt("RewardLastDay", DateTime.Now.Day % 28 + 1);
		World.LoadScene("01_MainMenu");
		World.Step();
		Assert.Contains("window 12", Play.Screen("wait 0.3"));
		// On a different day the count goes back to 0 and the button returns.
		Assert.Equal(0, ObscuredPrefs.GetInt("IsPlayerRewarded"));
	}

	[Fact]
	public void RoundingKeepsTheGivenDigits() {
		// Rounds to the nearest value at the given number of digits, with negatives mirrored:
		// 0.456 gives 0.46, 0.454 gives 0.45, and 2.7 with 0 digits gives 3.
		Assert.Equal(0.46f, MathFunc.Rounding(0.456f, 2));
		Assert.Equal(0.45f, MathFunc.Rounding(0.454f, 2));
		Assert.Equal(0.457f, MathFunc.Rounding(0.4567f, 3));
		Assert.Equal(-0.46f, MathFunc.Rounding(-0.456f, 2));
		Assert.Equal(3f, MathFunc.Rounding(2.7f, 0));
	}
}
