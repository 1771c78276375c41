// The player's side of the host: one command a line (wait, key, touch, lift, click, show, quit)
// becomes a frame's input, and `show` prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
	public const float FrameTime = 1f / 60f;

	bool m_FingerDown;
	TouchPhase m_Phase;
	float m_X, m_Y;

	/// <summary>Loads the first scene, runs its first frame, then answers for the ad network.</summary>
	public void Start()
	{
		Host.LoadScene("title");
		Frame();
		GoogleMobileAd.LoadBanners();
	}

	/// <summary>Runs one command; false once the player quits.</summary>
	public bool Do(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (0 == words.Length || words[0].StartsWith("#")) return true;
		switch (words[0])
		{
		case "wait":
			for (int n = (int)Math.Round(Number(words[1]) / FrameTime); n > 0 && !Host.quit; n--) Frame();
			break;
		case "key":
			Host.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
			Frame();
			break;
		case "touch":
			m_Phase = m_FingerDown ? TouchPhase.Moved : TouchPhase.Began;
			m_FingerDown = true;
			m_X = Number(words[1]);
			m_Y = Number(words[2]);
			Frame();
			break;
		case "lift":
			if (!m_FingerDown) break;
			m_Phase = TouchPhase.Ended;
			Frame();
			Frame();
			break;
		case "click":
			Button button = FindButton(words[1]);
			if (null == button) Console.WriteLine("no button " + words[1]);
			else button.onClick.Invoke();
			Frame();
			break;
		case "show":
			Console.Write(Screen());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
		return !Host.quit;
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	void Frame()
	{
		if (m_FingerDown) Host.Touch(m_X, m_Y, m_Phase);
		Host.Frame(FrameTime);
		if (TouchPhase.Ended == m_Phase) m_FingerDown = false;
		m_Phase = TouchPhase.Stationary;
	}

	/// <summary>Every active object by its path from the root.</summary>
	public static IEnumerable<KeyValuePair<string, GameObject>> Objects()
	{
		List<KeyValuePair<string, GameObject>> found = new List<KeyValuePair<string, GameObject>>();
		foreach (GameObject root in Host.Roots()) Collect(root, root.name, found);
		return found;
	}

	static void Collect(GameObject go, string path, List<KeyValuePair<string, GameObject>> found)
	{
		if (!go.activeSelf) return;
		found.Add(new KeyValuePair<string, GameObject>(path, go));
		foreach (Transform child in go.transform) Collect(child.gameObject, path + "/" + child.name, found);
	}

	/// <summary>The active, enabled button whose path is NAME or ends with /NAME.</summary>
	public static Button FindButton(string name)
	{
		foreach (KeyValuePair<string, GameObject> item in Objects())
		{
			Button button = item.Value.GetComponent<Button>();
			if (null != button && button.enabled && (item.Key == name || item.Key.EndsWith("/" + name))) return button;
		}
		return null;
	}

	/// <summary>What shows on the screen: texts, and the sprites of images and sprite renderers
	/// (with a colour where it is not the usual one, and a world position for sprite renderers).</summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		foreach (KeyValuePair<string, GameObject> item in Objects())
		{
			Vector3 at = item.Value.transform.position;
			if (at.x < 0 || at.y < 0 || at.x >= UnityEngine.Screen.width || at.y >= UnityEngine.Screen.height) continue;
			Text text = item.Value.GetComponent<Text>();
			Image image = item.Value.GetComponent<Image>();
			SpriteRenderer sprite = item.Value.GetComponent<SpriteRenderer>();
			if (null != text)
				screen.AppendFormat("{0}: \"{1}\"{2}\n", item.Key, (text.text ?? "").Replace("\n", "|").Replace("\r", ""), text.color == Color.black ? "" : " " + text.color);
			if (null != image)
				screen.AppendFormat("{0}: [{1}]{2}\n", item.Key, null != image.sprite ? image.sprite.name : "-", image.color == Color.white ? "" : " " + image.color);
			if (null != sprite)
				screen.AppendFormat("{0}: [{1}]{2} @ ({3:0}, {4:0})\n", item.Key, null != sprite.sprite ? sprite.sprite.name : "-", sprite.color == Color.white ? "" : " " + sprite.color, at.x, at.y);
		}
		return screen.ToString();
	}
}
