// Stand-in for the game's server: the console program. It serves one player's game from memory
// and the content in data/, on 127.0.0.1 only.
//   dotnet run --project stubs/GameServer -- [--port N] [--data FOLDER]
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			string data = "data";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
				case "--port": port = int.Parse(args[i + 1]); break;
				case "--data": data = args[i + 1]; break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 1;
				}
			}
			if (args.Length % 2 != 0) { Console.Error.WriteLine("usage: GameServer [--port N] [--data FOLDER]"); return 1; }

			using (var server = new Server(Path.GetFullPath(data), port))
			{
				server.Start();
				Console.WriteLine("game server stand-in at " + server.ApiUrl + " (data: " + server.DataFolder + "); Ctrl+C stops it");
				var stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
			return 0;
		}
	}
}
