/*
 * Holds a single puzzle name for one scroll list entry.
 */
using UnityEngine;

public class PuzzleScrollData
{
	public string puzzleName;

	public PuzzleScrollData (string name) {
		this.puzzleName = name;
	}
}
