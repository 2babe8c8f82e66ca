// The online town and arena on the stand-in server; the other player runs as its own process.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class OnlineTests {
	/// <summary>
	/// Scripts for the other player: pass the intro, press Continue, accept the town and, for the
	/// arena, accept the arena as well.
	/// </summary>
	const string ToTown = "wait 3.5\npress Game_Continue\nwait 1\npress Button_OnLineTownYes";
	const string ToArena = ToTown + "\nwait 1.5\npress Button_Arena_Yes";

	// Steps frames at real-time pace (the other player runs in real time) until done() or the timeout.
	static bool Until(Func<bool> done, double timeout = 30) {
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 1; !done(); frame++) {
			// Returns false instead of throwing, so callers can fail with their own message.
			if (clock.Elapsed.TotalSeconds > timeout) return false;
			World.Step();
			// When simulated time, frames times FrameTime, is ahead of the wall clock, the loop
			// sleeps off the difference; for example, with 1 s simulated and 0.8 s elapsed it
			// sleeps 0.2 s.
			double ahead = frame * World.FrameTime - clock.Elapsed.TotalSeconds;
			if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
		}
		return true;
	}

	static void Sees(string text, double timeout = 30) {
		// The failure message carries the current screen for diagnosis.
		Assert.True(Until(() => Game.Show().Contains(text), timeout), "not seen: " + text + "\n" + Game.Show());
	}

	// Prefs set after the first frame are read when the room is joined, frames later.
	static void Open(string scene, string dogName, int hat = 0) {
		Game.Start(scene);
		PlayerPrefs.SetString("DogName", dogName);
		PlayerPrefs.SetInt("WearedHat", hat);
		PlayerPrefs.SetInt("AppliedTrail", 1);
		PlayerPrefs.SetInt("PlayerMoney", 100);
	}

	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>()[0]; }

	sealed class OtherPlayer : IDisposable {
		/// <summary>
		/// A temporary file hands the other player its prefs, and Dispose deletes it.
		/// </summary>
		readonly string prefs = Path.GetTempFileName();
		readonly StringBuilder output = new StringBuilder();
		readonly Process process;

		public OtherPlayer(string dogName, string commands) {
			// Each line holds a name, a type and a value separated by tabs; hat 3 shows up later
			// as ShopHat_3 on Bo's dog.
			File.WriteAllText(prefs, "DogName\tstring\t" + dogName + "\nWearedHat\tint\t3\n");
			process = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll") + " --prefs " + prefs) {
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false });
			// Output lines arrive on another thread, so the buffer is locked; stderr is read and
			// dropped so that its pipe cannot fill up.
			process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			process.ErrorDataReceived += (s, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			Do(commands);
		}

		public void Do(string commands) {
			// Newlines inside commands send several commands, and the flush passes them on at
			// once.
			process.StandardInput.WriteLine(commands);
			process.StandardInput.Flush();
		}

		public void Sees(string text, double timeout = 30) {
			// Clearing the buffer keeps old screens from passing the check; every 10th frame asks
			// the process for a fresh show.
			lock (output) output.Clear();
			int frame = 0;
			Assert.True(Until(() => {
				if (frame++ % 10 == 0) Do("show");
				lock (output) return output.ToString().Contains(text);
			}, timeout), "other player did not see: " + text + "\n" + output);
		}

		public void Dispose() {
			if (!process.HasExited) process.Kill();
			process.Dispose();
			File.Delete(prefs);
		}
	}

	[Fact]
	public void OnlineTown() {
		// With the server address on port 1 the connection fails, and the town shows No internet.
		Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:1");
		Game.Start("03_OnLine_2");
		Sees("No internet");
		// A server limited to one client, whose only slot is held by a raw TCP client after
		// reading its first line, makes the town report no free slots.
		using (ServerProcess full = new ServerProcess("--max-ccu 1"))
		using (TcpClient first = new TcpClient("127.0.0.1", full.Port)) {
			new StreamReader(first.GetStream()).ReadLine();
			Game.Start("03_OnLine_2");
			Sees("No free slots to enter in Town");
		}
		using (new ServerProcess())
		using (OtherPlayer bo = new OtherPlayer("Bo", ToTown)) {
			Open("03_OnLine_2", "Rex", 2);
			Assert.Contains("Connecting to online Quest Town", Game.Show());
			Sees("NameText: ♂ Bo Level: 0", 60);
			bo.Sees("Players: 2");
			bo.Sees("NameText: ♂ Rex Level: 0");
			OnLine_Dog_Init[] dogs = UnityEngine.Object.FindObjectsOfType<OnLine_Dog_Init>();
			// photonView.isMine separates the local dog, Rex with hat 2, from Bo's.
			OnLine_Dog_Init rex = dogs.Single(d => d.photonView.isMine), boDog = dogs.Single(d => !d.photonView.isMine);
			Assert.Equal("ShopHat_2(Clone)", rex.hat.name);
			Assert.Equal("ShopHat_3(Clone)", boDog.hat.name);

			// Holding the joystick forward moves Rex and turns on his trail, since AppliedTrail is
			// 1; releasing it stops the emission.
			Game.Do("joystick 0 1");
			Assert.True(Until(() => rex.transform.position.z > 2));
			Assert.True(rex.trailParticles.emission.enabled);
			Game.Do("joystick 0 0", "wait 0.1");
			Assert.False(rex.trailParticles.emission.enabled);
			// Bo must see Rex at the same z, rounded to one decimal.
			bo.Sees("Rex at (0.0, 0.0, " + rex.transform.position.z.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + ")");
			Game.Do("press Button_Send_Sit_Command");
			bo.Sees("[Sit]");

			bo.Do("press Button_Send_Bark_Sound");
			Assert.True(Until(() => boDog.GetComponent<AudioSource>().isPlaying));
			bo.Do("type hi all\npress Button_Send_Chat_Message");
			Sees("label 3: Bo: hi all");
			bo.Do("press Button_Quit_Town");
			bo.Sees("scene: 02_MyHome");

			// Walking forward after standing leads Rex to the arena prompt, and accepting it loads
			// 03_OnLine_1.
			Game.Do("press Button_Send_Stand_Command", "joystick 0 1");
			Sees("label 13: Do you want to go to the Arena?");
			Game.Do("press Button_Arena_Yes", "wait 0.1");
			Assert.Contains("scene: 03_OnLine_1", Game.Show());
		}
	}

	[Fact] // the chat refuses bad words and empty messages
	public void ChatChecks() {
		using (new ServerProcess()) {
			Open("03_OnLine_2", "Rex");
			Sees("Players: 1");
			// A message with a listed word opens the warning in label 15 and is not posted.
			Game.Do("type you SHIT", "press Button_Send_Chat_Message", "wait 0.1");
			Assert.Contains("label 15: Bad words are not allowed.", Game.Show());
			Game.Do("press Button_Close_Bad_Word_Warning");
			// Empty and blank texts are set on the input directly; neither posts a chat line nor
			// opens window 6.
			foreach (string text in new[] { "", " " }) {
				Find<OnLine_Town_UI>().chatInput.text = text;
				Game.Do("press Button_Send_Chat_Message");
			}
			Game.Do("wait 0.1");
			Assert.DoesNotContain("label 3:", Game.Show());
			Assert.DoesNotContain("window 6", Game.Show());
			Game.Do("type hello there", "press Button_Send_Chat_Message", "wait 0.1");
			Assert.Contains("label 3: Rex: hello there", Game.Show());
		}
	}

	[Fact]
	public void OnlineArena() {
		using (new ServerProcess())
		using (OtherPlayer bo = new OtherPlayer("Bo", ToArena)) {
			Open("03_OnLine_1", "Rex");
			Sees("Waiting for an opponent");
			Sees("Confirm when you are ready", 60);
			Game.Do("press ConfirmGame");
			bo.Do("press ConfirmGame");
			Sees("valueText 1: 2");
			int frame = 0;
			// Choice 0 is pressed every 15 frames, so each round gets an answer until the awaited
			// text appears.
			Func<string, bool> play = text => Until(() => {
				if (frame++ % 15 == 0) Game.Do("press MakeChoice 0");
				return Game.Show().Contains(text);
			}, 60);
			Assert.True(play("valueText 5: 4"), Game.Show());
			Assert.Contains("valueText 3: You won!", Game.Show());
			Assert.Contains("valueText 2: 5", Game.Show());
			Assert.True(play("connStatus 2: You won!"), Game.Show());
			// The winner is shown 50 and 30, and its money goes from 100 to 150; the loser is
			// shown 10.
			Assert.Contains("connStatus 3: 50", Game.Show());
			Assert.Contains("connStatus 4: 30", Game.Show());
			Assert.Equal(150, PlayerPrefs.GetInt("PlayerMoney"));
			bo.Sees("connStatus 2: You lost!");
			bo.Sees("connStatus 3: 10");
		}
	}

	[Fact] // quit question, cancel, confirm timeout, opponent left
	public void ArenaLeaving() {
		Environment.SetEnvironmentVariable("PHOTON_SERVER", "127.0.0.1:1");
		Game.Start("03_OnLine_1");
		Sees("No internet");
		// Escape opens quit panel 8 and closes it again; CancelGame then goes home.
		Game.Do("key Escape", "wait 0.1");
		Assert.Contains("panels 8", Game.Show());
		Game.Do("key Escape", "wait 0.1");
		Assert.DoesNotContain("panels 8", Game.Show());
		Game.Do("press CancelGame", "wait 0.1");
		Assert.Contains("scene: 02_MyHome", Game.Show());

		using (new ServerProcess())
		using (OtherPlayer bo = new OtherPlayer("Bo", ToArena)) {
			Game.Start("03_OnLine_1");
			Sees("Confirm when you are ready", 60);
			// Not confirming for 11 s lets the countdown in valueText 6 reach 0 and disconnects
			// the client.
			Game.Do("wait 11");
			Assert.Contains("valueText 6: 0", Game.Show());
			Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);

			Game.Start("03_OnLine_1");
			Sees("Confirm when you are ready");
			Game.Do("press ConfirmGame");
			bo.Do("press ConfirmGame");
			Sees("panels 2");
			// Quitting Bo's process makes Rex's side report that the opponent left.
			bo.Do("quit");
			Sees("connStatus 2: Your opponent left the game.");
		}
	}

	[Fact] // each pair of hand signs, as the second player sees it
	public void HandSignOutcomes() {
		Game.Start("03_OnLine_1");
		Online_Arena_GameManager gm = Find<Online_Arena_GameManager>();
		// An empty GameObject fills player two, so StartGame runs without a second client.
		gm.onlinePlayerTwo = new GameObject("dog");
		gm.SendMessage("StartGame");
		// A round marked won lowers the count in valueText 2 by one and a lost round lowers
		// valueText 5, while draws leave both, so 4 5 becomes 4 4 and then 4 3.
		var rounds = new (int p1, int p2, string text, int h1, int h2)[] {
			(0, 1, "won", 4, 5), (0, 2, "lost", 4, 4), (1, 0, "lost", 4, 3), (1, 2, "won", 3, 3), (2, 0, "won", 2, 3),
			(2, 1, "lost", 2, 2), (3, 1, "won", 1, 2), (1, 3, "lost", 1, 1), (3, 3, "Draw", 0, 0), (2, 2, "Draw", 0, 0) };
		foreach (var r in rounds) {
			gm.player1roll = r.p1;
			gm.player2roll = r.p2;
			gm.SendMessage("DoChoice");
			gm.SendMessage("ShowResult");
			Game.Do("wait 1.2");
			Assert.Equal(r.text == "Draw" ? "Draw!" : "You " + r.text + "!", gm.oGUI.valueText[3].text);
			Assert.Equal(r.h1 + " " + r.h2, gm.oGUI.valueText[2].text + " " + gm.oGUI.valueText[5].text);
		}
	}
}
