/*
 * Lets the player browse puzzles by number with previous, next and typed input, starting each
 * chosen puzzle and remembering it. Every path goes through SetCurrentPuzzleId, which clamps the
 * number, updates the buttons and label, and starts the puzzle from its FEN string. It then saves
 * the number in the stored Setting, which is what lets SetLastPlayPuzzle restore the last puzzle.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using XiangQi;

//=================================
//  PuzzleManager
//=================================
public class PuzzleManager : Singleton<PuzzleManager>
{
	//===========================
	//   Public Fields
	//===========================
	#region Public Fields

	public Button BtnPrev, BtnNext;
	public Text puzzleName;

	public List<Puzzle> listPuzzles;

	#endregion

	//===========================
	//   Private Fields
	//===========================
	#region Private Fields

	int curPuzzleId = 1;

	#endregion

	//===========================
	//   Unity Callbacks
	//===========================
	void Start()
	{

	}
	
	//===========================
	//   Public Methods
	//===========================
	public void SetLastPlayPuzzle()
	{
		Setting setting = ServicesManager.Instance.GetSetting();
		
		curPuzzleId = setting.lastPuzzleId;


		// SetCurrentPuzzleId
		SetCurrentPuzzleId(curPuzzleId);
	}

	public void SetPlayPuzzleById(int id)
	{
		SetCurrentPuzzleId(id);
	}

	//===========================
	//   UI Actions
	//===========================
	public void OnBtnPrev()
	{
		SetCurrentPuzzleId(curPuzzleId - 1);
	}

	public void OnBtnNext()
	{
		SetCurrentPuzzleId(curPuzzleId + 1);
	}

	public void OnEndInputPuzzle(string input)
	{
		// Empty or non-numeric input changes nothing; an out-of-range number is clamped later.
		int puzzleNo;
		if (int.TryParse(input, out puzzleNo))
			SetCurrentPuzzleId(puzzleNo);
	}
	
	//===========================
	//   Private Methods
	//===========================
	private void SetCurrentPuzzleId(int puzzleID)
	{
		// The click sound plays on every call, including the restore done by SetLastPlayPuzzle.
		SoundManager.Instance.PlayButtonClick();

		// The id is clamped to 1..listPuzzles.Count; with 40 puzzles, 0 becomes 1 and 45 becomes
		// 40.
		puzzleID = puzzleID < 1 ? 1 : puzzleID;
		puzzleID = puzzleID > listPuzzles.Count ? listPuzzles.Count : puzzleID;

		curPuzzleId = puzzleID;

		if (curPuzzleId == 1)
		{
			BtnPrev.interactable = false;
		}
		else
		{
			BtnPrev.interactable = true;
		}

		if (curPuzzleId == listPuzzles.Count)
		{
			BtnNext.interactable = false;
		}
		else
		{
			BtnNext.interactable = true;
		}

		// The label pads to four digits, so puzzle 7 shows as 0007.
		puzzleName.text = curPuzzleId.ToString("0000");

		// Ids are one-based while the list is zero-based, so puzzle 1 reads element 0.
		string fen = listPuzzles[curPuzzleId - 1].fen;
		GameManager.Instance.StartPlayPuzzle(fen);

		Setting setting = ServicesManager.Instance.GetSetting();
		setting.lastPuzzleId = curPuzzleId;
		ServicesManager.Instance.SetSetting(setting);
	}
}
