using UnityEngine;
using System.Xml;

/// <summary>
/// Texts by key from the language table in Resources "data/language": one element a key, one
/// attribute a language.
/// </summary>
public class LanguageManager
{
	private static XmlDocument m_Table;

	public static string GetText(string key)
	{
		if (null == m_Table)
		{
			TextAsset textFile = Resources.Load<TextAsset>("data/language");
			m_Table = new XmlDocument();
			m_Table.LoadXml(textFile.text);
		}

		foreach (XmlNode node in m_Table.DocumentElement.ChildNodes)
		{
			if (null != node.Attributes && null != node.Attributes["key"] && node.Attributes["key"].Value == key)
			{
				XmlAttribute text = node.Attributes[GlobalManager.Instance.m_DisplayLanguage.ToString()];
				return null != text ? text.Value : key;
			}
		}
		// A key that the table lacks shows as itself.
		return key;
	}
}
