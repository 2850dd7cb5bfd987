// The host's part of the Unity player: helpers that build the objects a scene or prefab would hold.
using System;
using UnityEngine;

static class Build
{
	public static readonly exAtlas Atlas = NewAtlas("sound on", "sound off", "music on", "music off", "on", "off",
		"boy portrait", "boy portrait1", "boy portrait2", "boy portrait3",
		"girl portrait", "girl portrait1", "girl portrait2", "girl portrait3", "rotation", "rotation soft");

	static exAtlas NewAtlas(params string[] names)
	{
		exAtlas atlas = new exAtlas { name = "GUI" };
		atlas.names.AddRange(names);
		return atlas;
	}

	public static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	public static BoxCollider Box(this GameObject go, float w, float h, bool trigger = false)
	{
		return go.Add<BoxCollider>(b => { b.size = new Vector3(w, h, 10); b.isTrigger = trigger; });
	}

	/// <summary>
	/// A tappable sprite: its collider is what a touch hits by name.
	/// </summary>
	public static GameObject Button(string name, GameObject parent, float x, float y, float w = 60, float h = 24, float z = 0)
	{
		GameObject go = Go(name, parent, x, y, z);
		go.Box(w, h, true);
		Sprite(go, null, w, h);
		return go;
	}

	public static exSprite Sprite(GameObject go, string element = null, float w = 10, float h = 10)
	{
		return go.Add<exSprite>(s =>
		{
			s.width = w; s.height = h;
			s.SetSprite(Atlas, element != null ? Atlas.GetIndexByName(element) : -1, false);
		});
	}

	public static exSpriteFont Text(string name, GameObject parent, float x, float y, float z = 0)
	{
		return Go(name, parent, x, y, z).Add<exSpriteFont>();
	}

	/// <summary>
	/// A clip with its length and events; an event's int is passed to a receiver that takes one.
	/// </summary>
	public static AnimationClip Clip(string name, float length, params object[] events)
	{
		AnimationClip clip = new AnimationClip { name = name, length = length };
		for (int i = 0; i + 1 < events.Length; i += 3)
			clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = Convert.ToSingle(events[i + 1]), intParameter = (int)events[i + 2] });
		return clip;
	}

	/// <summary>
	/// Blank clips of the given names, each of the given length.
	/// </summary>
	public static Animation Clips(this GameObject go, float length, params string[] names)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.Add<Animation>();
		foreach (string name in names) anim.AddClip(Clip(name, length), name);
		return anim;
	}

	public static Animation Clip(this GameObject go, AnimationClip clip, bool playAtStart = false)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.Add<Animation>();
		anim.AddClip(clip, clip.name);
		if (playAtStart) anim.clip = clip;
		return anim;
	}

	/// <summary>
	/// A clip that moves the object by the given local z at its end, so a hidden control leaves
	/// the screen and a shown one comes back.
	/// </summary>
	public static AnimationClip Slide(string name, float length, float fromZ, float toZ)
	{
		AnimationClip clip = Clip(name, length);
		clip.SetCurve("", typeof(Transform), "localPosition.z", new AnimationCurve(new Keyframe(0, fromZ), new Keyframe(length * 0.99f, fromZ), new Keyframe(length, toZ)));
		return clip;
	}

	/// <summary>
	/// Builds a prefab asset: outside the scene, registered under its path when it has one.
	/// </summary>
	public static GameObject Prefab(string name, Action<GameObject> build, string path = null)
	{
		Engine.buildingPrefab = true;
		try
		{
			GameObject root = Go(name);
			build(root);
			if (path != null) Resources.Register(path, root);
			return root;
		}
		finally { Engine.buildingPrefab = false; }
	}
}
