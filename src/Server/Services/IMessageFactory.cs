/*
 * Builds network messages: parse or create string messages of type T, and fetch empty messages or
 * action messages keyed by a uid.
 */
using Newtonsoft.Json.Linq;
using LiteNetLib.Protocols;

namespace Server.Services
{
	public interface IMessageFactory
	{
		T GetFromStringMessage<T> (string msgData);
        StringMessage CreateStringMesage<T> (T dataObject);
		EmptyMessage GetEmptyMessage ();
		ActionMessage GetActionMessage (uint uid);
	}
}
