// The three mini-games and the prize, indicator and edge rules they rest on.
using System.Globalization;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class MinigameTests {
	// The intro opens the main menu after 3 s (DogStats stays), then the saved dog's breed 2 plays the mini-game.
	static string Load(string scene) {
		Game.Start("00_Intro");
		Game.Do("wait 3.1");
		// The breed is set after the menu opens and before the scene loads, so the mini-game
		// spawns Minigame_Dog_2.
		ObscuredPrefs.SetInt("DogBreed", 2);
		World.LoadScene(scene);
		World.Step();
		return Game.Show();
	}

	/// <summary>
	/// Indexing throws when no object of the type exists; tests use it for scenes that hold one
	/// such component.
	/// </summary>
	static T One<T>() where T : Object { return Object.FindObjectsOfType<T>()[0]; }

	static float Bar(string screen) {
		// Parses the number after "indicator: " with the invariant culture: "indicator: 50.0"
		// gives 50.
		return float.Parse(Regex.Match(screen, @"indicator: ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	static string Result(int place, int money, int exp) {
		// Matches the three result labels in their printed order; place 3, money 30 and experience
		// 42 must appear exactly so.
		return $"label 3: Place: {place}\nlabel 4: Money prize: {money}\nlabel 5: Experience got: {exp}\n";
	}

	// Time stands still while the pause window is open.
	static void PauseStopsTime(string open) {
		string paused = Game.Do(open, "wait 0.5", "show");
		Assert.Contains("label 7: Do you want to quit?", paused);
		// An identical screen a second later proves that nothing moved and no timer ran.
		Assert.Equal(paused, Game.Do("wait 1", "show"));
	}

	// The result window: money saved, experience added, full happiness; then home.
	static Match Finished() {
		string screen = Game.Show();
		// Group 1 is the place, 2 the money and 3 the experience; ".*" skips the line after window
		// 4.
		Match m = Regex.Match(screen, @"window 4\n.*\nlabel 3: Place: (\d)\nlabel 4: Money prize: (\d+)\nlabel 5: Experience got: (\d+)");
		Assert.True(m.Success, screen);
		// Saved money must equal the shown prize, and experience and happiness must be updated
		// together.
		Assert.Equal(int.Parse(m.Groups[2].Value), ObscuredPrefs.GetInt("PlayerMoney"));
		Assert.Equal(float.Parse(m.Groups[3].Value), (float)DogStats.playerExp);
		Assert.Equal(100f, (float)DogStats.dogHappiness);
		return m;
	}

	[Fact]
	public void Minigame0_TimedTapsRaceToTheFinish() {
		Assert.Contains("Minigame_Dog_2(Clone) at (0.0, 0.0, 2.0)", Load("04_Minigame_0"));
		// Label 1 counts down: it shows 2 after 1.5 s and 0 after 3.5 s, and then the dog moves
		// past z 3.
		Assert.Contains("label 1: 2", Game.Do("press Button_Start", "wait 1.5", "show"));
		Assert.Contains("label 1: 0", Game.Do("wait 2", "show"));
		Assert.Contains("Minigame_Dog_2(Clone) at (0.0, 0.0, 3.", Game.Do("wait 1", "show"));
		PauseStopsTime("key Escape");
		Assert.DoesNotContain("label 7", Game.Do("key Escape", "wait 0.5", "show"));
		// Ten taps 1.5 s apart bring the dog to the finish.
		for (int i = 0; i < 10; i++) Game.Do("wait 1.5", "click");
		Match m = Finished();
		// The prize is 60 minus 10 per place: first place gets 50 and fifth gets 10.
		Assert.Equal(60 - 10 * int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
		Assert.Contains("scene: 02_MyHome", Game.Do("press Button_Quit_Yes", "wait 1", "show"));
	}

	[Fact]
	public void Minigame1_TouchesKeepTheBalanceUntilTheDogFalls() {
		Assert.Contains("indicator: 50.0", Load("04_Minigame_1"));
		Assert.Contains("[Standing]", Game.Do("press Button_Start", "wait 4.2", "show"));
		// A 1 s right touch keeps the bar between 48 and 56; after the pause, a 0.3 s left touch
		// pulls it to 25–33.
		Assert.InRange(Bar(Game.Do("touch right 1", "wait 1", "show")), 48f, 56f);
		PauseStopsTime("press Button_Pause");
		Assert.InRange(Bar(Game.Do("press Button_Quit_No", "touch left 0.3", "wait 0.3", "show")), 25f, 33f);
		// Left alone for 2 s, the bar reaches an edge and the dog falls; this game always gives
		// place 1.
		Game.Do("wait 2");
		Match m = Finished();
		Assert.Equal("1", m.Groups[1].Value);
		// Here experience is money divided by 1.4 and floored: 40 gives 28, not the 56 of the
		// other games.
		Assert.Equal(Mathf.FloorToInt(int.Parse(m.Groups[2].Value) / 1.4f), int.Parse(m.Groups[3].Value));
		Game.Do("press Button_Pause", "press Button_Quit_Yes", "wait 1");
		// Quitting from the pause window must leave Time.timeScale at 1, or the home scene would
		// stay frozen.
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("scene: 02_MyHome", Game.Show());
	}

	[Fact]
	public void Minigame2_TouchesSwitchLanesOnTheRunToTheFinish() {
		Assert.Contains("Minigame_Dog_2(Clone) at (0.0, 0.0, 0.5)", Load("04_Minigame_2"));
		Assert.Contains("label 1: 0", Game.Do("press Button_Start", "wait 3.5", "show"));
		// Lanes sit at x −2, 0 and 2: one left touch reaches −2, and two right touches from there
		// reach 2.
		Assert.Contains("Minigame_Dog_2(Clone) at (-2.0, 0.0,", Game.Do("wait 0.7", "touch left 0.1", "wait 1", "show"));
		Assert.Contains("at (2.0, 0.0,", Game.Do("touch right 0.1", "wait 0.5", "touch right 0.1", "wait 1", "show"));
		PauseStopsTime("press Button_Pause");
		// Escape closes the pause, and 20 s is enough for the run to reach the finish.
		Game.Do("key Escape", "wait 20");
		Match m = Finished();
		Assert.Equal(Mathf.FloorToInt(int.Parse(m.Groups[2].Value) * 1.4f), int.Parse(m.Groups[3].Value));
		Assert.Contains("scene: 02_MyHome", Game.Do("press Button_Quit_Yes", "wait 1", "show"));
	}

	[Fact]
	public void Minigame0_OpponentsAheadAndPrizeSetPlaceMoneyAndExperience() {
		Load("04_Minigame_0");
		Minigame_0_Spawner spawner = One<Minigame_0_Spawner>();
		// Two opponents reach z 30 one step before the player's dog, so it finishes third: prize
		// 30 and experience floor(30 × 1.4) = 42.
		spawner.opponentsDog[0].transform.position = new Vector3(-4f, 0f, 30f);
		spawner.opponentsDog[3].transform.position = new Vector3(4f, 0f, 30f);
		World.Step();
		spawner.myDog.transform.position = new Vector3(0f, 0f, 30f);
		Assert.Contains(Result(3, 30, 42), Game.Do("wait 0.1", "show"));
		// Place is 6 − prize / 10, so 50 gives 1 and 10 gives 5.
		foreach (int prize in new[] { 50, 40, 20, 10 })
			Assert.Contains(Result(6 - prize / 10, prize, Mathf.FloorToInt(prize * 1.4f)), Game.Do($"press StopGame {prize}", "show"));
		// The prizes add up: 30 + 50 + 40 + 20 + 10 = 150.
		Assert.Equal(150, ObscuredPrefs.GetInt("PlayerMoney"));
	}

	[Fact]
	public void Minigame0_IndicatorZoneOfATapSetsTheDogsSpeed() {
		Load("04_Minigame_0");
		Game.Do("press StartGame", "wait 0.1");
		// A time scale of 0 freezes the indicator, so each value set below is the one the click
		// reads.
		Time.timeScale = 0f;
		UnityEngine.UI.Slider indicator = One<Minigame_0_UI>().indicator;
		Animator dog = One<Minigame_0_Spawner>().myDog.GetComponent<Animator>();
		// Taps at 46–54 give speed 3.7, 23–45.9 and 54.1–77.9 give 2.7, and up to 22 or from 78
		// give 1.7; every tap resets the indicator to 0.
		float[,] cases = { { 50, 3.7f }, { 22, 1.7f }, { 46, 3.7f }, { 23, 2.7f }, { 54, 3.7f }, { 45.9f, 2.7f },
			{ 0, 1.7f }, { 54.1f, 2.7f }, { 78, 1.7f }, { 77.9f, 2.7f }, { 100, 1.7f } };
		for (int i = 0; i < cases.GetLength(0); i++) {
			indicator.value = cases[i, 0];
			Game.Do("click", "wait 0.1");
			Assert.True(cases[i, 1] == dog.GetFloat("DogSpeed"), $"tap at {cases[i, 0]}: speed {dog.GetFloat("DogSpeed")}");
			Assert.Equal(0f, indicator.value);
		}
	}

	[Fact]
	public void Minigame1_EndsAtEitherEdgeWithFirstPlaceAndPrizeOver1Point4() {
		// Either edge, 0 or 100, ends the game at once with place 1, prize 4 and experience
		// floor(4 / 1.4) = 2.
		foreach (float edge in new[] { 0f, 100f }) {
			Load("04_Minigame_1");
			Game.Do("press StartGame", "wait 1");
			One<Minigame_1_UI>().indicator.value = edge;
			Assert.Contains(Result(1, 4, 2), Game.Do("wait 0.1", "show"));
		}
		Assert.Contains(Result(1, 40, 28), Game.Do("press StopGame 40", "show"));
	}

	[Fact]
	public void Minigame2_ObstacleHitsCutTheFinishPrizeFlooredAt10() {
		Load("04_Minigame_2");
		Game.Do("wait 1.5");
		GameObject dog = One<Minigame_2_Spawner>().myDog;
		Minigame_2_Obstacle[] obstacles = Object.FindObjectsOfType<Minigame_2_Obstacle>();
		// Putting the dog 0.5 below an obstacle and stepping counts one hit, which leaves a prize
		// of 40.
		dog.transform.position = obstacles[0].transform.position - new Vector3(0f, 0.5f, 0f);
		World.Step();
		Assert.Equal(40, (int)One<Minigame_2_Finish>().dogPrize);
		// Each hit cuts 10, so four more hits would give 0; the prize stays at 10, which is paid
		// as fifth place at z 125 past the finish.
		for (int i = 1; i < 5; i++) {
			dog.transform.position = obstacles[i].transform.position - new Vector3(0f, 0.5f, 0f);
			World.Step();
		}
		dog.transform.position = new Vector3(0f, 0f, 125f);
		Assert.Contains(Result(5, 10, 14), Game.Do("wait 0.1", "show"));
		foreach (int prize in new[] { 50, 0, 40, 30, 20 })
			Assert.Contains(Result(prize <= 10 ? 5 : 6 - prize / 10, prize, Mathf.FloorToInt(prize * 1.4f)), Game.Do($"press StopGame {prize}", "show"));
	}
}
