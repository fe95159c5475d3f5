/*
 * Runs the in-memory GameServer on a free port and talks to it through the wrapper's NetworkClient
 * on the loopback address, checking login, pairing, move relay, quitting, search cancelling, a
 * failed connection and the gold rules. Each Peer records message codes as its handlers receive
 * them, and Wait pumps the clients until a wanted code shows up, so a test reads as a sequence of
 * sends and waits. The server polls on its own thread, so the tests never update it, and they stop
 * it in finally so that a failed assertion leaves no listener behind.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using LiteNetLib.Protocols;
using LiteNetLibWrapper;
using Server;
using Server.Protocols;
using Server.Protocols.Code;
using Server.Protocols.Messages;
using Server.Services;
using Xunit;

namespace Tests
{
	public class OnlineTests
	{
		private static readonly Root.JsonDotNetModule json = new Root.JsonDotNetModule();
		private static readonly Arguments arguments = new Arguments();

		// One client of the wrapper, keeping every message it is handed (connect, disconnect, error included).
		internal class Peer
		{
			public readonly NetworkClient client = new NetworkClient();
			public readonly List<short> got = new List<short>();
			public readonly Dictionary<short, NetworkMessage> last = new Dictionary<short, NetworkMessage>();
			public uint uid;

			public Peer(int port)
			{
				// As the tests use them, 0, 1 and 2 arrive on connecting, disconnecting and
				// failing to connect; the rest are replies awaited below, such as 300 for Match,
				// 400 for a relayed move and 401 for its acknowledgement.
				short[] codes = { 0, 1, 2, 200, 300, 301, 400, 401, 402, 403, 405, 601, 605, 606, 607, 608 };
				foreach (short code in codes)
					client.RegisterHandler(code, m => { got.Add(m.msgType); last[m.msgType] = m; });
				client.Connect("127.0.0.1", port);
			}

			/// <summary>
			/// Takes away one recorded occurrence of code, so two equal messages need two waits; it
			/// fails after 8 seconds and returns the latest message of that code, not necessarily
			/// the one matched.
			/// </summary>
			public NetworkMessage Wait(short code, params Peer[] others)
			{
				Stopwatch watch = Stopwatch.StartNew();
				while (!got.Remove(code))
				{
					Assert.True(watch.ElapsedMilliseconds < 8000, "no message " + code);
					client.Update();
					// The other peers are updated too, so what reaches them meanwhile is recorded
					// for their own later waits.
					foreach (Peer other in others)
						other.client.Update();
					System.Threading.Thread.Sleep(5);
				}
				return last[code];
			}

			public LoginResMessage Login(string name)
			{
				// Login first waits for the connection (code 0), then parses the user id from the
				// 200 reply; an empty name gets an empty userId from the server, which uint.Parse
				// would reject.
				Wait(0);
				StringMessage msg = new StringMessage();
				msg.value = json.ToJson(new LoginReqMessage(name, string.Empty));
				Assert.True(client.Send(MsgCode.Login, msg));
				LoginResMessage res = json.FromJson<LoginResMessage>(Wait(200).ReadMessage<StringMessage>().value);
				uid = uint.Parse(res.userId);
				return res;
			}

			/// <summary>
			/// Sends a game-data request with the given code and returns the player's record from
			/// the one-element array the server sends back under the same code.
			/// </summary>
			public GameData Data(short code)
			{
				StringMessage msg = new StringMessage();
				msg.uid = uid;
				msg.value = arguments.GetArgsJson(uid);
				client.Send(code, msg);
				StringMessage res = Wait(code).ReadMessage<StringMessage>();
				return json.FromJson<GameData[]>(res.value)[0];
			}

			/// <summary>
			/// Carries only the uid; the server acts on the connection the message comes from.
			/// </summary>
			public void Action(short code)
			{
				ActionMessage msg = new ActionMessage();
				msg.uid = uid;
				client.Send(code, msg);
			}
		}

		[Fact]
		public void TwoClientsMatchMoveAndQuit()
		{
			GameServer server = GameServer.Start(0);
			try
			{
				Peer a = new Peer(server.Port), b = new Peer(server.Port);
				Assert.Equal(ErrorCode.None, a.Login("alice").error);
				Assert.Equal(ErrorCode.None, b.Login("bob").error);
				Assert.NotEqual(a.uid, b.uid);

				// a searches first, so b's request pairs them and the server makes a the white
				// side; both get the same match id and each other's uid.
				a.Action(MsgCode.Match);
				b.Action(MsgCode.Match);
				MatchResMessage ma = a.Wait(300, b).ReadMessage<MatchResMessage>();
				MatchResMessage mb = b.Wait(300, a).ReadMessage<MatchResMessage>();
				Assert.Equal(ErrorCode.None, ma.error);
				Assert.Equal(ErrorCode.None, mb.error);
				Assert.Equal(ma.matchID, mb.matchID);
				Assert.NotEqual(ma.isWhite, mb.isWhite);
				Assert.Equal(b.uid, ma.enemy);
				Assert.Equal(a.uid, mb.enemy);

				MoveMessage move = new MoveMessage();
				move.uid = a.uid;
				move.move = new MoveData { row1 = 9, col1 = 1, row2 = 7, col2 = 2 };
				a.client.Send(MsgCode.Move, move);
				// The server acknowledges the mover with 401 and relays the move unchanged to the
				// opponent as 400.
				a.Wait(401, b);
				MoveData got = b.Wait(400, a).ReadMessage<MoveMessage>().move;
				Assert.Equal(new byte[] { 9, 1, 7, 2 }, new byte[] { got.row1, got.col1, got.row2, got.col2 });

				// Quitting ends the match for both: b gets 405 and a is told with 402.
				b.Action(MsgCode.Quit);
				b.Wait(405, a);
				a.Wait(402, b);

				// A cancelled search is answered, and leaves nobody waiting to be paired.
				a.Action(MsgCode.Match);
				a.Action(MsgCode.MatchX);
				// MatchX clears a from the waiting slot, so b's later Match finds nobody and b
				// waits alone until its own MatchX.
				a.Wait(301, b);
				b.Action(MsgCode.Match);
				b.Action(MsgCode.MatchX);
				b.Wait(301, a);
				Assert.DoesNotContain((short)300, a.got);
				Assert.DoesNotContain((short)300, b.got);

				// Stopping the server drops the connection, which reaches a as code 1; finally
				// stops it again in case an assertion failed earlier.
				server.Stop();
				a.Wait(1);
				Assert.False(a.client.isConnected);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void NoServerIsAConnectError()
		{
			GameServer server = GameServer.Start(0);
			int port = server.Port;
			// The stopped server's port has no listener, so the client reports 2 and never 1,
			// having never been connected.
			server.Stop();
			Peer a = new Peer(port);
			a.Wait(2);
			Assert.DoesNotContain((short)1, a.got);
			Assert.False(a.client.isConnected);
		}

		[Fact]
		public void GoldRules()
		{
			GameServer server = GameServer.Start(0);
			try
			{
				Peer a = new Peer(server.Port);
				a.Login("carol");
				// A new name starts with StartGold, 10000.
				Assert.Equal(10000, a.Data(MsgCode.GetGameData).Gold);

				// Each share or ad adds 500 and counts up for the day: 10500 and 1, then 11000 and
				// 2, while the ads count is kept apart from the share count.
				GameData d = a.Data(MsgCode.ShareFbGold);
				Assert.Equal(new[] { 10500, 1 }, new[] { d.Gold, d.CountShareFB });
				d = a.Data(MsgCode.ShareFbGold);
				Assert.Equal(new[] { 11000, 2 }, new[] { d.Gold, d.CountShareFB });
				d = a.Data(MsgCode.WatchAdsGold);
				Assert.Equal(new[] { 11500, 1, 2 }, new[] { d.Gold, d.CountWatchAds, d.CountShareFB });

				// A new day starts the counts again.
				DateTime tomorrow = DateTime.Now.AddDays(1);
				// The server compares only the date part of its clock with the last share or ad,
				// so a day later both counts restart at 1 while gold keeps growing: 12000, then
				// 12500.
				server.clock = () => tomorrow;
				d = a.Data(MsgCode.ShareFbGold);
				Assert.Equal(new[] { 12000, 1 }, new[] { d.Gold, d.CountShareFB });
				Assert.Equal(tomorrow.Date, d.LastShareFB.Date);
				d = a.Data(MsgCode.WatchAdsGold);
				Assert.Equal(new[] { 12500, 1 }, new[] { d.Gold, d.CountWatchAds });

				// Win adds 1000 and Lose takes 1000 away: 13500, then 12500.
				d = a.Data(MsgCode.Win);
				Assert.Equal(new[] { 13500, 1, 0 }, new[] { d.Gold, d.Wins, d.Loses });
				d = a.Data(MsgCode.Lose);
				Assert.Equal(new[] { 12500, 1, 1 }, new[] { d.Gold, d.Wins, d.Loses });

				// The same name is the same user; a new name starts afresh.
				Peer again = new Peer(server.Port);
				// Users are kept by name, so a second connection as carol gets the same id and the
				// 12500 left by the earlier requests, while dave gets a new id and 10000.
				Assert.Equal(a.uid.ToString(), again.Login("carol").userId);
				Assert.Equal(12500, again.Data(MsgCode.GetGameData).Gold);
				Peer other = new Peer(server.Port);
				other.Login("dave");
				Assert.NotEqual(a.uid, other.uid);
				Assert.Equal(10000, other.Data(MsgCode.GetGameData).Gold);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
