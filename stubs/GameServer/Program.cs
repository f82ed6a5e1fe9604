// The game-server stand-in's console program: starts the server on 127.0.0.1 (port from GAME_SERVER_PORT, default 5080)
// with the chat-server stand-in beside it (port from CHAT_SERVER_PORT, default 5081)
// and runs until stdin closes, "quit" is typed or the process is stopped.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : GameServer.PortFromEnvironment();
			GameServer.Start(port);
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (data: " + GameServer.Data.Directory + ")");
			Console.WriteLine(ChatServer.IsRunning ? "Chat server stand-in on 127.0.0.1:" + ChatServer.Port : "Chat server stand-in not started");
			Console.WriteLine("Procs answered: " + string.Join(", ", Procs.Answered));

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim() == "quit")
				{
					GameServer.Stop();
					return 0;
				}
			}
			// stdin closed (started in the background): keep serving until the process is stopped.
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
