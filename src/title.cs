/*
 * Waits on the title screen for any key or mouse press. It then swaps the play button's sprite,
 * plays a click sound and, m_WaitTime seconds later, clears the selection and loads the selection
 * scene.
 */
using UnityEngine;

public class title : MonoBehaviour {

	public GameObject m_playButton;
	public Sprite m_OnButtonImg;
	public string m_nextScene;

	public float m_WaitTime = 0.5f;

	bool m_IsNext 		= false;
	float m_WaitTime_Next;

	public void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		GlobalManager manager = GlobalManager.Instance;
	}

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		if (m_IsNext) 
		{
			if( Time.time >= m_WaitTime_Next + m_WaitTime)
			{
				// A value of -1 makes the selection scene start on its theme list.
				GlobalManager.Instance.m_selectTheme = -1;
				GlobalManager.Instance.m_selectPuzzle = -1;
				Application.LoadLevel( "selectCat" );
			}
		}
		else if( Input.anyKeyDown )
		{
			m_IsNext = true;
			m_WaitTime_Next = Time.time;

			if( null != m_playButton && null != m_OnButtonImg )
			{
				m_playButton.GetComponent<SpriteRenderer> ().sprite = m_OnButtonImg;
			}

			GlobalManager.Instance.PlaySoundEffect ("sound_UItouch");
		}
	}
}
