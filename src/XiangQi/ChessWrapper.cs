using System;
using System.Collections;
using System.IO;
using CielaSpike;
using xqwlight;

namespace XiangQi
{
    /// <summary>
    /// The game as the engine sees it: the position, whose turn, the result, and the computer's
    /// moves. Rows 0 to 9 run from black's back rank to red's; red (white) moves first.
    /// </summary>
    public class ChessWrapper
    {
        public enum State
        {
            Playing,
            WhiteWin,
            BlackWin,
            Draw
        }

        const string START_FEN = "rnbakabnr/9/1c5c1/p1p1p1p1p/9/9/P1P1P1P1P/1C5C1/9/RNBAKABNR w - - 0 1";

        static Book book;
        static readonly Random random = new Random();

        public Position pos { get; private set; }
        public State state { get; private set; }
        public Action<Move> OnAIMove;

        // Bumped on every change of the game, so a search started before a change is dropped.
        int version;

        /// <summary>Reads the opening book; ready once it has.</summary>
        public static void Init(Stream stream)
        {
            book = Book.Load(stream);
        }

        public static string GetStartFEN()
        {
            return START_FEN;
        }

        public ChessWrapper()
        {
            NewGame(START_FEN);
        }

        public bool isReady
        {
            get { return book != null; }
        }

        public bool isGameEnd
        {
            get { return state != State.Playing; }
        }

        public void NewGame(string fen)
        {
            Position p = new Position();
            p.FromFen(fen);
            pos = p;
            version++;
            UpdateState();
        }

        /// <summary>A legal move of the side to move in a game not yet ended.</summary>
        public bool IsCanMove(int row1, int col1, int row2, int col2)
        {
            if (isGameEnd || !OnBoard(row1, col1) || !OnBoard(row2, col2))
            {
                return false;
            }
            return pos.IsLegalMove(Position.Move(row1 * 9 + col1, row2 * 9 + col2));
        }

        public void OnPlayerMove(int row1, int col1, int row2, int col2)
        {
            if (IsCanMove(row1, col1, row2, col2))
            {
                pos.MakeMove(Position.Move(row1 * 9 + col1, row2 * 9 + col2));
                version++;
                UpdateState();
            }
        }

        public void UndoMove()
        {
            if (pos.MoveCount > 0)
            {
                pos.UndoMakeMove();
                version++;
                UpdateState();
            }
        }

        /// <summary>
        /// The squares a piece may stand on: king in its palace, advisor on the palace's five
        /// points, elephant on its side's seven, soldier on its five files before the river and
        /// anywhere past it, the rest anywhere.
        /// </summary>
        public bool IsCanCustomSet(ChessType type, ChessPlayer owner, int row, int col)
        {
            if (!OnBoard(row, col))
            {
                return false;
            }
            int side = owner == ChessPlayer.Red ? Position.RED : Position.BLACK;
            // Rows counted from the owner's back rank.
            int back = side == Position.RED ? 9 - row : row;
            switch (type)
            {
                case ChessType.King:
                    return Position.InPalace(side, row, col);
                case ChessType.Advisor:
                    return Position.InPalace(side, row, col) && (back + col) % 2 == 1;
                case ChessType.Elephant:
                    return back <= 4 && back % 2 == 0 && col % 2 == 0 && (back / 2 + col / 2) % 2 == 1;
                case ChessType.Soldier:
                    return Position.PastRiver(side, row) || col % 2 == 0;
            }
            return true;
        }

        /// <summary>
        /// Searches a copy of the position (the routine runs on a worker), then in the frame makes
        /// the move in the engine and hands it to OnAIMove. Nothing happens if the game changed
        /// meanwhile or has no move.
        /// </summary>
        public IEnumerator IEComputerMove(int depth, int baseTime, PlayMode playMode)
        {
            return IEComputerMove(pos.Clone(), version, depth, baseTime, playMode);
        }

        IEnumerator IEComputerMove(Position copy, int startVersion, int depth, int baseTime, PlayMode playMode)
        {
            int mv = 0;
            if (book != null && playMode != PlayMode.Puzzle && playMode != PlayMode.PuzzleAuto)
            {
                lock (random)
                {
                    mv = book.GetMove(copy, random);
                }
            }
            if (mv == 0)
            {
                mv = new Search(copy).SearchMain(depth, baseTime);
            }

            yield return Ninja.JumpToUnity;

            if (mv == 0 || startVersion != version || isGameEnd)
            {
                yield break;
            }
            pos.MakeMove(mv);
            version++;
            UpdateState();
            int src = Position.Src(mv), dst = Position.Dst(mv);
            if (OnAIMove != null)
            {
                OnAIMove(new Move(Position.Row(src), Position.Col(src), Position.Row(dst), Position.Col(dst)));
            }
        }

        void UpdateState()
        {
            if (!pos.HasKing(pos.sdPlayer) || !pos.HasLegalMove())
            {
                // The side to move has no legal move (or, from a set-up position, lost its king) and loses.
                state = pos.sdPlayer == Position.RED ? State.BlackWin : State.WhiteWin;
            }
            else if (pos.RepetitionCount() >= 3)
            {
                state = State.Draw;
            }
            else
            {
                state = State.Playing;
            }
        }

        static bool OnBoard(int row, int col)
        {
            return row >= 0 && row < 10 && col >= 0 && col < 9;
        }
    }
}
