/*
 * Converts objects to JSON strings and JSON back to a requested type T.
 */
using Newtonsoft.Json;
using System;

namespace Root
{
	public interface IJsonService
	{
		string ToJson (System.Object obj);
		T FromJson<T> (string json);
	}
}
