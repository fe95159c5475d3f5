// Stand-in for the xqwlight engine's search: iterative-deepening alpha-beta with a capture
// search, scored by material and a little mobility, bounded by depth and by milliseconds on Timer.
using System;
using System.Collections.Generic;

namespace xqwlight
{
	public class Search
	{
		public const int MATE = 10000, WIN = 9000;
		static readonly int[] value = { 0, 20, 20, 40, 90, 45, 10 };

		Position pos;
		float startTime;
		int millis;
		bool stop;
		long nodes;
		int[,] killers = new int[64, 2];
		int[] history = new int[65536];

		public Search(Position pos)
		{
			this.pos = pos;
		}

		/// <summary>
		/// The best move found within depth plies and millis milliseconds (depth 1 is always
		/// finished), or 0 when the side to move has no legal move.
		/// </summary>
		public int SearchMain(int depth, int millis)
		{
			this.millis = millis;
			startTime = Timer.GetTimeNow();
			stop = false;
			nodes = 0;
			List<int> root = pos.LegalMoves();
			if (root.Count == 0)
			{
				return 0;
			}
			int best = root[0];
			for (int d = 1; d <= Math.Max(1, depth); d++)
			{
				int alpha = -MATE - 1, iterBest = 0;
				foreach (int mv in root)
				{
					pos.MakeMove(mv);
					int score = -AlphaBeta(d - 1, -MATE - 1, -alpha, 1);
					pos.UndoMakeMove();
					if (stop && d > 1)
					{
						break;
					}
					if (score > alpha)
					{
						alpha = score;
						iterBest = mv;
					}
				}
				if (iterBest != 0)
				{
					best = iterBest;
				}
				root.Remove(best);
				root.Insert(0, best);
				if (stop || alpha > WIN || alpha < -WIN)
				{
					break;
				}
			}
			return best;
		}

		bool TimeUp()
		{
			float used = (Timer.GetTimeNow() - startTime) * 1000;
			return used > millis;
		}

		int AlphaBeta(int depth, int alpha, int beta, int ply)
		{
			if (pos.RepetitionCount() > 1)
			{
				return 0;
			}
			if (depth <= 0)
			{
				return Quiesce(alpha, beta, ply, 0);
			}
			if ((++nodes & 1023) == 0 && TimeUp())
			{
				stop = true;
			}
			if (stop)
			{
				return 0;
			}
			List<int> list = new List<int>();
			pos.GenerateMoves(list);
			Order(list, ply);
			bool any = false;
			foreach (int mv in list)
			{
				if (!pos.MakeMove(mv))
				{
					continue;
				}
				any = true;
				int score = -AlphaBeta(depth - 1, -beta, -alpha, ply + 1);
				pos.UndoMakeMove();
				if (score > alpha)
				{
					alpha = score;
					if (alpha >= beta)
					{
						if (pos.squares[Position.Dst(mv)] == 0 && ply < 64)
						{
							killers[ply, 1] = killers[ply, 0];
							killers[ply, 0] = mv;
							history[mv] += depth * depth;
						}
						return alpha;
					}
				}
			}
			// No legal move: the side to move loses, sooner is worse.
			return any ? alpha : -MATE + ply;
		}

		int Quiesce(int alpha, int beta, int ply, int qply)
		{
			nodes++;
			if (qply >= 12)
			{
				return Evaluate(false);
			}
			bool inCheck = pos.isChecked();
			if (!inCheck)
			{
				int stand = Evaluate(qply == 0);
				if (stand >= beta || qply >= 6)
				{
					return stand;
				}
				alpha = Math.Max(alpha, stand);
			}
			List<int> list = new List<int>();
			pos.GenerateMoves(list, !inCheck);
			Order(list, 63);
			bool any = false;
			foreach (int mv in list)
			{
				if (!pos.MakeMove(mv))
				{
					continue;
				}
				any = true;
				int score = -Quiesce(-beta, -alpha, ply + 1, qply + 1);
				pos.UndoMakeMove();
				if (score > alpha)
				{
					alpha = score;
					if (alpha >= beta)
					{
						return alpha;
					}
				}
			}
			if (inCheck && !any)
			{
				return -MATE + ply;
			}
			return alpha;
		}

		/// <summary>Captures first, the most valuable victim by the least valuable attacker; then killers, then quiet moves that cut off before.</summary>
		void Order(List<int> list, int ply)
		{
			int[] keys = new int[list.Count];
			int[] mvs = list.ToArray();
			for (int i = 0; i < mvs.Length; i++)
			{
				int cap = pos.squares[Position.Dst(mvs[i])];
				if (cap != 0)
				{
					int victim = Position.Type(cap) == Position.KING ? 1000 : value[Position.Type(cap)];
					keys[i] = -(victim * 10 - value[Position.Type(pos.squares[Position.Src(mvs[i])])] / 10 + 100);
				}
				else if (mvs[i] == killers[ply, 0] || mvs[i] == killers[ply, 1])
				{
					keys[i] = -50;
				}
				else
				{
					keys[i] = -Math.Min(history[mvs[i]], 40);
				}
			}
			Array.Sort(keys, mvs);
			list.Clear();
			list.AddRange(mvs);
		}

		/// <summary>
		/// Material (a soldier past the river counts double) for the side to move, and at the search's
		/// horizon the difference in pseudo-legal move counts.
		/// </summary>
		public int Evaluate(bool mobility)
		{
			int score = 0;
			for (int sq = 0; sq < 90; sq++)
			{
				int pc = pos.squares[sq];
				if (pc == 0)
				{
					continue;
				}
				int side = Position.Side(pc), type = Position.Type(pc);
				int v = value[type];
				if (type == Position.SOLDIER && Position.PastRiver(side, Position.Row(sq)))
				{
					v += 10;
				}
				score += side == pos.sdPlayer ? v : -v;
			}
			int mob = mobility ? pos.GenerateMoves(pos.sdPlayer, null, false) - pos.GenerateMoves(1 - pos.sdPlayer, null, false) : 0;
			return score * 4 + mob;
		}
	}
}
