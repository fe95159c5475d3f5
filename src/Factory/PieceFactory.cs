/*
 * Builds and places chess piece entities on a board entity, and writes the pieces array out as a
 * FEN-style string. CreatePiece and SetPieceToBoard copy parent, local position and box from the
 * cell entity at the same row and column in boardEntities, then store the piece in piecesEntities,
 * so both arrays must share dimensions and indexing. CreateFen and RenewSpritePieces walk that
 * pieces array, where null means an empty square, and sprites come from the AssetsManager
 * singleton's red or black set.
 */
using Entitas;
using UnityEngine;

namespace Factory {
	public class PieceFactory {

		public PieceFactory () {

		}

		/// <summary>
		/// Runs of empty squares become a digit and each piece a letter, with rows joined by '/';
		/// e.g. with 9 columns and a red king at column 4 a row reads "4K4". Loop bounds come from
		/// GameManager.ROWS and COLS, not the array, so the array must be at least that large; a
		/// null array gives an empty string.
		/// </summary>
		public static string CreateFen (Entity[,] ePieces) {
			if (ePieces == null) {
				return string.Empty;
			}
		
			string sFen = string.Empty;
		
			string endOfRow = "/";
			int lastRow = GameManager.ROWS - 1;
			int count = 0;

			for(int row = 0; row < GameManager.ROWS; row ++){
				// Reset per row so a run of empty squares never carries over into the next row.
				count = 0;
				for (int col = 0; col < GameManager.COLS; col++) {
					if(ePieces[row, col] == null){
						count ++;
					}else{
						if(count > 0){
							sFen += count.ToString ();
						}
						Entity pieceEntity = ePieces [row, col];
						sFen += PieceToChar (pieceEntity.type.type, pieceEntity.type.player);
						count = 0;
					}
				}
				
				// Flushes empty squares that run to the end of the row.
				if (count > 0) {
					sFen += count.ToString ();
				}
				
				if (row != lastRow) {
					sFen += endOfRow;
				}
			}

			// Side to move and the remaining FEN fields are always this fixed text, whatever the
			// position.
			sFen += " w - - 0 1";

			return sFen;
		}

		/// <summary>
		/// black if c - convertD
		/// </summary>
		static private char PieceToChar (ChessType type, ChessPlayer owner) {
			// Starts as 'K', which also stays the result for any type not matched below.
			char c = 'K';
			switch (type) {
				case ChessType.King:
					c = 'K';
					break;
				case ChessType.Advisor:
					c = 'A';
					break;
				case ChessType.Elephant:
					c = 'B';
					break;
				case ChessType.Horse:
					c = 'N';
					break;
				case ChessType.Chariot:
					c = 'R';
					break;
				case ChessType.Cannon:
					c = 'C';
					break;
				case ChessType.Soldier:
					c = 'P';
					break;
			}
			// convertD is -32, so subtracting it adds 32 and lowers the letter for black: 'K' (75)
			// becomes 'k' (107).
			c = owner == ChessPlayer.Red? c: (char)(c - convertD);
			return c;
		}

		/// <summary>
		/// Accepts uppercase letters only, taking both B and E for Elephant and H and N for Horse;
		/// lowercase or unknown letters fall through to Soldier.
		/// </summary>
		static private ChessType CHAR_TO_PIECE(char c){
			switch (c) {
				case 'K':
						return ChessType.King;
				case 'A':
						return ChessType.Advisor;
				case 'B':
				case 'E':
						return ChessType.Elephant;
				case 'H':
				case 'N':
						return ChessType.Horse;
				case 'R':
						return ChessType.Chariot;
				case 'C':
						return ChessType.Cannon;
				case 'P':
						return ChessType.Soldier;
				default:
						return ChessType.Soldier;
			}
		}

		/// <summary>
		/// The cell at [row, col] must already carry parent, localPosition and box, and the board
		/// needs prefabChild and piecesEntities; whatever that square of pieces held before is
		/// overwritten without being destroyed.
		/// </summary>
		public static void CreatePiece(Pool pool, Entity eBoard, int row, int col, ChessType type, ChessPlayer owner){
			Sprite _sprite = GetPieceSprite(type, owner);
			Entity _eGrid = eBoard.boardEntities.board [row, col];
			Entity _ePiece = pool.CreateEntity ();
			_ePiece.AddPrefab (eBoard.prefabChild.gameObject);
			_ePiece.AddParent(_eGrid.parent.data);
			_ePiece.AddGrid(row, col);
			_ePiece.AddLocalPosition (_eGrid.localPosition.x, _eGrid.localPosition.y);
			_ePiece.AddBox(_eGrid.box.width, _eGrid.box.height);
			_ePiece.AddSprite (_sprite);
			_ePiece.AddName (owner + " " + type.ToString());
			_ePiece.AddType (owner, type);
			_ePiece.isPiece = true;
			Entity[,] pieces = eBoard.piecesEntities.board;
			pieces [row, col] = _ePiece;
		}

		/// <summary>
		/// Gives every non-null piece a fresh sprite from the current AssetsManager sets, sizing
		/// the loops from the array's own dimensions.
		/// </summary>
		public static void RenewSpritePieces(Entity[,] ePieces){
			if(ePieces == null){
				return;
			}
			int rows = ePieces.GetLength (0);
			int cols = ePieces.GetLength (1);
			for (int r = 0; r < rows; r++) {
				for (int c = 0; c < cols; c++) {
					Entity _ePiece = ePieces [r, c];
					if(_ePiece != null){
						_ePiece.ReplaceSprite(GetPieceSprite(_ePiece.type.type, _ePiece.type.player));
					}
				}
			}
		}

		/// <summary>
		/// Moves the piece onto the cell named by its own Grid row and column; its old square in
		/// piecesEntities is left unchanged.
		/// </summary>
		public static void SetPieceToBoard(Entity ePiece, Entity eBoard){
			int row = ePiece.grid.row;
			int col = ePiece.grid.col;
			Entity _eGrid = eBoard.boardEntities.board [row, col];
			ePiece.ReplaceParent(_eGrid.parent.data);
			ePiece.ReplaceLocalPosition(_eGrid.localPosition.x, _eGrid.localPosition.y);
			ePiece.ReplaceBox(_eGrid.box.width, _eGrid.box.height);

			Entity[,] pieces = eBoard.piecesEntities.board;
			pieces [row, col] = ePiece;
		}

		/// <summary>
		/// Uses the red set unless the player is ChessPlayer.Black, and returns the Soldier sprite
		/// for any type the switch does not match.
		/// </summary>
		private static Sprite GetPieceSprite(ChessType type, ChessPlayer player){
			AssetsManager.ChessPiece pieces = Singleton<AssetsManager>.Instance.red;
			if (player == ChessPlayer.Black) {
				pieces = Singleton<AssetsManager>.Instance.black;
			}
			switch (type) {
			case ChessType.King:
				return pieces.King;
			case ChessType.Advisor:
				return pieces.Advisor;
			case ChessType.Elephant:
				return pieces.Elephant;
			case ChessType.Horse:
				return pieces.Horse;
			case ChessType.Chariot:
				return pieces.Chariot;
			case ChessType.Cannon:
				return pieces.Cannon;
			case ChessType.Soldier:
				return pieces.Soldier;
			}
			return pieces.Soldier;
		}

		/// <summary>
		/// ASCII distance from uppercase to lowercase, stored negative so PieceToChar subtracts it.
		/// </summary>
		private static int convertD = -32;

	}
}
