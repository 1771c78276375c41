/*
 * Runs an options dialog that the title, select and game scenes share. Init sets which buttons
 * each scene shows, moves the window under the given parent, sets its x and y to zero and hides
 * it. Show then sets the sound, BGM and language icons from GlobalManager's state and saves the
 * current language, so IsChangeLanguage can later tell the caller whether text must be rebuilt.
 * The language button opens a sub-window and turns off the main buttons until a language is chosen
 * through SelectLanguage. In the game and select scenes, closing is handed to that scene's
 * manager; in the title scene the window just hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionWnd : MonoBehaviour
{
	/// <summary>
	/// Language in effect when Show last ran; IsChangeLanguage compares the current language
	/// against it.
	/// </summary>
	Language m_startLanguage; 
	/// <summary>
	/// Language sub-window, found in Init, so Init must run before onButtonLanguage or
	/// SelectLanguage use it.
	/// </summary>
	GameObject m_LanguageWnd;

	public enum SceneType
	{
		kTitle,
		kSelect,
		kGame
	}

	/// <summary>
	/// Set by Init; it picks the visible buttons and which manager onButtonDlgClose calls.
	/// </summary>
	SceneType m_Type;

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

	//// 초기화
	public void Init( Transform parent , SceneType type ){

		m_Type = type;

		// Every lookup here is by child name, so a renamed child in the window's hierarchy makes
		// the member access that follows throw.
		Transform dlgFind = transform.FindChild("optionWindow");

		// 언어선택 서브 메뉴를 끈다
		m_LanguageWnd = dlgFind.FindChild("languageWnd").gameObject;
		m_LanguageWnd.SetActive( false );

		Transform btn;
		switch( m_Type ){
		case SceneType.kTitle:
		case SceneType.kSelect:
			btn = dlgFind.FindChild("Button_Back");
			btn.gameObject.SetActive( true );
			btn = dlgFind.FindChild("Button_Giveup");
			btn.gameObject.SetActive( false );
			btn = dlgFind.FindChild("Button_Retry");
			btn.gameObject.SetActive( false );

			// Outside a game, the exit button is hidden on the iPhone player and shown on every
			// other platform.
			if( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				btn = dlgFind.FindChild("Button_GameExit");
				btn.gameObject.SetActive( false );
			}
			else
			{
				btn = dlgFind.FindChild("Button_GameExit");
				btn.gameObject.SetActive( true );
			}
			break;
		// During a game the give-up and retry buttons appear and exit is hidden on all platforms.
		case SceneType.kGame:
			btn = dlgFind.FindChild("Button_Back");
			btn.gameObject.SetActive( true );
			btn = dlgFind.FindChild("Button_Giveup");
			btn.gameObject.SetActive( true );
			btn = dlgFind.FindChild("Button_Retry");
			btn.gameObject.SetActive( true );

			btn = dlgFind.FindChild("Button_GameExit");
			btn.gameObject.SetActive( false );

			break;
		}

		if (this.transform.parent != parent) {
			this.transform.SetParent (parent);
		}
		// Only world x and y are reset; z keeps whatever value it had.
		Vector3 position = transform.position;
		position.x = 0.0f;
		position.y = 0.0f;
		transform.position = position;

		// Init leaves the window hidden; Show is what makes it visible.
		this.gameObject.SetActive (false);
	}

	public void Show()
	{ 
		Transform dlgFind = transform.FindChild("optionWindow");

		Image imgBtn = dlgFind.FindChild ("Button_Sound").GetComponent<Image> ();
		imgBtn.sprite = GlobalManager.Instance.GetSprite ("atlas/ui", GlobalManager.Instance.m_ableSound ? "option_on" : "option_off");

		imgBtn = dlgFind.FindChild ("Button_BGM").GetComponent<Image> ();
		imgBtn.sprite = GlobalManager.Instance.GetSprite ("atlas/ui", GlobalManager.Instance.m_ableBGM ? "option_on" : "option_off");

		// Saved before the user can change anything, so a change made while the window is open can
		// be detected on close.
		m_startLanguage = GlobalManager.Instance.m_DisplayLanguage;
		setLangButton ();

		this.gameObject.SetActive (true);
	}

	public void setLangButton()
	{
		// Fallback sprite for a language with no case below.
		string buttonName = "english";
		
		Language lang = GlobalManager.Instance.m_DisplayLanguage;
		switch (lang)  
		{
		case Language.English:	buttonName = "english"; 	break;
		case Language.Korean:	buttonName = "korea"; 		break;
		case Language.Japan:	buttonName = "japan"; 		break;
		case Language.China:	buttonName = "china"; 		break;
		case Language.Deutsch:	buttonName = "deutsch"; 	break;
		case Language.Francais:	buttonName = "francais"; 	break;
		case Language.Italiano:	buttonName = "italiano"; 	break;
		case Language.Nederlands:	buttonName = "nederlands"; 	break;
		case Language.Portugues:	buttonName = "portugues"; 	break;
		case Language.Russia:	buttonName = "russia"; 		break;
		case Language.Spain:	buttonName = "spain"; 		break;
		
		}

		Transform dlgFind = transform.FindChild("optionWindow");

		// The flag sprite is found in the UI atlas under the lower-case name picked above, e.g.
		// Korean gives "korea".
		Image imgBtn = dlgFind.FindChild ("Button_Lang").FindChild("img").GetComponent<Image> ();
		imgBtn.sprite = GlobalManager.Instance.GetSprite ("atlas/ui", buttonName);
	}

	/// <summary>
	/// Sets only the Button components' enabled flag, so the buttons stay visible but stop reacting
	/// to clicks. Retry and Giveup are looked up with a null check; the other four are assumed to
	/// exist.
	/// </summary>
	public void setEnabledButton( bool isEnable ){
		Transform dlgFind = transform.FindChild("optionWindow");
		Button btn = dlgFind.FindChild("Button_Sound").GetComponent<Button>();
		btn.enabled = isEnable;
		btn = dlgFind.FindChild("Button_BGM").GetComponent<Button>();
		btn.enabled = isEnable;
		btn = dlgFind.FindChild("Button_Lang").GetComponent<Button>();
		btn.enabled = isEnable;
		btn = dlgFind.FindChild("Button_Back").GetComponent<Button>();
		btn.enabled = isEnable;

		Transform findBtn = dlgFind.FindChild("Button_Retry");
		if (null != findBtn) {
			btn = findBtn.GetComponent<Button>();
			btn.enabled = isEnable;
		}
		findBtn = dlgFind.FindChild("Button_Giveup");
		if (null != findBtn) {
			btn = findBtn.GetComponent<Button>();
			btn.enabled = isEnable;
		}
	}

	public bool IsChangeLanguage(){
		if (m_startLanguage == GlobalManager.Instance.m_DisplayLanguage) {
			return false;
		}
		return true;
	}

	// 사운드 버튼 선택 처리
	public void onButtonSound()
	{
		// The icon is read after the toggle, so it shows the new state.
		GlobalManager.Instance.toggleSound ();

		Transform dlgFind = transform.FindChild("optionWindow");
		Image imgBtn = dlgFind.FindChild ("Button_Sound").GetComponent<Image> ();
		imgBtn.sprite = GlobalManager.Instance.GetSprite ("atlas/ui", GlobalManager.Instance.m_ableSound ? "option_on" : "option_off");

		GlobalManager.Instance.PlaySoundEffect ("sound_control");
	}

	// 음악 버튼 선택 처리
	public void onButtonBGM()
	{
		GlobalManager.Instance.PlaySoundEffect ("sound_control");
		GlobalManager.Instance.toggleBGM ();

		Transform dlgFind = transform.FindChild("optionWindow");
		Image imgBtn = dlgFind.FindChild ("Button_BGM").GetComponent<Image> ();
		imgBtn.sprite = GlobalManager.Instance.GetSprite ("atlas/ui", GlobalManager.Instance.m_ableBGM ? "option_on" : "option_off");
	}

	public void onButtonLanguage()
	{
		// Name of the sub-window button for the current language; it is marked as the focused
		// choice below.
		string buttonName = "Button_English";

		Language lang = GlobalManager.Instance.m_DisplayLanguage;
		switch (lang)  
		{
			case Language.English:	buttonName = "Button_English"; 	break;
			case Language.Korean:	buttonName = "Button_Korean"; 		break;
			case Language.Japan:	buttonName = "Button_Japan"; 		break;
			case Language.China:	buttonName = "Button_China"; 		break;
			case Language.Deutsch:	buttonName = "Button_Deutsch"; 		break;
			case Language.Francais:	buttonName = "Button_Francais"; 	break;
			case Language.Italiano:	buttonName = "Button_Italiano"; 	break;
			case Language.Nederlands:	buttonName = "Button_Nederlands"; 	break;
			case Language.Portugues:	buttonName = "Button_Portugues"; 	break;
			case Language.Russia:	buttonName = "Button_Russia"; 		break;
			case Language.Spain:	buttonName = "Button_Spain"; 		break;
		
		}

		// Every child of the language window gets the yellow background first, then only the
		// current language's button gets orange. Each child must have an Image.
		Sprite bgSprite = Resources.Load<Sprite>("image_ui/yellowButton");
		int count = m_LanguageWnd.transform.childCount;
		for (int i = 0; i < count; i++) 
		{
			Transform item = m_LanguageWnd.transform.GetChild(i);
			Image btnImg = item.GetComponent<Image>();
			btnImg.sprite = bgSprite;
		}
		Transform focusTf = m_LanguageWnd.transform.FindChild(buttonName);
		Image focusBtnImg = focusTf.GetComponent<Image>();
		focusBtnImg.sprite = Resources.Load<Sprite>("image_ui/orangeButton");

		// The main buttons stay disabled while the sub-window is open; SelectLanguage turns them
		// back on.
		setEnabledButton (false);

		m_LanguageWnd.SetActive (true);
	}

	/// <summary>
	/// SetLanguage must run before setLangButton, because setLangButton reads the language back
	/// from GlobalManager to choose the flag.
	/// </summary>
	public void SelectLanguage(Language lang)
	{
		SetLanguage (lang);

		setLangButton ();

		m_LanguageWnd.SetActive (false);

		setEnabledButton (true);
	}

	public void onButtonEnglish()
	{
		SelectLanguage (Language.English);
	}

	public void onButtonKorean()
	{
		SelectLanguage (Language.Korean);
	}

	public void onButtonChina()
	{
		SelectLanguage (Language.China);
	}

	public void onButtonDeutsch()
	{
		SelectLanguage (Language.Deutsch);
	}

	public void onButtonFrancais()
	{
		SelectLanguage (Language.Francais);
	}

	public void onButtonItaliano()
	{
		SelectLanguage (Language.Italiano);
	}

	public void onButtonJapan()
	{
		SelectLanguage (Language.Japan);
	}

	public void onButtonNederlands()
	{
		SelectLanguage (Language.Nederlands);
	}

	public void onButtonPortugues()
	{
		SelectLanguage (Language.Portugues);
	}

	public void onButtonRussia()
	{
		SelectLanguage (Language.Russia);
	}

	public void onButtonSpain()
	{
		SelectLanguage (Language.Spain);
	}

	public void SetLanguage(Language lang)
	{
		// Choosing the language already in use does nothing, not even the click sound.
		if (GlobalManager.Instance.m_DisplayLanguage == lang)
			return;

		GlobalManager.Instance.PlaySoundEffect ("sound_control");
		GlobalManager.Instance.SetLanguage (lang);
	}


	/// <summary>
	/// In the game scene GameManager handles the close. In the select scene
	/// SelectManager.onButtonCloseOption hides this window and may rebuild its list. In the title
	/// scene the window hides itself.
	/// </summary>
	public void onButtonDlgClose()
	{
		GlobalManager.Instance.PlaySoundEffect ("sound_UItouch");
		if (m_Type == SceneType.kGame) {
			GameManagerSingletonBase<GameManager>.Instance.onButtonBackScene ();
		} else if (m_Type == SceneType.kSelect) {
			SingletonBase<SelectManager>.Instance.onButtonCloseOption();
		} else {
			this.gameObject.SetActive (false);
		}
	}

	public void onButtonExit()
	{
		GlobalManager.Instance.PlaySoundEffect ("sound_control");
		Application.Quit ();
	}
}
