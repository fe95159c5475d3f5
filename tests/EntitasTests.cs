/*
 * Runs board creation, FEN layout and destruction as one Entitas.Systems group on a fresh Pool,
 * with no view, and checks the results through pool.count and the pieces array the board entity
 * holds. NewBoard builds the board entity by hand, and each Execute lets the reactive systems act
 * on what changed since the previous one. The counts read as one board entity and 90 squares (10
 * rows by 9 files), plus one entity per piece.
 */
using Entitas;
using Factory;
using Systems;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The board's rules through the project's own systems (those of SystemController that need no view).
	/// </summary>
	public class EntitasTests
	{
		const string StartFen = "rnbakabnr/9/1c5c1/p1p1p1p1p/9/9/P1P1P1P1P/1C5C1/9/RNBAKABNR w - - 0 1";
		const string KingsFen = "3k5/9/9/9/9/9/9/9/9/4K4 w - - 0 1";

		static Entitas.Systems BoardSystems(Pool pool)
		{
			return new Entitas.Systems()
				.Add(pool.CreateSystem(new CreateBoardSystem()))
				.Add(pool.CreateSystem(new SetFenSystem()))
				.Add(pool.CreateSystem(new DestroySystem()));
		}

		static Entity NewBoard(Pool pool, Entity[,] pieces)
		{
			// The assets singleton is shared by every test, so its red and black piece sets are
			// filled only while still null.
			AssetsManager assets = Singleton<AssetsManager>.Instance;
			if (assets.red == null) assets.red = new AssetsManager.ChessPiece();
			if (assets.black == null) assets.black = new AssetsManager.ChessPiece();

			// As GameManager.CreateBoardEntity makes it for an 8 x 9 grid at the origin.
			Entity board = pool.CreateEntity();
			// Ten rows, nine files, origin (-4, -4.5) and size 8 by 9 put square (0,0) at (-4,
			// 4.5), with row 0 at the top.
			board.AddBoard(10, 9, -4f, -4.5f, 8f, 9f, new GameObject("gridsRoot").transform);
			board.AddPrefabChild(new GameObject("piece"));
			board.AddPiecesEntities(pieces);
			return board;
		}

		[Fact]
		public void ReplaceFenLaysOutTheNewPositionAgain()
		{
			var pool = new Pool(CoreComponentIds.TotalComponents);
			Entitas.Systems systems = BoardSystems(pool);
			systems.Initialize();
			var pieces = new Entity[10, 9];
			Entity board = NewBoard(pool, pieces);

			systems.Execute();
			Entity square = board.boardEntities.board[0, 0];
			Assert.Equal(-4f, square.localPosition.x);
			Assert.Equal(4.5f, square.localPosition.y);
			// 91 entities: the board and its 90 squares, before any FEN is set.
			Assert.Equal(91, pool.count);

			board.ReplaceFen(StartFen);
			systems.Execute();
			// The FEN rebuilt from the pieces array equals the one set, so every piece landed on
			// its own square.
			Assert.Equal(StartFen, PieceFactory.CreateFen(pieces));
			Assert.Equal(ChessPlayer.Black, pieces[0, 0].type.player);
			Assert.Equal(-4f, pieces[0, 0].localPosition.x);
			Assert.True(pieces[9, 4].isPiece);

			// As ResetBoard clears the pieces before a new game sets its FEN.
			for (int r = 0; r < 10; r++)
			{
				for (int c = 0; c < 9; c++)
				{
					if (pieces[r, c] != null)
					{
						pieces[r, c].isDestroy = true;
						pieces[r, c] = null;
					}
				}
			}
			// By the end of the next Execute the 32 marked pieces are gone: 93 is the 91 plus the
			// two kings of KingsFen.
			board.ReplaceFen(KingsFen);
			systems.Execute();
			Assert.Equal(KingsFen, PieceFactory.CreateFen(pieces));
			Assert.Equal(93, pool.count);
		}

		[Fact]
		public void ReactiveSystemSkipsEntitiesThatNoLongerMatch()
		{
			var pool = new Pool(CoreComponentIds.TotalComponents);
			Entitas.Systems systems = BoardSystems(pool);
			Entity marker = pool.CreateEntity();
			marker.AddGrid(2, 3);

			// Set and cleared before any Execute, so the destroy system still collects the entity
			// but must pass it over since it no longer has isDestroy.
			marker.isDestroy = true;
			marker.isDestroy = false;
			systems.Execute();
			Assert.True(pool.HasEntity(marker));
			Assert.True(marker.hasGrid);

			marker.isDestroy = true;
			systems.Execute();
			Assert.False(pool.HasEntity(marker));
		}

		[Fact]
		public void ReplacingAnotherComponentDoesNotLayOutAgain()
		{
			var pool = new Pool(CoreComponentIds.TotalComponents);
			Entitas.Systems systems = BoardSystems(pool);
			var pieces = new Entity[10, 9];
			Entity board = NewBoard(pool, pieces);
			board.ReplaceFen(KingsFen);
			systems.Execute();
			// 93 again: the board, its 90 squares and the two kings.
			Assert.Equal(93, pool.count);

			// A component outside SetFenSystem's trigger changes: no second layout.
			board.ReplaceGrid(0, 0);
			board.ReplaceGrid(0, 1);
			systems.Execute();
			Assert.Equal(93, pool.count);
		}
	}
}
