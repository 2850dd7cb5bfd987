// Stand-in for the Unity engine's services: simulated time, host-set input, PlayerPrefs in a JSON
// file, Resources, Application, device information, logging, and WWW as a real HTTP POST.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum SystemLanguage { English, French, German, Italian, Russian, Spanish, Unknown }

	public enum iPhoneGeneration { Unknown, iPhone3GS, iPhone4, iPad1Gen, iPad2Gen }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public sealed class Time
	{
		static int frames;

		/// <summary>
		/// One frame is 1/30 s of game time; nothing waits for the clock.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get { return frames * deltaTime; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeScale { get; set; } = 1;

		internal static void Advance() { frames++; }
	}

	public struct Touch
	{
		// host-facing constructor
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }

		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	public sealed class Input
	{
		// host-facing: what the device reports this frame
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; set; }
		public static bool mouseButton;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}
	}

	public sealed class Debug
	{
		/// <summary>
		/// Goes to standard error, so standard output stays the screen.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public sealed class Application
	{
		// the host plays a device build
		public static bool isEditor { get { return false; } }

		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name); }

		public static void OpenURL(string url) { Console.Out.WriteLine("open url: " + url); }
	}

	public sealed class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
				return id != string.Empty ? id : Environment.MachineName;
			}
		}

		public static string deviceName { get { return Environment.MachineName; } }

		public static string deviceModel { get { return Environment.OSVersion.Platform + " " + Environment.OSVersion.Version; } }
	}

	/// <summary>
	/// Kept in the JSON file the host names (in memory when none), written on every change.
	/// </summary>
	public sealed class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static string path;
		static Store store = new Store();

		// host-facing: where the prefs live
		public static string filePath
		{
			get { return path; }
			set
			{
				path = value;
				store = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
			}
		}

		public static int GetInt(string key)
		{
			int value;
			return store.ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) { store.ints[key] = value; Save(); }

		public static string GetString(string key)
		{
			string value;
			return store.strings.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value) { store.strings[key] = value; Save(); }

		public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.strings.ContainsKey(key); }

		static void Save()
		{
			if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public sealed class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		// host-facing: a prefab the scripts load by path
		public static void Register(string path, Object asset) { registered[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>
		/// Registered prefabs by path; an AudioClip is a blank clip named by its path; a
		/// ScriptableObject comes from Resources/NAME.json beside the program, as the type NAME.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (registered.TryGetValue(path, out found)) return found;
			if (systemTypeInstance == typeof(AudioClip))
			{
				found = new AudioClip { name = path };
				registered[path] = found;
				return found;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			string typeName = Path.GetFileName(path);
			Type type = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Object).Assembly).Assemblies
				.Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
			if (File.Exists(file) && type != null && typeof(ScriptableObject).IsAssignableFrom(type))
			{
				JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
				options.Converters.Add(new JsonStringEnumConverter());
				found = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
				found.name = typeName;
				registered[path] = found;
				return found;
			}
			Debug.Log("Resources.Load: nothing at " + path);
			return null;
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public WWWForm() { }
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>
	/// A real HTTP POST through the proxy that the http_proxy setting names, read at each request.
	/// A coroutine that yields it resumes once the answer is in.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		readonly Task<string> request;
		string failure;

		public WWW(string url, WWWForm form)
		{
			request = Post(url, form);
		}

		async Task<string> Post(string url, WWWForm form)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			HttpClientHandler handler = new HttpClientHandler();
			if (string.IsNullOrEmpty(proxy)) handler.UseProxy = false;
			else handler.Proxy = new WebProxy(proxy);
			try
			{
				using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(15) };
				HttpResponseMessage answer = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				string body = await answer.Content.ReadAsStringAsync();
				if (!answer.IsSuccessStatusCode) failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				return body;
			}
			catch (Exception ex)
			{
				failure = ex.Message;
				return string.Empty;
			}
		}

		internal void WaitDone() { request.Wait(); }

		public string text { get { WaitDone(); return request.Result; } }
		public string error { get { WaitDone(); return failure; } }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public void Dispose() { }
	}

	/// <summary>
	/// The Android bridge: currentActivity stands in for the device app. Billing answers unpaid
	/// (BuyItem and RestorePurchase return and never call back); ads, ChartBoost, TapJoy and
	/// analytics are logged and return 0.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		internal AndroidJavaObject(string className, bool bridge) { this.className = className; }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("device: " + methodName + "(" + string.Join(", ", args) + ")");
			object answer = null;
			switch (methodName)
			{
				case "GetCFBundleVersion": answer = "1.0"; break;
				case "GetUserName":
				case "GetEmail": answer = string.Empty; break;
			}
			return answer is ReturnType ? (ReturnType)answer : default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			object field = fieldName == "currentActivity" ? new AndroidJavaObject(className + ".currentActivity", true) : null;
			return field is FieldType ? (FieldType)field : default(FieldType);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
