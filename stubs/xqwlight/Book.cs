// Stand-in for the xqwlight engine's opening book. The book is text, one line a reply:
// "<FEN board> <side w|b> <move> <weight>", the move in coordinates as "h2e2" (file a..i from
// red's left, rank 0..9 from red's back rank). Lines starting with '#' are notes.
using System;
using System.Collections.Generic;
using System.IO;

namespace xqwlight
{
	public class Book
	{
		Dictionary<string, List<int[]>> replies = new Dictionary<string, List<int[]>>();

		public static Book Load(Stream stream)
		{
			Book book = new Book();
			StreamReader reader = new StreamReader(stream);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				string[] f = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				int weight;
				if (f.Length < 4 || f[0].StartsWith("#") || f[2].Length != 4 || !int.TryParse(f[3], out weight))
				{
					continue;
				}
				string key = f[0] + " " + f[1];
				if (!book.replies.ContainsKey(key))
				{
					book.replies[key] = new List<int[]>();
				}
				book.replies[key].Add(new[] { ParseMove(f[2]), weight });
			}
			return book;
		}

		/// <summary>"h2e2" -> engine move; rank 0 is row 9.</summary>
		public static int ParseMove(string s)
		{
			int src = (9 - (s[1] - '0')) * 9 + (s[0] - 'a');
			int dst = (9 - (s[3] - '0')) * 9 + (s[2] - 'a');
			return Position.Move(src, dst);
		}

		/// <summary>A legal book reply for the position, picked by weight, or 0 when there is none.</summary>
		public int GetMove(Position pos, Random rnd)
		{
			string[] f = pos.ToFen().Split(' ');
			List<int[]> list;
			if (!replies.TryGetValue(f[0] + " " + f[1], out list))
			{
				return 0;
			}
			List<int[]> legal = list.FindAll(r => pos.IsLegalMove(r[0]));
			int total = 0;
			foreach (int[] r in legal)
			{
				total += Math.Max(1, r[1]);
			}
			int pick = total > 0 ? rnd.Next(total) : 0;
			foreach (int[] r in legal)
			{
				pick -= Math.Max(1, r[1]);
				if (pick < 0)
				{
					return r[0];
				}
			}
			return 0;
		}
	}
}
