/*
 * Runs the selection screen. A horizontally paged scroll shows theme buttons first; picking a
 * theme swaps them for that theme's puzzle buttons, read from an XML resource. Each page is a
 * pooled panel of nine buttons placed 800 units apart inside m_Content, with pooled page dots
 * marking the current page. Update turns one-finger touch into drags and page flicks by moving
 * m_TargetContent, and OnGUI eases the content toward that target with SmoothDamp. While the
 * option window is open, touch handling stops. Closing the window rebuilds the puzzle list if the
 * language changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class SelectManager : SingletonBase<SelectManager> {

	public GameObject m_Canvas;
	public RectTransform m_PosPuzzleTitle;
	public RectTransform m_PosPageDot;
	public GameObject m_Content;
	public GameObject m_Option;
	public Transform m_AddPosition;

	public ScrollRect m_Scroll;
	/// <summary>
	/// Smoothing time given to SmoothDamp; a larger value makes the scroll settle more slowly.
	/// </summary>
	public float m_Velocity = 0.15f;

	/// <summary>
	/// Width of one page in content units. Page n sits at x = n × 800, and the content is as wide
	/// as the page count × 800.
	/// </summary>
	private const float m_PanelWidth = 800f;
	/// <summary>
	/// Spacing between page dots, applied to world positions rather than anchored ones.
	/// </summary>
	private float m_PageDotSpace = 40f;

	/// <summary>
	/// True while the content snaps to a page after release; OnGUI clears it once within one unit
	/// of the target.
	/// </summary>
	private bool m_isAnimate;
	private bool m_Pressed;
	/// <summary>
	/// Set once the finger has travelled more than 50 along x. OnClickTheme and OnClickPuzzle
	/// ignore clicks while it is set, so a drag does not also select a button.
	/// </summary>
	private bool m_PressedMove;

	/// <summary>
	/// Anchored position the content is eased toward. A drag shifts its x; a release sets it to
	/// -page × 800.
	/// </summary>
	private Vector2 m_TargetContent;
	/// <summary>
	/// Velocity state that SmoothDamp carries between calls.
	/// </summary>
	private float m_VelocityTemp;

	private int m_PannelPage;
	private GameObject[] m_PageDot;

	/// <summary>
	/// Buttons per panel, named btn0 to btn8; it also maps an index to its page by integer
	/// division.
	/// </summary>
	private const int mBlockCount = 9;
	/// <summary>
	/// Category of the last loaded puzzle list. It is used to rebuild that list after a language
	/// change and to scroll the theme list back to it.
	/// </summary>
	private int m_IdxTheme;

	private TouchController_OneFinger m_TouchController = new TouchController_OneFinger();
	private bool m_isShowOption;

	// Use this for initialization
	void Awake () 
	{
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		GlobalManager manager = GlobalManager.Instance;

		// The option window comes from the pool and is set up for this scene, under m_AddPosition.
		m_Option = SingletonBase<ObjectPool>.Instance.GetObjectForType("option");

		OptionWnd optionWnd = m_Option.GetComponent<OptionWnd> ();
		optionWnd.Init (m_AddPosition , OptionWnd.SceneType.kSelect);

		m_Option.SetActive (false);
	}

	void Start()
	{
		// Builds the theme list first. If a theme is still selected, e.g. on return from the game
		// scene, it jumps straight to that theme's puzzles; the title scene sets the value to -1
		// so the theme list stays.
		loadTheme ();

		if (GlobalManager.Instance.m_selectTheme != -1) {
			OnClickTheme (GlobalManager.Instance.m_selectTheme);
		}

		// Copies y as well as x, because OnGUI writes m_TargetContent.y into the content on every
		// step.
		m_TargetContent = m_Scroll.content.anchoredPosition;

		//광고 노출 처리
		GlobalManager.Instance.ShowAds ();
	}

	/// <summary>
	/// The easing runs only while snapping or while a finger is down. During a drag the target
	/// follows the finger and the content trails it smoothly.
	/// </summary>
	void OnGUI()
	{
		if (m_isAnimate || m_Pressed) {
			float curX = m_Scroll.content.anchoredPosition.x;
			float px = Mathf.SmoothDamp ( curX, m_TargetContent.x, ref m_VelocityTemp, m_Velocity );
			Vector2 pos = new Vector2 (px, m_TargetContent.y);
			m_Scroll.content.anchoredPosition = pos;

			if (1.0f > Mathf.Abs (px - m_TargetContent.x)) {
				m_isAnimate = false;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Back, Home and Menu keys toggle the option window.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu) ) 
		{
			if( m_isShowOption ){
				onButtonCloseOption();
			}else{
				onButtonOption();
			}
		} 

		// Touches are ignored while the option window is shown.
		if (m_isShowOption)
			return;

		m_TouchController.Update ();
		if (TouchController_OneFinger.State.none != m_TouchController.m_State) 
		{
			TouchController_OneFinger.State state = m_TouchController.m_State;
			switch( state ){
			case TouchController_OneFinger.State.press:  	// 처음 누른 상태
				m_Pressed = true;
				m_PressedMove = false;
				break;
			case TouchController_OneFinger.State.move:   	// 누른 상태 이동
				if( !m_Pressed ) return;

				if( Mathf.Abs( m_TouchController.GetMoveDistanceX() ) > 50 ){
					m_PressedMove = true;
				}

				// Converts screen pixels to content units. On a 400-pixel-wide screen the factor
				// is 800 / 400 = 2, so a 10-pixel move shifts the target 20 units.
				m_TargetContent.x += m_TouchController.m_Delta.x * ( m_PanelWidth / Screen.width );
				break;
			case TouchController_OneFinger.State.release:	// 떼 졌을때
				m_Pressed = false;
				m_PressedMove = false;

				// 방향
				float movex = m_TouchController.GetMoveDistanceX() * ( m_PanelWidth / Screen.width );
				// A total move under 3 units counts as a tap and returns without snapping.
				float step = Mathf.Abs (movex);
				if (step < 3.0f)
					return;
				int pagenumber = 0;

				// 플리킹인지 체크
				if( step > 280 ){
					int changeNumber = movex > 0 ? -1:1;
					pagenumber = m_PannelPage + changeNumber;
				}else{
					// 현재 보고있는 페이지로
					pagenumber = m_PannelPage;
				}

				// 변경 처리
				m_isAnimate = true;

				// Keeps the result on an existing page, e.g. flicking right on page 0 gives -1,
				// which clamps to 0.
				pagenumber = Mathf.Clamp (pagenumber, 0, m_PageDot.Length-1);
				m_TargetContent.x = -( pagenumber * m_PanelWidth );
				setPage (pagenumber);
				break;
			}
		}
	}

	/// <summary>
	/// Resets the scroll to page 0, returns any old dots to the pool and lays out pageCount new
	/// ones centred on m_PosPageDot. With 3 pages and spacing 40 the first dot starts 40 left of
	/// centre, giving offsets -40, 0 and 40. The first dot shows as selected.
	/// </summary>
	private void initPage( int pageCount )
	{
		m_Scroll.content.anchoredPosition = Vector2.zero;
		// 기존 삭제 처리
		if (null != m_PageDot) {
			foreach (GameObject pObject in m_PageDot) {
				SingletonBase<ObjectPool>.Instance.PutObject (pObject);
			}
			m_PageDot = null;
		}

		// 시작위치 잡기
		Vector3 posPage = m_PosPageDot.position;
		posPage.x -= ( pageCount - 1 ) * m_PageDotSpace / 2;

		// 새로만들기
		m_PageDot = new GameObject[pageCount];
		for (int i = 0; i < pageCount; i++) 
		{
			m_PageDot[i] = SingletonBase<ObjectPool>.Instance.GetObjectForType("page_Dot");
			m_PageDot[i].transform.SetParent(m_Canvas.transform);
			m_PageDot[i].transform.position = posPage;
			posPage.x += m_PageDotSpace;

			Image panelImg = m_PageDot[i].GetComponent<Image>();
			panelImg.sprite = GlobalManager.Instance.GetSprite ("atlas/ui", i == 0 ? "page_select" : "page_other");
		}

		// 초기화
		m_TargetContent.x = 0;
		// Must match the selected first dot, because setPage skips work when the page number has
		// not changed.
		m_PannelPage = 0;
	}

	/// <summary>
	/// Records the new page and redraws every dot, so only pageIdx shows the selected sprite.
	/// </summary>
	private void setPage( int pageIdx )
	{
		if (pageIdx == m_PannelPage)
			return;
		
		m_PannelPage = pageIdx;
		for (int i = 0; i < m_PageDot.Length; i++) 
		{
			Image panelImg = m_PageDot[i].GetComponent<Image>();
			panelImg.sprite = GlobalManager.Instance.GetSprite ("atlas/ui", i == pageIdx ? "page_select" : "page_other");
		}

	}

	/// <summary>
	/// Theme panels are only hidden, not pooled, so onButtonTheme can show them again without
	/// rebuilding.
	/// </summary>
	public void OnClickTheme(int idx)
	{
		if (m_PressedMove)
			return;

		closeTheme ();

		loadXmlPuzzle (idx);
		GlobalManager.Instance.PlaySoundEffect ("sound_UItouch");
	}

	public void OnClickPuzzle(int themeIdx,int idx)
	{
		if (m_PressedMove)
			return;

		GlobalManager.Instance.PlaySoundEffect ("sound_UItouch");
		// The selection is kept on GlobalManager so the game scene, and this scene's Start on
		// return, can read it.
		GlobalManager.Instance.m_selectTheme = themeIdx;
		GlobalManager.Instance.m_selectPuzzle = idx;
		Application.LoadLevel ("game");

		// 광고 숨김 처리
		GlobalManager.Instance.HideAds ();
	}

	// 20160509 옵션 넣기
	public void onButtonOption()
	{
		// Hides the canvas and content so only the option window is visible and touch handling
		// stops.
		OptionWnd optionWnd = m_Option.GetComponent<OptionWnd> ();
		optionWnd.Show ();

		m_Canvas.SetActive (false);
		m_Content.SetActive (false);

		m_isShowOption = true;

		GlobalManager.Instance.PlaySoundEffect ("sound_UItouch");
	}

	public void onButtonCloseOption()
	{
		m_Canvas.SetActive (true);
		m_Content.SetActive (true);
		m_Option.SetActive (false);

		OptionWnd optionWnd = m_Option.GetComponent<OptionWnd> ();
		if (optionWnd.IsChangeLanguage () && null != m_Canvas.transform.FindChild("PuzzleTitle")) {
			// A changed language needs the puzzle list's titles and names rebuilt in the new
			// language; the theme list holds no language text.
			closePuzzele ();
			loadXmlPuzzle (m_IdxTheme);
		}

		m_isShowOption = false;
		GlobalManager.Instance.PlaySoundEffect ("sound_UItouch");
	}

	/// <summary>
	/// Returns the puzzle title and panels to the pool and shows the theme panels again.
	/// </summary>
	public void onButtonTheme()
	{
		closePuzzele ();
		openTheme ();
		GlobalManager.Instance.PlaySoundEffect ("sound_UItouch");
	}

	// 완성된 퍼즐 이미지 가져오기
	public Texture2D GetPuzzleImg( int cat , int puzzle )
	{
		XmlNode pMapData = GetPuzzleData (cat,puzzle);
		if (null == pMapData)
			return null;

		// The level attribute gives the image's side length in pixels.
		int level = System.Convert.ToInt32 (pMapData.Attributes ["level"].Value);

		XmlNode artwork = GlobalManager.FindChild(pMapData,"artwork");
		// Decoded into one int per pixel, read row by row from the top.
		int[] base64_decode = DataCompress.DecompressToIntArray(artwork.InnerXml);

		// 잘라서 처리
		Texture2D newImg = new Texture2D (level, level,TextureFormat.ARGB32 , false);
		int iGetpixel = 0;
		for (int x = 0; x < level; x++) {
			for (int y = 0; y < level; y++) {
				Color pColor = GlobalManager.FromInt(base64_decode [iGetpixel++]);
				// Texture rows count up from the bottom, so entry x × level + y goes to pixel (y,
				// level-1-x). E.g. with level 4 the first entry lands at (0, 3), the top-left
				// corner.
				newImg.SetPixel (y, level - 1 - x, pColor);
			}
		}
		// Uploads the pixels set above to the texture.
		newImg.Apply ();

		return newImg;
	}

	// 퍼즐 이미지 가져오기
	public XmlNode GetPuzzleData( int cat , int puzzle )
	{
		// Parses the whole category file on each call and searches linearly by map_idx. Returns
		// null if the file is missing, has no entries, or has no match.
		string path = string.Format ( "data/cat{0}" , cat );
		TextAsset textFile = (TextAsset)Resources.Load (path, typeof(TextAsset));
		if (null == textFile)
			return null;

		XmlDocument xdoc = new XmlDocument ();
		string xmlText = textFile.text.Trim ();
		xdoc.LoadXml (xmlText);

		XmlNode pMap = xdoc.DocumentElement;
		if (!pMap.HasChildNodes)
			return null;

		XmlNodeList pMapList = pMap.ChildNodes;

		// 포함되어 나와야 하는 것에 대해 처리
		for (int idx = 0; idx < pMapList.Count; idx++) 
		{
			XmlNode pMapData = pMapList [idx];

			int idxmap = System.Convert.ToInt32( pMapData.Attributes["map_idx"].Value );
			if (idxmap == puzzle ) 
			{
				return pMapData;
			}
		}

		return null;
	}

	/// <summary>
	/// Builds the puzzle list for category idx. It returns false, having built nothing, if the file
	/// is missing or empty. A title panel gets the translated category name, the theme icon and a
	/// back button. Each XML entry becomes a button, with a new panel every nine entries, so 20
	/// puzzles give 3 panels and the last shows only btn0 and btn1.
	/// </summary>
	private bool loadXmlPuzzle(int idx )
	{
		// 로드 경로
		string path = string.Format ( "data/cat{0}" , idx );

		// 파일 로드하기
		TextAsset textFile = (TextAsset)Resources.Load (path, typeof(TextAsset));
		if (null == textFile)
			return false;

		// Recorded before parsing, so a rebuild after a language change reloads this same
		// category.
		m_IdxTheme = idx;

		// 파일열기
		XmlDocument xdoc = new XmlDocument ();
		string xmlText = textFile.text.Trim ();
		xdoc.LoadXml (xmlText);

		XmlNode pMap = xdoc.DocumentElement;
		if (!pMap.HasChildNodes)
			return false;

		// 폰트 로드
		Font pFont = GlobalManager.Instance.GetFont();

		// 대 타이틀 생성
		GameObject catPanel = SingletonBase<ObjectPool>.Instance.GetObjectForType("PuzzleTitle");
		catPanel.transform.SetParent(m_Canvas.transform);
		RectTransform catRectTraform = catPanel.GetComponent<RectTransform>();
		catRectTraform.anchoredPosition3D = m_PosPuzzleTitle.anchoredPosition3D;
		catRectTraform.anchoredPosition = m_PosPuzzleTitle.anchoredPosition;

		string catname = pMap.Attributes["cat_name"].Value;

		// 텍스트
		Text catText = catPanel.transform.FindChild ("Text").GetComponent<Text> ();
		catText.text = LanguageManager.GetText(catname);
		catText.font = pFont;

		// 이미지
		string themeIcon = GlobalManager.Instance.getThemeIconName (idx);
		Image imgIcon = catPanel.transform.FindChild ("Image").GetComponent<Image> ();
		imgIcon.sprite = Resources.Load<Sprite> (string.Format ("image_Icon/Theme/{0}", themeIcon));

		// 버튼
		Button btnBack = catPanel.transform.FindChild ("btn_theme").GetComponent<Button> ();
		// Pooled objects keep listeners from earlier use; clearing them stops a click from also
		// running old handlers.
		btnBack.onClick.RemoveAllListeners();
		btnBack.onClick.AddListener(()=>{this.onButtonTheme();});

		// 플레이 가능 리스트
		int indexPanel = 0;
		GameObject pObPanel = null;
		// The atlas is loaded once, and difficulty sprites are found in it by name below.
		Sprite[] images = Resources.LoadAll<Sprite>("atlas/ui");
		XmlNodeList pMapList = pMap.ChildNodes;
		for( int nodeIdx = 0 ; nodeIdx < pMapList.Count ; nodeIdx++ )
		{
			// 패널 만들기
			if (0 == (nodeIdx % mBlockCount)) {
				pObPanel = SingletonBase<ObjectPool>.Instance.GetObjectForType("PuzzlePanel");

				RectTransform pRectTraform = pObPanel.GetComponent<RectTransform>();
				pObPanel.transform.SetParent(m_Content.transform);

				Vector2 vecPanelPos = new Vector2 (indexPanel * m_PanelWidth, 0);
				pRectTraform.anchoredPosition = vecPanelPos;

				// 미리 리셋
				clearPanelBtn (pObPanel);

				indexPanel++;
			}

			XmlNode pMapData = pMapList [nodeIdx];
			string btnName = string.Format( "btn{0}" , nodeIdx % mBlockCount );
			Transform btn = pObPanel.transform.FindChild (btnName);
			btn.gameObject.SetActive (true);

			// Declared inside the loop, so each button's closure captures its own map index.
			int mapIdx = System.Convert.ToInt32(pMapData.Attributes["map_idx"].Value);

			// 버튼 정보 지정
			Button thisBtn = btn.GetComponent<Button>();
			thisBtn.onClick.RemoveAllListeners();
			thisBtn.onClick.AddListener( () => { this.OnClickPuzzle (idx , mapIdx);} );


			// 최단시간 정보 불러오기
			float time = GlobalManager.Instance.GetPuzzleTime (idx, mapIdx) ;

			string textTime;
			string textLabel;
			Sprite iconSprite;
			// A best time of zero is shown as unsolved, with the name and icon hidden.
			if( 0.0f == time ){
				textTime = "--:--";
				textLabel = "???";
				iconSprite = GlobalManager.Instance.GetSprite( "atlas/ui" , "unknown_puzzle" );
			}else{
				// 시간 표시
				int min = Mathf.FloorToInt(time / 60);
				// E.g. 125.7 seconds gives min 2 and sec 5, shown as "2:05".
				int sec = Mathf.FloorToInt(time - min * 60);

				textTime = string.Format ("{0:0}:{1:00}", min, sec);
				textLabel = LanguageManager.GetText(pMapData.Attributes["name"].Value);

				string imgIconPathName = string.Format( "image_Icon/Puzzle/{0}/{1}"  , idx , pMapData.Attributes["img"].Value);
				iconSprite = Resources.Load<Sprite> ( imgIconPathName );
			}

			// 시간
			Text textTop = btn.FindChild("Text_Top").GetComponent<Text>();
			textTop.text = textTime; // 최단 소요시간

			// 이름
			Text textBottom = btn.FindChild("Text_Bottom").GetComponent<Text>();
			textBottom.text = textLabel; // 퍼즐 이름
			textBottom.font = pFont;

			// 레벨 이미지
			string imgLevelName = string.Format ( "Difficulty_{0}" , pMapData.Attributes ["level"].Value );
			Image imgLevel = btn.FindChild("Img_Level").GetComponent<Image>();
			// If no sprite in the atlas has the name, Array.Find returns null and the image gets
			// no sprite.
			imgLevel.sprite = System.Array.Find(images, (Sprite sprite) => sprite.name.Equals(imgLevelName));

			// 아이콘 이미지
			Image imgIcon2 = btn.FindChild("Img_Icon").GetComponent<Image>();
			imgIcon2.sprite = iconSprite;

		}

		setContentWidth (indexPanel);
		initPage (indexPanel);
		return true;
	}
		
	private void clearPanelBtn(GameObject panel)
	{
		for (int btnIdx = 0; btnIdx < mBlockCount; btnIdx++) 
		{
			string btnName = string.Format( "btn{0}" , btnIdx );
			Transform btn = panel.transform.FindChild (btnName);
			btn.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Shows every child of m_Content named "ThemePanel" and sizes the content and dots to their
	/// count. It then scrolls straight to the page holding m_IdxTheme, e.g. 12 / 9 = page 1 at x =
	/// -800.
	/// </summary>
	private void openTheme()
	{
		int panelcount = 0;
		int childCount = m_Content.transform.childCount;
		for( int idx = 0 ; idx < childCount ; idx++ )
		{
			Transform ob = m_Content.transform.GetChild(idx);
			if (ob.name == "ThemePanel") {
				ob.gameObject.SetActive (true);
				panelcount++;
			}
		}

		setContentWidth (panelcount);
		initPage (panelcount);

		// 선택되어진 테마로 이동
		if (0 != m_IdxTheme) 
		{
			int pageidx = m_IdxTheme/mBlockCount;
			if (0 < pageidx)
			{
				// 변경 처리
				pageidx = Mathf.Clamp (pageidx, 0, m_PageDot.Length-1);
				m_TargetContent.x = -( pageidx * m_PanelWidth );
				// Placed directly instead of animated, so the list opens already on that page.
				m_Scroll.content.anchoredPosition = m_TargetContent;
				setPage (pageidx);
			}
		}
	}

	private void closeTheme()
	{
		int childCount = m_Content.transform.childCount;
		for( int idx = 0 ; idx < childCount ; idx++ )
		{
			Transform ob = m_Content.transform.GetChild(idx);
			if (ob.name == "ThemePanel") {
				ob.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Expects a PuzzleTitle under the canvas. The loop runs backwards so child indexes stay valid
	/// if returning an object to the pool takes it out of m_Content.
	/// </summary>
	private void closePuzzele()
	{
		// 대 타이틀 끄기
		Transform findTitle = m_Canvas.transform.FindChild("PuzzleTitle");
		SingletonBase<ObjectPool>.Instance.PutObject( findTitle.gameObject );

		int childCount = m_Content.transform.childCount;
		for( int idx = childCount - 1 ; idx >= 0 ; idx-- )
		{
			Transform pObject = m_Content.transform.GetChild (idx);
			if (pObject.name == "PuzzlePanel")
			{
				SingletonBase<ObjectPool>.Instance.PutObject( pObject.gameObject );
			}
		} // for
	}

	private void setContentWidth(int panelCount)
	{
		// 패널 수 만큼 넓이 늘리기
		RectTransform pRect = m_Content.GetComponent<RectTransform>();
		Vector2 vecSize = pRect.sizeDelta;
		// E.g. 3 panels make the content 2400 units wide.
		vecSize.x =  panelCount * m_PanelWidth;
		pRect.sizeDelta = vecSize;
	}

	/// <summary>
	/// Builds theme panels from GlobalManager's theme list, nine per panel. Each button shows
	/// "cleared/total" for its category and opens that category when clicked.
	/// </summary>
	private bool loadTheme()
	{
		int indexPanel = 0;
		GameObject pObPanel = null;

		// 패널 만들기
		for( int idx = 0; idx < GlobalManager.Instance.m_ThemeInfo.Count ; idx++ )
		{
			if (0 == (idx % mBlockCount)) {
				pObPanel = SingletonBase<ObjectPool>.Instance.GetObjectForType("ThemePanel");

				RectTransform pRectTraform = pObPanel.GetComponent<RectTransform>();

				// 다시 Content에 넣기
				if (pObPanel.transform.parent != m_Content.transform) 
				{
					pObPanel.transform.SetParent (m_Content.transform);
				}

				// 위치 조절
				Vector2 vecPanelPos = new Vector2 (indexPanel * m_PanelWidth, 0);
				pRectTraform.anchoredPosition = vecPanelPos;

				// 미리 리셋
				clearPanelBtn (pObPanel);

				indexPanel++;
			}

			// 버튼에 데이터 보내기
			GlobalManager.ThemeInfo info = GlobalManager.Instance.m_ThemeInfo[idx];

			string btnName = string.Format( "btn{0}" , idx % mBlockCount );
			Transform btn = pObPanel.transform.FindChild (btnName);
			btn.gameObject.SetActive (true);

			// 버튼 정보 지정
			Button thisBtn = btn.GetComponent<Button>();
			thisBtn.onClick.RemoveAllListeners();
			// Copied to a local variable so the closure captures this theme's category rather than
			// the loop state.
			int catIdx = info.cat_idx;
			thisBtn.onClick.AddListener( () => { this.OnClickTheme ( catIdx );} );

			// 라벨 달성률 정보
			Text label = btn.transform.FindChild("Text").GetComponent<Text>();
			label.text = string.Format ("{0}/{1}" , GlobalManager.Instance.getClearPuzzleCount(info.cat_idx) , info.count);

			// 썸내일 이미지 지정
			Image image = btn.transform.FindChild ("Image").GetComponent<Image>();
			image.sprite = Resources.Load<Sprite> ( string.Format ("image_Icon/Theme/{0}",info.img));
		} // for

		setContentWidth (indexPanel);
		initPage (indexPanel);
		return true;
	}
}
