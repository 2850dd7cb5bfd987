using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using Xunit;

/// <summary>
/// Runs the game through the host's start with a fresh PlayerPrefs file, in a load context of its
/// own so that no run inherits another's statics. Commands are the ones a person types.
/// </summary>
public sealed class GameRun : IDisposable
{
	static readonly string bin = AppContext.BaseDirectory;
	static readonly string[] gameAssemblies = { "Host", "Game", "UnityEngine", "ex2D" };

	class Loader : AssemblyLoadContext
	{
		public Loader() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			return gameAssemblies.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(bin, name.Name + ".dll")) : null;
		}
	}

	readonly Loader context = new Loader();
	readonly object session;
	readonly StringWriter screen = new StringWriter(), log = new StringWriter();
	readonly TextWriter oldOut = Console.Out, oldError = Console.Error;
	public readonly string prefsFile;

	public GameRun(string prefsFile = null, string proxy = null)
	{
		this.prefsFile = prefsFile ?? Path.Combine(Directory.CreateTempSubdirectory("game").FullName, "game.prefs.json");
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		Console.SetOut(screen);
		Console.SetError(log);
		session = Activator.CreateInstance(context.LoadFromAssemblyPath(Path.Combine(bin, "Host.dll")).GetType("Session"), this.prefsFile, screen);
	}

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	public string Do(params string[] commands)
	{
		int from = screen.GetStringBuilder().Length;
		foreach (string command in commands) session.GetType().GetMethod("Command").Invoke(session, new object[] { command });
		return screen.ToString().Substring(from);
	}

	public string Show() { return Do("show"); }

	public string Log { get { return log.ToString(); } }

	/// <summary>
	/// Plays the store's part: calls a method of the game's ExternalFunctions object, as the
	/// device's notifier would.
	/// </summary>
	public void Store(string method, string value)
	{
		Assembly game = context.Assemblies.First(a => a.GetName().Name == "Game");
		Assembly engine = context.Assemblies.First(a => a.GetName().Name == "UnityEngine");
		Type external = game.GetType("ExternalFunctions");
		object notifier = engine.GetType("UnityEngine.Object").GetMethod("FindObjectOfType").Invoke(null, new object[] { external });
		external.GetMethod(method).Invoke(notifier, new object[] { value });
	}

	/// <summary>
	/// The saved settings, read back from the PlayerPrefs file.
	/// </summary>
	public JsonElement Settings()
	{
		JsonElement prefs = JsonDocument.Parse(File.ReadAllText(prefsFile)).RootElement;
		return JsonDocument.Parse(prefs.GetProperty("strings").GetProperty("settings").GetString()).RootElement;
	}

	public int Coins() { return Settings().GetProperty("coinQty").GetInt32(); }

	public int PrefsInt(string key)
	{
		JsonElement value;
		return JsonDocument.Parse(File.ReadAllText(prefsFile)).RootElement.GetProperty("ints").TryGetProperty(key, out value) ? value.GetInt32() : 0;
	}

	/// <summary>
	/// A PlayerPrefs file as a returning player's: the given settings (JSON of Settings' fields)
	/// and PlayerPrefs ints.
	/// </summary>
	public static string Seeded(string settings, params (string key, int value)[] ints)
	{
		string file = Path.Combine(Directory.CreateTempSubdirectory("game").FullName, "game.prefs.json");
		var prefs = new
		{
			ints = ints.Concat(new[] { ("isFirstRun", 1) }).ToDictionary(i => i.Item1, i => i.Item2),
			strings = new System.Collections.Generic.Dictionary<string, string> { { "settings", settings } }
		};
		File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		return file;
	}

	/// <summary>
	/// A member of a component on the active object NAME, read in the running game.
	/// </summary>
	public object Read(string objectName, string component, string member)
	{
		Assembly engine = context.Assemblies.First(a => a.GetName().Name == "UnityEngine");
		object go = engine.GetType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { objectName });
		Assert.NotNull(go);
		Type type = context.Assemblies.Select(a => a.GetType(component) ?? a.GetType("UnityEngine." + component)).First(t => t != null);
		object target = component == "Transform" ? go.GetType().GetProperty("transform").GetValue(go)
			: go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { type });
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(member, all | BindingFlags.DeclaredOnly);
			if (field != null) return field.GetValue(target);
			PropertyInfo property = t.GetProperty(member, all | BindingFlags.DeclaredOnly);
			if (property != null) return property.GetValue(target);
		}
		throw new MissingMemberException(component, member);
	}

	public void Dispose()
	{
		Console.SetOut(oldOut);
		Console.SetError(oldError);
		Environment.SetEnvironmentVariable("http_proxy", null);
		context.Unload();
	}

	/// <summary>
	/// The value shown for NAME on a printed screen, or null.
	/// </summary>
	public static string Value(string screen, string name)
	{
		string line = screen.Split('\n').FirstOrDefault(l => l.StartsWith(name + ": ") || l.StartsWith(name + " ["));
		return line == null ? null : line.Substring(name.Length + 1).Trim();
	}

	/// <summary>
	/// The README's start as its own process: the host reads the commands from standard input.
	/// </summary>
	public static string Start(string prefsFile, string proxy, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "Host.dll " + prefsFile)
		{
			WorkingDirectory = bin,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true
		};
		start.Environment["http_proxy"] = proxy;
		using (Process host = Process.Start(start))
		{
			host.ErrorDataReceived += (sender, e) => { };
			host.BeginErrorReadLine();
			foreach (string command in commands) host.StandardInput.WriteLine(command);
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return output;
		}
	}

	public static string[] Tappable(string screen)
	{
		return screen.Split('\n').First(l => l.StartsWith("tappable:")).Substring(9).Split(' ', StringSplitOptions.RemoveEmptyEntries);
	}
}

/// <summary>
/// The web service stand-in, started on a free port of this machine with its own data file.
/// </summary>
public sealed class ServiceRun : IDisposable
{
	readonly Process process;
	public readonly string proxy, dataFile;

	public ServiceRun(Action<string> editData = null)
	{
		dataFile = Path.Combine(Directory.CreateTempSubdirectory("service").FullName, "appservice.json");
		File.Copy(Path.Combine(AppContext.BaseDirectory, "appservice.json"), dataFile);
		if (editData != null) editData(dataFile);
		TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		proxy = "http://127.0.0.1:" + port;
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "AppService.dll --urls " + proxy)
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardOutput = true,
			RedirectStandardError = true
		};
		start.Environment["APPSERVICE_DATA"] = dataFile;
		process = Process.Start(start);
		for (int i = 0; i < 100; i++)
		{
			try { using (new TcpClient("127.0.0.1", port)) return; }
			catch (SocketException) { System.Threading.Thread.Sleep(100); }
		}
		throw new Exception("the service did not start");
	}

	public JsonElement Data() { return JsonDocument.Parse(File.ReadAllText(dataFile)).RootElement; }

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
	}
}
