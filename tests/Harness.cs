// Runs the player's own scenes, prefabs and commands in this process, stepping frames without pacing.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
	static bool registered;

	/// <summary>A fresh world and empty prefs, then the scene loaded and one frame run.</summary>
	public static void Start(string scene) {
		if (!registered) {
			Art.RegisterAll();
			Prefabs.RegisterAll();
			Scenes.RegisterAll();
			registered = true;
		}
		if (PhotonNetwork.connectionState != ConnectionState.Disconnected) PhotonNetwork.Disconnect();
		World.Reset();
		PlayerPrefs.DeleteAll();
		World.LoadScene(scene);
		World.Step();
	}

	/// <summary>Runs the commands in turn and returns the last one's output.</summary>
	public static string Do(params string[] commands) {
		string output = "";
		foreach (string command in commands) output = Commands.Execute(command);
		return output;
	}

	public static string Show() { return Commands.Execute("show"); }
}

/// <summary>The stand-in game server on a free loopback port, run as its own process.</summary>
public sealed class ServerProcess : IDisposable {
	public readonly int Port;
	readonly Process process;

	public ServerProcess(string extraArgs = "") {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		process = Process.Start(new ProcessStartInfo("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "Server.dll")} --port {Port} {extraArgs}") {
			RedirectStandardOutput = true, UseShellExecute = false });
		process.StandardOutput.ReadLine(); // "listening on ..."
		Environment.SetEnvironmentVariable("PHOTON_SERVER", "localhost:" + Port);
	}

	public void Dispose() {
		if (!process.HasExited) process.Kill();
		process.Dispose();
	}
}
