/*
 * Eight client stages, from not connected through login and matching to play and end.
 */
namespace Client.Services
{
	public enum State
	{
		NotConnect,
		WaitConnect,
		NotLogin,
		WaitLogin,
		NotMatch,
		WaitMatch,
		Play,
		WaitEnd
	}
}
