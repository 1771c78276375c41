using UnityEngine;

/// <summary>
/// The game scene's manager records itself on Awake, then sets the scene up through Initialize.
/// </summary>
public class GameManagerSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	public static T Instance
	{
		get
		{
			if (null == m_Instance)
			{
				m_Instance = FindObjectOfType<T>();
			}
			return m_Instance;
		}
	}

	protected void Awake()
	{
		m_Instance = this as T;
		Initialize();
	}

	public virtual void Initialize()
	{
	}
}
