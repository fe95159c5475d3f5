using System;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
	// Games through the host: two players, against the computer as red and as
	// black, and the AI level.
	// Host runs are real-time games; one at a time keeps their waits true on a loaded machine.
	[Collection("host")]
	public class GameJobsTests
	{
		const string Start = "row 01 rnbakabnr\nrow 02 .........\nrow 03 .c.....c.\nrow 04 p.p.p.p.p\nrow 05 .........\nrow 06 .........\n"
			+ "row 07 P.P.P.P.P\nrow 08 .C.....C.\nrow 09 .........\nrow 10 RNBAKABNR\n";

		static string Line(string show, string start)
		{
			foreach (string l in show.Split('\n')) {
				if (l.StartsWith(start)) return l;
			}
			return string.Empty;
		}

		// Marks for the side to move only; a move with its last-move marks; a capture with
		// check sounds check; UndoPvP takes back one move each; a mate brings the winner's popup,
		// Chơi lại replays; DrawGamePvP asks, then Hòa goes home.
		[Fact]
		public void TwoPlayersMoveUndoMateReplayAndDraw()
		{
			HostRunner.Result r = HostRunner.Run("click PlayPvP\nclick StartGame\ntap 4 0\nshow\n"
				+ "tap 7 0\ntap 6 0\ntap 1 2\ntap 3 0\ntap 8 1\nshow\ntap 1 1\nshow\n"
				+ "click UndoPvP\nclick UndoPvP\nclick UndoPvP\nshow\n"
				+ "tap 8 1\ntap 6 1\ntap 1 0\ntap 2 0\ntap 6 1\ntap 6 2\ntap 1 5\ntap 2 4\ntap 6 2\ntap 1 2\nwait 2.5\nshow\n"
				+ "click Chơi lại\nwait 0.3\nshow\nclick DrawGamePvP\nshow\nclick Hòa\nwait 0.3\nshow\n");
			string all = r.stdout + r.stderr;
			List<string> s = HostRunner.Shows(r.stdout);
			Assert.True(s.Count == 8, all);
			Assert.Contains(Start, s[0]);
			Assert.DoesNotContain("mark move", s[0]);
			Assert.Contains("mark select 8,1", s[1]);
			Assert.Contains(" 1,1 ", Line(s[1], "mark move") + " ");
			Assert.Contains("[sound] check", all);
			Assert.Contains("row 01 rC.akabnr", s[2]);
			Assert.Contains("row 08 .:.....C.", s[2]);
			Assert.Contains("mark last 1,1 8,1", s[2]);
			Assert.Contains(Start, s[3]);
			Assert.Contains("row 01 .nCak.bnr", s[4]);
			Assert.Contains("text txtQuestion: Trắng thắng", s[4]);
			Assert.Contains(Start, s[5]);
			Assert.DoesNotContain("cover PopupBg", s[5]);
			Assert.Contains("text txtQuestion: Xác nhận hòa cờ?", s[6]);
			Assert.Contains("board hidden", s[7]);
			Assert.Contains("button PlayPvP: on", s[7]);
		}

		// At level 5 the computer thinks a while: Undo is refused meanwhile, the answer
		// comes within the level's time, then Undo takes back the pair.
		[Fact]
		public void AgainstComputerAsRedAnswersAndUndoesThePair()
		{
			HostRunner.Result r = HostRunner.Run("click Setting\nclick LevelAI\nclick LevelAI\nclick LevelAI\nclick LevelAI\nclick Close\n"
				+ "click PlayPvC\nclick StartGamePvC\ntap 7 0\ntap 6 0\nclick Undo\nshow\nwait 4\nshow\nclick Undo\nwait 0.3\nshow\n");
			string all = r.stdout + r.stderr;
			List<string> s = HostRunner.Shows(r.stdout);
			Assert.True(s.Count == 3, all);
			string moved = Start.Replace("row 06 .........", "row 06 P........").Replace("row 07 P.P.P.P.P", "row 07 :.P.P.P.P");
			Assert.Contains(moved, s[0]);
			Assert.Contains("row 06 P........", s[1]);
			string black = s[1].Substring(s[1].IndexOf("row 01"), s[1].IndexOf("row 06") - s[1].IndexOf("row 01"));
			Assert.False(moved.StartsWith(black), all);
			Assert.Contains(Start, s[2]);
		}

		// As black the board is flipped (black at the bottom), the computer opens; an Undo
		// with no pair to take back leaves the opening, and the player's own pieces get marks.
		[Fact]
		public void AgainstComputerAsBlackFlipsAndComputerOpens()
		{
			HostRunner.Result r = HostRunner.Run("click PlayCvP\nclick StartGameCvP\nwait 2\nshow\nclick Undo\nwait 0.3\ntap 7 0\nshow\n");
			string all = r.stdout + r.stderr;
			List<string> s = HostRunner.Shows(r.stdout);
			Assert.True(s.Count == 2, all);
			Assert.Contains("row 10 rnbakabnr", s[0]);
			Assert.Contains("row 08 .c.....c.", s[0]);
			Assert.Contains("row 07 p.p.p.p.p", s[0]);
			Assert.Contains("mark last ", s[0]);
			Assert.DoesNotContain("row 01 RNBAKABNR\nrow 02 .........\nrow 03 .C.....C.\nrow 04 P.P.P.P.P", s[0]);
			Assert.Contains("[sound] move", all);
			Assert.Contains("mark last ", s[1]);
			Assert.Contains("mark move 6,0", s[1]);
		}

		// The level button cycles 1..5 and is shown; a change applies to the game in
		// progress (depth 1 and depth 2 answer a3a4 differently); it is kept after a restart.
		[Fact]
		public void AiLevelCyclesAppliesToGameAndIsKept()
		{
			HostRunner.Result r = HostRunner.Run("click PlayPvC\nclick StartGamePvC\ntap 7 0\ntap 6 0\nwait 2.5\nshow\n"
				+ "click Setting\nshow\nclick LevelAI\nshow\nclick Close\nclick Undo\ntap 7 0\ntap 6 0\nwait 2.5\nshow\n"
				+ "click Setting\nclick LevelAI\nclick LevelAI\nclick LevelAI\nshow\nclick LevelAI\nshow\nclick LevelAI\nclick Close\n");
			string all = r.stdout + r.stderr;
			List<string> s = HostRunner.Shows(r.stdout);
			Assert.True(s.Count == 6, all);
			Assert.Contains("row 05 .c.......", s[0]);
			Assert.Contains("text txtLevelAI: 1", s[1]);
			Assert.Contains("text txtLevelAI: 2", s[2]);
			Assert.Contains("row 07 .cP.P.P.P", s[3]);
			Assert.Contains("row 05 .........", s[3]);
			Assert.Contains("text txtLevelAI: 5", s[4]);
			Assert.Contains("text txtLevelAI: 1", s[5]);
			HostRunner.Result again = HostRunner.Run("click Setting\nshow\n", dataDir: r.dataDir);
			Assert.Contains("text txtLevelAI: 2", again.stdout);
		}
	}
}
