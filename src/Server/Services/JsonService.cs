using System;
using Newtonsoft.Json;

namespace Server.Services
{
	/// <summary>
	/// Json.NET backend of the online messages.
	/// </summary>
	public class JsonService : IJsonService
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
