/*
 * Declares one callback for each of the eight values of the client State enum.
 */
namespace Client.Services
{
	public interface IStateHandler
	{
		void OnNotConnect();
		void OnWaitConnect();
		void OnNotLogin();
		void OnWaitLogin();
		void OnNotMatch();
		void OnWaitMatch();
		void OnPlay();
		void OnWaitEnd();
	}
}
