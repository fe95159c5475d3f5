/// <summary>
/// Four reasons an online game can end, from lost connection to normal end.
/// </summary>
public enum OnlineEndReason
{
	LostConnect,
	OpponentQuit,
	TimeOut,
	GameEnd
}
