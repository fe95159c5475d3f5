using System;
using UnityEngine;

namespace Root
{
	/// <summary>
	/// Implements the JSON service with Unity's built-in JsonUtility serializer.
	/// </summary>
	public class UnityJsonModule : IJsonService
	{
		public string ToJson(System.Object obj)
		{
			return JsonUtility.ToJson(obj);
		}

		public T FromJson<T>(string json)
		{
			return JsonUtility.FromJson<T>(json);
		}
	}
}
