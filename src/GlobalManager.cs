using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Kept across scenes: the chosen theme and puzzle, the theme list, the settings and best times
/// (saved through PlayerPrefs), sound, music, fonts and the ad banner.
/// </summary>
public class GlobalManager : SingletonBase<GlobalManager>
{
	public class ThemeInfo
	{
		public int cat_idx;
		public int count;
		public string img;
	}

	public int m_selectTheme = -1;
	public int m_selectPuzzle = -1;

	public List<ThemeInfo> m_ThemeInfo = new List<ThemeInfo>();

	public bool m_ableSound = true;
	public bool m_ableBGM = true;
	public Language m_DisplayLanguage = Language.English;

	private SoundController m_BGM;
	private BaseAds m_Ads;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// 설정 읽기
		m_ableSound = 1 == PlayerPrefs.GetInt("sound", 1);
		m_ableBGM = 1 == PlayerPrefs.GetInt("bgm", 1);
		m_DisplayLanguage = (Language)PlayerPrefs.GetInt("language", (int)Language.English);

		// 테마 목록
		TextAsset textFile = Resources.Load<TextAsset>("data/theme");
		XmlDocument xdoc = new XmlDocument();
		xdoc.LoadXml(textFile.text);
		foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
		{
			if (XmlNodeType.Element != node.NodeType)
				continue;
			ThemeInfo info = new ThemeInfo();
			info.cat_idx = System.Convert.ToInt32(node.Attributes["cat_idx"].Value);
			info.count = System.Convert.ToInt32(node.Attributes["count"].Value);
			info.img = node.Attributes["img"].Value;
			m_ThemeInfo.Add(info);
		}

		// 광고
		m_Ads = new AdsAdmob();
		m_Ads.Init();

		// The music plays from a child, so it goes on across scenes with this object.
		GameObject bgm = new GameObject("BGM");
		bgm.transform.SetParent(transform);
		m_BGM = bgm.AddComponent<SoundController>();
		if (m_ableBGM)
		{
			PlayBGM();
		}
	}

	private void PlayBGM()
	{
		m_BGM.Play("bgm", true, 0.5f);
	}

	public string getThemeIconName(int cat)
	{
		ThemeInfo info = m_ThemeInfo.Find(theme => theme.cat_idx == cat);
		return null != info ? info.img : null;
	}

	public int getClearPuzzleCount(int cat)
	{
		ThemeInfo info = m_ThemeInfo.Find(theme => theme.cat_idx == cat);
		int clear = 0;
		for (int puzzle = 0; null != info && puzzle < info.count; puzzle++)
		{
			if (0.0f != GetPuzzleTime(cat, puzzle))
				clear++;
		}
		return clear;
	}

	// 퍼즐별 최고 기록의 저장 키
	private static string PuzzleTimeKey(int cat, int puzzle)
	{
		return string.Format("time_{0}_{1}", cat, puzzle);
	}

	public float GetPuzzleTime(int cat, int puzzle)
	{
		return PlayerPrefs.GetFloat(PuzzleTimeKey(cat, puzzle), 0.0f);
	}

	public void SetPuzzleTime(int cat, int puzzle, float time)
	{
		PlayerPrefs.SetFloat(PuzzleTimeKey(cat, puzzle), time);
		PlayerPrefs.Save();
	}

	public void toggleSound()
	{
		m_ableSound = !m_ableSound;
		PlayerPrefs.SetInt("sound", m_ableSound ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void toggleBGM()
	{
		m_ableBGM = !m_ableBGM;
		PlayerPrefs.SetInt("bgm", m_ableBGM ? 1 : 0);
		PlayerPrefs.Save();

		if (m_ableBGM)
		{
			PlayBGM();
		}
		else
		{
			m_BGM.Stop();
		}
	}

	public void PlaySoundEffect(string name)
	{
		if (!m_ableSound)
			return;

		GameObject sound = SingletonBase<ObjectPool>.Instance.GetObjectForType("SoundController");
		if (null != sound)
		{
			sound.GetComponent<SoundController>().Play(name, false, 1.0f);
		}
	}

	public void SetLanguage(Language lang)
	{
		m_DisplayLanguage = lang;
		PlayerPrefs.SetInt("language", (int)lang);
		PlayerPrefs.Save();
	}

	// 언어별 폰트
	public Font GetFont()
	{
		switch (m_DisplayLanguage)
		{
		case Language.Korean:
		case Language.Japan:
		case Language.China:
			return Resources.Load<Font>("font/" + m_DisplayLanguage);
		default:
			return Resources.Load<Font>("font/Default");
		}
	}

	public Sprite GetSprite(string atlas, string name)
	{
		return Utility.Utility.GetSprite(atlas, name);
	}

	public void ShowAds()
	{
		m_Ads.Show();
	}

	public void HideAds()
	{
		m_Ads.Hide();
	}

	public static Color FromInt(int color)
	{
		return new Color(((color >> 16) & 0xFF) / 255.0f, ((color >> 8) & 0xFF) / 255.0f, (color & 0xFF) / 255.0f, 1.0f);
	}

	public static XmlNode FindChild(XmlNode node, string name)
	{
		foreach (XmlNode child in node.ChildNodes)
		{
			if (XmlNodeType.Element == child.NodeType && child.Name == name)
				return child;
		}
		return null;
	}
}
