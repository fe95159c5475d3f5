using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Server;
using Xunit;

namespace Tests
{
	// Host runs are real-time games; one at a time keeps their waits true on a loaded machine.
	[Collection("host")]
	public class OnlineJobsTests
	{
		static int Count(string text, string part)
		{
			return Regex.Matches(text, Regex.Escape(part)).Count;
		}

		// Two clients match (one flipped), red's first move reaches the other board, and A
		// surrenders ("Thoát trận này?" -> Có): B is told. Then black mates a red player who had
		// 1000 gold.
		[Fact]
		public void TwoClientsMatchMoveAndSurrender()
		{
			GameServer server = GameServer.Start(0);
			try {
				string args = "--server 127.0.0.1:" + server.Port + " --player ";
				// Both try red's cannon move: red moves it, black is refused or (once red's move is in) moves its own cannon.
				string start = "wait 1.5\nclick PlayOnlinePvP\nclick btnStartMatching\nwait 4\ntap 8 1\ntap 6 1\nwait 1.5\nshow\n";
				Task<HostRunner.Result> a = Task.Run(() => HostRunner.Run(start + "click QuitGame\nshow\nclick Có\nwait 1\n", args + "A"));
				Task<HostRunner.Result> b = Task.Run(() => HostRunner.Run(start + "wait 4\nshow\n", args + "B"));
				string oa = a.Result.stdout, ob = b.Result.stdout;
				Assert.True(oa.Contains("[music] gameBegin") && ob.Contains("[music] gameBegin"), oa + ob + a.Result.stderr + b.Result.stderr);

				// Black's board is flipped: black at the bottom, and red's cannon arrived at board (5,1), seen as (5,7).
				bool aBlack = oa.Contains("row 10 rnbakabnr");
				Assert.NotEqual(aBlack, ob.Contains("row 10 rnbakabnr"));
				Assert.Contains("row 05 .......C.", aBlack ? oa : ob);
				Assert.Contains("row 10 RNBAKABNR", aBlack ? ob : oa);

				Assert.Contains("text txtQuestion: Thoát trận này?", oa);
				Assert.Contains("Surrender Match", a.Result.stderr);
				Assert.Contains("text txtQuestion: Đối thủ bỏ chạy. Ở lại?", ob);
				Assert.Contains("client OnEnemyQuit", b.Result.stderr);

				// Black mates in three: the winner hears win; the loser, left with 0 gold, is told
				// Chơi lại needs 1000 and keeps the final board.
				OnlineTests.Peer loser = new OnlineTests.Peer(server.Port);
				loser.Login(UnityEngine.SystemInfo.deviceUniqueIdentifier + "W");
				for (int i = 0; i < 9; i++) loser.Data(Server.Protocols.Code.MsgCode.Lose);
				string match = "wait 1.5\nclick PlayOnlinePvP\nclick btnStartMatching\n";
				Task<HostRunner.Result> w = Task.Run(() => HostRunner.Run(match + "wait 5\ntap 7 0\ntap 6 0\nwait 5\ntap 6 0\ntap 5 0\nwait 5\ntap 10 5\ntap 9 4\n"
					+ "wait 5\nclick Chơi lại\nwait 1\nshow\n", args + "W"));
				HostRunner.Result k = HostRunner.Run("wait 2.5\n" + match + "wait 5\ntap 8 7\ntap 6 7\nwait 5\ntap 6 7\ntap 6 6\nwait 5\ntap 6 6\ntap 1 6\nwait 3\n", args + "K");
				string ow = w.Result.stdout;
				Assert.True(k.stdout.Contains("[sound] win") && !k.stdout.Contains("[sound] lose"), k.stdout + k.stderr + ow);
				Assert.Contains("text txtQuestion: Không đủ 1000 xu", ow);
				Assert.Contains("row 10 RNcAK.BNR", ow);
			}
			finally {
				server.Stop();
			}
		}

		// Account info of the guest; SMS and in-app refused (gold unchanged); ads +500 twice by
		// Unity Ads then by AdMob; share +500 three times, then the button is off; the gold is shown
		// at home and in the store. Without the server a store button and PlayOnlinePvP bring "Lỗi
		// kết nối"; under 1000 gold PlayOnlinePvP brings "Không đủ 1000 xu", whose Nạp xu opens the store.
		[Fact]
		public void AccountStoreAdsAndShare()
		{
			GameServer down = GameServer.Start(0);
			int closed = down.Port;
			down.Stop();
			Task<HostRunner.Result> offline = Task.Run(() => HostRunner.Run("click PlayOnlinePvP\nshow\nclick Bỏ\nclick Account\nclick ClickViewAdsForGold\nshow\n",
				"--server 127.0.0.1:" + closed));
			GameServer server = GameServer.Start(0);
			try {
				OnlineTests.Peer poor = new OnlineTests.Peer(server.Port);
				poor.Login(UnityEngine.SystemInfo.deviceUniqueIdentifier + "poor");
				for (int i = 0; i < 10; i++) poor.Data(Server.Protocols.Code.MsgCode.Lose);
				Task<HostRunner.Result> needGold = Task.Run(() => HostRunner.Run("wait 1\nclick PlayOnlinePvP\nshow\nclick Nạp xu\nshow\n",
					"--server 127.0.0.1:" + server.Port + " --player poor"));
				string info = "click AccountInfo\nshow\nclick Close\n";
				string ad = "click ClickViewAdsForGold\nwait 0.3\nanswer ok\n";
				string share = "click ClickShareFbForGold\nwait 0.3\nanswer ok\n";
				HostRunner.Result r = HostRunner.Run("wait 1\n" + info + "click Account\nclick ClickBuySMS0\nclick ClickBuyVisaIAP0\nwait 0.5\nclick Close\n" + info
					+ "click Account\n" + ad + ad + ad + share + share + share + "show\nclick Close\n" + info, "--server 127.0.0.1:" + server.Port);
				string o = r.stdout;
				string[] infos = o.Split("[click] AccountInfo");
				Assert.True(infos.Length == 4, o + r.stderr);
				foreach (string line in new[] { "text txtUserName: Guest ", "text txtNumWin: 0\n", "text txtNumLose: 0\n", "text txtWinRate: 100 %\n" }) {
					Assert.Contains(line, infos[1]);
				}
				Assert.Contains("text txtGoldInfo: 10000\n", infos[1]);
				Assert.Contains("text txtHomeGold: 10000\n", infos[1]);
				Assert.Contains("SendMessagePlugin.sendMessage(\"XU75COTUONG\"", infos[1]);
				Assert.Contains("store: purchase cotuong1 refused", r.stderr);
				Assert.Contains("text txtGoldInfo: 10000\n", infos[2]);

				string store = infos[2];
				Assert.Equal(2, Count(store, "[ad] Unity Ads rewardedVideo"));
				Assert.Equal(1, Count(store, "[ad] AdMob rewarded video"));
				Assert.True(store.IndexOf("[ad] AdMob rewarded") > store.LastIndexOf("[ad] Unity Ads"));
				Assert.Equal(3, Count(store, "[share] facebook feed"));
				Assert.Equal(6, Count(store, "[popup] message: Thông báo | Bạn được cộng 500 xu"));
				Assert.Contains("button ClickShareFbForGold: off", store);
				Assert.Contains("text txtPopupGold: 13000\n", store);
				Assert.Contains("text txtGoldInfo: 13000\n", infos[3]);

				List<string> poorShows = HostRunner.Shows(needGold.Result.stdout);
				Assert.True(poorShows.Count == 2, needGold.Result.stdout + needGold.Result.stderr);
				Assert.Contains("text txtQuestion: Không đủ 1000 xu", poorShows[0]);
				Assert.Contains("text txtPopupGold: 0\n", poorShows[1]);

				string off = offline.Result.stdout;
				Assert.Equal(2, Count(off, "text txtQuestion: Lỗi kết nối"));
				Assert.DoesNotContain("[ad] Unity Ads", off);
			}
			finally {
				server.Stop();
			}
		}
	}
}
