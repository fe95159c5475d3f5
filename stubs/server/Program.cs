// Stand-in for the game server: `dotnet run --project stubs/server -- PORT` (default 9050).
using System;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : GameServer.DefaultPort;
			GameServer server = GameServer.Start(port);
			Console.WriteLine("[server] listening on port " + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
