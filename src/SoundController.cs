/*
 * Plays a named clip loaded from the Resources "sound/" folder on this object's AudioSource,
 * adding that component when it is absent, and then hands the object back to the shared
 * ObjectPool. Looping sounds go back only through Stop, and Stop returns them only if loop has
 * been turned off. One-shot sounds go back through Stop or when a coroutine sees that playback has
 * ended. Disabling the object cancels that coroutine.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour
{
    private AudioSource m_AudioSource;

    public SoundController() { }

    /// <summary>
    /// Each call fetches the source again and replaces its clip, so every Play reloads the clip. On
    /// failure the clip is left null.
    /// </summary>
    public bool Load(string seName)
    {
        //必要なコンポーネントを取得
        m_AudioSource = GetAudioSource();

        //サウンドファイルを読み込む
        m_AudioSource.clip = Resources.Load("sound/" + seName) as AudioClip;

        //サウンドが設定されていなかったら
        if (null == m_AudioSource.clip)
        {
            //エラー
            Debug.Log("No Sound Clip : " + seName);
            return false;
        }

        return true;
    }

    public void Play(string seName, bool loop, float volume)
    {
        //読み込んでなかったら
        if (!Load(seName)) { return; }

        m_AudioSource.loop = loop;                // ループ
        m_AudioSource.volume = volume;            // 音量

        // サウンドを再生
        m_AudioSource.Play();

        // Only one-shot sounds are watched, so a looping source plays until Stop is called.
        if (!m_AudioSource.loop)
        {
            // 監視
            StartCoroutine(CheckPlay());
        }
    }

    //!
    //! 停止
    //!
    public void Stop()
    {
        m_AudioSource.Stop();

        // This reads the loop flag set by the last Play, so Stop returns only one-shot sounds to
        // the pool.
        if (!m_AudioSource.loop)
        {
            Destroy();
        }
    }

    public AudioSource GetAudioSource()
    {
        AudioSource audioSource = this.gameObject.GetComponent<AudioSource>();
        if (null == audioSource)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        return audioSource;
    }

    private void Destroy()
    {
        //プールに返却
        SingletonBase<ObjectPool>.Instance.PutObject(this.gameObject);
    }

    private void OnDisable()
    {
        // This ends a pending CheckPlay, so it cannot call Destroy while the object is disabled.
        StopAllCoroutines();
    }

    //終了監視
    private IEnumerator CheckPlay()
    {
        // Waits two seconds at a time for as long as the source is playing, then returns the
        // object to the pool.
        while (m_AudioSource && m_AudioSource.isPlaying)
        {
            // Because of the two-second poll, the object can return to the pool up to two seconds
            // after the sound ends.
            yield return new WaitForSeconds(2.0f);
        }

        Destroy();
    }
}
