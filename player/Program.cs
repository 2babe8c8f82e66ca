// The engine player's start: registers scenes, prefabs and art, then runs 30 frames a second on typed commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Measures real time from start. nextFrame is the time, in seconds on this clock, at which the
	/// next frame is due.
	/// </summary>
	static readonly Stopwatch Clock = Stopwatch.StartNew();
	static double nextFrame;

	public static int Main(string[] args) {
		string prefs = "player.prefs";
		// The loop stops one short of the end, so a trailing "--prefs" without a path is ignored.
		// When the option repeats, the last one wins.
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--prefs") prefs = args[i + 1];
		}
		// Prefs open first. Art, prefabs and scenes are all registered before the first scene
		// loads, since building it can load them.
		PlayerPrefs.Open(prefs);
		Art.RegisterAll();
		Prefabs.RegisterAll();
		Scenes.RegisterAll();
		World.LoadScene("00_Intro");

		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool endOfInput = false;
		// Reading stdin on its own thread lets frames keep running while no line has arrived. As a
		// background thread, it does not keep the process alive.
		Thread reader = new Thread(() => {
			string line;
			while ((line = Console.In.ReadLine()) != null) lines.Enqueue(line);
			Volatile.Write(ref endOfInput, true);
		});
		reader.IsBackground = true;
		reader.Start();

		Console.Error.WriteLine("ready: wait SECONDS | press METHOD [INT] | type TEXT | key Escape | click | touch left|right SECONDS | joystick X Y | show | quit");
		Commands.StepFrame = PacedStep;
		nextFrame = Clock.Elapsed.TotalSeconds;
		while (!World.QuitRequested) {
			// The end flag is read before trying the queue. If input ended and the queue is then
			// empty, every line read before the end has already been handled.
			bool ended = Volatile.Read(ref endOfInput);
			if (lines.TryDequeue(out string line)) {
				// "quit" with surrounding spaces also stops the loop. Other lines go to Execute,
				// and only non-empty replies are printed.
				if (line.Trim() == "quit") break;
				string output = Commands.Execute(line);
				if (output != "") Console.WriteLine(output);
			} else if (ended) {
				break;
			} else {
				// With no line waiting, the game still advances one paced frame.
				PacedStep();
			}
		}
		// Leaving the game takes its focus, as the engine tells every active behaviour.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToList())
			go.SendMessage("OnApplicationFocus", false, SendMessageOptions.DontRequireReceiver);
		// Output is flushed before Environment.Exit, so the final replies reach stdout.
		Console.Out.Flush();
		Environment.Exit(0);
		return 0;
	}

	/// <summary>
	/// Each frame moves the target time on by FrameTime and sleeps until that time. If the loop has
	/// fallen more than 0.25 s behind, the target jumps to now instead of running a burst of
	/// catch-up frames.
	/// </summary>
	static void PacedStep() {
		World.Step();
		nextFrame += World.FrameTime;
		double now = Clock.Elapsed.TotalSeconds;
		if (nextFrame > now) Thread.Sleep(TimeSpan.FromSeconds(nextFrame - now));
		else if (now - nextFrame > 0.25) nextFrame = now;
	}
}
