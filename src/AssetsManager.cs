/*
 * Holds the sprite and texture sets for avatars, pieces and boards, and applies the chosen piece
 * set and board texture; out-of-range ids are ignored or give null.
 */
using UnityEngine;

public class AssetsManager : Singleton<AssetsManager>
{
	[System.Serializable]
	public class ChessPiece
	{
		public Sprite King;
		public Sprite Advisor;
		public Sprite Elephant;
		public Sprite Horse;
		public Sprite Chariot;
		public Sprite Cannon;
		public Sprite Soldier;
	}

	[System.Serializable]
	public class ChessSet
	{
		public ChessPiece red;
		public ChessPiece black;
	}

	public ChessPiece red;
	public ChessPiece black;
	public ChessSet[] chessSet;
	public MeshRenderer gameBoard;
	public Texture[] boards;
	public Sprite[] avatars;
	private int lastRandNum;

	private void Start()
	{
	}

	public Sprite GetAvatar(int id)
	{
		if (id < 0 || id >= avatars.Length)
		{
			return null;
		}
		lastRandNum = id;
		return avatars[id];
	}

	public Sprite GetRandomAvatar()
	{
		int index = Random.Range(0, avatars.Length);
		// A roll equal to the last avatar moves one slot on, wrapping to 0: with 5 avatars and
		// last 4, a roll of 4 becomes 5, then 0. GetAvatar also sets lastRandNum, so the pick
		// avoids the avatar just shown.
		if (index == lastRandNum)
		{
			index++;
		}
		index = index < avatars.Length ? index : 0;
		lastRandNum = index;
		return avatars[index];
	}

	public void ApplyChessSet(int id)
	{
		if (id < 0 || id >= chessSet.Length)
		{
			return;
		}
		ChessSet charSet = chessSet[id];
		red = charSet.red;
		black = charSet.black;
	}

	public void ApplyBoard(int id)
	{
		if (id < 0 || id >= boards.Length)
		{
			return;
		}
		gameBoard.material.mainTexture = boards[id];
	}
}
