using Client.Services;
using Server.Services;

namespace Client.Modules
{
	/// <summary>
	/// Hands the online client its services; Init makes them once.
	/// </summary>
	public class ClientDI : Singleton<ClientDI>
	{
		public IMessageFactory messager;
		public ILogDebug logger;
		public IArguments argumenter;
		public IJsonService jsoner;
		public IStateHandler stateHandler;

		public void Init()
		{
			if (jsoner != null)
				return;

			jsoner = new Root.JsonDotNetModule();
			messager = new MessageFactory(jsoner);
			logger = new LogDebug();
			argumenter = new Arguments();
			stateHandler = new StateHandler();
		}
	}
}
