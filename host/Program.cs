using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

// The start: does the engine's part. Creates the first scene, points the API at the server stand-in,
// turns on the game's debug log, runs the frame loop for the given game time, then quits as the engine does.
// Usage: dotnet run --project host -- [--server 127.0.0.1:PORT] [--data DIR] [--seconds N]
public static class Program
{
	public static int Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GINSAJI_SERVER") ?? "127.0.0.1:8080";
		string data = null;
		float seconds = 10f;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
				case "--server": server = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--seconds": seconds = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		if (data != null) {
			FrameRunner.DataPath = data;
		}
		Global.IsDebug = true;
		APIManager._SetHost(server.TrimEnd('/') + "/", "http://", 0, null);
		FirstScene.Create();
		// Frames at 30 per second of real time, so that the server's answers arrive as they would.
		while (Time.time < seconds) {
			FrameRunner.Step();
			Thread.Sleep(33);
		}
		FrameRunner.Quit();
		return 0;
	}
}
