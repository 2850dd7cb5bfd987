// Stand-in for the Unity engine: the player loop the host drives. It keeps the scene, runs the
// frame phases in Unity's order with simulated time, delivers messages by name and copies objects
// for Instantiate. Host-facing: nothing here is called by the game's scripts directly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Scene builders by scene name; Application.LoadLevelAdditive runs one at the start of the
		/// next frame.
		/// </summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>
		/// While set, new objects are prefab assets: outside the scene, never awoken or updated.
		/// </summary>
		public static bool buildingPrefab;

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly Queue<string> pendingLoads = new Queue<string>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Routine> routines = new List<Routine>();
		static List<Component> deferredAwake;
		static int frame;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due; }

		class Routine { public MonoBehaviour owner; public IEnumerator body; public object wait; public float resumeAt; public int lastStep; }

		public static IEnumerable<GameObject> SceneObjects() { return sceneObjects.ToArray(); }

		internal static void Register(GameObject go)
		{
			if (buildingPrefab) return;
			go.inScene = true;
			sceneObjects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!c.go.inScene) return;
			if (deferredAwake != null) deferredAwake.Add(c);
			else if (c.go.activeSelf) Awake(c);
		}

		static void Awake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake", null, false);
		}

		internal static void SetActive(GameObject go, bool state)
		{
			go.activeSelf = state;
			if (state && go.inScene && deferredAwake == null)
				foreach (Component c in go.components.ToArray()) Awake(c);
		}

		// ---------------------------------------------------------------- the frame

		public static void LoadLevel(string name) { pendingLoads.Enqueue(name); }

		/// <summary>
		/// Runs whole frames for the given seconds of game time.
		/// </summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			frame++;
			Time.Advance();
			while (pendingLoads.Count > 0) BuildScene(pendingLoads.Dequeue());
			StartPass();
			EachBehaviour("Update");
			RunInvokes();
			RunRoutines();
			EachBehaviour("LateUpdate");
			// FixedUpdate runs exactly once per frame, after LateUpdate. Unity runs it on a fixed
			// timestep before Update, zero or more times per frame.
			EachBehaviour("FixedUpdate");
			Physics.Step();
			foreach (Animation a in Components<Animation>()) a.Advance(Time.deltaTime);
			FlushDestroyed();
		}

		static void BuildScene(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.Log("LoadLevelAdditive: no scene " + name);
				return;
			}
			deferredAwake = new List<Component>();
			try { builder(); }
			finally
			{
				List<Component> built = deferredAwake;
				deferredAwake = null;
				foreach (Component c in built)
					if (c.go.activeSelf) Awake(c);
			}
		}

		static void StartPass()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (Component c in AllComponents())
				{
					if (c.started || !c.awoken || c.destroyed || !c.go.activeSelf) continue;
					Behaviour b = c as Behaviour;
					if (b != null && !b.enabled) continue;
					c.started = true;
					any = true;
					if (c is MonoBehaviour) Call(c, "Start", null, false);
					else c.EngineStart();
				}
				if (!any) return;
			}
		}

		static void EachBehaviour(string message)
		{
			foreach (Component c in AllComponents())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.started || mb.destroyed || !mb.enabled || !mb.go.activeSelf) continue;
				Call(mb, message, null, false);
			}
		}

		internal static List<Component> AllComponents()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed) all.AddRange(go.components);
			return all;
		}

		internal static List<T> Components<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in AllComponents())
				if (c is T && !c.destroyed && c.go.activeSelf) found.Add((T)c);
			return found;
		}

		// ---------------------------------------------------------------- Invoke and coroutines

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && e.method == method);
		}

		static void RunInvokes()
		{
			invokes.RemoveAll(e => e.owner.destroyed);
			foreach (InvokeEntry e in invokes.Where(e => e.due <= Time.time).OrderBy(e => e.due).ToList())
			{
				if (e.owner.destroyed || !e.owner.go.activeSelf || !invokes.Contains(e)) continue;
				invokes.Remove(e);
				Call(e.owner, e.method, null, false);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body, lastStep = frame };
			routines.Add(r);
			Step(r);
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed) { routines.Remove(r); continue; }
				if (r.lastStep == frame || !r.owner.go.activeSelf) continue;
				// Any yield other than WaitForSeconds, including null, WaitForEndOfFrame and a
				// Coroutine, resumes on the next frame, whereas Unity resumes WaitForEndOfFrame at
				// the end of the same frame.
				if (r.wait is WaitForSeconds && Time.time < r.resumeAt) continue;
				if (r.wait is WWW) ((WWW)r.wait).WaitDone();
				r.lastStep = frame;
				Step(r);
			}
		}

		static void Step(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception ex) { Report(ex); more = false; }
			if (!more) { routines.Remove(r); return; }
			r.wait = r.body.Current;
			if (r.wait is WaitForSeconds) r.resumeAt = Time.time + ((WaitForSeconds)r.wait).seconds;
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		/// <summary>
		/// The most-derived declarations of a method name on a type, any access level.
		/// </summary>
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] declared = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				if (declared.Length > 0) { found = declared; break; }
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>
		/// Calls the named method on one component; a one-parameter receiver gets the value, a
		/// parameterless one is called with or without it. Returns whether a receiver was found.
		/// </summary>
		internal static bool Call(Component target, string name, object value, bool hasValue)
		{
			MethodInfo[] candidates = Methods(target.GetType(), name);
			if (candidates.Length == 0) return false;
			MethodInfo chosen = null;
			if (hasValue && value != null)
				chosen = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && Accepts(m.GetParameters()[0].ParameterType, value));
			if (chosen == null) chosen = candidates.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (chosen == null) chosen = candidates[0];
			try
			{
				object[] args = chosen.GetParameters().Length == 0 ? null : new object[] { Convert(chosen.GetParameters()[0].ParameterType, value) };
				chosen.Invoke(target, args);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			catch (Exception ex) { Report(ex); }
			return true;
		}

		static bool Accepts(Type type, object value)
		{
			return type.IsInstanceOfType(value) || (value is IConvertible && (type.IsPrimitive || type.IsEnum));
		}

		static object Convert(Type type, object value)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(value));
			return System.Convert.ChangeType(value, type);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			if (go.destroyed || !go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Call(c, name, value, hasValue);
		}

		static void Report(Exception ex)
		{
			Debug.Log("Exception: " + ex);
		}

		// ---------------------------------------------------------------- finding and destroying

		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in sceneObjects)
					if (go.activeSelf && !go.destroyed) found.Add(go);
			}
			else
			{
				foreach (Component c in AllComponents())
					if (type.IsInstanceOfType(c) && !c.destroyed && c.go.activeSelf) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}

		internal static void Destroy(Object obj)
		{
			if ((object)obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void FlushDestroyed()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (obj.destroyed) continue;
				GameObject go = obj as GameObject;
				if (go != null) DestroyTree(go);
				else DestroyComponent((Component)obj);
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.Children()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			sceneObjects.Remove(go);
			Transform parent = go.transform.parentTransform;
			if (parent != null) parent.children.Remove(go.transform);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour && c.awoken) Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			if (!(c is Transform)) c.go.components.Remove(c);
		}

		// ---------------------------------------------------------------- Instantiate

		/// <summary>
		/// Copies a GameObject tree with its components; references that point inside the copied
		/// tree are pointed at the copies. Script fields are copied as Unity serializes them:
		/// public fields of serializable types; the engine's own components copy all their state.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> copies = new List<KeyValuePair<Component, Component>>();
			bool wasBuilding = buildingPrefab;
			buildingPrefab = false;
			GameObject root;
			try
			{
				root = CopyTree(source, null, map, copies);
				foreach (KeyValuePair<Component, Component> pair in copies) CopyFields(pair.Key, pair.Value, map);
			}
			finally { buildingPrefab = wasBuilding; }
			root.name = source.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.localRotation = rotation.Value;
			foreach (KeyValuePair<Component, Component> pair in copies) ComponentAdded(pair.Value);
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> copies)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelf = src.activeSelf;
			go.transform.CopyLocal(src.transform);
			if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				copies.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform.Children()) CopyTree(child.gameObject, go.transform, map, copies);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engineType = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !engineType) continue;
					// Only public script fields are copied. Unity also serializes private fields
					// marked SerializeField, which these copies leave at their constructor values.
					if (!engineType && (!f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static bool IsEngineType(Type t)
		{
			string assembly = t.Assembly.GetName().Name;
			return assembly == "UnityEngine" || assembly == "ex2D";
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return IsEngineType(t);
			return t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type t = value.GetType();
			if (t.IsValueType || value is string || value is Delegate || value is Type) return value;
			if (map.TryGetValue(value, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value is IDictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in (IDictionary)value) copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return copy;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) && !IsEngineType(t)) return value;
			object clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			map[value] = clone;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(clone, CopyValue(f.GetValue(value), map));
			return clone;
		}
	}
}
