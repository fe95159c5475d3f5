/*
 * Reacts when an entity has board, pieces, prefab-child and FEN components all added. It parses
 * the piece-placement part of the FEN and spawns one piece entity for each letter through the
 * piece factory. Execute stores each triggering entity in eBoard before parsing, and that entity
 * is passed to the factory as the board. SetPool must run before Execute.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

namespace Systems
{
    public class SetFenSystem : IReactiveSystem, IInitializeSystem, ISetPool, IReactiveExecuteSystem
    {
        Pool _pool;
        Entity eBoard;
        public TriggerOnEvent trigger { get { return Matcher.AllOf(CoreMatcher.BoardEntities, CoreMatcher.PiecesEntities, CoreMatcher.PrefabChild, CoreMatcher.Fen).OnEntityAdded(); } }

        public SetFenSystem() { }

        public void SetPool(Pool pool)
        {
            _pool = pool;
        }

        public void Initialize()
        {
        }

        public void Execute(List<Entity> entities)
        {
            foreach (var e in entities)
            {
                eBoard = e;
                CreatePiecesFromFen(e.fen.data);
            }
        }
        void CreatePiecesFromFen(string fen)
        {
            int i = 0, row = 0, col = 0;
            var piecesInfo = fen.ToCharArray();
            var c = piecesInfo[i];
            // Parsing stops at the first space, so the FEN must contain one; an empty string
            // throws at the first read.
            while (c != ' ')
            {
                if (c == '/')
                {
                    row++;
                    col = 0;
                }
                else if (c >= '1' && c <= '9')
                {
                    // A digit skips that many empty columns: in "2P", col goes from 0 to 2, so P
                    // lands at column 2.
                    col += c - '0';
                }
                else if (c >= 'A' && c <= 'Z')
                {
                    // Uppercase letters become red pieces.
                    var type = CHAR_TO_PIECE(c);
                    Factory.PieceFactory.CreatePiece(_pool, eBoard, row, col, type, ChessPlayer.Red);
                    col++;
                }
                else if (c >= 'a' && c <= 'z')
                {
                    // Lowercase letters are shifted to uppercase for lookup and become black
                    // pieces.
                    var type = CHAR_TO_PIECE((char)(c + 'A' - 'a'));
                    Factory.PieceFactory.CreatePiece(_pool, eBoard, row, col, type, ChessPlayer.Black);
                    col++;
                }
                // Any other character is skipped without moving the column.
                i++;
                c = piecesInfo[i];
            }
        }
        /// <summary>
        /// B and E both map to Elephant, H and N both map to Horse, and unknown letters fall back
        /// to Soldier.
        /// </summary>
        ChessType CHAR_TO_PIECE(char c)
        {
            switch (c)
            {
                case 'K': return ChessType.King;
                case 'A': return ChessType.Advisor;
                case 'B': return ChessType.Elephant;
                case 'E': return ChessType.Elephant;
                case 'H': return ChessType.Horse;
                case 'N': return ChessType.Horse;
                case 'R': return ChessType.Chariot;
                case 'C': return ChessType.Cannon;
                case 'P': return ChessType.Soldier;
                default: return ChessType.Soldier;
            }
        }
    }
}
