// Stands in for the Unity engine's UI: texts, images, buttons and the scroll view, and the events
// that buttons raise. Nothing is drawn; the host reads what they hold.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		// A persistent listener is one that the scene wires (a target and its public method's
		// name): it stays after RemoveAllListeners, as in Unity.
		readonly List<KeyValuePair<Object, string>> m_Persistent = new List<KeyValuePair<Object, string>>();
		readonly List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveAllListeners() { m_Calls.Clear(); }

		/// <summary>Not a Unity API: what the scene's inspector wires.</summary>
		public void AddPersistentListener(Object target, string methodName) { m_Persistent.Add(new KeyValuePair<Object, string>(target, methodName)); }

		public void Invoke()
		{
			foreach (KeyValuePair<Object, string> p in m_Persistent.ToArray())
				if (p.Key) Call(() => p.Key.GetType().GetMethod(p.Value, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null).Invoke(p.Key, null));
			foreach (UnityAction call in m_Calls.ToArray()) Call(() => call());
		}

		static void Call(Action call)
		{
			try { call(); }
			catch (TargetInvocationException e) { Host.Report(e.InnerException); }
			catch (Exception e) { Host.Report(e); }
		}

		internal UnityEvent CopyFor(Dictionary<Object, Object> map)
		{
			UnityEvent copy = new UnityEvent();
			foreach (KeyValuePair<Object, string> p in m_Persistent)
				copy.m_Persistent.Add(new KeyValuePair<Object, string>(p.Key != null && map.TryGetValue(p.Key, out Object inside) ? inside : p.Key, p.Value));
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		public string text;
		public Font font;
		public Color color = Color.black;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
	}
}
