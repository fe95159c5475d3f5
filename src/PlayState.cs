/// <summary>
/// Top-level game states: in the menu, playing, or paused.
/// </summary>
public enum PlayState
{
	Menu,
	Playing,
	Pause
}
