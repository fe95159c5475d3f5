using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The host: does what Unity's player would. Builds the scene, runs frames in real time (about
	/// 60 a second) on the main thread, and between frames runs the commands read from stdin.
	/// Usage: Game [--server HOST:PORT] [--player ID] [--data DIR] [--scene test]
	/// </summary>
	public static class Program
	{
		const double FrameSeconds = 1.0 / 60.0;

		public static int Main(string[] args)
		{
			string server = "127.0.0.1:9050";
			string player = string.Empty;
			string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
			bool testScene = false;
			for (int i = 0; i < args.Length; i++) {
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i]) {
					case "--server": server = value; i++; break;
					case "--player": player = value; i++; break;
					case "--data": data = value; i++; break;
					case "--scene": testScene = value == "test"; i++; break;
					default:
						Console.Error.WriteLine("usage: Game [--server HOST:PORT] [--player ID] [--data DIR] [--scene test]");
						return 2;
				}
			}
			int colon = server == null ? -1 : server.LastIndexOf(':');
			int port;
			if (colon < 1 || !int.TryParse(server.Substring(colon + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out port)) {
				Console.Error.WriteLine("--server takes HOST:PORT");
				return 2;
			}

			Console.OutputEncoding = new UTF8Encoding(false);
			try {
				Console.InputEncoding = new UTF8Encoding(false);
			}
			catch (Exception) {
			}
			data = Path.GetFullPath(data ?? "data");
			Directory.CreateDirectory(data);
			Application.persistentDataPath = data;
			EngineHost.mainThreadId = Thread.CurrentThread.ManagedThreadId;

			HostScene scene = testScene ? SceneBuilder.BuildTest() : SceneBuilder.BuildGame(server.Substring(0, colon), port, player ?? string.Empty);
			Run(scene);
			Console.Out.Flush();
			// Worker threads (the engine's search, the network) must not keep the process alive.
			Environment.Exit(0);
			return 0;
		}

		static void Run(HostScene scene)
		{
			ConcurrentQueue<string> input = new ConcurrentQueue<string>();
			bool inputEnded = false;
			Thread reader = new Thread(() => {
				string line;
				while ((line = Console.In.ReadLine()) != null) {
					input.Enqueue(line);
				}
				Volatile.Write(ref inputEnded, true);
			});
			reader.IsBackground = true;
			reader.Start();

			Commands commands = new Commands(scene);
			Func<string> next = () => {
				string line;
				return input.TryDequeue(out line) ? line : null;
			};
			Stopwatch clock = Stopwatch.StartNew();
			double last = 0;
			bool first = true;
			while (true) {
				double now = clock.Elapsed.TotalSeconds;
				float dt = first ? (float)FrameSeconds : (float)Math.Min(now - last, 1.0 / 3.0);
				last = now;
				EngineHost.Frame(dt);
				if (first) {
					// Unity tells the game it has focus once it runs.
					EngineHost.SendMessageToAll("OnApplicationFocus", true);
					first = false;
				}
				if (EngineHost.quitRequested) {
					break;
				}
				now = clock.Elapsed.TotalSeconds;
				bool ended = Volatile.Read(ref inputEnded);
				commands.Between(now, next);
				if (commands.quit || (ended && input.IsEmpty && commands.Idle(now))) {
					break;
				}
				double sleep = last + FrameSeconds - clock.Elapsed.TotalSeconds;
				if (sleep > 0) {
					Thread.Sleep(TimeSpan.FromSeconds(sleep));
				}
			}
			EngineHost.SendMessageToAll("OnApplicationQuit", null);
		}
	}
}
