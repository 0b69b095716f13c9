// Stand-in for the game's API server: start with `dotnet run --project stubs/server -- <port>`, stops on Ctrl+C.
using System;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 0;
		GameServer server = GameServer.Start(port);
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/");
		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
		stop.WaitOne();
		server.Stop();
		return 0;
	}
}
