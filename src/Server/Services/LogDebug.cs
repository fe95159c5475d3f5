using UnityEngine;

namespace Server.Services
{
	/// <summary>
	/// Logs through Debug.Log; the context, when given, goes in front.
	/// </summary>
	public class LogDebug : ILogDebug
	{
		public void Log(object obj, string context = null)
		{
			if (context == null)
				Debug.Log(obj);
			else
				Debug.Log(context + ": " + obj);
		}
	}
}
