/// <summary>
/// Names the two sides of a game, Red and Black.
/// </summary>
public enum ChessPlayer
{
	Red,
	Black
}
