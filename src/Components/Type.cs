/*
 * Entitas component recording a piece's owning ChessPlayer and ChessType, read when choosing
 * sprites and FEN letters.
 */
using System;
using Entitas;
namespace Components{
[CoreAttribute]
public class Type : IComponent {

    public ChessPlayer player;
    public ChessType type;
}
}
