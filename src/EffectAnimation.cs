using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on a child of a pooled effect: Play shows the effect for m_PlayTime seconds, then returns
/// the effect object to the pool.
/// </summary>
public class EffectAnimation : MonoBehaviour
{
	public float m_PlayTime = 0.5f;

	public void Play()
	{
		StopAllCoroutines();
		StartCoroutine(PlayEffect());
	}

	private IEnumerator PlayEffect()
	{
		yield return new WaitForSeconds(m_PlayTime);

		SingletonBase<ObjectPool>.Instance.PutObject(transform.parent.gameObject);
	}
}
