// Stands in for the Unity engine's player loop. Not a Unity API: the host (the example) registers a
// builder for each scene, loads scenes, sets a frame's input and runs frames. Messages (Awake,
// Start, Update, OnGUI, OnDisable) are found by name whatever their access, as Unity does; an
// exception from one is printed, as Unity's console does, and the frame goes on.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
		static List<MonoBehaviour> s_Pending;
		static int s_Frame;
		internal static string s_PendingScene;

		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool quit;

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

		/// <summary>The saved settings' file; null keeps them in memory only.</summary>
		public static string prefsPath { get { return PlayerPrefs.s_Path; } set { PlayerPrefs.Open(value); } }

		/// <summary>The live objects that have no parent, in creation order.</summary>
		public static List<GameObject> Roots()
		{
			return s_Objects.FindAll(go => go.transform.parent == null);
		}

		/// <summary>Destroys every object, kept ones too, and forgets time, input and settings.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Roots()) DestroyTree(go);
			s_Components.Clear();
			Time.time = 0;
			Input.s_Keys.Clear();
			Input.s_Touches.Clear();
			s_PendingScene = null;
			quit = false;
			prefsPath = null;
		}

		/// <summary>Input for the next frame only.</summary>
		public static void Press(KeyCode key) { Input.s_Keys.Add(key); }
		public static void Touch(float x, float y, TouchPhase phase) { Input.s_Touches.Add(new Touch { position = new Vector2(x, y), phase = phase }); }

		/// <summary>Destroys what is not kept across loads, then builds the scene; Awake runs once
		/// its builder returns, in creation order.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in Roots())
				if (!go.m_DontDestroy) DestroyTree(go);
			s_Components.RemoveAll(c => c.m_Destroyed);
			Console.WriteLine("scene: " + name);
			if (!s_Scenes.TryGetValue(name, out Action build))
			{
				Console.WriteLine("no scene named " + name);
				return;
			}
			List<MonoBehaviour> pending = s_Pending = new List<MonoBehaviour>();
			try { build(); }
			finally { s_Pending = null; }
			foreach (MonoBehaviour mb in pending) Awake(mb);
		}

		/// <summary>One frame: Start where due, Update, OnGUI, coroutines, then a pending load.</summary>
		public static void Frame(float deltaTime)
		{
			s_Frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> live = s_Components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c);
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && !mb.m_Started) { mb.m_Started = true; Send(mb, "Start"); }
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && mb.m_Started) Send(mb, "Update");
			foreach (MonoBehaviour mb in live)
				if (Runs(mb) && mb.m_Started) Send(mb, "OnGUI");
			foreach (MonoBehaviour mb in live)
				foreach (MonoBehaviour.Routine r in mb.m_Routines.ToArray())
					if (Runs(mb) && r.frame < s_Frame && Time.time >= r.wakeAt && mb.m_Routines.Contains(r)) Step(mb, r);
			Input.s_Keys.Clear();
			Input.s_Touches.Clear();
			string scene = s_PendingScene;
			s_PendingScene = null;
			if (scene != null) LoadScene(scene);
		}

		static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static void Step(MonoBehaviour owner, MonoBehaviour.Routine r)
		{
			r.frame = s_Frame;
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) { owner.m_Routines.Remove(r); return; }
			r.wakeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.m_Seconds : 0f;
		}

		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo method;
			if (!s_Messages.TryGetValue((mb.GetType(), message), out method))
			{
				for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				s_Messages[(mb.GetType(), message)] = method;
			}
			if (method == null) return;
			try { method.Invoke(mb, null); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			string trace = e.StackTrace ?? "";
			int end = trace.IndexOf('\n');
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + (end < 0 ? trace : trace.Substring(0, end)).Trim());
		}

		internal static void Attach(Component c, GameObject go)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			s_Components.Add(c);
		}

		// Awake runs once, when the object is first active; while a scene is built it waits for the
		// builder to return.
		internal static void Awake(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.m_Awoken || mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
			if (s_Pending != null) { if (!s_Pending.Contains(mb)) s_Pending.Add(mb); return; }
			mb.m_Awoken = true;
			Send(mb, "Awake");
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was != now) Walk(go, now);
		}

		static void Walk(GameObject go, bool active)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (active) Awake(c);
				else if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
				{
					mb.StopAllCoroutines();
					if (mb.enabled) Send(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf) Walk(child.gameObject, active);
		}

		internal static void DestroyTree(GameObject go)
		{
			if (go.activeInHierarchy) Walk(go, false);
			Transform parent = go.transform.m_Parent;
			if (parent != null) parent.m_Children.Remove(go.transform);
			go.transform.m_Parent = null;
			Mark(go);
		}

		static void Mark(GameObject go)
		{
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			foreach (Component c in go.m_Components) { c.m_Destroyed = true; s_Components.Remove(c); }
			foreach (Transform child in go.transform.m_Children) Mark(child.gameObject);
		}

		// Copies a hierarchy: names, active flags, positions, sizes and field values; a reference to
		// an object inside the copy points at the copy's own. Private fields of the game's scripts
		// keep their initial values, as Unity serializes only public ones.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			Walk(copy, true);
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.m_ActiveSelf = original.m_ActiveSelf;
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent != null) { copy.transform.m_Parent = parent; parent.m_Children.Add(copy.transform); }
			foreach (Component c in original.m_Components)
			{
				if (c is Transform) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(made, copy);
				map[c] = made;
			}
			foreach (Transform child in original.transform.m_Children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!f.IsPublic && t.Assembly != typeof(Host).Assembly) continue;
					object value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out Object inside)) value = inside;
					else if (value is UnityEvent e) value = e.CopyFor(map);
					f.SetValue(to, value);
				}
			}
		}
	}
}
