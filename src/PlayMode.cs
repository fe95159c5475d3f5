/// <summary>
/// Eight play modes, including puzzle, custom, online and a None entry.
/// </summary>
public enum PlayMode
{
	PVP,
	PVC,
	CVP,
	Puzzle,
	PuzzleAuto,
	CustomPVP,
	OnlinePVP,
	None
}
