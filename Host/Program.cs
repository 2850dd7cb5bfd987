// The host: does the Unity player's part for the game's scripts. It builds the scenes and prefabs
// the game would hold, runs frames, turns typed commands into touches and prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Session
{
	class Finger { public int id; public Vector2 position; public TouchPhase phase; }

	readonly Dictionary<string, Finger> fingers = new Dictionary<string, Finger>();
	readonly TextWriter output;
	int nextFinger;

	/// <summary>
	/// Starts the game on the InitLoad scene, with PlayerPrefs kept in the given file, and runs it
	/// until the main menu is up.
	/// </summary>
	public Session(string prefsFile, TextWriter output)
	{
		this.output = output;
		PlayerPrefs.filePath = Path.GetFullPath(prefsFile);
		Menus.Register();
		Levels.Register();
		Engine.LoadLevel("InitLoad");
		Engine.Run(2);
	}

	public static void Main(string[] args)
	{
		Session session = new Session(args.Length > 0 ? args[0] : "game.prefs.json", Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null && session.Command(line)) { }
	}

	/// <summary>
	/// Runs one command; false after quit.
	/// </summary>
	public bool Command(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "wait":
				Run((float)double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "tap":
				if (Press(words[1])) { Run(0); Release(words[1]); }
				break;
			case "press":
				Press(words[1]);
				break;
			case "release":
				Release(words[1]);
				break;
			case "move":
				Move(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[3], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				output.Write(Screen());
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("commands: wait S, tap NAME, press NAME, release NAME, move NAME DX DY, show, quit");
				break;
		}
		output.Flush();
		return true;
	}

	/// <summary>
	/// Runs the frames of the given seconds, at least one, with the fingers that are down.
	/// </summary>
	void Run(float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
		for (int i = 0; i < frames; i++)
		{
			Input.touches.Clear();
			foreach (Finger f in fingers.Values)
			{
				Input.touches.Add(new Touch(f.id, f.position, f.phase));
				if (f.phase != TouchPhase.Moved) f.phase = TouchPhase.Stationary;
			}
			Engine.Frame();
		}
	}

	bool Press(string name)
	{
		Vector2? at = ScreenPointOf(name);
		if (at == null)
		{
			output.WriteLine("nothing to touch: " + name);
			return false;
		}
		fingers[name] = new Finger { id = nextFinger++, position = at.Value, phase = TouchPhase.Began };
		return true;
	}

	void Release(string name)
	{
		if (!fingers.Remove(name)) return;
		Run(0);
	}

	/// <summary>
	/// Slides the finger on NAME by the given screen pixels over five frames.
	/// </summary>
	void Move(string name, float dx, float dy)
	{
		Finger f;
		if (!fingers.TryGetValue(name, out f)) { output.WriteLine("no finger on: " + name); return; }
		for (int i = 0; i < 5; i++)
		{
			f.position = new Vector2(f.position.x + dx / 5, f.position.y + dy / 5);
			f.phase = TouchPhase.Moved;
			Run(0);
		}
		f.phase = TouchPhase.Stationary;
	}

	/// <summary>
	/// The screen point of the centre of the active collider named NAME that a touch there hits.
	/// </summary>
	static Vector2? ScreenPointOf(string name)
	{
		return Colliders().Where(box => box.gameObject.name == name).Select(TouchPoint).FirstOrDefault(p => p != null);
	}

	/// <summary>
	/// The screen point of a collider's centre, when a touch there reaches that collider.
	/// </summary>
	static Vector2? TouchPoint(BoxCollider box)
	{
		Camera cam = Camera.main;
		if (cam == null) return null;
		Vector3 p = cam.WorldToScreenPoint(box.transform.TransformPoint(box.center));
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(p), out hit) && hit.collider == box) return new Vector2(p.x, p.y);
		return null;
	}

	static IEnumerable<BoxCollider> Colliders()
	{
		return Engine.SceneObjects().Where(go => go.active).Select(go => go.GetComponent<BoxCollider>()).Where(b => b != null && b.enabled);
	}

	/// <summary>
	/// Each visible text as "NAME: text", each visible sprite as "NAME [element]", then the names a
	/// touch can reach.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		Camera cam = Camera.main;
		if (cam == null) return "(no camera)\n";
		foreach (GameObject go in Engine.SceneObjects())
		{
			if (!go.active || !Visible(cam, go)) continue;
			exSpriteFont font = go.GetComponent<exSpriteFont>();
			if (font != null && font.enabled && font.text != string.Empty && font.topColor.a > 0)
				screen.AppendLine(go.name + ": " + font.text.Replace("\n", " "));
			exSprite sprite = go.GetComponent<exSprite>();
			if (sprite != null && sprite.enabled && sprite.color.a > 0 && sprite.elementName != string.Empty)
				screen.AppendLine(go.name + " [" + sprite.elementName + "]" + (sprite.scale == new Vector2(1, 1) ? "" :
					" " + sprite.scale.x.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + "x" + sprite.scale.y.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)));
		}
		List<string> tappable = Colliders().Where(b => TouchPoint(b) != null).Select(b => b.gameObject.name).Distinct().ToList();
		screen.AppendLine("tappable: " + string.Join(" ", tappable));
		return screen.ToString();
	}

	static bool Visible(Camera cam, GameObject go)
	{
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && !renderer.enabled) return false;
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return p.z > 0 && p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height;
	}
}
