/*
 * Drives the home scene through screen commands and checks what the screen shows, the transforms
 * and the saved prefs. It covers the dog's movement and commands, sleeping and eating, stat decay
 * and age, the shop and barber, the cyber and neighbour dogs, the banner, the portal to the town,
 * experience and buying. Each test starts from Play.Home, some with a callback that sets prefs
 * first, then moves game time on with wait commands and reads results through Play.Screen and
 * Play.Line. Later steps depend on where earlier ones left the dog, so the steps within a test
 * must keep their order.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class HomeTests {
	const string Dog = "SP_Dog_2(Clone)";

	[Fact]
	public void DogWalksByJoystickCameraFollowsAndObeysCommands() {
		Play.Home();
		Transform dog = Play.Find(Dog);
		// One second of full forward stick must carry the dog 3.4 to 4 units along z, with the
		// main camera trailing 4.6 to 6 units behind it.
		Assert.Contains("[Moving]", Play.Line(Play.Screen("joystick 0 1", "wait 1"), Dog));
		Assert.InRange(dog.position.z, 3.4f, 4f);
		Assert.InRange(Camera.main.transform.position.z, dog.position.z - 6f, dog.position.z - 4.6f);
		// After the sit command the stick pushes right for half a second, yet x must stay near 0,
		// so a sitting dog ignores the joystick.
		Assert.Contains("[Sit]", Play.Line(Play.Screen("joystick 0 0", "press Button_Send_Sit_Command", "joystick 1 0", "wait 0.5"), Dog));
		Assert.InRange(dog.position.x, -0.01f, 0.01f);
		Assert.Contains("[LieDown]", Play.Line(Play.Screen("press Button_Send_Lie_Command", "wait 0.03"), Dog));
		// With the stick still pushed right, the standing dog must cover 1.5 to 2 units in 0.5 s,
		// which is about 3 to 4 units per second.
		Assert.Contains("[Moving, Stand]", Play.Line(Play.Screen("press Button_Send_Stand_Command", "wait 0.5"), Dog));
		Assert.InRange(dog.position.x, 1.5f, 2f);
		Assert.Contains("Jump", Play.Line(Play.Screen("joystick 0 0", "press Button_Send_Jump_Command", "wait 0.5"), Dog));
		Assert.DoesNotContain("Jump", Play.Line(Play.Screen("wait 2"), Dog));
		Assert.InRange(dog.position.x, 3.5f, 4.2f);
		// The dash must take x from the 3.5..4.2 reached above to 9.5..10.2 in one second, about 6
		// units, and the Dashing state must be gone 2.1 s later.
		Assert.Contains("Dashing", Play.Line(Play.Screen("press Button_Send_Dash_Command", "joystick 1 0", "wait 1"), Dog));
		Assert.InRange(dog.position.x, 9.5f, 10.2f);
		Assert.DoesNotContain("Dashing", Play.Line(Play.Screen("wait 2.1"), Dog));
	}

	[Fact]
	public void ActionSleepsByTheKennelAndEatsByTheBasin() {
		Play.Home(() => {
			ObscuredPrefs.SetFloat("DogEndurance", 40);
			ObscuredPrefs.SetFloat("DogHunger", 30);
		});
		// Moving right for 0.6 s brings the dog to the kennel, where the action button starts
		// sleeping; the endurance of 40 set earlier shows as dogBar 2 near 0.40 and must reach 1
		// after 6 s of sleep.
		string[] s = Play.Screen("joystick 1 0", "wait 0.6", "joystick 0 0", "press Button_Dog_Action", "wait 0.03");
		Assert.Contains("[Sleeping]", Play.Line(s, Dog));
		Assert.InRange(Play.Num(s, "dogBar 2"), 0.39f, 0.41f);
		s = Play.Screen("wait 6");
		Assert.DoesNotContain("Sleeping", Play.Line(s, Dog));
		Assert.Equal(1f, Play.Num(s, "dogBar 2"));
		// Hunger is expected near 0.26: starting from 0.30, the decay of about 0.005 per second
		// measured in the next test removes roughly 0.04 over the some 8 seconds spent walking and
		// sleeping here.
		s = Play.Screen("joystick -1 0", "wait 1.6", "joystick 0 0", "press Button_Dog_Action", "wait 0.03");
		Assert.Contains("[Eating]", Play.Line(s, Dog));
		Assert.InRange(Play.Num(s, "dogBar 1"), 0.24f, 0.28f);
		s = Play.Screen("wait 6");
		Assert.DoesNotContain("Eating", Play.Line(s, Dog));
		Assert.Equal(1f, Play.Num(s, "dogBar 1"));
	}

	[Fact]
	public void StatsDecayLevelIsShownAndAgeGrowsOnItsTimer() {
		Play.Home(() => {
			ObscuredPrefs.SetInt("PlayerLevel", 4);
			ObscuredPrefs.SetFloat("AgeTimer", 5);
		});
		// With AgeTimer 5, Age must step from 1 to 2 within a 10 s wait, and the timer saved on
		// leaving for the main menu must then lie between 2390 and 2399.
		string[] before = Play.Screen();
		Assert.Contains("label 15: Level: 4", before);
		Assert.Contains("label 16: Age: 1", before);
		string[] after = Play.Screen("wait 10");
		// Over 10 s the bars must fall by about 0.05 for bar 1, 0.02 for bar 2 and 0.08 for bar 3,
		// each within 0.01.
		Assert.InRange(Play.Num(before, "dogBar 1") - Play.Num(after, "dogBar 1"), 0.04f, 0.06f);
		Assert.InRange(Play.Num(before, "dogBar 2") - Play.Num(after, "dogBar 2"), 0.01f, 0.03f);
		Assert.InRange(Play.Num(before, "dogBar 3") - Play.Num(after, "dogBar 3"), 0.07f, 0.09f);
		Assert.Contains("label 16: Age: 2", after);
		Assert.Equal(2, ObscuredPrefs.GetInt("DogAge"));
		Game.Do("press Button_Show_Menu", "press Button_Go_Main_Menu");
		Assert.InRange(ObscuredPrefs.GetFloat("AgeTimer"), 2390f, 2399f);
	}

	[Fact]
	public void ShopPreviewsEightCategoriesWithPricesAndNavigatesBack() {
		Play.Home();
		ObscuredPrefs.SetInt("PlayerMoney", 500);
		string[] s = Play.Screen("press Button_Show_Menu", "press Button_Shop_Open", "wait 0.2");
		Assert.Contains("window 5", s);
		Assert.Contains("label 5: 500$", s);
		// Each tuple holds the shop page, the item name used in the button names, the label that
		// shows item 2's price, and the preview: either an object name, or a texture property on
		// the dummy dog when it starts with an underscore.
		foreach ((string page, string item, int label, string preview) in new[] {
				("Hats", "Hat", 2, "ShopHat_2(Clone)"), ("Glasses", "Glasses", 10, "ShopGlasses_2(Clone)"),
				("Kennels", "Kennel", 12, "Kennel_2(Clone)"), ("Food", "Food", 42, "Food_2(Clone)"),
				("Wings", "Wings", 51, "Wings_2(Clone)"), ("Clothes", "Clothes", 55, "_ClothTex"),
				("Socks", "Socks", 57, "_SocksTex"), ("Collars", "Collars", 59, "Collar_2(Clone)") }) {
			s = Play.Screen("press Button_Shop_" + page, "wait 0.2", "press Button_Shop_" + item + "_Choose 2", "wait 0.2");
			Assert.Contains("label " + label + ": 100$", s);
			if (preview.StartsWith("_")) Assert.EndsWith("_2", Play.Tex(Play.Find("DummyDog_2(Clone)"), preview));
			else Assert.NotNull(Play.Find(preview));
			// Closing the item view must return to window 5 and remove the preview, which for
			// texture previews means the whole dummy dog.
			Assert.Contains("window 5", Play.Screen("press Button_Shop_Close", "wait 0.03"));
			Assert.Null(Play.Find(preview.StartsWith("_") ? "DummyDog_2(Clone)" : preview));
		}
		Assert.Contains("DummyDog_2(Clone) at (0.0, 0.0, -20.0)", Play.Screen("press Button_Shop_Hats", "wait 0.03"));
		// Each Escape backs out one level: from the item view to the shop (window 5), from the
		// shop to the menu (window 1), then from the menu to window 0 with the banner (window 9).
		s = Play.Screen("key Escape", "wait 0.03");
		Assert.Contains("window 5", s);
		Assert.DoesNotContain(s, l => l.StartsWith("DummyDog"));
		s = Play.Screen("key Escape", "wait 0.03");
		Assert.Contains("window 1", s);
		Assert.DoesNotContain("window 4", s);
		s = Play.Screen("key Escape", "wait 0.03");
		Assert.Contains("window 0", s);
		Assert.Contains("window 9", s);
	}

	[Fact]
	public void BarberSellsSkinsAndTrails() {
		Play.Home(() => ObscuredPrefs.SetInt("PlayerMoney", 200));
		// The reward button pressed first raises the money from 200 to the 300$ shown, and skin 5
		// at 250$ then leaves 50$.
		string[] s = Play.Screen("press Button_Cyber_Dog_Reward", "press Button_Show_Menu", "press Button_Barber_Open", "wait 0.2", "press Button_Barber_Skins",
			"wait 0.2", "press Button_Barber_Skin_Choose 5", "wait 0.2");
		Assert.Contains("label 33: 300$", s);
		Assert.Contains("label 34: 250$", s);
		Assert.Equal("dog_5", Play.Tex(Play.Find("DummyDog_2(Clone)"), "_MainTex"));
		Assert.Contains("label 33: 50$", Play.Screen("press Button_Barber_Buy_Skin"));
		Assert.Equal("dog_5", Play.Tex(Play.Find(Dog), "_MainTex"));
		Assert.Equal(5, ObscuredPrefs.GetInt("DogColour"));
		// Trail 1 at 50$ spends the last money, so trail 2 at 100$ is refused with window 16 and
		// the applied trail stays 1.
		s = Play.Screen("press Button_Barber_Close", "press Button_Barber_Trails", "press Button_Barber_Trail_Choose 1",
			"wait 0.2", "press Button_Barber_Buy_Trail", "press Button_Barber_Trail_Choose 2", "wait 0.2", "press Button_Barber_Buy_Trail");
		Assert.Contains("window 16", s);
		Assert.Contains("label 48: 100$", s);
		Assert.Contains("label 33: 0$", s);
		Assert.Equal(1, ObscuredPrefs.GetInt("AppliedTrail"));
		Assert.Equal(Dog, Play.Find("Trail_1(Clone)").parent.name);
		s = Play.Screen("press Button_Barber_Close", "press Button_Barber_Close", "wait 0.03");
		Assert.Contains("window 1", s);
		Assert.DoesNotContain("window 10", s);
	}

	[Fact]
	public void CaughtCyberDogGivesOneHundredMoney() {
		Play.Home(() => ObscuredPrefs.SetInt("PlayerMoney", 10));
		Assert.Contains("[Moving]", Play.Line(Play.Screen("wait 0.1"), "SP_Dog_Cyber(Clone)"));
		// Dashing ahead for 4 s must catch the cyber dog, which opens window 12 and removes the
		// dog; the reward then adds 100 to the 10 set earlier, giving 110.
		string[] s = Play.Screen("press Button_Send_Dash_Command", "joystick 0 1", "wait 4");
		Assert.Contains("window 12", s);
		Assert.DoesNotContain(s, l => l.StartsWith("SP_Dog_Cyber"));
		Assert.DoesNotContain("window 12", Play.Screen("press Button_Cyber_Dog_Reward"));
		Assert.Equal(110, ObscuredPrefs.GetInt("PlayerMoney"));
		Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("LastDay"));
	}

	[Fact]
	public void NeighbourDogWandersHouseIsDressedAndHeadgearTurns() {
		Play.Home();
		Transform neighbour = Play.Find("SP_NeighbourDog_0(Clone)");
		Vector3 at = neighbour.position;
		Transform headgear = Play.Find("HeadgearDisplay");
		Vector3 facing = headgear.forward;
		Assert.Contains("[Moving]", Play.Line(Play.Screen("wait 2"), "SP_NeighbourDog_0(Clone)"));
		Assert.NotEqual(at, neighbour.position);
		Vector3 now = headgear.forward;
		// Forward vectors have unit length, so when they have no y part their x/z dot product is
		// the cosine of the turn, and over 2 s that turn must come to 88 to 92 degrees.
		Assert.InRange(Math.Acos(facing.x * now.x + facing.z * now.z) * 180 / Math.PI, 88, 92);
		Material[] house = Play.Find("House").GetComponent<MeshRenderer>().materials;
		Assert.StartsWith("Floor_0", house[0].name);
		Assert.StartsWith("Wall_0", house[2].name);
	}

	[Fact]
	public void BannerHidesFor45SecondsAndMenusLeadBackToMainMenu() {
		Play.Home();
		// The banner must stay hidden through 44 s and be back by 45.5 s, with AdsManager.Requests
		// logging the hide and then the show.
		Assert.DoesNotContain("window 9", Play.Screen("press Button_Banner_Hide", "wait 44"));
		Assert.Equal("HideBanner", AdsManager.Requests.Last());
		Assert.Contains("window 9", Play.Screen("wait 1.5"));
		Assert.Equal("ShowBanner", AdsManager.Requests.Last());
		string[] s = Play.Screen("press Button_Show_Menu", "press Button_Minigames_Show");
		Assert.Contains("window 2", s);
		Assert.DoesNotContain("window 9", s);
		s = Play.Screen("press Button_Close_Minigames");
		Assert.Contains("window 1", s);
		Assert.DoesNotContain("window 2", s);
		Assert.Contains("window 9", Play.Screen("press Button_Close_Menu"));
		Assert.Contains("window 3", Play.Screen("press Button_Show_Menu", "press Button_Go_Main_Menu"));
		s = Play.Screen("wait 0.1");
		Assert.Contains("scene: 01_MainMenu", s);
		Assert.Contains("window 9", s);
	}

	[Fact]
	public void PortalAsksAndYesLoadsTheTown() {
		Play.Home();
		// Walking back for 1.7 s reaches the portal, which asks with window 13; after No, leaving
		// and re-entering asks again, because the stub's trigger pass fires on each new entry.
		string[] s = Play.Screen("joystick 0 -1", "wait 1.7", "joystick 0 0");
		Assert.Contains("window 13", s);
		Assert.DoesNotContain("window 0", s);
		Assert.DoesNotContain("window 13", Play.Screen("press Button_OnLineTownNo"));
		s = Play.Screen("joystick 0 1", "wait 1", "joystick 0 -1", "wait 1", "joystick 0 0", "press Button_OnLineTownYes");
		Assert.Contains("window 3", s);
		Assert.Contains("label 0: 100%", s);
		Assert.Contains("scene: 03_OnLine_2", Play.Screen("wait 0.03"));
	}

	[Fact]
	public void AddExpLevelsUpOnceACallAndCarriesTheRestOver() {
		Play.Home(() => ObscuredPrefs.SetFloat("NextExp", 0));
		DogStats.AddExp(50);
		string[] s = Play.Screen();
		Assert.Contains("label 15: Level: 1", s);
		Assert.Contains("dogBar 0: 0.50", s);
		// 50 + 70 = 120 against a threshold of 100 (the bar's 0.50 is 50/100) gives one level,
		// leaves 20 and raises the threshold to 250 (20/250 = 0.08); then 20 + 600 = 620, less
		// 250, leaves 370, and the next threshold is 625, again 2.5 times the last.
		DogStats.AddExp(70);
		s = Play.Screen();
		Assert.Contains("label 15: Level: 2", s);
		Assert.Contains("dogBar 0: 0.08", s);
		Assert.Equal(20f, ObscuredPrefs.GetFloat("PlayerExp"));
		Assert.Equal(250f, ObscuredPrefs.GetFloat("NextExp"));
		DogStats.AddExp(600);
		Assert.Equal(3, ObscuredPrefs.GetInt("PlayerLevel"));
		Assert.Equal(370f, ObscuredPrefs.GetFloat("PlayerExp"));
		Assert.Equal(625f, ObscuredPrefs.GetFloat("NextExp"));
	}

	[Fact]
	public void ShopBuysWithEnoughMoneyRefusesTooLittleEquipsOwnedAndItemZeroFree() {
		Play.Home(() => ObscuredPrefs.SetInt("PlayerMoney", 100));
		Game.Do("press Button_Show_Menu", "press Button_Shop_Open", "press Button_Shop_Hats", "wait 0.2");
		string buy = "press Button_Shop_Buy_Hat", wait = "wait 0.2";
		// With 100$, hat 3 is refused, so the money, the purchase flag and the worn hat stay
		// unchanged and button 0 is shown, while hat 2 at exactly 100$ is bought and worn.
		string[] s = Play.Screen("press Button_Shop_Hat_Choose 3", wait, buy);
		Assert.Contains("label 5: 100$", s);
		Assert.Contains("button 0", s);
		Assert.Equal(0, ObscuredPrefs.GetInt("BoughtHat_3"));
		Assert.Equal(0, ObscuredPrefs.GetInt("WearedHat"));
		s = Play.Screen("press Button_Shop_Hat_Choose 2", wait, buy);
		Assert.Contains("label 5: 0$", s);
		Assert.Contains("button 1", s);
		Assert.DoesNotContain("button 0", s);
		Assert.Equal(1, ObscuredPrefs.GetInt("BoughtHat_2"));
		Assert.Equal(2, ObscuredPrefs.GetInt("WearedHat"));
		// Buying item 0 with no money left must still set WearedHat to 0.
		Game.Do("press Button_Shop_Hat_Choose 0", wait, buy);
		Assert.Equal(0, ObscuredPrefs.GetInt("WearedHat"));
		// After the scene reloads, hat 2 is still owned, so buying it again only equips it and the
		// money stays at 0$.
		World.LoadScene("02_MyHome");
		World.Step();
		s = Play.Screen("press Button_Show_Menu", "press Button_Shop_Open", "press Button_Shop_Hats", wait, "press Button_Shop_Hat_Choose 2", wait, buy);
		Assert.Contains("button 1", s);
		Assert.Contains("label 5: 0$", s);
		Assert.Equal(2, ObscuredPrefs.GetInt("WearedHat"));
	}

	[Fact]
	public void CyberDogStaysAwayOnTheDayItWasCaughtOnly() {
		Play.Home(() => {
			PlayerPrefs.SetInt("IsCyberWasCaught", 1);
			PlayerPrefs.SetInt("LastDay", DateTime.Now.Day);
		});
		Assert.Null(Play.Find("SP_Dog_Cyber(Clone)"));
		// Day % 28 + 1 always differs from today and is always a valid day: day 5 gives 6, day 28
		// gives 1, and day 31 gives 4.
		PlayerPrefs.SetInt("LastDay", DateTime.Now.Day % 28 + 1);
		World.LoadScene("02_MyHome");
		World.Step();
		Assert.NotNull(Play.Find("SP_Dog_Cyber(Clone)"));
	}
}
