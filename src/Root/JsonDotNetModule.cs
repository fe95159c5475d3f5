using System;
using Newtonsoft.Json;

namespace Root
{
	/// <summary>
	/// Serves both the Root and Server.Services JSON interfaces through one Newtonsoft.Json
	/// serializer.
	/// </summary>
	public class JsonDotNetModule : IJsonService, Server.Services.IJsonService
	{
		public string ToJson(System.Object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		public T FromJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
