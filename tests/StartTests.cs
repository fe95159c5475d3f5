using Xunit;

namespace Tests
{
	// Host runs are real-time games; one at a time keeps their waits true on a loaded machine.
	[Collection("host")]
	public class StartTests
	{
		// The preloader comes and goes, then the home screen with its buttons, the
		// background music and a full-screen ad.
		[Fact]
		public void StartShowsPreloaderThenHome()
		{
			HostRunner.Result r = HostRunner.Run("wait 0.5\nshow\n");
			string o = r.stdout;
			int shown = o.IndexOf("[preloader] shown: Xin đợi");
			int hidden = o.IndexOf("[preloader] hidden");
			int show = o.IndexOf("[show]");
			Assert.True(shown >= 0 && hidden > shown && show > hidden, o + r.stderr);
			Assert.Contains("[music] bgMusic", o);
			Assert.Contains("[ad] ", o);
			string screen = o.Substring(show);
			foreach (string b in new[] { "PlayPvP", "PlayPvC", "PlayCvP", "PlayCustomPvP", "PlayPuzzle", "PlayOnlinePvP", "Setting" }) {
				Assert.Contains("button " + b + ": on", screen);
			}
			Assert.Contains("board hidden", screen);
			Assert.DoesNotContain("native ", screen);
			Assert.DoesNotContain("button StartGame", screen);
			Assert.Equal(0, r.exitCode);
		}
	}
}
