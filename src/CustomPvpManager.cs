/*
 * Builds two one-row, seven-column side boards as Entitas entities, Black on top and Red below,
 * that hold spare pieces beside the main board, and fills, clears and edits them.
 * CreateTopBottomGrids must run first: it stores the pool and creates eTopBoard and eBotBoard,
 * which every other method dereferences. Pieces are placed by replacing a board's fen component
 * with its side's row string. They are removed either by nulling a slot or by flagging the entity
 * isDestroy.
 */
using Entitas;
using UnityEngine;

public class CustomPvpManager : Singleton<CustomPvpManager>
{
	private const int ROWS = 1;
	private const int COLS = 7;

	public GameObject topPieces;
	public GameObject bottomPieces;
	private Pool pool;

	private Entity eTopBoard;
	private Entity eBotBoard;

	/// <summary>
	/// Row strings set as each side's fen; Black uses lowercase letters and Red uppercase.
	/// </summary>
	private string fenB = "rnbakcp ";
	private string fenW = "RNBAKCP ";

	private void Start()
	{
	}

	/// <summary>
	/// Khởi tạo board ban đầu
	/// </summary>
	/// <param name="pool"></param>
	public void CreateTopBottomGrids(Pool pool)
	{
		this.pool = pool;
		CreateBoardEntity(topPieces, ChessPlayer.Black);
		CreateBoardEntity(bottomPieces, ChessPlayer.Red);
	}

	public void CreatePiecesEntity()
	{
		CreatePieces(ChessPlayer.Black);
		CreatePieces(ChessPlayer.Red);
	}

	public void ClearPieces()
	{
		ClearPieces(ChessPlayer.Black);
		ClearPieces(ChessPlayer.Red);
	}

	private void CreatePieces(ChessPlayer player)
	{
		Entity eBoard = player == ChessPlayer.Black ? eTopBoard : eBotBoard;
		string fen = player == ChessPlayer.Black ? fenB : fenW;
		eBoard.ReplaceFen(fen);
	}

	private void ClearPieces(ChessPlayer player)
	{
		Entity eBoard = player == ChessPlayer.Black ? eTopBoard : eBotBoard;
		Entity[,] board = eBoard.piecesEntities.board;
		// Each occupied cell's entity is flagged for destruction and its slot nulled, so a later
		// fill starts from an empty grid.
		for (int i = 0; i < ROWS; i++)
		{
			for (int j = 0; j < COLS; j++)
			{
				if (board[i, j] != null)
				{
					board[i, j].isDestroy = true;
					board[i, j] = null;
				}
			}
		}
	}

	/// <summary>
	/// Lắp Piece ra mép bàn cờ
	/// </summary>
	/// <param name="ePiece"></param>
	public void TakeOutPiece(Entity ePiece)
	{
		int row = ePiece.grid.row;
		int col = ePiece.grid.col;
		ChessPlayer player = ePiece.type.player;
		Entity eBoard = player == ChessPlayer.Black ? eTopBoard : eBotBoard;
		Entity[,] board = eBoard.piecesEntities.board;
		// Only the slot is cleared; the entity stays alive and keeps its grid row and col, which
		// RecreatePiece reads to rebuild at the same cell.
		board[row, col] = null;
	}

	/// <summary>
	/// Đặt Piece lại vị trí cũ của nó trên mép bàn cờ
	/// </summary>
	/// <param name="ePiece"></param>
	public void SetBackPiece(Entity ePiece)
	{
		ChessPlayer player = ePiece.type.player;
		Entity eBoard = player == ChessPlayer.Black ? eTopBoard : eBotBoard;
		Factory.PieceFactory.SetPieceToBoard(ePiece, eBoard);
	}

	/// <summary>
	/// Tạo Piece mới lại tại cùng vị trí trên mép bàn cờ (do Undo xóa mất)
	/// </summary>
	/// <param name="ePiece"></param>
	public void RecreatePiece(Entity ePiece)
	{
		int row = ePiece.grid.row;
		int col = ePiece.grid.col;
		ChessPlayer player = ePiece.type.player;
		ChessType type = ePiece.type.type;
		Entity eBoard = player == ChessPlayer.Black ? eTopBoard : eBotBoard;
		// Uses the pool stored by CreateTopBottomGrids.
		Factory.PieceFactory.CreatePiece(pool, eBoard, row, col, type, player);
	}

	/// <summary>
	/// Tạo entity board cho mép bàn cờ, riêng biệt với bàn cờ chính
	/// Khác với normal game là
	/// không collider để tương tác, chỉ hỗ trợ highlight cross
	/// thêm pieces root riêng để chứa các top piece con
	/// </summary>
	/// <param name="gridsRoot"></param>
	/// <param name="player"></param>
	private void CreateBoardEntity(GameObject gridsRoot, ChessPlayer player)
	{
		Entity eBoard = player == ChessPlayer.Black ? eTopBoard : eBotBoard;
		// A side already built is kept, so repeated calls don't create duplicate boards.
		if (eBoard != null)
		{
			return;
		}

		BoxCollider2D bc2d = gridsRoot.GetComponent<BoxCollider2D>();
		Vector3 scale = gridsRoot.transform.localScale;
		// World size is collider size times local scale, and the start is the bottom-left corner:
		// a 7×1 collider at scale 1 centred at x=0, y=4 gives startx -3.5 and starty 3.5.
		float widthBound = bc2d.size.x * scale.x;
		float heightBound = bc2d.size.y * scale.y;
		float startx = gridsRoot.transform.position.x - widthBound / 2;
		float starty = gridsRoot.transform.position.y - heightBound / 2;
		eBoard = pool.CreateEntity();
		eBoard.AddBoard(ROWS, COLS, startx, starty, widthBound, heightBound, gridsRoot.transform);
		eBoard.AddPrefabChild(Singleton<GameManager>.Instance.prefabPiece);
		eBoard.AddPiecesEntities(new Entity[ROWS, COLS]);

		if (player == ChessPlayer.Black)
		{
			this.eTopBoard = eBoard;
		}
		else
		{
			eBotBoard = eBoard;
		}
	}
}
