using UnityEngine;
using EnhancedUI;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using EnhancedUI.EnhancedScroller;
using LiteDB;

public class PuzzleScrollController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public float cellViewSize = 100f;

	private class PuzzleState {
		public int Id { get; set; }
		public bool state { get; set; }
	}

	// public fields
	public EnhancedScroller puzzleScroller;
	public PuzzleCellView puzzleCellViewPrefab;
	public Text txtListHeader;

	private List<XiangQi.Puzzle> totalPuzzle;
	private List<XiangQi.Puzzle> _data;
	private int curGroupdId;

	private LiteDatabase db;
	private ILiteCollection<PuzzleState> states;
	private List<bool> listStates;

	// Use this for initialization
	void Start()
	{
		puzzleScroller.Delegate = this;
		_data = new List<XiangQi.Puzzle>();
		listStates = new List<bool>();
		string path = Application.persistentDataPath + "/puzzles.db";
		db = new LiteDatabase(path);
		states = db.GetCollection<PuzzleState>("puzzles");
	}

	void OnDestroy()
	{
		if (db != null)
			db.Dispose();
	}

	// Bind data from game
	public void BindData() {
		Setting setting = Singleton<ServicesManager>.Instance.GetSetting();
		// Groups hold 1000 puzzles each, so id 1000 maps to group 1 and id 1001 to group 2.
		int groupId = ((setting.lastPuzzleId - 1) / 1000) + 1;
		SetPuzzlesGroup(groupId);
	}

	private void ReadListStates() {
		listStates.Clear();
		for (int i = 0; i < totalPuzzle.Count; ++i) {
			// Ids are assumed to run from 1 in list order, so the puzzle at index i has id i + 1.
			totalPuzzle[i].isSolve = GetPuzzleStateById(i + 1);
		}
	}

	private bool GetPuzzleStateById(int id) {
		PuzzleState p = states.FindById(id);
		if (p != null) {
			return p.state;
		}
		return false;
	}

	public void SetCurrentPuzzleDone() {
		Setting setting = Singleton<ServicesManager>.Instance.GetSetting();
		SetPuzzleDoneById(setting.lastPuzzleId);
	}

	/// <summary>
	/// Updates the stored row if present, otherwise inserts one, so repeated solves never add
	/// duplicate ids.
	/// </summary>
	private void SetPuzzleDoneById(int id) {
		PuzzleState p = states.FindById(id);
		if (p != null) {
			p.state = true;
			states.Update(p);
		} else {
			states.Insert(new PuzzleState{ Id = id, state = true});
		}
		// Also marks the in-memory puzzle so the list shows it solved without rereading the
		// database.
		totalPuzzle[id - 1].isSolve = true;
	}

	public void SetFullData(List<XiangQi.Puzzle> puzzles) {
		totalPuzzle = puzzles;
		ReadListStates();
	}

	public void SetPuzzleGroupNext() {
		SetPuzzlesGroup(curGroupdId + 1);
	}

	public void SetPuzzleGroupPrev() {
		SetPuzzlesGroup(curGroupdId - 1);
	}

	IEnumerator JumpToFirstNotSolve()
	{
		// Waits one frame so the scroller has laid out the reloaded cells before jumping.
		yield return 0;
		// Stays 0 when every puzzle in the group is solved, so the list then opens at the top.
		int index = 0;
		for (int i = 0; i < _data.Count; ++i) {
			if (!_data[i].isSolve) {
				index = i;
				break;
			}
		}
		puzzleScroller.JumpToDataIndex(index, 0, 0);
	}

	private void SetPuzzlesGroup(int groupId) {
		// Only groups 1 to 5 exist; next and previous past either end are ignored and leave the
		// current group shown.
		if (groupId < 1 || groupId > 5) {
			return;
		}
		// Resetting scroll to the top before swapping data keeps the old offset from pointing past
		// the new list.
		puzzleScroller.JumpToDataIndex(0, 0, 0);
		switch (groupId) {
			case 1: 
				txtListHeader.text = "1000 thế cờ dễ";
				_data = totalPuzzle.GetRange(0, 1000);
				break;
			case 2:
				txtListHeader.text = "1000 thế cờ trung bình";
				_data = totalPuzzle.GetRange(1000, 1000);
				break;
			case 3:
				txtListHeader.text = "1000 thế cờ trên trung bình";
				_data = totalPuzzle.GetRange(2000, 1000);
				break;
			case 4:
				txtListHeader.text = "1000 thế cờ khó";
				_data = totalPuzzle.GetRange(3000, 1000);
				break;
			case 5:
				txtListHeader.text = "166 thế cờ đặc biệt";
				// The last group starts at index 4000 and holds 166 puzzles, so totalPuzzle needs
				// at least 4166 entries.
				_data = totalPuzzle.GetRange(4000, 166);
				break;
		}
		curGroupdId = groupId;
		puzzleScroller.ReloadData();

		StartCoroutine(JumpToFirstNotSolve());
	}


	#region EnhancedScroller Handlers

	/// <summary>
	/// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the data size</param>
	/// <returns>The number of cells</returns>
	public int GetNumberOfCells (EnhancedScroller scroller)
	{
		return _data.Count;
	}
	
	/// <summary>
	/// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
	/// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
	/// cell size will be the width.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell size</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <returns>The size of the cell</returns>
	public float GetCellViewSize (EnhancedScroller scroller, int dataIndex)
	{
		return cellViewSize;
	}
	
	/// <summary>
	/// Gets a populated cell view for the scroller. The scroller will provide an index for which data it is
	/// requesting to be displayed and a cellIndex for which slot or bucket the cell will go into. The data index
	/// will be the index of the _data array. The cellIndex is the actual index in the scroller, but because the
	/// scroller recyles cells, you only need to populate the cell with the correct data because the cell will already
	/// be at a valid index.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex and the cell's active index.</param>
	/// <returns>The cell for the scroller to use</returns>
	public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		PuzzleCellView cellView = scroller.GetCellView(puzzleCellViewPrefab) as PuzzleCellView;
		cellView.SetData(_data[dataIndex]);
		
		return cellView;
	}
	#endregion
}
