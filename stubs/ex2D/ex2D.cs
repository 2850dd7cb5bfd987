// Stand-in for the ex2D sprite plug-in: sprites, bitmap-font text, sprite animations, clipping and
// atlases kept as state that the host can print; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class exAtlas : ScriptableObject
{
	// host-facing: the element names, in index order
	public List<string> names = new List<string>();

	public int GetIndexByName(string name) { return names.IndexOf(name); }
}

public class exBitmapFont : ScriptableObject { }

public class exPlane : MonoBehaviour
{
	public Camera renderCamera;
}

public class exSprite : exPlane
{
	protected Color color_ = Color.white;
	protected exAtlas atlas_;
	protected int index_;
	public Vector2 scale = new Vector2(1, 1);
	public Vector2 offset;
	// host-facing: the element's size, for the bounding rect
	public float width = 10, height = 10;

	public Color color { get { return color_; } set { color_ = value; } }
	public exAtlas atlas { get { return atlas_; } }

	/// <summary>
	/// Local bounds centred on the object.
	/// </summary>
	public Rect boundingRect { get { return new Rect(-width / 2, -height / 2, width, height); } }

	public void SetSprite(exAtlas atlas, int index, bool changeDefaultAnimSprite)
	{
		atlas_ = atlas;
		index_ = index;
	}

	// host-facing: the current element's name
	public string elementName
	{
		get { return atlas_ != null && index_ >= 0 && index_ < atlas_.names.Count ? atlas_.names[index_] : string.Empty; }
	}
}

public class exSpriteFont : exPlane
{
	protected Color topColor_ = Color.white;
	protected Color botColor_ = Color.white;
	protected Color outlineColor_ = Color.white;
	public string text = string.Empty;
	public Vector2 scale = new Vector2(1, 1);
	public Vector2 offset;

	public Color topColor { get { return topColor_; } set { topColor_ = value; } }
	public Color botColor { get { return botColor_; } set { botColor_ = value; } }
	public Color outlineColor { get { return outlineColor_; } set { outlineColor_ = value; } }
}

public class exClipping : exPlane
{
	public Rect boundingRect;
	readonly List<exPlane> planes = new List<exPlane>();

	public void AddPlane(exPlane plane)
	{
		if (!planes.Contains(plane)) planes.Add(plane);
	}
}

public class exViewportPosition : MonoBehaviour
{
	public float x, y;
}

[System.Serializable]
public class exSpriteAnimState
{
	public string name;
	public float length;
}

/// <summary>
/// Frame animations by name with their lengths; the current one is state only.
/// </summary>
public class exSpriteAnimation : MonoBehaviour
{
	// host-facing: the clips and the one that plays by default
	public List<exSpriteAnimState> animations = new List<exSpriteAnimState>();
	public string defaultAnimation = string.Empty;
	public string current = string.Empty;
	public bool isPaused;

	public exSpriteAnimState GetAnimation(string name) { return animations.Find(a => a.name == name); }

	public void Play(string name)
	{
		current = name;
		isPaused = false;
	}

	public void PlayDefault() { Play(defaultAnimation); }

	public void Stop() { current = string.Empty; }

	public void Pause() { isPaused = true; }

	public void Resume() { isPaused = false; }
}
