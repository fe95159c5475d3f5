// Stand-in for the Unity engine (UnityEngine): Time, Debug, Random, Screen, Input, KeyCode,
// SystemInfo, Application (an Android phone), RuntimePlatform, JsonUtility and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float deltaTime { get; private set; }
		/// <summary>Scaled seconds since the first frame, at the start of this frame.</summary>
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>Real seconds since the start (any thread).</summary>
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void NextFrame(float dt)
		{
			frameCount++;
			deltaTime = dt;
			time += deltaTime;
		}
	}

	/// <summary>To stderr: [log] ..., [warning] ..., [error] ...</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
		public static void LogException(Exception exception) { LogError(exception); }
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		/// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			lock (rng) return rng.Next(min, max);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 360;
		public static int height { get; private set; } = 640;
		/// <summary>
		/// The fullscreen argument is ignored and only the two sizes are stored; Unity also applies
		/// the fullscreen mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	/// <summary>Fed by EngineHost.PressKey and the EngineHost.Pointer* calls.</summary>
	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return EngineHost.keysUp.Contains(key); }
		/// <summary>Screen point = world point (see Camera).</summary>
		public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class SystemInfo
	{
		static string id;

		/// <summary>Stable for the machine: /etc/machine-id, else the machine name.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					string s = null;
					try { s = File.ReadAllText("/etc/machine-id").Trim(); }
					catch (Exception) { }
					id = string.IsNullOrEmpty(s) ? Environment.MachineName : s;
				}
				return id;
			}
		}
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	/// <summary>The stand-in is an Android phone.</summary>
	public static class Application
	{
		static string dataPath;

		public static bool isMobilePlatform { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string identifier { get { return "com.example.xiangqi"; } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Set by the host; the folder is made when set (default: a folder under the temp dir).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "xiangqi-data");
				return dataPath;
			}
			set
			{
				Directory.CreateDirectory(value);
				dataPath = value;
			}
		}

		/// <summary>
		/// This only prints the URL through EngineHost.Print, while Unity opens it in the system
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.Print("[url] " + url); }
		public static void Quit()
		{
			EngineHost.Print("[quit]");
			EngineHost.quitRequested = true;
		}
	}

	/// <summary>Json.NET over public fields (and [SerializeField] private ones) only, as Unity's JsonUtility.</summary>
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			return JsonConvert.SerializeObject(obj, Formatting.None, settings);
		}
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

		sealed class FieldsOnly : DefaultContractResolver
		{
			protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
			{
				List<Type> chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
				List<JsonProperty> list = new List<JsonProperty>();
				foreach (Type t in chain)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Nested classes need no [Serializable] attribute here, and dictionaries
						// and other types that Unity's JsonUtility skips still go through
						// Json.NET's own handling.
						if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) continue;
						JsonProperty p = CreateProperty(f, memberSerialization);
						p.Readable = true;
						p.Writable = true;
						list.Add(p);
					}
				}
				return list;
			}
		}
	}

	/// <summary>Kept in persistentDataPath/PlayerPrefs.json, written on each Set and Save.</summary>
	public static class PlayerPrefs
	{
		static readonly object sync = new object();
		static Dictionary<string, object> data;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Data()
		{
			string path = FilePath;
			if (data != null && path == loadedFrom) return data;
			data = new Dictionary<string, object>();
			loadedFrom = path;
			if (File.Exists(path))
			{
				foreach (KeyValuePair<string, JToken> kv in JObject.Parse(File.ReadAllText(path)))
				{
					JToken v = kv.Value;
					if (v.Type == JTokenType.Integer) data[kv.Key] = (int)v;
					else data[kv.Key] = (string)v;
				}
			}
			return data;
		}

		static void Write()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data(), Formatting.Indented));
		}

		static void Set(string key, object value)
		{
			lock (sync)
			{
				Data()[key] = value;
				Write();
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (sync)
			{
				object v;
				return Data().TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
			}
		}

		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static string GetString(string key) { return Get(key, ""); }

		public static bool HasKey(string key)
		{
			lock (sync) return Data().ContainsKey(key);
		}
		public static void Save()
		{
			lock (sync) Write();
		}
	}
}
