// Stand-in for the Unity engine's legacy animation: named clips with a length, curves applied by
// path and property (linear between keys), and events sent as messages when playback crosses them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// host-facing: how a clip ends
	public enum WrapMode { Once, ClampForever }

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		// host-facing (a Unity member the scripts don't use): the value passed to the receiver
		public int intParameter { get; set; }
	}

	public sealed class AnimationCurve
	{
		readonly List<Keyframe> keyList = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			foreach (Keyframe k in keys) AddKey(k);
		}

		public Keyframe[] keys { get { return keyList.ToArray(); } }

		public int AddKey(Keyframe key)
		{
			int index = keyList.FindIndex(k => k.time > key.time);
			if (index < 0) index = keyList.Count;
			keyList.Insert(index, key);
			return index;
		}

		public void RemoveKey(int index) { keyList.RemoveAt(index); }

		internal float Evaluate(float time)
		{
			if (keyList.Count == 0) return 0;
			if (time <= keyList[0].time) return keyList[0].value;
			for (int i = 1; i < keyList.Count; i++)
			{
				Keyframe a = keyList[i - 1], b = keyList[i];
				if (time <= b.time)
					return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
			}
			return keyList[keyList.Count - 1].value;
		}

		internal float lastTime { get { return keyList.Count == 0 ? 0 : keyList[keyList.Count - 1].time; } }
	}

	public sealed class AnimationClip : Object
	{
		internal class Binding { public string path; public Type type; public string property; public AnimationCurve curve; }

		internal readonly List<Binding> curves = new List<Binding>();
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		float setLength;

		// host-facing: how the clip ends (Once stops and rewinds)
		public WrapMode wrapMode = WrapMode.Once;

		public AnimationClip() { }

		/// <summary>
		/// host-facing setter; the length is at least the last key or event time.
		/// </summary>
		public float length
		{
			get
			{
				float len = setLength;
				foreach (Binding b in curves) len = Math.Max(len, b.curve.lastTime);
				foreach (AnimationEvent e in events) len = Math.Max(len, e.time);
				return len;
			}
			set { setLength = value; }
		}

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			curves.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal Animation owner;
		internal AnimationClip clip;
		bool isEnabled;

		public string name { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public float length { get { return clip.length; } }

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		// host-facing: the clip that plays when the object starts
		public AnimationClip clip;
		public bool playAutomatically = true;

		public AnimationState this[string name]
		{
			get { return states.FirstOrDefault(s => s.name == name); }
		}

		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		public bool isPlaying { get { return states.Any(s => s.enabled); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { owner = this, clip = clip, name = newName, speed = 1, weight = 1 });
		}

		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		/// <summary>
		/// Stops the other clips and plays this one from where its time stands (0 unless set);
		/// a clip already playing goes on.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.Log("Animation: no clip " + animation + " on " + gameObject.name);
				return false;
			}
			foreach (AnimationState other in states)
				if (other != state && other.enabled) { other.enabled = false; other.time = 0; }
			state.enabled = true;
			return true;
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state == null) return;
			state.enabled = false;
			state.time = 0;
		}

		public void Rewind()
		{
			foreach (AnimationState s in states) s.time = 0;
		}

		internal override void EngineStart()
		{
			if (playAutomatically && clip != null)
			{
				if (this[clip.name] == null) AddClip(clip, clip.name);
				Play(clip.name);
			}
		}

		/// <summary>
		/// Moves each playing clip on by its speed, applies its curves and sends the events it
		/// crossed, in either direction.
		/// </summary>
		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.ToList())
			{
				if (!s.enabled || !states.Contains(s)) continue;
				float from = s.time, len = s.length, to = from + s.speed * dt;
				bool ended = false;
				if (s.speed > 0 && to >= len) { to = len; ended = true; }
				else if (s.speed < 0 && to <= 0) { to = 0; ended = true; }
				s.time = to;
				Sample(s.clip, to);
				Fire(s, from, to);
				if (ended && s.enabled && s.time == to && s.clip.wrapMode != WrapMode.ClampForever)
				{
					s.enabled = false;
					s.time = 0;
				}
			}
		}

		void Fire(AnimationState s, float from, float to)
		{
			IEnumerable<AnimationEvent> crossed = to >= from
				? s.clip.events.Where(e => e.time > from && e.time <= to).OrderBy(e => e.time)
				: s.clip.events.Where(e => e.time >= to && e.time < from).OrderByDescending(e => e.time);
			foreach (AnimationEvent e in crossed.ToList())
				Engine.SendMessage(gameObject, e.functionName, e.intParameter, true);
		}

		void Sample(AnimationClip clip, float time)
		{
			foreach (AnimationClip.Binding b in clip.curves)
			{
				Transform target = b.path == string.Empty ? transform : transform.Find(b.path);
				if (target == null) continue;
				object component = b.type == typeof(Transform) ? target : (object)target.gameObject.GetComponent(b.type);
				if (component == null) continue;
				SetProperty(component, b.property, b.curve.Evaluate(time));
			}
		}

		/// <summary>
		/// Sets "member" or "member.part" on a component, for fields and properties of any access
		/// level; "orthographic size" is the camera's orthographicSize.
		/// </summary>
		static void SetProperty(object target, string property, float value)
		{
			string[] parts = property.Replace("orthographic size", "orthographicSize").Split('.');
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(parts[0], all | BindingFlags.DeclaredOnly);
				PropertyInfo prop = t.GetProperty(parts[0], all | BindingFlags.DeclaredOnly);
				if (field == null && (prop == null || !prop.CanWrite)) continue;
				object current = field != null ? field.GetValue(target) : prop.GetValue(target);
				object next = parts.Length == 1 ? System.Convert.ChangeType(value, current.GetType()) : WithPart(current, parts[1], value);
				if (field != null) field.SetValue(target, next); else prop.SetValue(target, next);
				return;
			}
		}

		static object WithPart(object boxed, string part, float value)
		{
			FieldInfo f = boxed.GetType().GetField(part);
			if (f != null) f.SetValue(boxed, value);
			return boxed;
		}
	}
}
