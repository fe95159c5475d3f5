/*
 * Scroller cell that labels a puzzle with a fixed header plus its zero-padded id, dimming the text
 * to 70% alpha once the puzzle is solved.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class PuzzleCellView : EnhancedScrollerCellView {
	static string puzzleHeader = "Cờ thế ";
	static string intFormat = "0000";
	static Color colorNormal = new Color(0f, 0f, 0f, 1f);
	static Color colorSolve = new Color(0f, 0f, 0f, 0.7f);
	public Text puzzleNameText;

	private XiangQi.Puzzle _data;

	public void SetData (XiangQi.Puzzle data) {
		_data = data;
		// The id is padded to four digits, so id 7 becomes the header followed by 0007, while ids
		// above 9999 print all their digits.
		puzzleNameText.text = puzzleHeader + data.id.ToString(intFormat);
		puzzleNameText.color = data.isSolve ? colorSolve : colorNormal;
	}

	public override void RefreshCellView() {
		// Redraws from the stored puzzle, so SetData must have run first.
		puzzleNameText.text = puzzleHeader + _data.id.ToString(intFormat);
		puzzleNameText.color = _data.isSolve ? colorSolve : colorNormal;
	}

	public void OnClick() {
		Singleton<UIManager>.Instance.PlayPuzzleById(_data.id);
	}
}
