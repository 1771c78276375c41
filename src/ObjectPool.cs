using UnityEngine;

/// <summary>
/// Hands out copies of the scene's prefabs by name and keeps returned ones, inactive, under itself
/// for the next call.
/// </summary>
public class ObjectPool : SingletonBase<ObjectPool>
{
	public GameObject[] m_Prefabs = new GameObject[0];

	public GameObject GetObjectForType(string objectType)
	{
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf && child.name == objectType)
			{
				child.gameObject.SetActive(true);
				return child.gameObject;
			}
		}

		foreach (GameObject prefab in m_Prefabs)
		{
			if (prefab.name == objectType)
			{
				GameObject obj = Instantiate(prefab);
				// Named exactly after the type: callers look pooled objects up by this name.
				obj.name = objectType;
				return obj;
			}
		}

		Debug.Log("No Pool Object : " + objectType);
		return null;
	}

	public void PutObject(GameObject obj)
	{
		obj.SetActive(false);
		obj.transform.SetParent(transform);
	}
}
