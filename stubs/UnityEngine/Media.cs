// Stand-in for the Unity engine's camera, screen, sound and drawing types: state only, nothing
// is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip { get; set; }
		public bool isPlaying { get { return playing; } }

		/// <summary>
		/// A disabled source does not play, and switching a source off stops it.
		/// </summary>
		public void Play() { playing = enabled; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }

		internal override void SetEnabled(bool value)
		{
			base.SetEnabled(value);
			if (!value) playing = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public sealed class Screen
	{
		// host-facing setters: the fixed size of the device screen
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 320;
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 160;

		/// <summary>
		/// The newest active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera found = null;
				foreach (Camera c in Engine.Components<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") found = c;
				return found;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
				cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel, cam.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(position);
			return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}

		// host-facing: where a world point shows on the screen
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(Screen.width / 2f + (position.x - cam.x) / UnitsPerPixel,
				Screen.height / 2f + (position.y - cam.y) / UnitsPerPixel, position.z - cam.z);
		}
	}

	public class Material : Object
	{
		public Color color { get; set; }
	}

	public class Renderer : Component
	{
		[NonSerialized] Material own;

		public bool enabled { get; set; } = true;
		public Material material { get { return own ?? (own = new Material()); } }
	}

	public sealed class Font : Object { }

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return false; }
	}

	public sealed class GUITexture : GUIElement { }

	public sealed class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public sealed class GUIStyle
	{
		readonly GUIStyleState normalState = new GUIStyleState();

		public GUIStyle() { }
		public RectOffset border { get; set; }
		public Font font { get; set; }
		public GUIStyleState normal { get { return normalState; } }
	}

	public sealed class RectOffset
	{
		public RectOffset(int left, int right, int top, int bottom) { }
	}

	public sealed class GUILayoutOption { }

	/// <summary>
	/// The immediate-mode GUI is not drawn; a text field keeps its text.
	/// </summary>
	public class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	}
}
