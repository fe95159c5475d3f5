/// <summary>
/// Generated: the Entity members of each core component that the game uses. Add and Replace
/// build a new component; a flag component shares one instance.
/// </summary>
namespace Entitas {

	public partial class Entity {

		// Board
		public Components.Board board { get { return (Components.Board)GetComponent(CoreComponentIds.Board); } }

		/// <summary>
		/// Copies every argument unchanged into a new Board, including the Transform reference
		/// under the field tranform; Board has no Replace or has-check in this set, so this is its
		/// only generated setter.
		/// </summary>
		public Entity AddBoard(int newRows, int newCols, float newX, float newY, float newWidth, float newHeight, UnityEngine.Transform newTranform) {
			var component = new Components.Board();
			component.rows = newRows;
			component.cols = newCols;
			component.x = newX;
			component.y = newY;
			component.width = newWidth;
			component.height = newHeight;
			component.tranform = newTranform;
			return AddComponent(CoreComponentIds.Board, component);
		}

		// BoardEntities
		public Components.BoardEntities boardEntities { get { return (Components.BoardEntities)GetComponent(CoreComponentIds.BoardEntities); } }
		public bool hasBoardEntities { get { return HasComponent(CoreComponentIds.BoardEntities); } }

		/// <summary>
		/// The Entity[,] is stored by reference, not copied, so cells later written through the
		/// caller's array show through boardEntities.board.
		/// </summary>
		public Entity AddBoardEntities(Entity[,] newBoard) {
			var component = new Components.BoardEntities();
			component.board = newBoard;
			return AddComponent(CoreComponentIds.BoardEntities, component);
		}

		// Box
		public Components.Box box { get { return (Components.Box)GetComponent(CoreComponentIds.Box); } }

		public Entity AddBox(float newWidth, float newHeight) {
			var component = new Components.Box();
			component.width = newWidth;
			component.height = newHeight;
			return AddComponent(CoreComponentIds.Box, component);
		}

		/// <summary>
		/// Builds the same new Box as AddBox and differs only in going through ReplaceComponent;
		/// each call allocates a fresh component instead of editing the current one.
		/// </summary>
		public Entity ReplaceBox(float newWidth, float newHeight) {
			var component = new Components.Box();
			component.width = newWidth;
			component.height = newHeight;
			return ReplaceComponent(CoreComponentIds.Box, component);
		}

		// Childs
		public Components.Childs childs { get { return (Components.Childs)GetComponent(CoreComponentIds.Childs); } }
		public bool hasChilds { get { return HasComponent(CoreComponentIds.Childs); } }

		/// <summary>
		/// Childs can only be read, tested and removed here; none of these members adds it.
		/// </summary>
		public Entity RemoveChilds() {
			return RemoveComponent(CoreComponentIds.Childs);
		}

		// Color
		public Components.Color color { get { return (Components.Color)GetComponent(CoreComponentIds.Color); } }

		// Destroy
		static readonly Components.Destroy destroyComponent = new Components.Destroy();

		/// <summary>
		/// A flag holds no data, so every entity marked this way shares the single static
		/// destroyComponent; true adds it and false removes it.
		/// </summary>
		public bool isDestroy {
			get { return HasComponent(CoreComponentIds.Destroy); }
			set {
				// Compares with the current state first, so setting isDestroy = true twice calls
				// AddComponent once, and setting false on an unflagged entity calls nothing.
				if (value != isDestroy) {
					if (value) {
						AddComponent(CoreComponentIds.Destroy, destroyComponent);
					} else {
						RemoveComponent(CoreComponentIds.Destroy);
					}
				}
			}
		}

		// Fen
		public Components.Fen fen { get { return (Components.Fen)GetComponent(CoreComponentIds.Fen); } }

		/// <summary>
		/// Fen has only a getter and Replace here; the data string goes in as given, unparsed.
		/// </summary>
		public Entity ReplaceFen(string newData) {
			var component = new Components.Fen();
			component.data = newData;
			return ReplaceComponent(CoreComponentIds.Fen, component);
		}

		// Flip
		static readonly Components.Flip flipComponent = new Components.Flip();

		/// <summary>
		/// Uses the same shared-instance flag pattern as isDestroy, with the single flipComponent.
		/// </summary>
		public bool isFlip {
			get { return HasComponent(CoreComponentIds.Flip); }
			set {
				if (value != isFlip) {
					if (value) {
						AddComponent(CoreComponentIds.Flip, flipComponent);
					} else {
						RemoveComponent(CoreComponentIds.Flip);
					}
				}
			}
		}

		// Grid
		public Components.Grid grid { get { return (Components.Grid)GetComponent(CoreComponentIds.Grid); } }
		public bool hasGrid { get { return HasComponent(CoreComponentIds.Grid); } }

		/// <summary>
		/// Row comes before column in both Add and Replace: AddGrid(2, 5) gives grid.row 2 and
		/// grid.col 5.
		/// </summary>
		public Entity AddGrid(int newRow, int newCol) {
			var component = new Components.Grid();
			component.row = newRow;
			component.col = newCol;
			return AddComponent(CoreComponentIds.Grid, component);
		}

		public Entity ReplaceGrid(int newRow, int newCol) {
			var component = new Components.Grid();
			component.row = newRow;
			component.col = newCol;
			return ReplaceComponent(CoreComponentIds.Grid, component);
		}

		// GridSize
		public Components.GridSize gridSize { get { return (Components.GridSize)GetComponent(CoreComponentIds.GridSize); } }
		public bool hasGridSize { get { return HasComponent(CoreComponentIds.GridSize); } }

		/// <summary>
		/// GridSize keeps x and y as floats and, unlike Grid, has no Replace in this set.
		/// </summary>
		public Entity AddGridSize(float newX, float newY) {
			var component = new Components.GridSize();
			component.x = newX;
			component.y = newY;
			return AddComponent(CoreComponentIds.GridSize, component);
		}

		// InBoard
		static readonly Components.InBoard inBoardComponent = new Components.InBoard();

		/// <summary>
		/// InBoard, Moveable and Piece all follow the isDestroy pattern: one static instance, added
		/// or removed only when the value changes.
		/// </summary>
		public bool isInBoard {
			get { return HasComponent(CoreComponentIds.InBoard); }
			set {
				if (value != isInBoard) {
					if (value) {
						AddComponent(CoreComponentIds.InBoard, inBoardComponent);
					} else {
						RemoveComponent(CoreComponentIds.InBoard);
					}
				}
			}
		}

		// LocalPosition
		public Components.LocalPosition localPosition { get { return (Components.LocalPosition)GetComponent(CoreComponentIds.LocalPosition); } }
		public bool hasLocalPosition { get { return HasComponent(CoreComponentIds.LocalPosition); } }

		public Entity AddLocalPosition(float newX, float newY) {
			var component = new Components.LocalPosition();
			component.x = newX;
			component.y = newY;
			return AddComponent(CoreComponentIds.LocalPosition, component);
		}

		/// <summary>
		/// Each call allocates a new LocalPosition, so moving an entity every frame creates one
		/// component per move.
		/// </summary>
		public Entity ReplaceLocalPosition(float newX, float newY) {
			var component = new Components.LocalPosition();
			component.x = newX;
			component.y = newY;
			return ReplaceComponent(CoreComponentIds.LocalPosition, component);
		}

		// Moveable
		static readonly Components.Moveable moveableComponent = new Components.Moveable();

		public bool isMoveable {
			get { return HasComponent(CoreComponentIds.Moveable); }
			set {
				if (value != isMoveable) {
					if (value) {
						AddComponent(CoreComponentIds.Moveable, moveableComponent);
					} else {
						RemoveComponent(CoreComponentIds.Moveable);
					}
				}
			}
		}

		// Name
		public Components.Name name { get { return (Components.Name)GetComponent(CoreComponentIds.Name); } }
		public bool hasName { get { return HasComponent(CoreComponentIds.Name); } }

		/// <summary>
		/// Name has Add and has but no Replace or Remove in this set, so these members alone cannot
		/// change a name once it is added.
		/// </summary>
		public Entity AddName(string newData) {
			var component = new Components.Name();
			component.data = newData;
			return AddComponent(CoreComponentIds.Name, component);
		}

		// Parent
		public Components.Parent parent { get { return (Components.Parent)GetComponent(CoreComponentIds.Parent); } }

		/// <summary>
		/// Keeps the Transform itself, not its position, so later moves of that Transform are seen
		/// through parent.data; Replace below differs only in the component call.
		/// </summary>
		public Entity AddParent(UnityEngine.Transform newData) {
			var component = new Components.Parent();
			component.data = newData;
			return AddComponent(CoreComponentIds.Parent, component);
		}

		public Entity ReplaceParent(UnityEngine.Transform newData) {
			var component = new Components.Parent();
			component.data = newData;
			return ReplaceComponent(CoreComponentIds.Parent, component);
		}

		// Piece
		static readonly Components.Piece pieceComponent = new Components.Piece();

		public bool isPiece {
			get { return HasComponent(CoreComponentIds.Piece); }
			set {
				if (value != isPiece) {
					if (value) {
						AddComponent(CoreComponentIds.Piece, pieceComponent);
					} else {
						RemoveComponent(CoreComponentIds.Piece);
					}
				}
			}
		}

		// PiecesEntities
		public Components.PiecesEntities piecesEntities { get { return (Components.PiecesEntities)GetComponent(CoreComponentIds.PiecesEntities); } }

		/// <summary>
		/// Like BoardEntities, stores the given Entity[,] by reference under the field board.
		/// </summary>
		public Entity AddPiecesEntities(Entity[,] newBoard) {
			var component = new Components.PiecesEntities();
			component.board = newBoard;
			return AddComponent(CoreComponentIds.PiecesEntities, component);
		}

		// Position
		public Components.Position position { get { return (Components.Position)GetComponent(CoreComponentIds.Position); } }
		/// <summary>
		/// Position, like Color and Scale, has only read members here; no Add or Replace is
		/// generated for them in this set.
		/// </summary>
		public bool hasPosition { get { return HasComponent(CoreComponentIds.Position); } }

		// Prefab
		public Components.Prefab prefab { get { return (Components.Prefab)GetComponent(CoreComponentIds.Prefab); } }
		/// <summary>
		/// hasPrefab allows a check before prefab is read; PrefabChild below has no such test.
		/// </summary>
		public bool hasPrefab { get { return HasComponent(CoreComponentIds.Prefab); } }

		/// <summary>
		/// Stores the given GameObject reference; nothing here instantiates it.
		/// </summary>
		public Entity AddPrefab(UnityEngine.GameObject newGameObject) {
			var component = new Components.Prefab();
			component.gameObject = newGameObject;
			return AddComponent(CoreComponentIds.Prefab, component);
		}

		// PrefabChild
		public Components.PrefabChild prefabChild { get { return (Components.PrefabChild)GetComponent(CoreComponentIds.PrefabChild); } }

		public Entity AddPrefabChild(UnityEngine.GameObject newGameObject) {
			var component = new Components.PrefabChild();
			component.gameObject = newGameObject;
			return AddComponent(CoreComponentIds.PrefabChild, component);
		}

		// Scale
		public Components.Scale scale { get { return (Components.Scale)GetComponent(CoreComponentIds.Scale); } }

		// Sprite
		public Components.Sprite sprite { get { return (Components.Sprite)GetComponent(CoreComponentIds.Sprite); } }

		public Entity AddSprite(UnityEngine.Sprite newData) {
			var component = new Components.Sprite();
			component.data = newData;
			return AddComponent(CoreComponentIds.Sprite, component);
		}

		/// <summary>
		/// Each sprite change allocates a new Sprite component wrapping the given
		/// UnityEngine.Sprite.
		/// </summary>
		public Entity ReplaceSprite(UnityEngine.Sprite newData) {
			var component = new Components.Sprite();
			component.data = newData;
			return ReplaceComponent(CoreComponentIds.Sprite, component);
		}

		// Type
		public Components.Type type { get { return (Components.Type)GetComponent(CoreComponentIds.Type); } }

		/// <summary>
		/// The player and type go in as given; with no Replace in this set, this is Type's only
		/// generated setter.
		/// </summary>
		public Entity AddType(ChessPlayer newPlayer, ChessType newType) {
			var component = new Components.Type();
			component.player = newPlayer;
			component.type = newType;
			return AddComponent(CoreComponentIds.Type, component);
		}

		// View
		public Components.View view { get { return (Components.View)GetComponent(CoreComponentIds.View); } }
		public bool hasView { get { return HasComponent(CoreComponentIds.View); } }

		/// <summary>
		/// The controller is kept as the interface given; hasView lets callers test for it before
		/// reading view.
		/// </summary>
		public Entity AddView(IViewController newController) {
			var component = new Components.View();
			component.controller = newController;
			return AddComponent(CoreComponentIds.View, component);
		}
	}
}
