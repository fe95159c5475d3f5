/// <summary>
/// Player settings, kept between starts by ServicesManager. A fresh install starts at AI level 1
/// and puzzle 1 with music and sound on, and the first avatar, piece set and board.
/// </summary>
public class Setting
{
	public int avatarId = 0;
	public int lastPuzzleId = 1;
	public bool isMusic = true;
	public bool isSound = true;
	public int levelAI = 1;
	public int pieceID = 0;
	public int boardID = 0;
}
