// Stands in for the Unity engine: objects, game objects, components and the transform hierarchy.
// Only the members that the game's scripts and the example call; Host.cs runs the messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		// A destroyed object compares equal to null and converts to false, as in Unity.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// A component is removed and reads as null at once here, whereas Unity delays destruction
		/// until after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) Host.DestroyTree(go);
			else if (obj is Component c) { c.m_GameObject.m_Components.Remove(c); c.m_Destroyed = true; }
			else obj.m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = target is GameObject go ? go.transform : ((Component)target).transform;
			while (t.m_Parent != null) t = t.m_Parent;
			t.gameObject.m_DontDestroy = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject go = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = Host.Clone(go);
			return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Component c in Host.s_Components)
				if (c is T found && !c.m_Destroyed && c.gameObject.activeInHierarchy) return found;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_DontDestroy;
		[NonSerialized] readonly Transform m_Transform;

		public GameObject(string name)
		{
			this.name = name;
			// Every new object gets a RectTransform here; in Unity, new GameObject gets a plain
			// Transform.
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Host.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Host.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Host.Attach(c, this);
			Host.Awake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in m_Transform.m_Children)
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class WaitForSeconds
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine { public IEnumerator body; public float wakeAt; public int frame; }

		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;
		[NonSerialized] internal List<Routine> m_Routines = new List<Routine>();

		// Runs the routine up to its first yield now; the frame loop steps it from then on.
		public void StartCoroutine(IEnumerator routine)
		{
			Routine r = new Routine { body = routine };
			m_Routines.Add(r);
			Host.Step(this, r);
		}

		public void StopAllCoroutines() { m_Routines.Clear(); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; } = new Quaternion(0, 0, 0, 1);

		/// <summary>
		/// Adds only the parent's world position, ignoring rotation and scale, whereas Unity
		/// composes the full parent transform.
		/// </summary>
		public Vector3 position
		{
			get { return (m_Parent != null ? m_Parent.position : Vector3.zero) + localPosition; }
			set { localPosition = value - (m_Parent != null ? m_Parent.position : Vector3.zero); }
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }

		// Keeps the world position, as Unity does.
		public void SetParent(Transform newParent)
		{
			if (m_Parent == newParent) return;
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.m_Children.Add(this);
			position = world;
			Host.ActiveChanged(gameObject, was);
		}

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		/// <summary>
		/// Matches direct children's names only; Unity's Find also takes slash-separated paths.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in m_Children)
				if (child.name == name) return child;
			return null;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 offsetMin { get { return anchoredPosition - sizeDelta / 2f; } }
		public Vector2 offsetMax { get { return anchoredPosition + sizeDelta / 2f; } }
	}
}
