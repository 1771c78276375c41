using UnityEngine;

/// <summary>
/// The game scene's manager records itself as the instance on Awake, then sets the scene up
/// through Initialize.
/// </summary>
public class GameManagerSingletonBase<T> : SingletonBase<T> where T : MonoBehaviour
{
	protected void Awake()
	{
		m_Instance = this as T;
		Initialize();
	}

	public virtual void Initialize()
	{
	}
}
