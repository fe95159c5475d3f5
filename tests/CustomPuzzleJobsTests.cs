using System;
using System.Collections.Generic;
using System.IO;
using xqwlight;
using Xunit;

namespace Tests
{
	// Host runs are real-time games; one at a time keeps their waits true on a loaded machine.
	[Collection("host")]
	public class CustomPuzzleJobsTests
	{
		// Screen rows 01-10 of a show block (pieces only), or of a position (board row + 1 = screen row).
		static string Board(string show)
		{
			string s = "";
			for (int r = 1; r <= 10; r++) {
				int i = show.IndexOf("row " + r.ToString("00") + " ");
				s += show.Substring(i + 7, 9).Replace(':', '.').Replace('+', '.').Replace('*', '.') + "\n";
			}
			return s;
		}

		static string Board(Position p)
		{
			string s = "";
			for (int sq = 0; sq < 90; sq++) {
				int pc = p.squares[sq];
				char c = pc == 0 ? '.' : Position.LETTERS[Position.Type(pc)];
				s += pc != 0 && Position.Side(pc) == Position.BLACK ? char.ToLower(c) : c;
				if (sq % 9 == 8) s += "\n";
			}
			return s;
		}

		// The text between the line holding `from` and the next `[drag]`/`[tap]`/`[click]`.
		static string After(string o, string from)
		{
			int i = o.IndexOf(from + "\n");
			Assert.True(i >= 0, from);
			int end = o.Length;
			foreach (string next in new[] { "\n[drag]", "\n[tap]", "\n[click]", "\n[show]" }) {
				int j = o.IndexOf(next, i + from.Length);
				if (j >= 0 && j < end) end = j;
			}
			return o.Substring(i, end - i);
		}

		// Trays, drops under the rules, a bad drop goes back with the illegal sound, delete,
		// play only with both kings, the game starts from the set position, Chơi lại replays it, share.
		// Then: a second soldier on a file is refused; quitting a setup clears its trays; a king
		// replaced by a drop counts no more; Undo against the computer takes back the pair.
		[Fact]
		public void CustomPositionIsSetPlayedAndReplayed()
		{
			HostRunner.Result r = HostRunner.Run("click PlayCustomPvP\ndrag 11 5 10 4\nclick CustomPlay\n"
				+ "drag 0 5 1 4\ndrag 0 5 1 3\ndrag 11 1 2 8\ndrag 11 1 6 0\ndrag 11 1 6 1\ndrag 11 7 8 1\ndrag 11 7 7 0\n"
				+ "click CustomDelete\ntap 1 3\nclick CustomDelete\nclick CustomShare\nwait 0.2\nshow\n"
				+ "click CustomPlay\nclick CustomPlay\ntap 6 0\ntap 1 0\nwait 3\nshow\nclick Chơi lại\nwait 0.3\nshow\n"
				+ "click QuitGame\nclick Có\nclick PlayCustomPvP\ndrag 0 7 1 6\ndrag 0 7 4 6\nclick QuitGame\nclick Có\n"
				+ "click PlayCustomPvP\ndrag 11 5 10 4\ndrag 0 5 1 3\ndrag 11 1 1 3\nclick CustomPlay\ndrag 0 5 3 5\n"
				+ "click CustomPlay\nclick CustomPlayPvC\ntap 1 3\ntap 1 0\nwait 3\nclick UndoPvP\nwait 0.3\ntap 1 3\nshow\n");
			string o = r.stdout;
			Assert.Contains("[sound] illegal", After(o, "[click] CustomPlay"));   // one king: no mode popup
			Assert.Contains("[sound] illegal", After(o, "[drag] 0 5 1 4"));       // kings facing
			Assert.DoesNotContain("[sound] illegal", After(o, "[drag] 0 5 1 3"));
			Assert.Contains("[sound] illegal", After(o, "[drag] 11 1 6 1"));      // a third chariot
			Assert.Contains("[sound] illegal", After(o, "[drag] 11 7 8 1"));      // not a soldier's square
			Assert.Contains("[share] ", o);
			Assert.Contains("[sound] illegal", After(o, "[drag] 0 7 4 6"));       // a second soldier on file 6
			Assert.Contains("[sound] illegal", After(o.Substring(o.IndexOf("[drag] 11 1 1 3")), "[click] CustomPlay"));   // king replaced
			List<string> shows = HostRunner.Shows(o);
			Assert.Equal(4, shows.Count);
			string set = "...k.....\n........R\n.........\n.........\n.........\nR........\n.........\n.........\n.........\n....K....\n";
			// The soldier is deleted, the king is not; bad drops are back in the full trays.
			Assert.Contains("row 00 .rnbakcp.", shows[0]);
			Assert.Contains("row 11 .RNBAKCP.", shows[0]);
			Assert.Equal(set, Board(shows[0]));
			Assert.DoesNotContain("button CustomPlayPvC", shows[0]);
			// Played from the set position: the chariot mates and red wins.
			Assert.Contains("row 01 R..k.....", shows[1]);
			Assert.Contains("text txtQuestion: Trắng thắng", shows[1]);
			Assert.Contains("row 00 .........", shows[2]);
			Assert.Equal(set, Board(shows[2]));
			Assert.DoesNotContain("cover PopupBg", shows[2]);
			// Against the computer from the third setup, after Undo: the set position, no old trays, red to move.
			Assert.Equal("...R.....\n.........\n.....k...\n.........\n.........\n.........\n.........\n.........\n.........\n....K....\n", Board(shows[3]));
			Assert.Contains("row 00 .........", shows[3]);
			Assert.Contains("row 11 .........", shows[3]);
			Assert.Contains("mark select 1,3", shows[3]);
		}

		// A red move of the position: one that mates, one after which black mates, or a quiet one.
		static int RedMove(Position p, int kind)
		{
			foreach (int mv in p.LegalMoves()) {
				p.MakeMove(mv);
				bool mate = !p.HasLegalMove(), lose = false;
				foreach (int reply in p.LegalMoves()) {
					p.MakeMove(reply);
					lose |= !p.HasLegalMove();
					p.UndoMakeMove();
				}
				p.UndoMakeMove();
				if (kind == 0 ? mate : kind == 1 ? lose && !mate : !mate && !lose) return mv;
			}
			return 0;
		}

		static string Tap(int mv)
		{
			int a = Position.Src(mv), b = Position.Dst(mv);
			return "tap " + (Position.Row(a) + 1) + " " + Position.Col(a) + "\ntap " + (Position.Row(b) + 1) + " " + Position.Col(b) + "\n";
		}

		static List<Position> Puzzles(int count)
		{
			List<Position> list = new List<Position>();
			using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Resources", "puzzle.dat.bytes")))) {
				for (int n = 0; n < count; n++) {
					br.ReadInt32();
					br.ReadInt32();
					Position p = new Position();
					p.FromFen(br.ReadString());
					br.ReadInt32();
					list.Add(p);
				}
			}
			return list;
		}

		// Puzzles (the computer thinks up to 1.5 s, the end popup comes 1 s later; waits leave room for a loaded machine): the groups, clamped numbers, a win marks the puzzle solved (dimmed after a restart)
		// and offers the next, the computer answers, undo takes back the pair, auto plays it out, a loss.
		[Fact]
		public void PuzzlesArePlayedAndSolvedOnesStayDimmed()
		{
			List<Position> ps = Puzzles(40);
			Position p3 = ps[2];
			int quiet = RedMove(p3, 2);
			int lose = 0, lost = 0;
			for (int i = 3; lose == 0; i++) {
				lose = RedMove(ps[i], 1);
				lost = i + 1;
			}
			string script = "click PlayPuzzle\nclick GroupNext\nclick GroupNext\nclick GroupNext\nclick GroupNext\nclick GroupNext\nshow\n"
				+ "click Close\ntype PuzzleNumber 9999\ntype PuzzleNumber abc\nshow\ntype PuzzleNumber 0\nclick BtnNext\n"
				+ Tap(RedMove(ps[1], 0)) + "wait 3\nshow\nclick Chơi tiếp\n"
				+ Tap(quiet) + "wait 3\nshow\nclick PuzzleUndo\nwait 0.3\nshow\nclick PuzzleShare\nclick PuzzleAuto\nwait 4\nshow\nclick Không\n"
				+ "type PuzzleNumber " + lost + "\n" + Tap(lose) + "wait 4\nshow\n";
			HostRunner.Result r = HostRunner.Run(script);
			string o = r.stdout;
			List<string> shows = HostRunner.Shows(o);
			Assert.Equal(7, shows.Count);
			Assert.Contains("text txtListHeader: 166 thế cờ đặc biệt", shows[0]);
			Assert.Contains("text puzzleNameText: Cờ thế 4001", shows[0]);
			Assert.Contains("text puzzleName: 4166", shows[1]);
			Assert.DoesNotContain("FormatException", r.stderr);
			Assert.Contains("text txtQuestion: Thắng", shows[2]);
			Assert.Contains("text txtButton1: Chơi tiếp", shows[2]);
			Assert.Contains("text puzzleName: 0003", shows[3]);
			p3.MakeMove(quiet);
			bool answered = false;   // the computer answered the move
			foreach (int reply in p3.LegalMoves()) {
				p3.MakeMove(reply);
				answered |= Board(p3) == Board(shows[3]);
				p3.UndoMakeMove();
			}
			Assert.True(answered, shows[3]);
			p3.UndoMakeMove();
			Assert.Equal(Board(p3), Board(shows[4]));      // undo took back the pair
			Assert.Contains("[share] ", o);
			Assert.Contains("text txtQuestion: Thắng", shows[5]);   // PuzzleAuto played it out
			Assert.Contains("text txtQuestion: Thua", shows[6]);

			HostRunner.Result again = HostRunner.Run("click PlayPuzzle\nshow\n", "", r.dataDir);
			string list = again.stdout;
			Assert.Contains("text txtListHeader: 1000 thế cờ dễ", list);
			Assert.Contains("text puzzleNameText: Cờ thế 0001\n", list);
			Assert.Contains("text puzzleNameText [alpha 0.70]: Cờ thế 0002\n", list);
			Assert.Contains("text puzzleNameText [alpha 0.70]: Cờ thế 0003\n", list);
		}
	}
}
