/*
 * Checks the xiangqi rules that ChessWrapper applies: each piece's moves on small FEN boards,
 * check, capture and undo, mate, threefold repetition, where pieces may be set by hand, and the
 * computer player. Every board is written as FEN rows from the top, so a case is read by finding
 * its pieces row by row, with "w" meaning red, which the wrapper's State calls White. The computer
 * tests run its coroutine to the end on the calling thread and read the move back through
 * OnAIMove. Two tests read data files from the Resources folder beside the test assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using XiangQi;
using Xunit;

namespace Tests
{
    // The rules the games rest on, through ChessWrapper. Rows 0..9 run from black's back rank to red's.
    public class EngineTests
    {
        /// <summary>
        /// Fills the FEN fields after the side to move, which are the same for every case, so a
        /// case gives only the rows and, where needed, "b".
        /// </summary>
        const string Tail = " - - 0 1";

        /// <summary>
        /// Side defaults to "w", red to move; NewGame then gets a full FEN such as the rows
        /// followed by " b - - 0 1".
        /// </summary>
        static ChessWrapper Game(string board, string side = "w")
        {
            ChessWrapper chess = new ChessWrapper();
            chess.NewGame(board + " " + side + Tail);
            return chess;
        }

        /// <summary>
        /// Squares are (row, column) from the top left of the FEN: in the horse cases "4N4" on row
        /// 8 puts the horse at (8,4), so to (6,3) its leg (7,4) holds the pawn of "4P4" and the
        /// move fails, while to (7,2) the leg (8,3) is empty.
        /// </summary>
        [Theory]
        // horse: blocked leg, free leg
        [InlineData("3k5/9/9/9/9/9/9/4P4/4N4/4K4", "w", 8, 4, 6, 3, false)]
        [InlineData("3k5/9/9/9/9/9/9/4P4/4N4/4K4", "w", 8, 4, 7, 2, true)]
        // elephant: home side, blocked eye, no crossing the river
        [InlineData("3k5/9/9/9/9/2B6/3P5/9/9/4K4", "w", 5, 2, 7, 0, true)]
        [InlineData("3k5/9/9/9/9/2B6/3P5/9/9/4K4", "w", 5, 2, 7, 4, false)]
        [InlineData("3k5/9/9/9/9/2B6/3P5/9/9/4K4", "w", 5, 2, 3, 0, false)]
        // cannon: slides, captures over exactly one screen, not without one, not through it
        [InlineData("3k5/9/9/9/4p4/9/4P4/4C2r1/9/5K3", "w", 7, 4, 7, 0, true)]
        [InlineData("3k5/9/9/9/4p4/9/4P4/4C2r1/9/5K3", "w", 7, 4, 4, 4, true)]
        [InlineData("3k5/9/9/9/4p4/9/4P4/4C2r1/9/5K3", "w", 7, 4, 7, 7, false)]
        [InlineData("3k5/9/9/9/4p4/9/4P4/4C2r1/9/5K3", "w", 7, 4, 5, 4, false)]
        // chariot: blocked by its own piece; a pinned chariot keeps to the file
        [InlineData("4k4/9/9/9/9/9/9/R1P6/9/3K5", "w", 7, 0, 7, 3, false)]
        [InlineData("4k4/9/9/9/9/9/9/R1P6/9/3K5", "w", 7, 0, 0, 0, true)]
        [InlineData("3k5/4r4/9/9/9/9/9/4R4/9/4K4", "w", 7, 4, 7, 0, false)]
        [InlineData("3k5/4r4/9/9/9/9/9/4R4/9/4K4", "w", 7, 4, 1, 4, true)]
        // king and advisor stay in the palace; kings never face on an open file
        [InlineData("4k4/9/9/9/9/9/9/5A3/9/3K5", "w", 9, 3, 8, 3, true)]
        [InlineData("4k4/9/9/9/9/9/9/5A3/9/3K5", "w", 9, 3, 9, 2, false)]
        [InlineData("4k4/9/9/9/9/9/9/5A3/9/3K5", "w", 9, 3, 9, 4, false)]
        [InlineData("4k4/9/9/9/9/9/9/5A3/9/3K5", "w", 7, 5, 8, 4, true)]
        [InlineData("4k4/9/9/9/9/9/9/5A3/9/3K5", "w", 7, 5, 6, 6, false)]
        [InlineData("4k4/9/9/9/9/9/9/9/9/3K5", "b", 0, 4, 1, 4, true)]
        [InlineData("4k4/9/9/9/9/9/9/9/9/3K5", "b", 0, 4, 0, 3, false)]
        // soldier: forward only before the river, sideways too after it, never back
        [InlineData("4k4/9/9/2P6/9/9/6P2/9/9/3K5", "w", 6, 6, 5, 6, true)]
        [InlineData("4k4/9/9/2P6/9/9/6P2/9/9/3K5", "w", 6, 6, 6, 5, false)]
        [InlineData("4k4/9/9/2P6/9/9/6P2/9/9/3K5", "w", 3, 2, 3, 1, true)]
        [InlineData("4k4/9/9/2P6/9/9/6P2/9/9/3K5", "w", 3, 2, 2, 2, true)]
        [InlineData("4k4/9/9/2P6/9/9/6P2/9/9/3K5", "w", 3, 2, 4, 2, false)]
        // the side not to move gets no moves
        [InlineData("4k4/9/9/2P6/9/9/6P2/9/9/3K5", "w", 0, 4, 1, 4, false)]
        public void PiecesMoveByTheRules(string board, string side, int r1, int c1, int r2, int c2, bool legal)
        {
            // In the cannon cases (7,4) to (4,4) jumps the red pawn at (6,4) onto the black one,
            // (7,4) to (7,7) reaches the rook with no screen between, and (7,4) to (5,4) passes
            // the screen onto an empty square; the red king's step to (9,4) fails because file 4
            // is then open up to the black king at (0,4).
            Assert.Equal(legal, Game(board, side).IsCanMove(r1, c1, r2, c2));
        }

        [Fact]
        public void CheckCaptureAndUndo()
        {
            ChessWrapper chess = Game("3k5/9/9/9/9/9/9/9/R8/4K4");
            // Along row 8 to file 3 the chariot faces the black king at (0,3) with nothing
            // between, which is a check without a capture.
            chess.OnPlayerMove(8, 0, 8, 3);
            Assert.True(chess.pos.isChecked());
            Assert.False(chess.pos.captured());

            chess.NewGame(ChessWrapper.GetStartFEN());
            // Taken before the move so the undo can be compared with the whole position, side to
            // move included.
            string start = chess.pos.ToFen();
            chess.OnPlayerMove(7, 1, 0, 1); // cannon takes the horse over the cannon
            // Column 1 from (7,1) holds only the black cannon at (2,1), which is the single screen
            // before the horse at (0,1); the capture gives no check.
            Assert.True(chess.pos.captured());
            Assert.False(chess.pos.isChecked());
            chess.UndoMove();
            Assert.Equal(start, chess.pos.ToFen());
            // After the undo red is to move again, so the same capture is offered once more.
            Assert.True(chess.IsCanMove(7, 1, 0, 1));
        }

        /// <summary>
        /// In the red case the chariot at (1,8) covers row 1 and the one moved to (0,0) checks
        /// along row 0, leaving the lone black king at (0,3) no square; the black case mirrors this
        /// on rows 8 and 9 against the red king at (9,3).
        /// </summary>
        [Theory]
        [InlineData("3k5/8R/9/9/9/9/9/9/R8/4K4", "w", 8, 0, 0, 0, ChessWrapper.State.WhiteWin)]
        [InlineData("4k4/9/r8/9/9/9/9/9/8r/3K5", "b", 2, 0, 9, 0, ChessWrapper.State.BlackWin)]
        public void MateEndsTheGameForTheMover(string board, string side, int r1, int c1, int r2, int c2, ChessWrapper.State winner)
        {
            ChessWrapper chess = Game(board, side);
            Assert.False(chess.isGameEnd);
            chess.OnPlayerMove(r1, c1, r2, c2);
            Assert.True(chess.isGameEnd);
            Assert.Equal(winner, chess.state);
            // Undoing the mating move also takes back the end of the game.
            chess.UndoMove();
            Assert.False(chess.isGameEnd);
        }

        [Fact]
        public void ThreefoldRepetitionIsADraw()
        {
            ChessWrapper chess = new ChessWrapper();
            // Each pass sends the red horse from (9,7) and the black horse from (0,7) out and
            // back, so the fresh wrapper's position with red to move recurs: with the position it
            // began in, the first pass makes two occurrences and only the last move of the second
            // makes a third.
            for (int i = 0; i < 2; i++)
            {
                chess.OnPlayerMove(9, 7, 7, 6);
                chess.OnPlayerMove(0, 7, 2, 6);
                chess.OnPlayerMove(7, 6, 9, 7);
                // Seven moves in, the position has been seen just twice, so the game still goes
                // on.
                Assert.Equal(ChessWrapper.State.Playing, chess.state);
                chess.OnPlayerMove(2, 6, 0, 7);
            }
            Assert.Equal(ChessWrapper.State.Draw, chess.state);
            Assert.True(chess.isGameEnd);
        }

        /// <summary>
        /// A fresh wrapper is asked whether a piece may be set on a square: kings stay in their
        /// palace, advisors only on its diagonal points ((8,4) yes, (8,3) no), elephants only on
        /// their own side's points, and soldiers, as the cases expect, only on even files on their
        /// own half, red even at (8,0), but anywhere past the river; chariot and horse may stand in
        /// corners.
        /// </summary>
        [Theory]
        [InlineData(ChessType.King, ChessPlayer.Red, 9, 4, true)]
        [InlineData(ChessType.King, ChessPlayer.Red, 6, 4, false)]
        [InlineData(ChessType.King, ChessPlayer.Black, 2, 5, true)]
        [InlineData(ChessType.King, ChessPlayer.Black, 1, 6, false)]
        [InlineData(ChessType.Advisor, ChessPlayer.Red, 8, 4, true)]
        [InlineData(ChessType.Advisor, ChessPlayer.Red, 8, 3, false)]
        [InlineData(ChessType.Advisor, ChessPlayer.Black, 0, 5, true)]
        [InlineData(ChessType.Elephant, ChessPlayer.Red, 5, 2, true)]
        [InlineData(ChessType.Elephant, ChessPlayer.Red, 7, 4, true)]
        [InlineData(ChessType.Elephant, ChessPlayer.Red, 8, 4, false)]
        [InlineData(ChessType.Elephant, ChessPlayer.Red, 3, 2, false)]
        [InlineData(ChessType.Elephant, ChessPlayer.Black, 4, 6, true)]
        [InlineData(ChessType.Soldier, ChessPlayer.Red, 6, 0, true)]
        [InlineData(ChessType.Soldier, ChessPlayer.Red, 6, 1, false)]
        [InlineData(ChessType.Soldier, ChessPlayer.Red, 8, 0, true)]
        [InlineData(ChessType.Soldier, ChessPlayer.Black, 2, 3, false)]
        [InlineData(ChessType.Soldier, ChessPlayer.Red, 3, 1, true)]
        [InlineData(ChessType.Soldier, ChessPlayer.Black, 3, 8, true)]
        [InlineData(ChessType.Soldier, ChessPlayer.Black, 6, 7, true)]
        [InlineData(ChessType.Chariot, ChessPlayer.Red, 0, 0, true)]
        [InlineData(ChessType.Horse, ChessPlayer.Black, 9, 8, true)]
        public void CustomSetSquares(ChessType type, ChessPlayer owner, int row, int col, bool ok)
        {
            Assert.Equal(ok, new ChessWrapper().IsCanCustomSet(type, owner, row, col));
        }

        /// <summary>
        /// Steps the coroutine until it ends, ignoring what each step yields, and returns the last
        /// move passed to OnAIMove, or null if none was; the 1 is the level the next test's name
        /// refers to.
        /// </summary>
        static Move RunComputer(ChessWrapper chess, PlayMode mode)
        {
            Move played = null;
            chess.OnAIMove = m => played = m;
            IEnumerator routine = chess.IEComputerMove(1, 300, mode);
            while (routine.MoveNext())
            {
            }
            return played;
        }

        [Fact]
        public void ComputerMatesInOneAtLevelOneAndOpensFromTheBook()
        {
            ChessWrapper chess = Game("3k5/8R/9/9/9/9/9/9/R8/4K4");
            // Puzzle mode has to find a mating move on the board from the mate cases, which the
            // WhiteWin state shows.
            Move m = RunComputer(chess, PlayMode.Puzzle);
            Assert.NotNull(m);
            Assert.Equal(ChessWrapper.State.WhiteWin, chess.state);

            // The opening book is loaded from the file beside the test assembly before the start
            // position is played in CVP mode.
            ChessWrapper.Init(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Resources", "BOOK.DAT.bytes")));
            chess.NewGame(ChessWrapper.GetStartFEN());
            m = RunComputer(chess, PlayMode.CVP);
            Assert.NotNull(m);
            // The computer's move was played on the board, so undoing it and asking IsCanMove from
            // the restored start shows it was legal there.
            chess.UndoMove();
            Assert.True(chess.IsCanMove(m.src.row, m.src.col, m.dst.row, m.dst.col));
        }

        [Fact]
        public void PuzzlesAreMatesInOneForRed()
        {
            // Each record is an int32 that must count up from 1, a skipped int32, the FEN as a
            // length-prefixed string, and another skipped int32.
            BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Resources", "puzzle.dat.bytes")));
            List<string> fens = new List<string>();
            while (br.BaseStream.Position != br.BaseStream.Length)
            {
                Assert.Equal(fens.Count + 1, br.ReadInt32());
                br.ReadInt32();
                fens.Add(br.ReadString());
                br.ReadInt32();
            }
            Assert.Equal(4166, fens.Count);
            // Every 97th puzzle is played, indices 0, 97 and so on up to 4074, which is 43 of the
            // 4166.
            for (int i = 0; i < fens.Count; i += 97)
            {
                ChessWrapper chess = new ChessWrapper();
                chess.NewGame(fens[i]);
                // Each sampled puzzle must have red to move and must end in WhiteWin after the
                // computer's reply.
                Assert.Contains(" w ", fens[i]);
                Assert.False(chess.isGameEnd);
                RunComputer(chess, PlayMode.Puzzle);
                Assert.Equal(ChessWrapper.State.WhiteWin, chess.state);
            }
        }
    }
}
