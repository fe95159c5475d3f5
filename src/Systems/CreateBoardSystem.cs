/*
 * For each entity that has both Board and PrefabChild, builds a rows × cols array of grid
 * entities. Each grid entity gets a Grid index, the board's transform as its parent, a local
 * position and a square Box. The cell spacing comes from an existing GridSize or is derived from
 * the board's width and height and stored as GridSize. The array is stored as BoardEntities,
 * reusing one that is already present.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems {
	
	public class CreateBoardSystem : IReactiveSystem, IInitializeSystem, ISetPool, IReactiveExecuteSystem {

		Pool _pool;

		public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.Board, CoreMatcher.PrefabChild).OnEntityAdded(); } }

        public void SetPool (Pool pool) {
			_pool = pool;
		}

        public void Initialize() {
        }

		public void Execute (List<Entity> entities) {
            foreach (var e in entities) {
                this.CreateBoard(e);
			}
		}

		private void CreateBoard(Entity e)
		{
			int rows = e.board.rows;
			int cols = e.board.cols;

			Vector2 gridSz;
			Vector2 localPosition = new Vector2();

            if (e.hasGridSize)
            {
                gridSz = new Vector2(e.gridSize.x, e.gridSize.y);
            }
            else
            {
                gridSz = new Vector2();
                // Dividing by cols - 1 puts the first and last columns on the board edges: width 8
                // with 9 columns gives a spacing of 1.0. A single column takes the full width.
                gridSz.x = cols > 1 ? e.board.width / (cols - 1) : e.board.width;
                gridSz.y = rows > 1 ? e.board.height / (rows - 1) : e.board.height;

                e.AddGridSize(gridSz.x, gridSz.y);
            }


            // The box is 80% of a cell in each direction.
            Vector2 boxSz = new Vector2(0.8f, 0.8f);
            boxSz.x *= gridSz.x;
            boxSz.y *= gridSz.y;

            // These two lines make the box square with the smaller side. After the first line x ≤
            // y, so the second sets y = x: cells of 1.0 × 1.125 give 0.8 × 0.9, which becomes 0.8
            // × 0.8.
            boxSz.x = boxSz.x > boxSz.y ? boxSz.y : boxSz.x;
            boxSz.y = boxSz.x > boxSz.y ? boxSz.y : boxSz.x;

            Entity[,] boards;
            // An existing array is reused as is and must be at least rows × cols.
            if (e.hasBoardEntities)
            {
                boards = e.boardEntities.board;
            }
            else
            {
                boards = new Entity[rows, cols];
                e.AddBoardEntities(boards);
            }

			float halfWidth = e.board.width / 2.0f;
			float halfHeight = e.board.height / 2.0f;
			for(int row = 0; row < rows; row++)
			{
				for(int col = 0; col < cols; col++)
				{
                    // Column 0 sits at -halfWidth and row 0 at the top. With 10 rows, a height of
                    // 9 and a spacing of 1, row 0 gets y = 9 - 4.5 = 4.5 and row 9 gets -4.5.
                    localPosition.x = col * gridSz.x - halfWidth;
                    localPosition.y = (rows - 1 - row) * gridSz.y - halfHeight;


                    var grid = _pool.CreateEntity();

					grid.AddGrid(row, col);

                    grid.AddParent(e.board.tranform);

                    grid.AddLocalPosition(localPosition.x, localPosition.y);
                    grid.AddBox(boxSz.x, boxSz.y);

                    boards[row, col] = grid; 
				}
			}

        }
	}
}
