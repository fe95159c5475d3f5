// Stand-in for the Unity engine (UnityEngine): the Android bridge AndroidJavaObject, AndroidJavaClass
// and AndroidJavaProxy. Each call is printed as "[android] Class.method(args)". The plugins behind
// them take SMS payments, which are refused: a call that hands over a listener (an
// AndroidJavaProxy) gets its onFailed(int) called by name, as Java would (onSuccess(int) when a
// test sets AndroidJavaProxy.answerSuccess).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void CallStatic(string methodName, params object[] args) { Bridge(methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Bridge<ReturnType>(methodName, args); }

		/// <summary>An AndroidJavaObject result is an object of the same class; anything else is default.</summary>
		ReturnType Bridge<ReturnType>(string methodName, object[] args)
		{
			Bridge(methodName, args);
			if (typeof(ReturnType) == typeof(AndroidJavaObject)) return (ReturnType)(object)new AndroidJavaObject(className);
			return default(ReturnType);
		}

		void Bridge(string methodName, object[] args)
		{
			List<string> shown = new List<string>();
			foreach (object a in args ?? new object[0]) shown.Add(Show(a));
			EngineHost.Print("[android] " + className + "." + methodName + "(" + string.Join(", ", shown) + ")");
			foreach (object a in args ?? new object[0])
			{
				AndroidJavaProxy proxy = a as AndroidJavaProxy;
				if (proxy == null) continue;
				try
				{
					proxy.Invoke(AndroidJavaProxy.answerSuccess ? "onSuccess" : "onFailed", new object[] { AndroidJavaProxy.answerSuccess ? 0 : 1 });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static string Show(object a)
		{
			if (a == null) return "null";
			if (a is string) return "\"" + a + "\"";
			if (a is AndroidJavaProxy) return ((AndroidJavaProxy)a).javaInterface;
			if (a is AndroidJavaObject) return ((AndroidJavaObject)a).className;
			if (a is bool) return (bool)a ? "true" : "false";
			return Convert.ToString(a, CultureInfo.InvariantCulture);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public class AndroidJavaProxy
	{
		/// <summary>Only a test sets it: listeners then get onSuccess(0) instead of onFailed(1).</summary>
		public static bool answerSuccess;

		public readonly string javaInterface;

		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

		/// <summary>Calls this proxy's method of that name (private too), as Java calls a listener.</summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			for (Type t = GetType(); t != null && t != typeof(AndroidJavaProxy); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
					return m.Invoke(this, args) as AndroidJavaObject;
				}
			}
			Debug.LogWarning("[android] no method " + methodName + " on " + javaInterface);
			return null;
		}
	}
}
