using UnityEngine;

/// <summary>
/// Instance is the live T of the scene: found when first asked and again once a scene change has
/// destroyed it; where the scene has none, a new object with a T is made.
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T m_Instance;

	public static T Instance
	{
		get
		{
			if (null == m_Instance)
			{
				m_Instance = FindObjectOfType<T>();
				if (null == m_Instance)
				{
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return m_Instance;
		}
	}
}
