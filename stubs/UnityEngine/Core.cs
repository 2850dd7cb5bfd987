// Stand-in for the Unity engine: the object model (objects, components, transforms) the game's
// scripts use. The frame loop and messaging live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// A destroyed object compares equal to null, as in Unity.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object exists) { return exists != null; }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Engine.FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}
	}

	public class ScriptableObject : Object { }

	public class TrackedReference
	{
		public static bool operator ==(TrackedReference x, TrackedReference y) { return ReferenceEquals(x, y); }
		public static bool operator !=(TrackedReference x, TrackedReference y) { return !ReferenceEquals(x, y); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene;

		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws when a tag that is
		/// not defined in the project is assigned.
		/// </summary>
		public string tag { get; set; }
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Each object carries its own flag: switching a parent off leaves its children as they are,
		/// which is why the scripts use SetActiveRecursively for whole trees.
		/// </summary>
		public bool active
		{
			get { return activeSelf; }
			set { Engine.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state);
			foreach (Transform child in transform.Children()) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// host-facing: the untyped form
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		// host-facing: the untyped form
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren(found);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found) where T : Component
		{
			if (activeSelf)
				foreach (Component c in components)
					if (!c.destroyed && c is T) found.Add((T)c);
			foreach (Transform child in transform.Children()) child.gameObject.CollectInChildren(found);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			// Both overloads ignore the options argument, so a missing receiver goes unreported,
			// whereas Unity logs an error for RequireReceiver when no component has the method.
			Engine.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.SendMessage(this, methodName, value, true);
		}

		/// <summary>
		/// Finds an active object by name, or by a path such as "a/b" from a root object.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeSelf || go.name != parts[0]) continue;
				if (parts.Length == 1) return go;
				if (go.transform.parent != null) continue;
				Transform found = go.transform.Find(name.Substring(parts[0].Length + 1));
				if (found != null && found.gameObject.activeSelf) return found.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		// engine hook for its own components, run where Start would run
		internal virtual void EngineStart() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { SetEnabled(value); } }

		internal virtual void SetEnabled(bool value) { isEnabled = value; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		/// <summary>
		/// Runs the routine at once up to its first yield, then resumes it from the frame loop.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
			// The returned Coroutine is not linked to the routine. A routine that yields it
			// resumes on the next frame, whereas in Unity it waits until the nested routine has
			// finished.
			return new Coroutine();
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Vector3 localEuler;
		Vector3 localScl = new Vector3(1, 1, 1);

		internal List<Transform> Children() { return new List<Transform>(children); }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPos = position;
				float worldZ = eulerAngles.z;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPos;
				localEuler.z = Normalize(worldZ - (value != null ? value.eulerAngles.z : 0));
			}
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 localEulerAngles
		{
			get { return localEuler; }
			set { localEuler = new Vector3(Normalize(value.x), Normalize(value.y), Normalize(value.z)); }
		}

		public Quaternion localRotation
		{
			// Only the quaternion's z angle is kept, and x and y are set to 0, unlike Unity, which
			// keeps the full rotation.
			set { localEuler = new Vector3(0, 0, Normalize(value.zDegrees)); }
		}

		public Vector3 eulerAngles
		{
			get
			{
				if (parentTransform == null) return localEuler;
				Vector3 p = parentTransform.eulerAngles;
				// Parent and local angles are added axis by axis. This matches Unity's composition
				// of rotations only for rotations about z alone.
				return new Vector3(Normalize(p.x + localEuler.x), Normalize(p.y + localEuler.y), Normalize(p.z + localEuler.z));
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		// host-facing: local point to world, by scale, z rotation and position up the chain
		public Vector3 TransformPoint(Vector3 p)
		{
			// Only the z angle rotates the point here and x and y rotation are ignored, whereas
			// Unity applies the full rotation.
			Vector3 q = Rotate(new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z), localEuler.z);
			q = new Vector3(q.x + localPos.x, q.y + localPos.y, q.z + localPos.z);
			return parentTransform == null ? q : parentTransform.TransformPoint(q);
		}

		// host-facing: world point to local
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 q = parentTransform == null ? w : parentTransform.InverseTransformPoint(w);
			q = Rotate(new Vector3(q.x - localPos.x, q.y - localPos.y, q.z - localPos.z), -localEuler.z);
			return new Vector3(Divide(q.x, localScl.x), Divide(q.y, localScl.y), Divide(q.z, localScl.z));
		}

		// host-facing: the product of the scales up the chain
		public Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null) return localScl;
				Vector3 p = parentTransform.lossyScale;
				return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
			}
		}

		public Transform Find(string name)
		{
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in cur.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Transform GetChild(int index) { return children[index]; }

		public int GetChildCount() { return children.Count; }

		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

		internal static Vector3 Rotate(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		static float Normalize(float degrees)
		{
			degrees %= 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}

		internal void CopyLocal(Transform src)
		{
			localPos = src.localPos; localEuler = src.localEuler; localScl = src.localScl;
		}
	}
}
