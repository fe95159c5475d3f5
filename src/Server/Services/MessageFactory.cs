/*
 * Builds the server's message objects: string messages carry a payload serialized by the injected
 * IJsonService, and GetFromStringMessage reverses that.
 */
using Newtonsoft.Json.Linq;
using LiteNetLib.Protocols;

namespace Server.Services
{
	/// <summary>
	/// Makes the plain messages; string messages carry their data as JSON.
	/// </summary>
	public class MessageFactory : IMessageFactory
	{
		private IJsonService jsonService;

		public MessageFactory(IJsonService jsonService)
		{
			this.jsonService = jsonService;
		}

		public T GetFromStringMessage<T>(string msgData)
		{
			return jsonService.FromJson<T>(msgData);
		}

		public StringMessage CreateStringMesage<T>(T dataObject)
		{
			StringMessage msg = new StringMessage();
			// The JSON text is the whole payload, so a reader must know T to decode it through
			// GetFromStringMessage.
			msg.value = jsonService.ToJson(dataObject);
			return msg;
		}

		public EmptyMessage GetEmptyMessage()
		{
			return new EmptyMessage();
		}

		public ActionMessage GetActionMessage(uint uid)
		{
			ActionMessage msg = new ActionMessage();
			msg.uid = uid;
			return msg;
		}
	}
}
