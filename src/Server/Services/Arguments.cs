/*
 * Turns a JSON array string into its elements and packs call arguments back into such an array.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server.Services
{
	/// <summary>
	/// Arguments travel as a JSON array, e.g. [12, 500].
	/// </summary>
	public class Arguments : IArguments
	{
		public JToken[] GetArgs(string strArgs)
		{
			// Null or empty input yields zero arguments and never reaches JArray.Parse.
			JToken[] args = new JToken[0];
			if (!string.IsNullOrEmpty(strArgs))
				args = JArray.Parse(strArgs).ToObject<JToken[]>();
			return args;
		}

		public string GetArgsJson(params object[] data)
		{
			return JsonConvert.SerializeObject(data);
		}
	}
}
