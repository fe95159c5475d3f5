using System;
using System.Linq;
using System.Text.RegularExpressions;
using Server;
using Xunit;

namespace Tests
{
	// Host runs are real-time games; one at a time keeps their waits true on a loaded machine.
	[Collection("host")]
	public class SettingsJobsTests
	{
		static int Count(string text, string part)
		{
			return Regex.Matches(text, Regex.Escape(part)).Count;
		}

		// In a game, music and sound off, AI level, piece set (pieces redrawn), board and
		// avatar (sent to the server); a restart on the same --data keeps them all, silent from the
		// start until music is switched back on at home.
		[Fact]
		public void SettingsApplyAndAreKeptAfterARestart()
		{
			GameServer server = GameServer.Start(0);
			try {
				string args = "--server 127.0.0.1:" + server.Port;
				HostRunner.Result r = HostRunner.Run("wait 1\nclick PlayPvP\nclick StartGame\nclick Setting\nclick MusicOn\nclick SoundOn\n"
					+ "click LevelAI\nclick Piece\nclick Board\nclick Avatar\nwait 0.5\nshow\n", args);
				string o = r.stdout;
				string after = o.Substring(o.IndexOf("[click] LevelAI"));
				Assert.DoesNotContain("[sound]", after);
				Assert.DoesNotContain("[music]", after);
				foreach (string line in new[] { "pieceset 1\n", "boardtex board1\n", "button MusicOff: on", "button SoundOff: on",
					"text txtLevelAI: 2\n", "image Piece: pieces1\n", "image Board: boards1\n", "image Avatar: avatar2\n" }) {
					Assert.Contains(line, after);
				}
				Assert.Contains("client OnSetAvatar", r.stderr);
				Assert.Contains("\"Avatar\":2", r.stderr);

				HostRunner.Result again = HostRunner.Run("click Setting\nshow\nclick MusicOff\nclick MusicOn\nclick Close\nclick PlayPvP\nclick StartGame\ntap 8 1\ntap 8 4\nwait 0.3\nshow\n", args, r.dataDir);
				string o2 = again.stdout;
				Assert.Equal(1, Count(o2, "[music]"));
				Assert.Contains("[click] MusicOff\n[music] bgMusic\n[click] MusicOn", o2);
				Assert.DoesNotContain("[sound]", o2);
				Assert.Contains("[tap] 8 4", o2);
				foreach (string line in new[] { "pieceset 1\n", "boardtex board1\n", "button MusicOff: on", "button SoundOff: on",
					"text txtLevelAI: 2\n", "image Piece: pieces1\n", "image Board: boards1\n", "image Avatar: avatar2\n" }) {
					Assert.Contains(line, o2);
				}
			}
			finally {
				server.Stop();
			}
		}

		// Escape asks "Đóng ứng dụng?"; no stays (a second Escape asks again), yes quits.
		[Fact]
		public void BackKeyAsksThenQuitsOnlyOnYes()
		{
			HostRunner.Result r = HostRunner.Run("key Escape\nwait 0.2\nanswer no\nwait 0.2\nkey Escape\nwait 0.2\nshow\nanswer yes\nwait 0.5\nshow\n");
			string o = r.stdout;
			Assert.Equal(2, Count(o, "\n[popup] dialog: Thông báo | Đóng ứng dụng? | yes/no"));
			int show = o.IndexOf("[show]\n");
			int quit = o.IndexOf("[quit]");
			Assert.True(show >= 0 && quit > o.IndexOf("[answer] yes") && quit > show, o);
			Assert.Contains("native [popup] dialog: Thông báo | Đóng ứng dụng?", o.Substring(show, quit - show));
			Assert.Equal(1, Count(o, "[show]\n"));
			Assert.Equal(0, r.exitCode);
		}

		// TestCipher's round trip; each TestCMS button reaches the carrier plugin, the SMS is refused.
		[Fact]
		public void TestScreensCipherAndCarrierPlugin()
		{
			string[] buttons = { "ButtonShowBannerAds", "ButtonHideBannerAds", "ButtonShowAdsFull", "ButtonSendMessageKH", "ButtonSendMessageXU" };
			string[] calls = { "AdsViewPlugin.showAds(\"BOTTOM\")", "AdsViewPlugin.hideAds()", "AdsInterstitial.showAds()",
				"SendMessagePlugin.sendMessageKH(", "SendMessagePlugin.sendMessageXU(" };
			HostRunner.Result r = HostRunner.Run(string.Join("", buttons.Select(b => "click " + b + "\n")) + "show\n", "--scene test", after: "");
			string[] log = r.stderr.Split('\n').Where(l => l.StartsWith("[log] ")).Select(l => l.Substring(6).TrimEnd('\r')).ToArray();
			int i = Array.FindIndex(log, l => l.StartsWith("Random Mess: "));
			Assert.True(i >= 0 && i + 3 < log.Length, r.stderr);
			string message = log[i].Substring("Random Mess: ".Length), encoded = log[i + 1], padded = log[i + 2];
			Assert.Equal(5, message.Length);
			Assert.Equal(5, encoded.Length);
			Assert.Equal(32, padded.Length);
			Assert.StartsWith(encoded, padded);
			Assert.Equal(message, log[i + 3]);

			string o = r.stdout;
			for (int b = 0; b < buttons.Length; b++) {
				int start = o.IndexOf("[click] " + buttons[b] + "\n");
				int end = b + 1 < buttons.Length ? o.IndexOf("[click] " + buttons[b + 1] + "\n") : o.IndexOf("[show]");
				Assert.True(start >= 0 && end > start, o);
				Assert.Contains("[android] com.norremex.dtac." + (b < 3 ? "ads." : "utils.") + calls[b], o.Substring(start, end - start));
			}
			Assert.Contains("text log: sendMessageXU Failed\n", o);
		}
	}
}
