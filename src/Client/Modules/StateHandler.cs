/*
 * Ties each connection state to the loading indicator: entering a waiting state (connect, login,
 * match, end) shows it, and entering a settled state hides it.
 */
using Client.Services;
using Server.Protocols;

namespace Client.Modules
{
	public class StateHandler : IStateHandler
	{
		private OnlineGameManager manager;

		public StateHandler()
		{
			manager = Singleton<OnlineGameManager>.Instance;
		}

		public void OnNotConnect()
		{
			manager.HideLoading();
		}

		public void OnNotLogin()
		{
			manager.HideLoading();
		}

		public void OnNotMatch()
		{
			manager.HideLoading();
		}

		public void OnPlay()
		{
			manager.HideLoading();
		}

		public void OnWaitConnect()
		{
			manager.ShowLoading();
		}

		public void OnWaitEnd()
		{
			manager.ShowLoading();
		}

		public void OnWaitLogin()
		{
			manager.ShowLoading();
		}

		public void OnWaitMatch()
		{
			manager.ShowLoading();
		}
	}
}
