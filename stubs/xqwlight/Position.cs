// Stand-in for the xqwlight xiangqi engine: a board position with FEN in and out, the legal moves
// of xiangqi, check, make/undo and repetition. Written from its callers and the rules of the game.
using System;
using System.Collections.Generic;
using System.Text;

namespace xqwlight
{
	/// <summary>
	/// Squares are row * 9 + col, row 0 being black's back rank and row 9 red's. A piece is
	/// 1 + side * 8 + type (types in the order of ChessType), 0 is an empty square.
	/// A move is src | dst << 8.
	/// </summary>
	public class Position
	{
		public const int RED = 0, BLACK = 1;
		public const int KING = 0, ADVISOR = 1, ELEPHANT = 2, HORSE = 3, CHARIOT = 4, CANNON = 5, SOLDIER = 6;
		public const string LETTERS = "KABNRCP";

		public int[] squares = new int[90];
		public int sdPlayer;
		public ulong key;
		int[] kingSq = { -1, -1 };

		List<int> moves = new List<int>();
		List<int> caps = new List<int>();
		List<ulong> keys = new List<ulong>();

		static readonly ulong[,] zobrist = new ulong[16, 90];
		static readonly ulong zobristSide;

		static Position()
		{
			Random rnd = new Random(20261214);
			byte[] b = new byte[8];
			for (int p = 0; p < 16; p++)
			{
				for (int sq = 0; sq < 90; sq++)
				{
					rnd.NextBytes(b);
					zobrist[p, sq] = BitConverter.ToUInt64(b, 0);
				}
			}
			rnd.NextBytes(b);
			zobristSide = BitConverter.ToUInt64(b, 0);
		}

		public static int Piece(int side, int type) { return 1 + side * 8 + type; }
		public static int Side(int pc) { return (pc - 1) >> 3; }
		public static int Type(int pc) { return (pc - 1) & 7; }
		public static int Move(int src, int dst) { return src | (dst << 8); }
		public static int Src(int mv) { return mv & 255; }
		public static int Dst(int mv) { return mv >> 8; }
		public static int Row(int sq) { return sq / 9; }
		public static int Col(int sq) { return sq % 9; }

		public static bool InPalace(int side, int row, int col)
		{
			return col >= 3 && col <= 5 && (side == RED ? row >= 7 : row <= 2);
		}

		/// <summary>True when the row is on the far side of the river for that side.</summary>
		public static bool PastRiver(int side, int row)
		{
			return side == RED ? row <= 4 : row >= 5;
		}

		public Position Clone()
		{
			Position p = new Position();
			Array.Copy(squares, p.squares, 90);
			p.kingSq[0] = kingSq[0];
			p.kingSq[1] = kingSq[1];
			p.sdPlayer = sdPlayer;
			p.key = key;
			p.moves.AddRange(moves);
			p.caps.AddRange(caps);
			p.keys.AddRange(keys);
			return p;
		}

		public void FromFen(string fen)
		{
			Array.Clear(squares, 0, 90);
			moves.Clear();
			caps.Clear();
			keys.Clear();
			key = 0;
			kingSq[0] = kingSq[1] = -1;
			sdPlayer = RED;
			string[] parts = fen.Trim().Split(' ');
			int row = 0, col = 0;
			foreach (char ch in parts[0])
			{
				if (ch == '/')
				{
					row++;
					col = 0;
				}
				else if (ch >= '1' && ch <= '9')
				{
					col += ch - '0';
				}
				else
				{
					char up = char.ToUpperInvariant(ch);
					up = up == 'E' ? 'B' : up == 'H' ? 'N' : up;
					int type = LETTERS.IndexOf(up);
					if (type >= 0 && row < 10 && col < 9)
					{
						AddPiece(row * 9 + col, Piece(char.IsUpper(ch) ? RED : BLACK, type));
					}
					col++;
				}
			}
			if (parts.Length > 1 && parts[1] == "b")
			{
				sdPlayer = BLACK;
				key ^= zobristSide;
			}
		}

		public string ToFen()
		{
			StringBuilder sb = new StringBuilder();
			for (int row = 0; row < 10; row++)
			{
				int empty = 0;
				for (int col = 0; col < 9; col++)
				{
					int pc = squares[row * 9 + col];
					if (pc == 0)
					{
						empty++;
						continue;
					}
					if (empty > 0)
					{
						sb.Append(empty);
					}
					empty = 0;
					char ch = LETTERS[Type(pc)];
					sb.Append(Side(pc) == RED ? ch : char.ToLowerInvariant(ch));
				}
				if (empty > 0)
				{
					sb.Append(empty);
				}
				if (row < 9)
				{
					sb.Append('/');
				}
			}
			sb.Append(sdPlayer == RED ? " w" : " b");
			sb.Append(" - - 0 1");
			return sb.ToString();
		}

		void AddPiece(int sq, int pc)
		{
			squares[sq] = pc;
			key ^= zobrist[pc, sq];
			if (Type(pc) == KING)
			{
				kingSq[Side(pc)] = sq;
			}
		}

		void DelPiece(int sq)
		{
			int pc = squares[sq];
			key ^= zobrist[pc, sq];
			squares[sq] = 0;
			if (Type(pc) == KING && kingSq[Side(pc)] == sq)
			{
				kingSq[Side(pc)] = -1;
			}
		}

		/// <summary>Makes the move if it is legal (the mover's king is not left attacked or facing).</summary>
		public bool MakeMove(int mv)
		{
			int src = Src(mv), dst = Dst(mv);
			int cap = squares[dst];
			keys.Add(key);
			if (cap != 0)
			{
				DelPiece(dst);
			}
			int pc = squares[src];
			DelPiece(src);
			AddPiece(dst, pc);
			sdPlayer = 1 - sdPlayer;
			key ^= zobristSide;
			moves.Add(mv);
			caps.Add(cap);
			if (KingAttacked(1 - sdPlayer))
			{
				UndoMakeMove();
				return false;
			}
			return true;
		}

		public void UndoMakeMove()
		{
			int last = moves.Count - 1;
			int mv = moves[last];
			int src = Src(mv), dst = Dst(mv);
			int pc = squares[dst], cap = caps[last];
			squares[src] = pc;
			squares[dst] = cap;
			if (Type(pc) == KING)
			{
				kingSq[Side(pc)] = src;
			}
			if (cap != 0 && Type(cap) == KING)
			{
				kingSq[Side(cap)] = dst;
			}
			sdPlayer = 1 - sdPlayer;
			key = keys[last];
			moves.RemoveAt(last);
			caps.RemoveAt(last);
			keys.RemoveAt(last);
		}

		public int MoveCount { get { return moves.Count; } }

		public bool HasKing(int side)
		{
			return kingSq[side] >= 0;
		}

		/// <summary>The side to move is in check.</summary>
		public bool isChecked()
		{
			return KingAttacked(sdPlayer);
		}

		/// <summary>The move just made took a piece.</summary>
		public bool captured()
		{
			return caps.Count > 0 && caps[caps.Count - 1] != 0;
		}

		/// <summary>How many times the current position (board and side) has stood, itself included.</summary>
		public int RepetitionCount()
		{
			int n = 1;
			for (int i = keys.Count - 2; i >= 0; i -= 2)
			{
				if (keys[i] == key)
				{
					n++;
				}
			}
			return n;
		}

		static readonly int[] dr4 = { -1, 1, 0, 0 };
		static readonly int[] dc4 = { 0, 0, -1, 1 };

		/// <summary>The king of this side is attacked, or stands facing the other king on an open file.</summary>
		public bool KingAttacked(int side)
		{
			int sq = kingSq[side];
			if (sq < 0)
			{
				return false;
			}
			int opp = 1 - side;
			int r = Row(sq), c = Col(sq);
			// Lines: chariot, cannon over one screen, facing king on the file.
			for (int d = 0; d < 4; d++)
			{
				int rr = r + dr4[d], cc = c + dc4[d];
				int screens = 0;
				while (rr >= 0 && rr < 10 && cc >= 0 && cc < 9)
				{
					int pc = squares[rr * 9 + cc];
					if (pc != 0)
					{
						if (Side(pc) == opp)
						{
							int t = Type(pc);
							if (screens == 0 && (t == CHARIOT || (t == KING && dc4[d] == 0)))
							{
								return true;
							}
							if (screens == 1 && t == CANNON)
							{
								return true;
							}
						}
						screens++;
						if (screens > 1)
						{
							break;
						}
					}
					rr += dr4[d];
					cc += dc4[d];
				}
			}
			// Horses: a horse two rows/cols away, its leg next to it toward the king empty.
			for (int dr = -2; dr <= 2; dr++)
			{
				for (int dc = -2; dc <= 2; dc++)
				{
					if (Math.Abs(dr * dc) != 2)
					{
						continue;
					}
					int hr = r + dr, hc = c + dc;
					if (hr < 0 || hr >= 10 || hc < 0 || hc >= 9 || squares[hr * 9 + hc] != Piece(opp, HORSE))
					{
						continue;
					}
					int lr = hr - (Math.Abs(dr) == 2 ? Math.Sign(dr) : 0);
					int lc = hc - (Math.Abs(dc) == 2 ? Math.Sign(dc) : 0);
					if (squares[lr * 9 + lc] == 0)
					{
						return true;
					}
				}
			}
			// Soldiers: one coming forward, or sideways once past the river.
			int fwd = opp == RED ? -1 : 1;
			int sr = r - fwd;
			if (sr >= 0 && sr < 10 && squares[sr * 9 + c] == Piece(opp, SOLDIER))
			{
				return true;
			}
			if (PastRiver(opp, r))
			{
				if (c > 0 && squares[sq - 1] == Piece(opp, SOLDIER))
				{
					return true;
				}
				if (c < 8 && squares[sq + 1] == Piece(opp, SOLDIER))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Moves of the side to move by the piece rules, the mover's king safety not yet checked.
		/// Only captures when capturesOnly. Returns the count; adds them to list unless it is null.
		/// </summary>
		public int GenerateMoves(List<int> list, bool capturesOnly = false)
		{
			return GenerateMoves(sdPlayer, list, capturesOnly);
		}

		public int GenerateMoves(int side, List<int> list, bool capturesOnly)
		{
			int n = 0;
			for (int sq = 0; sq < 90; sq++)
			{
				int pc = squares[sq];
				if (pc == 0 || Side(pc) != side)
				{
					continue;
				}
				int r = Row(sq), c = Col(sq);
				switch (Type(pc))
				{
					case KING:
						for (int d = 0; d < 4; d++)
						{
							n += Step(side, sq, r + dr4[d], c + dc4[d], list, capturesOnly, true);
						}
						break;
					case ADVISOR:
						for (int d = 0; d < 4; d++)
						{
							n += Step(side, sq, r + (d < 2 ? -1 : 1), c + (d % 2 == 0 ? -1 : 1), list, capturesOnly, true);
						}
						break;
					case ELEPHANT:
						for (int d = 0; d < 4; d++)
						{
							int er = d < 2 ? -1 : 1, ec = d % 2 == 0 ? -1 : 1;
							int tr = r + 2 * er, tc = c + 2 * ec;
							if (tr < 0 || tr >= 10 || tc < 0 || tc >= 9 || PastRiver(side, tr) || squares[(r + er) * 9 + c + ec] != 0)
							{
								continue;
							}
							n += Step(side, sq, tr, tc, list, capturesOnly, false);
						}
						break;
					case HORSE:
						for (int d = 0; d < 4; d++)
						{
							int lr = r + dr4[d], lc = c + dc4[d];
							if (lr < 0 || lr >= 10 || lc < 0 || lc >= 9 || squares[lr * 9 + lc] != 0)
							{
								continue;
							}
							// From the leg one more step ahead and one to either side.
							if (dr4[d] != 0)
							{
								n += Step(side, sq, lr + dr4[d], lc - 1, list, capturesOnly, false);
								n += Step(side, sq, lr + dr4[d], lc + 1, list, capturesOnly, false);
							}
							else
							{
								n += Step(side, sq, lr - 1, lc + dc4[d], list, capturesOnly, false);
								n += Step(side, sq, lr + 1, lc + dc4[d], list, capturesOnly, false);
							}
						}
						break;
					case CHARIOT:
					case CANNON:
						bool cannon = Type(pc) == CANNON;
						for (int d = 0; d < 4; d++)
						{
							int rr = r + dr4[d], cc = c + dc4[d];
							bool screen = false;
							while (rr >= 0 && rr < 10 && cc >= 0 && cc < 9)
							{
								int to = squares[rr * 9 + cc];
								if (!screen)
								{
									if (to == 0)
									{
										if (!capturesOnly)
										{
											n += Add(list, sq, rr * 9 + cc);
										}
									}
									else if (cannon)
									{
										screen = true;
									}
									else
									{
										if (Side(to) != side)
										{
											n += Add(list, sq, rr * 9 + cc);
										}
										break;
									}
								}
								else if (to != 0)
								{
									if (Side(to) != side)
									{
										n += Add(list, sq, rr * 9 + cc);
									}
									break;
								}
								rr += dr4[d];
								cc += dc4[d];
							}
						}
						break;
					case SOLDIER:
						int fwd = side == RED ? -1 : 1;
						n += Step(side, sq, r + fwd, c, list, capturesOnly, false);
						if (PastRiver(side, r))
						{
							n += Step(side, sq, r, c - 1, list, capturesOnly, false);
							n += Step(side, sq, r, c + 1, list, capturesOnly, false);
						}
						break;
				}
			}
			return n;
		}

		int Step(int side, int src, int r, int c, List<int> list, bool capturesOnly, bool palace)
		{
			if (r < 0 || r >= 10 || c < 0 || c >= 9 || (palace && !InPalace(side, r, c)))
			{
				return 0;
			}
			int to = squares[r * 9 + c];
			if (to == 0 ? capturesOnly : Side(to) == side)
			{
				return 0;
			}
			return Add(list, src, r * 9 + c);
		}

		static int Add(List<int> list, int src, int dst)
		{
			if (list != null)
			{
				list.Add(Move(src, dst));
			}
			return 1;
		}

		/// <summary>Every legal move of the side to move.</summary>
		public List<int> LegalMoves()
		{
			List<int> list = new List<int>();
			GenerateMoves(list);
			List<int> legal = new List<int>();
			foreach (int mv in list)
			{
				if (MakeMove(mv))
				{
					UndoMakeMove();
					legal.Add(mv);
				}
			}
			return legal;
		}

		public bool HasLegalMove()
		{
			List<int> list = new List<int>();
			GenerateMoves(list);
			foreach (int mv in list)
			{
				if (MakeMove(mv))
				{
					UndoMakeMove();
					return true;
				}
			}
			return false;
		}

		public bool IsLegalMove(int mv)
		{
			int src = Src(mv);
			if (src >= 90 || Dst(mv) >= 90 || squares[src] == 0 || Side(squares[src]) != sdPlayer)
			{
				return false;
			}
			List<int> list = new List<int>();
			GenerateMoves(list);
			if (!list.Contains(mv) || !MakeMove(mv))
			{
				return false;
			}
			UndoMakeMove();
			return true;
		}
	}
}
