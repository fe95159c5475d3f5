// Stand-in for the game server: logins, one match per pair and the players' gold, all in memory.
// It speaks the project's own messages (LiteNetLib.Protocols, Server.Protocols) and codes.
using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json.Linq;
using LiteNetLib.Protocols;
using LiteNetLibWrapper;
using Server.Protocols;
using Server.Protocols.Code;
using Server.Protocols.Messages;
using Server.Services;

namespace Server
{
	public class GameServer
	{
		public const int DefaultPort = 9050;
		public const int StartGold = 10000;
		public const int MoveTime = 60;

		private class User
		{
			public uint id;
			public string name;
			public GameData data;
		}

		// The day the share and ads counters go by; a test may move it on.
		public Func<DateTime> clock = () => DateTime.Now;

		private readonly NetworkServer net = new NetworkServer();
		private readonly IJsonService json = new Root.JsonDotNetModule();
		private readonly IArguments arguments = new Arguments();
		private readonly Dictionary<string, User> usersByName = new Dictionary<string, User>();
		private readonly Dictionary<int, User> logins = new Dictionary<int, User>();
		private readonly Dictionary<int, int> opponents = new Dictionary<int, int>();
		private int waiting = -1;
		private uint lastMatchId;
		private Thread thread;
		private volatile bool running;

		public int Port { get { return net.Port; } }

		// Listens on port (0: a free one) and polls on its own thread until Stop.
		public static GameServer Start(int port)
		{
			GameServer server = new GameServer();
			if (!server.net.Start(port))
				throw new InvalidOperationException("cannot listen on port " + port);
			server.running = true;
			server.thread = new Thread(server.Run);
			server.thread.IsBackground = true;
			server.thread.Start();
			return server;
		}

		public void Stop()
		{
			running = false;
			if (thread != null)
				thread.Join();
			net.Stop();
		}

		private GameServer()
		{
			net.RegisterHandler(NetworkMessage.Disconnect, OnDisconnect);
			net.RegisterHandler(MsgCode.Login, OnLogin);
			net.RegisterHandler(MsgCode.LoginFB, OnLogin);
			net.RegisterHandler(MsgCode.LoginBot, OnLogin);
			net.RegisterHandler(MsgCode.Match, OnMatch);
			net.RegisterHandler(MsgCode.MatchX, OnMatchCancel);
			net.RegisterHandler(MsgCode.Move, OnMove);
			net.RegisterHandler(MsgCode.Quit, OnQuit);
			net.RegisterHandler(MsgCode.TimeUp, OnTimeUp);
			net.RegisterHandler(MsgCode.End, OnEnd);
			for (short code = MsgCode.GetGameData; code <= MsgCode.Lose; code++)
				net.RegisterHandler(code, OnGameData);
		}

		private void Run()
		{
			while (running)
			{
				net.Update();
				Thread.Sleep(5);
			}
		}

		private void OnDisconnect(NetworkMessage msg)
		{
			int conn = msg.connectionId;
			if (waiting == conn)
				waiting = -1;
			EndMatch(conn);
			logins.Remove(conn);
		}

		private void OnLogin(NetworkMessage msg)
		{
			LoginReqMessage req = json.FromJson<LoginReqMessage>(msg.ReadMessage<StringMessage>().value);
			LoginResMessage res = new LoginResMessage(ErrorCode.InfoNull, string.Empty, string.Empty);
			if (req != null && !string.IsNullOrEmpty(req.userName))
			{
				User user;
				if (!usersByName.TryGetValue(req.userName, out user))
				{
					user = new User();
					user.id = (uint)usersByName.Count + 1;
					user.name = req.userName;
					user.data = new GameData();
					user.data.UserId = (int)user.id;
					user.data.Gold = StartGold;
					usersByName[user.name] = user;
				}
				logins[msg.connectionId] = user;
				res = new LoginResMessage(ErrorCode.None, user.id.ToString(), user.name);
			}
			StringMessage reply = new StringMessage();
			reply.value = json.ToJson(res);
			net.SendTo(msg.connectionId, MsgCode.Login, reply);
		}

		private void OnMatch(NetworkMessage msg)
		{
			int conn = msg.connectionId;
			if (!logins.ContainsKey(conn))
			{
				MatchResMessage refused = new MatchResMessage();
				refused.error = ErrorCode.NotLogin;
				net.SendTo(conn, MsgCode.Match, refused);
				return;
			}
			if (waiting < 0 || waiting == conn || !logins.ContainsKey(waiting))
			{
				waiting = conn;
				return;
			}
			int first = waiting;
			waiting = -1;
			EndMatch(first);
			EndMatch(conn);
			opponents[first] = conn;
			opponents[conn] = first;
			lastMatchId++;
			SendMatch(first, conn, true);
			SendMatch(conn, first, false);
		}

		private void SendMatch(int conn, int enemy, bool isWhite)
		{
			MatchResMessage res = new MatchResMessage();
			res.error = ErrorCode.None;
			res.matchID = lastMatchId;
			res.enemy = logins[enemy].id;
			res.isWhite = isWhite;
			res.moveTime = MoveTime;
			net.SendTo(conn, MsgCode.Match, res);
		}

		private void OnMatchCancel(NetworkMessage msg)
		{
			if (waiting == msg.connectionId)
				waiting = -1;
			net.SendTo(msg.connectionId, MsgCode.MatchX, new EmptyMessage());
		}

		private void OnMove(NetworkMessage msg)
		{
			int other;
			if (!opponents.TryGetValue(msg.connectionId, out other))
				return;
			net.SendTo(other, MsgCode.Move, msg.ReadMessage<MoveMessage>());
			net.SendTo(msg.connectionId, MsgCode.MoveRes, new EmptyMessage());
		}

		private void OnQuit(NetworkMessage msg)
		{
			int other;
			if (opponents.TryGetValue(msg.connectionId, out other))
				net.SendTo(other, MsgCode.Quit, new EmptyMessage());
			EndMatch(msg.connectionId);
			net.SendTo(msg.connectionId, MsgCode.EndRes, new EmptyMessage());
		}

		private void OnTimeUp(NetworkMessage msg)
		{
			int other;
			if (opponents.TryGetValue(msg.connectionId, out other))
				net.SendTo(other, MsgCode.TimeUp, new EmptyMessage());
			EndMatch(msg.connectionId);
		}

		// Each side reports the end itself; the other side's match ends with its own 404.
		private void OnEnd(NetworkMessage msg)
		{
			opponents.Remove(msg.connectionId);
			net.SendTo(msg.connectionId, MsgCode.EndRes, new EmptyMessage());
		}

		private void EndMatch(int conn)
		{
			int other;
			if (opponents.TryGetValue(conn, out other))
			{
				opponents.Remove(conn);
				opponents.Remove(other);
			}
		}

		private void OnGameData(NetworkMessage msg)
		{
			User user;
			if (!logins.TryGetValue(msg.connectionId, out user))
				return;
			JToken[] args = arguments.GetArgs(msg.ReadMessage<StringMessage>().value);
			int number = args.Length > 1 ? (int)args[1] : 0;
			GameData data = user.data;
			DateTime now = clock();
			switch (msg.msgType)
			{
				case MsgCode.AddGold: data.Gold += number; break;
				case MsgCode.UseGold: data.Gold -= number; break;
				case MsgCode.SetAvatar: data.Avatar = number; break;
				case MsgCode.ShareFbGold:
					if (data.LastShareFB.Date != now.Date)
						data.CountShareFB = 0;
					data.CountShareFB++;
					data.LastShareFB = now;
					data.Gold += 500;
					break;
				case MsgCode.WatchAdsGold:
					if (data.LastWatchAds.Date != now.Date)
						data.CountWatchAds = 0;
					data.CountWatchAds++;
					data.LastWatchAds = now;
					data.Gold += 500;
					break;
				case MsgCode.Win: data.Gold += 1000; data.Wins++; break;
				case MsgCode.Lose: data.Gold -= 1000; data.Loses++; break;
			}
			data.LastDay = now;
			StringMessage reply = new StringMessage();
			reply.uid = user.id;
			reply.value = json.ToJson(new GameData[] { data });
			net.SendTo(msg.connectionId, msg.msgType, reply);
		}
	}
}
