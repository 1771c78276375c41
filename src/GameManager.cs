/*
 * Runs one round of a grid-coloring puzzle in a Unity scene. It loads a puzzle's cell colors from
 * an XML resource and builds the row and column run clues. The player moves a selection cell with
 * a joystick, arrow keys or touch drags, then marks cells or crosses them out. Update drives each
 * frame in a fixed order: touch selection, the failed/pause state machine, the countdown, the
 * on-screen buttons, then joystick movement throttled by an input delay. A wrong mark costs
 * penalty time, and completing every line shows the result dialog and stores the best time.
 * Initialize must run first, because loadMap sets up the grid, dialogs and text references the
 * other methods use.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Xml;
using Utility;

public class GameManager : GameManagerSingletonBase<GameManager>
{
	/// <summary>
	/// Tracks the touch-drag flow. It is moving while a finger drags across the grid and popup
	/// while the mark/cross popup is open. endWaitButtonUp makes the next UpdateTouch frame do
	/// nothing but reset to end, so the same touch is not read again as a grid touch.
	/// </summary>
	public enum TouchState
	{
		moving,
		popup,
		endWaitButtonUp,
		end,
	}
	/// <summary>
	/// Only play lets the timer run and input move the selection. failedDelay lasts one second
	/// after time runs out, then failedWait waits for any key. endWait follows a solved puzzle.
	/// </summary>
	public enum GameState
	{
		loading,
		play,
		Pause,
		endWait,
		failedDelay,
		failedWait,
		end,
	}

	public enum Direction
	{
		Left,
		Right,
		Top,
		Bottom,
	}

	/// <summary>
	/// mark is a colored cell filled correctly by MarkCell, check is a cross placed by checkBlock,
	/// and failed is a mark placed on a cell with no color.
	/// </summary>
	public enum BlockState
	{
		empty = 0,
		mark,
		check,
		failed,
	}

	public GameState m_GameState = GameState.loading;// ゲーム状態

	// デバッグ用
	public bool m_DebugShowPuzzle = false;
	public int m_DebugThemeIdx = 0;
	public int m_DebugPuzzleIdx = 0;

    /// <summary>
    /// Seconds between repeated moves while the joystick or an arrow key is held. m_CurrInputDelay
    /// counts this down in Update, and movement is skipped until it reaches zero or below.
    /// </summary>
    public float m_InputDelay = 0.1f;
    private float m_CurrInputDelay = 0f;

    /// <summary>
    /// Subtracted from both the remaining and the displayed time for each mark on a cell with no
    /// color. With the default 600 s limit, ten wrong marks end the game.
    /// </summary>
    public float m_PenaltyTime = 60.0f;       //間違えた時のペナルティ時間

	public float m_TotalGameTime = 600.0f;		// 制限時間（秒）
	/// <summary>
	/// m_RemainedGameTime drops by the frame time continuously, while m_DisplayedGameTime holds
	/// whole seconds for the clock text. After a failure, SetFailedGame reuses m_RemainedGameTime
	/// as a one-second delay timer.
	/// </summary>
	float m_RemainedGameTime;					// 残り時間
	float m_DisplayedGameTime;					// 表示中の残り時間

    public Transform m_PosBackGround;
	public GameObject m_ObjectRoot;				// マップのオブジェクトルート
	public GameObject m_BackgroundPack;
	public GameObject m_Canvas;					// キャンバスウインドウ

	public Transform m_AddPos;

	/// <summary>
	/// Found under the "CommonCanvas" child of m_BackgroundPack during loadMap. They must exist
	/// before SetFailedGame, resetMap or checkCompleteSuccess run.
	/// </summary>
	GameObject m_goResultDialog;
	GameObject m_goOptionDialog;
	GameObject m_goFailedDialog;

	/// <summary>
	/// Cached in loadMap from the puzzle's "2dGUI" object and written only by setTimeText.
	/// </summary>
	Text m_textTimeMinutes;
	Text m_textTimeSeconds;

	/// <summary>
	/// Both are structs held in fields, so assignments such as m_LevelInfo.row = ... change the
	/// manager's own copy. Copying either one into a local first would drop the change.
	/// </summary>
	LevelInfo m_LevelInfo = new LevelInfo();
	SelectInfo m_SelectInfo = new SelectInfo();

	bool m_ShowCtrl = true;
	/// <summary>
	/// While m_PressMark or m_PressCheck is true, moveSelectBlock stops at grid edges instead of
	/// wrapping. It also applies the same action to each newly selected cell, so holding a button
	/// drags it across cells. MarkCell clears m_PressMark on a wrong mark or a removed cross, which
	/// ends the drag.
	/// </summary>
	bool m_PressMark = false;
	bool m_PressCheck = false;

	public Texture2D m_StickImgNormal;
	public Texture2D m_StickImgUp;
	public Texture2D m_StickImgRight;
	public Texture2D m_StickImgDown;
	public Texture2D m_StickImgLeft;

	/////////////////////////// 追加ここから ///////////////////////////

	Sprite[]			m_imgStick = new Sprite[(int)ImgKind.Max];	//ロード画像	
	
	/// <summary>
	/// One touch snapshot per frame. Update refreshes it once and passes the same object to the
	/// joystick and to both buttons.
	/// </summary>
	TouchController_Touch touchs = new TouchController_Touch();
	TouchController_Button[] touch_btn = new TouchController_Button[(int)TouchKind.max];
	TouchController_Joystic joystic = new TouchController_Joystic();

	/// <summary>
	/// max is the count used to size touch_btn and bound the button loops.
	/// </summary>
	private enum TouchKind
	{
		check = 0,	//完成
		mark,		//マーキング
		max,
	}

	/// <summary>
	/// Indexes m_imgStick. The first five follow the joystick directions; the rest are the normal
	/// and pressed faces of the two buttons. Max sizes the array.
	/// </summary>
	private enum ImgKind
	{
		NEUTRAL = 0,	//中央
		U,				//上
		R,				//右
		D,				//下
		L,				//左
		check_n,		//checkボタン
		check_c,		//checkボタン
		mark_n,			//markボタン
		mark_c,			//markボタン
		Max,
	}

	//色分けした表示順
	public enum Layer
	{
		/// <summary>
		/// Only the numeric value is used, written into an object's z coordinate. Wrong marks use
		/// Text, crosses use BlockMark and the selection frame uses SelectSell.
		/// </summary>
		Background			= 600,		//背景
		Block				= 500,		//マス目が入ってるブロック
		BlockMark			= 490,		//正解時に表示するブロック
		Grid				= 400,		//赤い縁取りの太い線
		SelectSell			= 390,		//現在選択中のマスのブロック
		Text				= 300,		//テキスト
		Button				= 290,		//ボタン
		BlackOut			= 200,		//結果表示時のブラックアウト
	}

	// 必要なボタン
	Transform btn_Check;
	/// <summary>
	/// Looked up by child name under m_CanvasBase in Awake, so the canvas must contain
	/// "btn_joystic", "btn_check" and "btn_mark".
	/// </summary>
	Transform btn_Mark;
	Transform btn_Joystic;

	public Transform m_CanvasBase;

	// 画像
	Image imgJoystic;

	/////////////////////////// 追加ここまで ///////////////////////////

	void Awake () 
	{
		// Resolves the joystick and the two buttons, initializes their touch areas from the
		// RectTransforms, and loads every sprite before the singleton base Awake runs. Any missing
		// child name throws here.
		btn_Joystic = m_CanvasBase.FindChild("btn_joystic");
		imgJoystic = btn_Joystic.GetComponent<Image>();

		btn_Check = m_CanvasBase.FindChild("btn_check");
		btn_Mark = m_CanvasBase.FindChild("btn_mark");

		//ジョイスティック初期化
		joystic.Init(btn_Joystic.GetComponent<RectTransform>() );

		//ボタン初期化
		for(int cnt = 0; cnt < (int)TouchKind.max; cnt++)
		{
			touch_btn[cnt] = new TouchController_Button();
		}
		
		touch_btn[(int)TouchKind.check].Init(btn_Check.GetComponent<RectTransform>());
		touch_btn[(int)TouchKind.mark].Init(btn_Mark.GetComponent<RectTransform>());

		//画像読み込み
		Sprite[] images = Resources.LoadAll<Sprite>("atlas/gamegui");		
		// Sprites are picked by name out of the "atlas/gamegui" sheet, one per ImgKind slot.
		m_imgStick[(int)ImgKind.NEUTRAL] = Utility.Utility.GetSprite(images, "arrow_0");		
		m_imgStick[(int)ImgKind.U]		 = Utility.Utility.GetSprite(images, "arrow_1");		
		m_imgStick[(int)ImgKind.R]		 = Utility.Utility.GetSprite(images, "arrow_2");		
		m_imgStick[(int)ImgKind.D]		 = Utility.Utility.GetSprite(images, "arrow_3");		
		m_imgStick[(int)ImgKind.L]		 = Utility.Utility.GetSprite(images, "arrow_4");
		m_imgStick[(int)ImgKind.check_n] = Utility.Utility.GetSprite(images, "checkButton_nomal");
		m_imgStick[(int)ImgKind.check_c] = Utility.Utility.GetSprite(images, "checkButton_click");
		m_imgStick[(int)ImgKind.mark_n]  = Utility.Utility.GetSprite(images, "xButton_nomal");
		m_imgStick[(int)ImgKind.mark_c]  = Utility.Utility.GetSprite(images, "xButton_click");

		//シングルトン継承元のAwake関数を走らせる。
		base.Awake();

		//スリープさせない
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GlobalManager	global = GlobalManager.Instance;
	}

	void Start()
	{
		// A zero delay lets the first joystick or arrow input move the selection immediately.
		m_CurrInputDelay = 0;
	}

	/// <summary>
	/// Ends the round on timeout. It freezes the clock at 0:00, shows the failed dialog over the
	/// background and hides the controls. It also switches to failedDelay with m_RemainedGameTime
	/// reused as a one-second countdown, so a key press that is already held cannot dismiss the
	/// dialog at once.
	/// </summary>
	void SetFailedGame()
	{
		m_GameState = GameState.failedDelay;
		m_RemainedGameTime = 1.0f;
		m_DisplayedGameTime = 0.0f;
		setTimeText(m_DisplayedGameTime);
		m_goFailedDialog.SetActive(true);
		m_goFailedDialog.transform.position = m_PosBackGround.position;
		SetHideCtrl();

		GlobalManager.Instance.ShowAds();
	}

	void Update()
	{
		// Touch selection runs before any state check, but UpdateTouch itself returns at once
		// unless the state is play.
		UpdateTouch();
		
		// Counts down the one second set by SetFailedGame, then allows leaving. The return skips
		// the timer and all input.
		if( m_GameState == GameState.failedDelay )
		{		
			m_RemainedGameTime -= Time.deltaTime;
			if (m_RemainedGameTime <= 0.0f)
				m_GameState = GameState.failedWait;
			return;
		}
		if( m_GameState == GameState.failedWait )
		{			
			// Any key returns to the "selectCat" scene. The current theme and puzzle indices are
			// written to GlobalManager first, so that scene gets them.
			if(Input.anyKeyDown)
			{
				//失敗時はセレクト画面に戻る
				GlobalManager.Instance.m_selectTheme = m_LevelInfo.idxTheme;
				GlobalManager.Instance.m_selectPuzzle = m_LevelInfo.idxPuzzle;
				Application.LoadLevel("selectCat");
				GlobalManager.Instance.HideAds();
			}
			return;
		}
		else if (m_GameState == GameState.endWait)
		{
		}
		else
		{      
			// Escape, Home and Menu toggle between Pause and play in every state except the failed
			// states and endWait. Pausing from loading also works, and resuming then sets play.
			if( Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu) )
			{      
				if (m_GameState == GameState.Pause)
				{
					SetReplay();
					GlobalManager.Instance.PlaySoundEffect("sound_control");
				}
				else
				{
					SetPause();
					GlobalManager.Instance.PlaySoundEffect("sound_control");
				}
			}  
		}
		
		// From here on, only play continues, so pause, endWait and loading freeze the clock and
		// all on-screen input.
		if(m_GameState != GameState.play)
		{
			return;
		}
		
		m_RemainedGameTime -= Time.deltaTime;
		
		// ゲーム状態を調べる
		if( m_GameState == GameState.play )
		{
			if (m_RemainedGameTime <= 0.0f)
			{
				SetFailedGame();
			}
			else if( m_DisplayedGameTime - 1 > m_RemainedGameTime )
			{
				m_DisplayedGameTime--;
				if( 0 > m_DisplayedGameTime ) m_DisplayedGameTime = 0;
				//ゲーム時間表示用テキストに値をセット
				setTimeText(m_DisplayedGameTime);
			}
		}

		// The joystick and buttons must update after touchs so they all read this frame's touches.
		touchs.Update();
		joystic.Update(touchs);

		for(int cnt = 0; cnt < (int)TouchKind.max; cnt++)
		{
			touch_btn[cnt].Update(touchs);
		}

		//check_button
		if(touch_btn[(int)TouchKind.check].GetState() == TouchController_Button.State.press)
		{
            m_PressMark = true;     //m_PressMarkにbool値
            onButtonMark();
            //ボタン画像変更
			GlobalManager.Instance.PlaySoundEffect("sound_control");
           
			btn_Check.GetComponent<Image>().sprite = m_imgStick[(int)ImgKind.check_c];
		}
		else if(touch_btn[(int)TouchKind.check].GetState() == TouchController_Button.State.release)
		{
			if(m_PressMark)
			{
				m_PressMark = false;
			}
			btn_Check.GetComponent<Image>().sprite = m_imgStick[(int)ImgKind.check_n];
		}

		//mark_button
		if(touch_btn[(int)TouchKind.mark].GetState() == TouchController_Button.State.press)
		{
			m_PressCheck = true;
			onButtonCheck();
			GlobalManager.Instance.PlaySoundEffect("sound_control");
			btn_Mark.GetComponent<Image>().sprite = m_imgStick[(int)ImgKind.mark_c];
		}
		else if(touch_btn[(int)TouchKind.mark].GetState() == TouchController_Button.State.release)
		{
			if(m_PressCheck)
			{
				m_PressCheck = false;
			}			
			btn_Mark.GetComponent<Image>().sprite = m_imgStick[(int)ImgKind.mark_n];
		}

		// Throttles movement only. With m_InputDelay 0.1 at 60 frames per second, a held direction
		// moves about once every six frames.
		if( m_CurrInputDelay > 0 )
		{
			m_CurrInputDelay -= Time.deltaTime;
			if( m_CurrInputDelay > 0 ) return;
		}

		// At most one move per frame. The order Left, Right, Up, Down decides which wins when the
		// joystick and keys point different ways.
		TouchController_Joystic.Dir curDir = joystic.GetDir();

		//入力(上下左右で移動可能)
		if(curDir == TouchController_Joystic.Dir.L || Input.GetKey(KeyCode.LeftArrow))
		{		
			onButtonLeft();
		}
		else if(curDir == TouchController_Joystic.Dir.R || Input.GetKey(KeyCode.RightArrow))
		{		
			onButtonRight();
		}
		else if(curDir == TouchController_Joystic.Dir.U || Input.GetKey(KeyCode.UpArrow))
		{		
			onButtonUp();
		}
		else if(curDir == TouchController_Joystic.Dir.D ||  Input.GetKey(KeyCode.DownArrow))
		{						
			onButtonDown();
		}

		//入力変更時の画像変更
		if(joystic.IsChangeDir())
		{
			if(curDir == TouchController_Joystic.Dir.L)
			{
				imgJoystic.sprite = m_imgStick[(int)ImgKind.L];
			}
			else if(curDir == TouchController_Joystic.Dir.R)
			{
				imgJoystic.sprite = m_imgStick[(int)ImgKind.R];
			}
			else if(curDir == TouchController_Joystic.Dir.U)
			{
				imgJoystic.sprite = m_imgStick[(int)ImgKind.U];
			}
			else if(curDir == TouchController_Joystic.Dir.D)
			{
				imgJoystic.sprite = m_imgStick[(int)ImgKind.D];
			}
			else if(curDir == TouchController_Joystic.Dir.NEUTRAL)
			{
				imgJoystic.sprite = m_imgStick[(int)ImgKind.NEUTRAL];
			}
		}

		//入力時間リセット
		if(curDir != TouchController_Joystic.Dir.NEUTRAL)
		{
			m_CurrInputDelay = m_InputDelay;
			GlobalManager.Instance.PlaySoundEffect("sound_control");
		}
		else if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow))
		{
			m_CurrInputDelay = m_InputDelay;
		}
	}

	void OnGUI()
	{	
    }

	void SetShowCtrl()
	{
		m_ShowCtrl = true;
	}

	void SetHideCtrl()
	{
		m_ShowCtrl = false;
	}

	/// <summary>
	/// Pause stops the timer and all grid input. The option window is opened through its OptionWnd
	/// component, but SetReplay closes it by deactivating the object directly.
	/// </summary>
	public void SetPause()
	{
		m_GameState = GameState.Pause;
		OptionWnd	option = m_goOptionDialog.GetComponent<OptionWnd>();
		option.Show();
		SetHideCtrl();
	}

	public void SetReplay()
	{
		m_GameState = GameState.play;
		m_goOptionDialog.SetActive(false);
		SetShowCtrl();
	}


	/// <summary>
	/// Copies the theme and puzzle chosen elsewhere from GlobalManager, then builds the level.
	/// </summary>
	public override void Initialize()
	{
		//スリープさせない
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		m_LevelInfo.idxTheme = GlobalManager.Instance.m_selectTheme;
		m_LevelInfo.idxPuzzle = GlobalManager.Instance.m_selectPuzzle;
		//ロード関数を走らせる。
		loading();
	}

    //ロード関数
    private bool loading()
	{
		//ローディング中
		m_GameState = GameState.loading;
		// The state becomes play and the full time limit is restored whether or not loadMap
		// succeeded. onButtonNext uses the false result to leave the scene.
		bool	bLoaded = loadMap();
		//ローディング終了
		m_GameState = GameState.play;
		//デフォルトのゲーム時間を設定
		m_RemainedGameTime = m_TotalGameTime;
		m_DisplayedGameTime = m_TotalGameTime;

		m_PressMark = false;
		m_PressCheck = false;

		SetShowCtrl();
		return bLoaded;
    }
	
	/// <summary>
	/// Shifts only x and y by the offset and keeps the object's z layer.
	/// </summary>
	void moveObj(GameObject obj, Vector2 pos)
	{
		Vector3	trans = obj.transform.position;
		
		trans.x += pos.x;
		trans.y += pos.y;
		
		obj.transform.position = trans;
	}
	
	/// <summary>
	/// Moves the selection frame by one cell and moves the matching number line with it. Without a
	/// held button, moves wrap. With 10 columns, Left from col 0 gives -1, which wraps to col 9
	/// with an offset of +9 cell widths. Rows grow downward in world -y, so Top adds +cellHeight
	/// and its wrap subtracts.
	/// </summary>
	void moveSelectBlock(Direction dir)
	{
		switch( dir )
		{
		case Direction.Left:
			if( m_PressMark || m_PressCheck )
			{
				if( 0 == m_SelectInfo.col ) return;
			}
			m_SelectInfo.col--;
			Vector2	moveLeft;
			moveLeft.y = 0;
			if( 0 > m_SelectInfo.col )
			{
				m_SelectInfo.col = m_LevelInfo.col - 1;
				moveLeft.x = m_LevelInfo.cellWidth * m_SelectInfo.col;
			}
			else
			{
				moveLeft.x = -m_LevelInfo.cellWidth;
			}
			moveObj(m_SelectInfo.selectCell, moveLeft);
			moveObj(m_SelectInfo.topNumberLine, moveLeft);
			break;
		case Direction.Top:
			if( m_PressMark || m_PressCheck )
			{
				if( 0 == m_SelectInfo.row ) return;
			}
			m_SelectInfo.row--;
			Vector2	moveTop;
			moveTop.x = 0;
			if( 0 > m_SelectInfo.row )
			{
				m_SelectInfo.row = m_LevelInfo.row - 1;
				moveTop.y = -(m_LevelInfo.cellHeight * m_SelectInfo.row);
			}
			else
			{
				moveTop.y = m_LevelInfo.cellHeight;
			}
			moveObj(m_SelectInfo.selectCell, moveTop);
			moveObj(m_SelectInfo.leftNumberLine, moveTop);
			break;
		case Direction.Right:
			if( m_PressMark || m_PressCheck )
			{
				if( m_LevelInfo.col - 1 == m_SelectInfo.col ) return;
			}
			m_SelectInfo.col++;
			Vector2	moveRight;
			moveRight.y = 0;
			if( m_LevelInfo.col - 1 < m_SelectInfo.col )
			{
				m_SelectInfo.col = 0;
				moveRight.x = -(m_LevelInfo.cellWidth * (m_LevelInfo.col - 1));
			}
			else
			{
				moveRight.x = m_LevelInfo.cellWidth;
			}
			moveObj(m_SelectInfo.selectCell, moveRight);
			moveObj(m_SelectInfo.topNumberLine, moveRight);
			break;
		case Direction.Bottom:
			if( m_PressMark || m_PressCheck )
			{
				if( m_LevelInfo.row - 1 == m_SelectInfo.row ) return;
			}
			m_SelectInfo.row++;
			Vector2	moveBottom;
			moveBottom.x = 0;
			if( m_LevelInfo.row - 1 < m_SelectInfo.row )
			{
				m_SelectInfo.row = 0;
				moveBottom.y = m_LevelInfo.cellHeight * (m_LevelInfo.row - 1);
			}
			else
			{
				moveBottom.y = -m_LevelInfo.cellHeight;
			}
			moveObj(m_SelectInfo.selectCell, moveBottom);
			moveObj(m_SelectInfo.leftNumberLine, moveBottom);
			break;
		default:
			break;
		}
		// The held button acts on the newly selected cell. At an edge the earlier return skips
		// this, so the same cell is not hit twice.
		if( m_PressMark )
		{
			onButtonMark();
		}
		else if( m_PressCheck )
		{
			onButtonCheck();
		}
	}

	/// <summary>
	/// Takes (x = column, y = row), the reverse of block[row, col]. The result is the cell center,
	/// because posCellStart is already half a cell inside. With posCellStart (1, 5) and 0.5 cells,
	/// (2, 3) gives (2, 3.5).
	/// </summary>
	Vector3 getPosCell(int x, int y)
	{
		Vector3	pos = m_LevelInfo.posCellStart;
		pos.x += m_LevelInfo.cellWidth * x;
		pos.y -= m_LevelInfo.cellHeight * y;
		
		return pos;
	}

	/// <summary>
	/// Reads the first six characters as RR GG BB hex with alpha 255, so "FF8000" gives (255, 128,
	/// 0). Shorter or non-hex input throws.
	/// </summary>
	Color HexToColor(string hex)
	{
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r, g, b, 255);
	}

	/// <summary>
	/// The four direction handlers only forward to moveSelectBlock and are public so UI events can
	/// call them.
	/// </summary>
	public void onButtonLeft()
	{
		moveSelectBlock(Direction.Left);
	}
	
	public void onButtonUp()
	{
		moveSelectBlock(Direction.Top);
	}
	
	public void onButtonRight()
	{
		moveSelectBlock(Direction.Right);
	}
	
	public void onButtonDown()
	{
		moveSelectBlock(Direction.Bottom);
	}
	
	/// <summary>
	/// Stores the current indices for the selection scene and leaves, the same as onButtonGiveup.
	/// </summary>
	public void onButtonBack()
	{		
		GlobalManager.Instance.PlaySoundEffect("sound_control");
		GlobalManager.Instance.m_selectTheme = m_LevelInfo.idxTheme;
		GlobalManager.Instance.m_selectPuzzle = m_LevelInfo.idxPuzzle;
		Application.LoadLevel("selectCat");
	}
	
	/// <summary>
	/// Clears the board and advances to the next puzzle index in the same theme. If no map has that
	/// index, loading returns false and the scene changes with the advanced index already stored.
	/// </summary>
	public void onButtonNext()
	{
		resetMap();
		m_LevelInfo.idxPuzzle++;
		GlobalManager.Instance.PlaySoundEffect("sound_control");
		if( !loading() )
		{
			GlobalManager.Instance.m_selectTheme = m_LevelInfo.idxTheme;
			GlobalManager.Instance.m_selectPuzzle = m_LevelInfo.idxPuzzle;
			Application.LoadLevel("selectCat");
		}
	}

	/// <summary>
	/// HideTouchPopup(false) first commits any drag to the selection frame. endWaitButtonUp then
	/// keeps the touch that pressed this button from being read as a grid touch after the game
	/// resumes.
	/// </summary>
	public void onButtonOption()
	{
		HideTouchPopup(false);
		m_SelectInfo.touchState = TouchState.endWaitButtonUp;
		SetPause();
		GlobalManager.Instance.PlaySoundEffect("sound_control");
	}

	/// <summary>
	/// If the language changed while paused, the puzzle name text and font are refreshed before
	/// resuming.
	/// </summary>
	public void onButtonBackScene()
	{
		m_SelectInfo.touchState = TouchState.endWaitButtonUp;
		OptionWnd	option = m_goOptionDialog.GetComponent<OptionWnd>();
		if (option.IsChangeLanguage())
		{
			Text	txt = m_LevelInfo.GUI.transform.Find("Name").GetComponent<Text>();
			txt.text = LanguageManager.GetText(m_LevelInfo.name);
			txt.font = GlobalManager.Instance.GetFont();
		}
		SetReplay();
		GlobalManager.Instance.PlaySoundEffect("sound_control");
	}

	public void onButtonGiveup()
	{
		GlobalManager.Instance.PlaySoundEffect("sound_control");
		GlobalManager.Instance.m_selectTheme = m_LevelInfo.idxTheme;
		GlobalManager.Instance.m_selectPuzzle = m_LevelInfo.idxPuzzle;
		Application.LoadLevel("selectCat");
	}

	/// <summary>
	/// SetReplay closes the option window before the board is rebuilt. touchState is set after
	/// loading, because loadMap resets it to end.
	/// </summary>
	public void onButtonRetry()
	{		
		GlobalManager.Instance.PlaySoundEffect("sound_control");
		SetReplay();
		resetMap();
		loading();
		m_SelectInfo.touchState = TouchState.endWaitButtonUp;
	}

	//リセットマップ関数
	void resetMap()
	{	
		//マップオブジェクトの二次待機プール
		for( int cnt = m_ObjectRoot.transform.childCount - 1; cnt >= 0; cnt-- )
		{
			// Walks the children from the last index down, so returning one that leaves
			// m_ObjectRoot does not shift the indices still to visit. Every mark, cross and wrong
			// mark lives here.
			SingletonBase<ObjectPool>.Instance.PutObject(m_ObjectRoot.transform.GetChild(cnt).gameObject);
		}
		//結果表示時黒画面を非表示
		m_goResultDialog.SetActive(false);

		GlobalManager.Instance.HideAds();
    }

	public void onButtonMark()
	{		
		MarkCell(m_SelectInfo.row,m_SelectInfo.col);
	}
	//マーカーボタン
	private void MarkCell(int row,int col)
	{
		// An empty cell with color -1 gets a wrong mark and the time penalty. An empty colored
		// cell is filled with its color and tested for completion. A crossed cell loses its cross,
		// a marked cell is left alone, and a failed cell only ends a held-button drag. With 120 s
		// left and a 60 s penalty, two wrong marks reach 0 and call SetFailedGame.
		BlockState	state = m_LevelInfo.block[row,col].state;

		//未処理マスかどうか
		if( BlockState.empty == state )
		{
			if( -1 == m_LevelInfo.block[row,col].blockColor )
			{
				// 失敗マーク
				string	name = string.Format("xWrongMarking_{0}", m_LevelInfo.resLastName);
				GameObject obj = SingletonBase<ObjectPool>.Instance.GetObjectForType(name);
				obj.transform.parent = m_ObjectRoot.transform;
				// The wrong-mark object is kept in block[].obj, while a correct mark below is not.
				// A correct mark goes away only when resetMap returns all of m_ObjectRoot's
				// children.
				m_LevelInfo.block[row,col].obj = obj;
				
				Vector3	pos = getPosCell(col, row);
				pos.z = (int)Layer.Text;	//表示順を下げる
				obj.transform.position = pos;
				
				m_LevelInfo.block[row,col].state = BlockState.failed;
				
				//失敗時のペナルティを計算
				m_RemainedGameTime -= m_PenaltyTime;
				m_DisplayedGameTime -= m_PenaltyTime;
				//ゲーム時間表示用テキストに値をセット
				setTimeText(m_DisplayedGameTime);
				
				GameObject effect = ObjectPool.Instance.GetObjectForType("EffectFailedMark");
				// The effect is parented to the canvas, not m_ObjectRoot, so resetMap does not
				// collect it.
				effect.transform.parent = m_Canvas.transform;
				effect.transform.position = pos;
				effect.GetComponentInChildren<EffectAnimation>().Play();
				
				if (0.0f >= m_RemainedGameTime)
				{
					SetFailedGame();
				}
				
				// Ends a held mark-button drag so one wrong mark is not repeated on each following
				// cell.
				m_PressMark = false;
			}
			else
			{
				string	name = string.Format("checkMarking_{0}",m_LevelInfo.resLastName);
				GameObject obj = SingletonBase<ObjectPool>.Instance.GetObjectForType(name);
				obj.transform.parent = m_ObjectRoot.transform;
				
				SpriteRenderer	block = obj.transform.FindChild("block").GetComponent<SpriteRenderer>();
				
				// The cell's integer color from the map data is turned into a Color by
				// GlobalManager.FromInt.
				block.color = GlobalManager.FromInt(m_LevelInfo.block[row,col].blockColor);
				
				obj.transform.position = getPosCell(col, row);
				
				m_LevelInfo.block[row,col].state = BlockState.mark;
				
				checkCompleteSuccess(row,col);
			}
		}
		else if( BlockState.check == state )
		{
			uncheckBlock(row,col);
			m_PressMark = false;
		}
		else if( BlockState.mark == state )
		{
		}
		else
		{
			m_PressMark = false;
		}
    }

	public void onButtonCheck()
	{
		CheckCell(m_SelectInfo.row,m_SelectInfo.col);
	}

    /// <summary>
    /// Toggles a cross. Empty becomes check and check becomes empty, while marked and failed cells
    /// are left unchanged.
    /// </summary>
    private void CheckCell(int row,int col)
	{
		if( BlockState.empty == m_LevelInfo.block[row,col].state )
		{
			checkBlock(row,col);
		}
        else if( BlockState.check == m_LevelInfo.block[row,col].state )
        {
			uncheckBlock(row,col);
        }
    }

    private void checkBlock(int row,int col)
    {
		// The pool key is "xMarking_" plus the puzzle's resLastName, so each puzzle style needs
		// its own prefab.
		string	name = string.Format("xMarking_{0}",m_LevelInfo.resLastName);
		GameObject	obj = SingletonBase<ObjectPool>.Instance.GetObjectForType(name);
		obj.transform.parent = m_ObjectRoot.transform;
		m_LevelInfo.block[row,col].obj = obj;

        Vector3 pos = getPosCell(col,row);
        pos.z = (int)Layer.BlockMark;	//表示順を下げる
        obj.transform.position = pos;

        m_LevelInfo.block[row,col].state = BlockState.check;
    }

	private void uncheckBlock(int row,int col)
    {
		// Returns the cross object to the pool and clears the reference, so a later cross on this
		// cell takes a fresh one.
		SingletonBase<ObjectPool>.Instance.PutObject(m_LevelInfo.block[row,col].obj);
		m_LevelInfo.block[row,col].obj = null;

		m_LevelInfo.block[row,col].state = BlockState.empty;
    }

	private void checkCompleteSuccess(int row,int col)
	{	// 行か列が揃っているかチェック
		// Both lines are evaluated before the test, so a mark can grey out the row clue and the
		// column clue in the same call.
		bool	lineH = checkCompleteHorizontalLine(row);
		bool	lineV = checkCompleteVerticalLine(col);

		if( lineH || lineV )
		{	// 揃ったらマップ全体が揃っているかチェック
			// The whole board is checked only when this mark completed a line.
			if( checkAllComplete() )
			{
				SetHideCtrl();
				m_GameState = GameState.endWait;

				//出力場所
				Transform	dlg = m_goResultDialog.transform.FindChild("resultWindow");

				//パズルマス画像読み込み
				string path = string.Format("image_Icon/Puzzle/{0}/{1}",m_LevelInfo.idxTheme,m_LevelInfo.img);

				//作品名画像を出力先に設定
				Image	iconImage = dlg.FindChild("Image_MapIcon").GetComponent<Image>();
				iconImage.sprite = Resources.Load<Sprite>(path);

				//作品名表示
				Text	titleText = dlg.FindChild("Text_Name").GetComponent<Text>();
                titleText.text = LanguageManager.GetText(m_LevelInfo.name);
                titleText.font = GlobalManager.Instance.GetFont();

                //時間テキスト画像
                Text	timeMinutesText = dlg.FindChild("Time_minutes").GetComponent<Text>();
                Text	timeSecondsText = dlg.FindChild("Time_seconds").GetComponent<Text>();

				// Elapsed time includes penalties, because they were taken from
				// m_RemainedGameTime. With 600 total and 452.7 left, 147.3 s shows as "2:" and
				// "27".
				float	totalTime = m_TotalGameTime-m_RemainedGameTime;
                int		minutes = Mathf.FloorToInt(totalTime / 60.0f);
                int		seconds = Mathf.FloorToInt(totalTime - minutes * 60);
				timeMinutesText.text = string.Format("{0:0}:", minutes);
                timeSecondsText.text = string.Format("{0:00}", seconds);

                //結果ダイアログの表示
				m_goResultDialog.SetActive(true);
				m_goResultDialog.transform.position = m_PosBackGround.position;

				//前回の記録を取得する
				float	oldTime = GlobalManager.Instance.GetPuzzleTime(m_LevelInfo.idxTheme, m_LevelInfo.idxPuzzle);
				// A stored time of 0 means no record yet. Otherwise only a faster time replaces
				// the stored one.
				if (oldTime == 0.0f)
				{	// 未取得
					GlobalManager.Instance.SetPuzzleTime(m_LevelInfo.idxTheme, m_LevelInfo.idxPuzzle, totalTime);
				}
				else if (oldTime > totalTime)
				{	// 暫定1位
					GlobalManager.Instance.SetPuzzleTime(m_LevelInfo.idxTheme, m_LevelInfo.idxPuzzle, totalTime);
				}
				GlobalManager.Instance.ShowAds();
			}
		}
	}

	bool checkAllComplete()
	{
		// A line is complete when every colored cell in it is marked. Lines with no colored cells
		// were flagged complete in loadMap.
		foreach (bool b in m_LevelInfo.isCompleteHorizontalLine)
		{
			if (b == false)
			{
				return false;
			}
		}
		foreach (bool b in m_LevelInfo.isCompleteVerticalLine)
		{
			if (b == false)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Cells with color -1 are ignored, so crosses or wrong marks there don't block completion.
	/// Once true, the flag is cached and the "L{row}" clue turns gray. Only loadMap resets it.
	/// </summary>
	bool checkCompleteHorizontalLine(int row)
	{
		if (m_LevelInfo.isCompleteHorizontalLine[row])
		{
			return true;
		}
		for (int col = 0; col < m_LevelInfo.col; col++)
		{
			if (m_LevelInfo.block[row,col].blockColor != -1 && m_LevelInfo.block[row, col].state != BlockState.mark)
			{
				return false;
			}
		}
		m_LevelInfo.isCompleteHorizontalLine[row] = true;

		Text txt = m_LevelInfo.GUI.transform.Find(string.Format("L{0}",row)).GetComponent<Text>();
		txt.color = Color.gray;

		return true;
	}
	/// <summary>
	/// Same test down a column. The clue object is "T{col}".
	/// </summary>
	bool checkCompleteVerticalLine(int col)
	{
		if (m_LevelInfo.isCompleteVerticalLine[col])
		{
			return true;
		}
		for (int row = 0; row < m_LevelInfo.row; row++)
		{
			if (m_LevelInfo.block[row, col].blockColor != -1 && m_LevelInfo.block[row, col].state != BlockState.mark)
			{
				return false;
			}
		}
		m_LevelInfo.isCompleteVerticalLine[col] = true;

		Text txt = m_LevelInfo.GUI.transform.Find(string.Format("T{0}",col)).GetComponent<Text>();
		txt.color = Color.gray;

		return true;
	}

	private void setTimeText(float t)
    {
        // 125.0 gives minutes 2 and seconds 5, shown as "2:" and "05". The minutes are not
        // zero-padded.
        int minutes = Mathf.FloorToInt(t / 60.0f);
        int seconds = Mathf.FloorToInt(t - minutes * 60);
        m_textTimeMinutes.text = string.Format("{0:0}:", minutes);
        m_textTimeSeconds.text = string.Format("{0:00}", seconds);
    }

    //ゲームロード
    private bool loadMap()
    {
    	//デバッグ用
    	if (m_DebugThemeIdx != 0 || m_DebugPuzzleIdx != 0)
    	{
			// Overrides the indices that Initialize or onButtonNext set, so those buttons keep
			// loading the debug puzzle.
			m_LevelInfo.idxTheme = m_DebugThemeIdx;
			m_LevelInfo.idxPuzzle = m_DebugPuzzleIdx;
    	}
        //テーマ毎のテキストファイル名作成機能
		string	themeName = string.Format("data/cat{0}", m_LevelInfo.idxTheme);
        //テキストファイルを引っ張って来る機能
        TextAsset	textAsset = (TextAsset)Resources.Load(themeName, typeof(TextAsset));
        // Resources.Load returns null for a missing asset. The false result leaves the previous
        // board objects and dialogs as they were.
        if( null == textAsset )
        {
            return false;
        }
		//XML情報解析機能
        XmlDocument	file = new XmlDocument();
		// Trimming drops leading whitespace, which the XML parser rejects ahead of an XML
		// declaration.
		string	xmlText = textAsset.text.Trim();
        file.LoadXml( xmlText );
        XmlNode		root = file.DocumentElement;
        if( false == root.HasChildNodes )
        {
            return false;
        }
        XmlNode	mapDocument = null;
        XmlNodeList	roots = root.ChildNodes;
        // Every child of the root needs a "map_idx" attribute, or reading it throws. The first
        // child whose index matches is used.
        for( int cnt = 0; cnt < roots.Count; cnt++ )
        {
        	XmlNode	node = roots[cnt];
			int	idx = Convert.ToInt32(node.Attributes["map_idx"].Value);
			if (idx == m_LevelInfo.idxPuzzle)
			{
				mapDocument = node;
				break;
			}
		}
		if( null == mapDocument )
		{
			return false;
		}

		//マーカーのリセット
		imgJoystic.sprite = m_imgStick[(int)ImgKind.NEUTRAL];
		btn_Check.GetComponent<Image>().sprite = m_imgStick[(int)ImgKind.check_n];
		btn_Mark.GetComponent<Image>().sprite = m_imgStick[(int)ImgKind.mark_n];
		
		// "name", "img", "level" and "resLastName" are required. resLastName picks the background
		// and every pooled prefab for this puzzle.
		m_LevelInfo.name = mapDocument.Attributes["name"].Value;
		m_LevelInfo.img = mapDocument.Attributes["img"].Value;
		m_LevelInfo.level = Convert.ToInt32(mapDocument.Attributes["level"].Value);
		
		m_LevelInfo.resLastName = mapDocument.Attributes["resLastName"].Value;

		XmlNode artwork = GlobalManager.FindChild(mapDocument, "artwork");

		// The artwork text is decoded to one int per cell, read row by row with columns inner,
		// where -1 means no color. It must hold at least row × col values.
		int[]	colInt = DataCompress.DecompressToIntArray( artwork.InnerXml );

		//背景作成機能
		string	backgroundName = string.Format("background_{0}", m_LevelInfo.resLastName);
		GameObject	background = null;
		// Activates only the background named for this puzzle and deactivates the other children,
		// except "CommonCanvas". That canvas supplies the dialogs, the touch popup and the option
		// window, and the option window is looked up only once.
		foreach (Transform child in m_BackgroundPack.transform)
		{
			if (child.name == backgroundName)
			{
				background = child.gameObject;
				background.SetActive(true);
			}
			else if (child.name == "CommonCanvas")
			{
				m_goResultDialog = child.FindChild("result").gameObject;
				m_goResultDialog.SetActive(false);
				m_goFailedDialog = child.FindChild("failed").gameObject;
				m_goFailedDialog.SetActive(false);

				m_SelectInfo.touchPopup = child.FindChild("TouchPopup");
				m_SelectInfo.touchPopup.gameObject.SetActive(false);
				child.FindChild("EffectFailedMark").gameObject.SetActive(false);

				if (null == m_goOptionDialog)
				{
					m_goOptionDialog = child.FindChild("option").gameObject;
				}
				OptionWnd	option = m_goOptionDialog.GetComponent<OptionWnd>();
				option.Init(m_AddPos, OptionWnd.SceneType.kGame);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
		if (null == background)
		{
			Debug.Log("Fail Create : " + backgroundName);
		}
		// 背景の位置
		background.transform.position = m_PosBackGround.position;

		//背景情報
		MapInfo	mapInfo = background.GetComponent<MapInfo>();

		m_LevelInfo.row = mapInfo.m_Row;			//行
		m_LevelInfo.col = mapInfo.m_Col;			//列
		m_LevelInfo.cellWidth = mapInfo.m_CellWidth;			//セル１つ毎の横幅
		m_LevelInfo.cellHeight = mapInfo.m_CellHeight;			//セル１つ毎の縦幅

		// posStart is the grid's top-left corner in world space. Cell centers then sit half a cell
		// right and down from it, so with 0.6 cells the first center is 0.3 right and 0.3 down.
		m_LevelInfo.posStart = background.transform.Find("Pos_start").position;		// 左上位置
		m_LevelInfo.posCellStart = new Vector3();									// マスの左上配置
		m_LevelInfo.posCellStart.z = m_LevelInfo.posStart.z;	// Ｚ値
		m_LevelInfo.posCellStart.x = m_LevelInfo.posStart.x + m_LevelInfo.cellWidth / 2f;
		m_LevelInfo.posCellStart.y = m_LevelInfo.posStart.y - m_LevelInfo.cellHeight / 2f;
		// The width is built from col and the height from row, so this rectangle covers the grid.
		m_LevelInfo.rectGrid = new Rect(m_LevelInfo.posStart.x, m_LevelInfo.posStart.y - m_LevelInfo.cellHeight * m_LevelInfo.row,
			m_LevelInfo.cellWidth * m_LevelInfo.col, m_LevelInfo.cellHeight * m_LevelInfo.row);
		
		m_LevelInfo.GUI = background.transform.Find("2dGUI").gameObject;
		
		// Fresh arrays each load, so marks and completion flags from the previous puzzle are
		// dropped.
		m_LevelInfo.block = new BlockInfo[m_LevelInfo.row, m_LevelInfo.col];

		m_LevelInfo.isCompleteHorizontalLine = new bool[m_LevelInfo.row];
		m_LevelInfo.isCompleteVerticalLine = new bool[m_LevelInfo.col];
		
		m_SelectInfo.row = 0;
		m_SelectInfo.col = 0;
		m_SelectInfo.selectCell = background.transform.FindChild("selectSell").gameObject;
		m_SelectInfo.leftNumberLine = m_LevelInfo.GUI.transform.Find("selectLineLeft").gameObject;
		m_SelectInfo.topNumberLine = m_LevelInfo.GUI.transform.Find("selectLineTop").gameObject;
		m_SelectInfo.touchState = TouchState.end;
		m_SelectInfo.touchStart = background.transform.FindChild("TouchStart");
		m_SelectInfo.touchEnd = background.transform.FindChild("TouchEnd");
		m_SelectInfo.touchMiddleAddPos = background.transform.FindChild("TouchMiddlePos");
		m_SelectInfo.touchStart.gameObject.SetActive(false);
		m_SelectInfo.touchEnd.gameObject.SetActive(false);

		// Middle drag markers from the previous puzzle are returned to the pool before the array
		// is rebuilt for this grid size.
		if (null != m_SelectInfo.touchMiddle)
		{
			for (int i = 0; i < m_SelectInfo.touchMiddle.Length; i++)
			{
				SingletonBase<ObjectPool>.Instance.PutObject(m_SelectInfo.touchMiddle[i].gameObject);
				m_SelectInfo.touchMiddle[i] = null;
			}
		}
		// There is one middle marker for every cell a run can pass between its two ends: col - 1
		// for a horizontal run, row - 1 for a vertical one, so the longer side sets the count.
		m_SelectInfo.touchMiddle = new Transform[Mathf.Max(m_LevelInfo.row, m_LevelInfo.col) - 1];
        
		
		string	resStr = string.Format("selectSell_{0}_02", m_LevelInfo.resLastName)	;
		// Markers are created now and hidden. UpdateTouchSelectCell only shows and positions them,
		// so a drag never needs new objects.
		for (int i = 0; i < m_SelectInfo.touchMiddle.Length; i++)
		{
			GameObject	obj = SingletonBase<ObjectPool>.Instance.GetObjectForType(resStr);
			obj.transform.parent = m_SelectInfo.touchMiddleAddPos;
			m_SelectInfo.touchMiddle[i] = obj.transform;
			m_SelectInfo.touchMiddle[i].localPosition = Vector3.zero;
			obj.SetActive(false);
		}
		// Aligns both number lines with cell (0,0), where the selection starts.
		Vector3	startIcon = getPosCell(m_SelectInfo.col, m_SelectInfo.row);
		Vector3	topPos = m_SelectInfo.topNumberLine.transform.position;
		topPos.x = startIcon.x;
		m_SelectInfo.topNumberLine.transform.position = topPos;
		Vector3	leftPos = m_SelectInfo.leftNumberLine.transform.position;
		leftPos.y = startIcon.y;
		m_SelectInfo.leftNumberLine.transform.position = leftPos;

		int	colorIdx = 0;
		//マスの数だけ回すループ
		for(int row = 0; row < m_LevelInfo.row; row++)
		{
			for(int col = 0; col < m_LevelInfo.col; col++)
			{
				m_LevelInfo.block[row,col].blockColor = colInt[colorIdx++];
				m_LevelInfo.block[row,col].state = BlockState.empty;
				//テキスト入力
				Text	txtTop = m_LevelInfo.GUI.transform.Find(string.Format("T{0}",col)).GetComponent<Text>();
				txtTop.color = Color.black;
			}
			//テキスト入力
			Text	txtLeft = m_LevelInfo.GUI.transform.Find(string.Format("L{0}",row)).GetComponent<Text>();
			txtLeft.color = Color.black;
		}

		//マスの残像
		if( m_DebugShowPuzzle )
		{
		// Debug only: shows every colored cell as already filled, without changing any cell state.
		for(int row = 0; row < m_LevelInfo.row; row++)
		{
			for(int col = 0; col < m_LevelInfo.col; col++)
			{
				if( -1 == m_LevelInfo.block[row,col].blockColor )
				{
					continue;
				}
				string			name = string.Format("checkMarking_{0}",m_LevelInfo.resLastName);
				GameObject 		obj = SingletonBase<ObjectPool>.Instance.GetObjectForType(name);
				obj.transform.parent = m_ObjectRoot.transform;

				SpriteRenderer	block = obj.transform.FindChild("block").GetComponent<SpriteRenderer>();

				block.color = GlobalManager.FromInt(m_LevelInfo.block[row,col].blockColor);
				
				obj.transform.position = getPosCell(col,row);
            }
        }
		}
		Text	txtName = m_LevelInfo.GUI.transform.Find("Name").GetComponent<Text>();
		txtName.text = LanguageManager.GetText(m_LevelInfo.name);
		txtName.font = GlobalManager.Instance.GetFont();

		// These references must be cached before setTimeText runs, because every clock update
		// writes through them.
		m_textTimeMinutes = m_LevelInfo.GUI.transform.Find("Time_minutes").GetComponent<Text>();
        m_textTimeSeconds = m_LevelInfo.GUI.transform.Find("Time_seconds").GetComponent<Text>();
		setTimeText(m_TotalGameTime);

		int		num = 0;
		// One builder is reused. Setting Length to 0 clears it for each line.
		StringBuilder sb = new StringBuilder(20);

		// Builds each row clue from runs of colored cells. The colors [c, c, -1, c, -1, -1, c, c,
		// c] give " 2 1 3", with a leading space. A row with no colored cell shows "0" and starts
		// complete.
		for (int row = 0; row < m_LevelInfo.row; row++)
		{
			num = 0;
			sb.Length = 0;
			for (int col = 0; col < m_LevelInfo.col; col++)
			{
				if (m_LevelInfo.block[row, col].blockColor == -1)
				{
					if (num != 0)
					{
						sb.Append(" ");
						sb.Append(num);
						num = 0;
					}
				}
				else
				{
					num++;
				}
			}
			if (num != 0)
			{
				sb.Append(" ");
				sb.Append(num);
			}
			if (0 < sb.Length)
			{
				m_LevelInfo.isCompleteHorizontalLine[row] = false;
				Text	text = m_LevelInfo.GUI.transform.Find(string.Format("L{0}",row)).GetComponent<Text>();
				text.text = sb.ToString();
			}
			else
			{
				m_LevelInfo.isCompleteHorizontalLine[row] = true;
				Text	text = m_LevelInfo.GUI.transform.Find(string.Format("L{0}",row)).GetComponent<Text>();
				text.text = "0";
			}
		}
		// Column clues use the same rule but separate runs with line breaks, so they stack
		// vertically. The text starts with a line break.
		for (int col = 0; col < m_LevelInfo.col; col++)
		{
			num = 0;
			sb.Length = 0;
			for (int row = 0; row < m_LevelInfo.row; row++)
			{
				if (m_LevelInfo.block[row, col].blockColor == -1)
				{
					if (num != 0)
					{
						sb.AppendLine();
						sb.Append(num);
						num = 0;
					}
				}
				else
				{
					num++;
				}
			}
			if (num != 0)
			{
				sb.AppendLine();
				sb.Append(num);
			}
			if (0 < sb.Length)
			{
				m_LevelInfo.isCompleteVerticalLine[col] = false;
				Text	text = m_LevelInfo.GUI.transform.Find(string.Format("T{0}",col)).GetComponent<Text>();
				text.text = sb.ToString();
			}
			else
			{
				m_LevelInfo.isCompleteVerticalLine[col] = true;
				Text	text = m_LevelInfo.GUI.transform.Find(string.Format("T{0}",col)).GetComponent<Text>();
				text.text = "0";
			}
		}

		// Places the selection frame on cell (0,0) at the SelectSell depth. SetSelectCell keeps
		// this z for later moves.
		Vector3	pos = getPosCell(m_SelectInfo.col, m_SelectInfo.row);
		pos.z = (int)Layer.SelectSell;
		m_SelectInfo.selectCell.transform.position = pos;

        return true;
    }

	/// <summary>
	/// A single-finger drag on the grid selects a straight run, from the cell where the touch began
	/// to the cell under the finger, locked to the dominant axis. Releasing opens the popup. The
	/// return value is not read by Update.
	/// </summary>
	private bool UpdateTouch()
    {
		if( m_GameState != GameState.play )
		{
			// プレイ中でなければ抜ける
			return false;
		}
		// Skips exactly one frame after the popup closes or a UI button sets endWaitButtonUp.
		if( m_SelectInfo.touchState == TouchState.endWaitButtonUp )
		{
			m_SelectInfo.touchState = TouchState.end;
			return false;
		}
		// Only exactly one touch is handled. When no single touch is reported during a drag, the
		// else branch opens the popup as if the finger lifted.
		if( 1 == Input.touchCount )
		{
			Vector3	touchPos;
			Vector2	screenPos = Input.GetTouch(0).position;
			touchPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y));

			if( TouchState.popup == m_SelectInfo.touchState )
			{
				RectTransform	popup = m_SelectInfo.touchPopup.GetComponent<RectTransform>();
				// The popup area is built from the RectTransform's offsetMin and sizeDelta and
				// compared with the world-space touch point. Touches inside it are left to the
				// popup's buttons.
				Rect	rectPopup = new Rect(popup.offsetMin.x, popup.offsetMin.y, popup.sizeDelta.x, popup.sizeDelta.y);
				if( rectPopup.Contains(touchPos) )
				{	// ポップアップ部分ならなにもしない
					return true;
				}
				HideTouchPopup(false);
			}
			// 選択枠内かどうかをチェック
			if( !m_LevelInfo.rectGrid.Contains(new Vector2(touchPos.x, touchPos.y)) )
			{
				if( TouchState.popup == m_SelectInfo.touchState )
				{	// ポップアップ非表示
					HideTouchPopup(false);
				}
				return false;
			}
			m_SelectInfo.touchEndPos = touchPos;
			if( TouchPhase.Began == Input.GetTouch(0).phase )
			{
				m_SelectInfo.touchStartPos = touchPos;	// 移動で選択マスが動くので、始まりの位置を記録。移動でタッチ終了の場合に使われる
			}
			// 今回選択したマス
			m_SelectInfo.touchStartRowCol = GetCellPos(m_SelectInfo.touchStartPos);
			// 移動中のマスの位置
			Vector3	targetPos = m_SelectInfo.touchEndPos;
			// Locks the run to one axis. From start (1, 1) to finger (3, 1.4), |dx| 2 beats |dy|
			// 0.4, so the end keeps the start's y and the run is horizontal. Ties go vertical.
			Vector3	moveLength = m_SelectInfo.touchEndPos - m_SelectInfo.touchStartPos;
			if( Mathf.Abs(moveLength.x) > Mathf.Abs(moveLength.y) )
			{
				targetPos.y = m_SelectInfo.touchStartPos.y;
			}
			else
			{
				targetPos.x = m_SelectInfo.touchStartPos.x;
			}
			m_SelectInfo.touchEndRowCol = GetCellPos(targetPos);

			// Began hides the keyboard selection frame. Moved and Stationary continue the drag,
			// and any other phase (ended or canceled) opens the popup.
			if( TouchPhase.Began == Input.GetTouch(0).phase )
			{
				m_SelectInfo.selectCell.SetActive(false);
				m_SelectInfo.touchState = TouchState.moving;
			}
			else if( TouchPhase.Moved == Input.GetTouch(0).phase || TouchPhase.Stationary == Input.GetTouch(0).phase )
			{	// ドラッグ
				m_SelectInfo.touchState = TouchState.moving;
			}
			else
			{	// 移動状態でなくなる＝タッチ終了
				ShowTouchPopup();
			}
		}
		else if( TouchState.moving == m_SelectInfo.touchState )
		{
			ShowTouchPopup();
		}
		if( TouchState.moving == m_SelectInfo.touchState )
		{
			UpdateTouchSelectCell();
		}
		return true;
	}
	/// <summary>
	/// Acts only while the popup is open. It crosses every cell of the dragged run, then closes the
	/// popup and moves the selection to the run's end.
	/// </summary>
	public void OnButtonTouchCheck()
	{
		if( TouchState.popup != m_SelectInfo.touchState )
		{
			return;
		}
		GlobalManager.Instance.PlaySoundEffect("sound_control");
		WorkSelectCell(true);
		HideTouchPopup(false);
	}
	/// <summary>
	/// Same flow as OnButtonTouchCheck, but marks the run.
	/// </summary>
	public void OnButtonTouchMark()
	{
		if( TouchState.popup != m_SelectInfo.touchState )
		{
			return;
		}
		GlobalManager.Instance.PlaySoundEffect("sound_control");
		WorkSelectCell(false);
		HideTouchPopup(false);
	}
	// ○×ポップアップを出す
	private void ShowTouchPopup()
	{
		// The popup shows the run length in cells. The run is axis-locked, so the distance is a
		// whole number, and start (2, 3) to end (6, 3) shows "5".
		m_SelectInfo.touchState = TouchState.popup;
		float	length = Vector2.Distance(m_SelectInfo.touchStartRowCol, m_SelectInfo.touchEndRowCol);
		m_SelectInfo.touchPopup.gameObject.SetActive(true);
		m_SelectInfo.touchPopup.FindChild("count").GetComponent<Text>().text = System.Convert.ToString(length + 1);
		m_SelectInfo.touchEndPos.z = m_SelectInfo.touchPopup.position.z;
		// ポップアップの位置調整(座標値を現在タッチしている位置にする)
		m_SelectInfo.touchPopup.position = m_SelectInfo.touchEndPos;
		RectTransform	popupRect = m_SelectInfo.touchPopup.GetComponent<RectTransform>();
		// If the popup's right edge passes the grid's right edge, it is shifted left by the
		// overhang.
		if( m_LevelInfo.rectGrid.xMax < popupRect.offsetMax.x )
		{	// タッチ終了がグリッド枠に掛かってしまう場合はスライドさせて戻す
			Vector3	popupPos = m_SelectInfo.touchEndPos;
			popupPos.x -= popupRect.offsetMax.x - m_LevelInfo.rectGrid.xMax;
			m_SelectInfo.touchPopup.position = popupPos;
		}
	}
	/// <summary>
	/// Every caller here passes false, which also hides the drag markers and moves the selection
	/// frame to the run's end cell. That end cell then becomes the start point for keyboard moves.
	/// </summary>
	private void HideTouchPopup(bool isHideOnly)
	{
		m_SelectInfo.touchState = TouchState.endWaitButtonUp;
		m_SelectInfo.touchPopup.gameObject.SetActive(false);

		if( isHideOnly )
		{
			return;
		}
		m_SelectInfo.selectCell.SetActive(true);
		m_SelectInfo.touchStart.gameObject.SetActive(false);
		m_SelectInfo.touchEnd.gameObject.SetActive(false);
		for( int i = 0; i < m_SelectInfo.touchMiddle.Length; i++ )
		{
			m_SelectInfo.touchMiddle[i].gameObject.SetActive(false);
		}
		// 選択枠を移動したので、移動先のセルの情報を覚えておく
		SetSelectCell(m_SelectInfo.touchEndRowCol.y, m_SelectInfo.touchEndRowCol.x, true);
	}
	//マスの位置情報更新
	private void UpdateTouchSelectCell()
	{
		// All middle markers are hidden first, so a shorter run does not leave markers from a
		// longer one.
		for( int i = 0; i < m_SelectInfo.touchMiddle.Length; i++ )
		{
			m_SelectInfo.touchMiddle[i].gameObject.SetActive(false);
		}
		float	length = Vector2.Distance(m_SelectInfo.touchStartRowCol, m_SelectInfo.touchEndRowCol);
		// A zero-length drag acts as a plain single-cell selection. A longer one hides the frame,
		// but the number lines and selection indices still follow the end cell.
		if( 0f == length )
		{
			m_SelectInfo.selectCell.SetActive(true);
			m_SelectInfo.touchStart.gameObject.SetActive(false);
			m_SelectInfo.touchEnd.gameObject.SetActive(false);
			SetSelectCell(m_SelectInfo.touchStartRowCol.y, m_SelectInfo.touchStartRowCol.x, true);
		}
		else if( 0 < length )
		{
			m_SelectInfo.selectCell.SetActive(false);
			SetTouchSelectCell();
			SetSelectCell(m_SelectInfo.touchEndRowCol.y, m_SelectInfo.touchEndRowCol.x, false);
		}
	}
	// ポップアップで選んだ状態でブロックを選んだり、バツを付けてくれる
	private void WorkSelectCell(bool isCheck)
	{
		// Applies the action to the start cell, then the end cell, then the cells between. Start
		// col 2 and end col 6 give length 4, so the loop runs i = 0..2 and visits cols 3, 4 and 5.
		// CheckCell toggles, so crossing a run that is already crossed clears it.
		float	length = Vector2.Distance(m_SelectInfo.touchStartRowCol, m_SelectInfo.touchEndRowCol);
		if( 0f == length )
		{
			if( isCheck )
			{
				CheckCell((int)m_SelectInfo.touchStartRowCol.y, (int)m_SelectInfo.touchStartRowCol.x);
			}
			else
			{
				MarkCell((int)m_SelectInfo.touchStartRowCol.y, (int)m_SelectInfo.touchStartRowCol.x);
			}
			return;
		}
		if( isCheck )
		{
			CheckCell((int)m_SelectInfo.touchStartRowCol.y, (int)m_SelectInfo.touchStartRowCol.x);
			CheckCell((int)m_SelectInfo.touchEndRowCol.y, (int)m_SelectInfo.touchEndRowCol.x);
		}
		else
		{
			MarkCell((int)m_SelectInfo.touchStartRowCol.y, (int)m_SelectInfo.touchStartRowCol.x);
			MarkCell((int)m_SelectInfo.touchEndRowCol.y, (int)m_SelectInfo.touchEndRowCol.x);
		}
		int	rowA = (int)m_SelectInfo.touchStartRowCol.y;
		int	colA = (int)m_SelectInfo.touchStartRowCol.x;
		Vector2	moveLen = m_SelectInfo.touchEndRowCol - m_SelectInfo.touchStartRowCol;
		// length - 2 leaves out the two end cells already handled. A length of 1 runs no
		// iterations.
		for( int i = 0; i <= length - 2f; i++ )
		{
			if( 0f < moveLen.x )
			{
				colA++;
			}
			else if( 0f > moveLen.x )
			{
				colA--;
			}
			else if( 0f < moveLen.y )
			{
				rowA++;
			}
			else if( 0f > moveLen.y )
			{
				rowA--;
			}
			if( isCheck )
			{
				CheckCell(rowA, colA);
			}
			else
			{
				MarkCell(rowA, colA);
			}
		}
	}
	/// <summary>
	/// Shows arrow-like start and end markers rotated about Vector3.back by drag direction. Right
	/// gives 0/180 and left 180/0. Downward (increasing row) gives 90/270 and upward 270/90. Middle
	/// markers use 0 for horizontal runs and 90 for vertical ones. A run has length - 1 middle
	/// cells, which always fits the array sized in loadMap.
	/// </summary>
	private void SetTouchSelectCell()
	{
		m_SelectInfo.touchStart.gameObject.SetActive(true);
		m_SelectInfo.touchEnd.gameObject.SetActive(true);
		SetPosTouchSelectCell(m_SelectInfo.touchStart, m_SelectInfo.touchStartRowCol.y, m_SelectInfo.touchStartRowCol.x);
		SetPosTouchSelectCell(m_SelectInfo.touchEnd, m_SelectInfo.touchEndRowCol.y, m_SelectInfo.touchEndRowCol.x);

		float	length = Vector2.Distance(m_SelectInfo.touchStartRowCol, m_SelectInfo.touchEndRowCol);
		Vector2	moveLen = m_SelectInfo.touchEndRowCol - m_SelectInfo.touchStartRowCol;
		if( 0f < moveLen.x )
		{
			m_SelectInfo.touchStart.rotation = Quaternion.AngleAxis(0, Vector3.back);
			m_SelectInfo.touchEnd.rotation = Quaternion.AngleAxis(180, Vector3.back);
			if( 1f < length )
			{
				for( int i = 0; i <= length - 2f; i++ )
				{
					m_SelectInfo.touchMiddle[i].gameObject.SetActive(true);
					SetPosTouchSelectCell(m_SelectInfo.touchMiddle[i], m_SelectInfo.touchStartRowCol.y, m_SelectInfo.touchStartRowCol.x + i + 1);
					m_SelectInfo.touchMiddle[i].rotation = Quaternion.AngleAxis(0, Vector3.back);
				}
			}
		}
		else if( 0f > moveLen.x )
		{
			m_SelectInfo.touchStart.rotation = Quaternion.AngleAxis(180, Vector3.back);
			m_SelectInfo.touchEnd.rotation = Quaternion.AngleAxis(0, Vector3.back);
			if( 1f < length )
			{
				for( int i = 0; i <= length - 2f; i++ )
				{
					m_SelectInfo.touchMiddle[i].gameObject.SetActive(true);
					SetPosTouchSelectCell(m_SelectInfo.touchMiddle[i], m_SelectInfo.touchStartRowCol.y, m_SelectInfo.touchStartRowCol.x - i - 1);
					m_SelectInfo.touchMiddle[i].rotation = Quaternion.AngleAxis(0, Vector3.back);
				}
			}
		}
		else if( 0f < moveLen.y )
		{
			m_SelectInfo.touchStart.rotation = Quaternion.AngleAxis(90, Vector3.back);
			m_SelectInfo.touchEnd.rotation = Quaternion.AngleAxis(270, Vector3.back);
			if( 1f < length )
			{
				for( int i = 0; i <= length - 2f; i++ )
				{
					m_SelectInfo.touchMiddle[i].gameObject.SetActive(true);
					SetPosTouchSelectCell(m_SelectInfo.touchMiddle[i], m_SelectInfo.touchStartRowCol.y + i + 1, m_SelectInfo.touchStartRowCol.x);
					m_SelectInfo.touchMiddle[i].rotation = Quaternion.AngleAxis(90, Vector3.back);
				}
			}
		}
		else if( 0f > moveLen.y )
		{
			m_SelectInfo.touchStart.rotation = Quaternion.AngleAxis(270, Vector3.back);
			m_SelectInfo.touchEnd.rotation = Quaternion.AngleAxis(90, Vector3.back);
			if( 1f < length )
			{
				for( int i = 0; i <= length - 2f; i++ )
				{
					m_SelectInfo.touchMiddle[i].gameObject.SetActive(true);
					SetPosTouchSelectCell(m_SelectInfo.touchMiddle[i], m_SelectInfo.touchStartRowCol.y - i - 1, m_SelectInfo.touchStartRowCol.x);
					m_SelectInfo.touchMiddle[i].rotation = Quaternion.AngleAxis(90, Vector3.back);
				}
			}
		}
	}
	// 座標からマス目上の行列を取得
	// 戻値：行列（マス目No.）
	private Vector2 GetCellPos(Vector3 pos)
	{
		// Converts a world point to whole cell indices, measured right and down from posStart.
		// With posStart (0, 0), 0.5 cells and point (1.2, -0.7), the offset is (1.2, 0.7), so
		// column 2 and row 1.
		Vector2	rowCol = Vector2.zero;
		Vector3 p = new Vector3();
		p.x = pos.x - m_LevelInfo.posStart.x;
		p.y = m_LevelInfo.posStart.y - pos.y;
		rowCol.x = Mathf.Floor(p.x / m_LevelInfo.cellWidth);
		rowCol.y = Mathf.Floor(p.y / m_LevelInfo.cellHeight);
		return rowCol;
	}
	//セレクトセルのマス目移動
	private void SetSelectCell(float row,float col,bool isSetCell)
	{		
		//位置取得
		Vector3	pos = m_SelectInfo.selectCell.transform.position;
		// Same center formula as getPosCell, but the frame keeps its own z. With isSetCell false,
		// only the number lines and the stored row and col change, and the hidden frame stays put.
		pos.x = m_LevelInfo.posCellStart.x + col * m_LevelInfo.cellWidth;
		pos.y = m_LevelInfo.posCellStart.y - row * m_LevelInfo.cellHeight;
		if( isSetCell )
		{
			m_SelectInfo.selectCell.transform.position = pos;
		}

		//マス目行間移動(横)
		Vector3	topPos = m_SelectInfo.topNumberLine.transform.position;
		topPos.x = pos.x;
		m_SelectInfo.topNumberLine.transform.position = topPos;
		//マス目行間移動(縦)
		Vector3	leftPos = m_SelectInfo.leftNumberLine.transform.position;
		leftPos.y = pos.y;
		m_SelectInfo.leftNumberLine.transform.position = leftPos;

		//セル管理(マス目)を更新する
		m_SelectInfo.row = (int)row;
		m_SelectInfo.col = (int)col;	
	}
	private void SetPosTouchSelectCell(Transform obj, float row, float col)
	{
		//位置取得
		Vector3	pos = obj.position;
		// Centers a drag marker on the given cell and keeps the marker's z.
		pos.x = m_LevelInfo.posCellStart.x + col * m_LevelInfo.cellWidth;
		pos.y = m_LevelInfo.posCellStart.y - row * m_LevelInfo.cellHeight;
		obj.position = pos;
	}

	public struct BlockInfo
	{
		/// <summary>
		/// blockColor is -1 for a cell that must stay blank. obj holds that cell's cross or wrong
		/// mark, never a correct mark.
		/// </summary>
		public int blockColor;
		public BlockState state;
		public GameObject obj;
	};

	public struct LevelInfo
	{
		public int		idxTheme;
		public int		idxPuzzle;
		public string	name;
		public string	img;
		public int		level;
		public string	resLastName;
		public BlockInfo[,]	block;
		
		/// <summary>
		/// posStart is the grid's top-left corner in world space, and posCellStart is the center of
		/// cell (0,0). rectGrid spans the whole grid downward from posStart and limits which
		/// touches count.
		/// </summary>
		public Vector3 	posStart;
		public Vector3	posCellStart;
		public Rect		rectGrid;

		public int		row;			//行
		public int		col;			//列
		public float	cellWidth;			//セル１つ毎の横幅
		public float	cellHeight;			//セル１つ毎の縦幅

		public GameObject GUI;
		/// <summary>
		/// isCompleteHorizontalLine is indexed by row and isCompleteVerticalLine by column. Each
		/// entry becomes true once every colored cell in that line is marked, or at load when the
		/// line has no colored cell.
		/// </summary>
		public bool[]	isCompleteHorizontalLine;// 列完成フラグ
		public bool[]	isCompleteVerticalLine;// 行完成フラグ
	};

	public struct SelectInfo
	{
		/// <summary>
		/// row and col are the keyboard selection. touchStartRowCol and touchEndRowCol hold
		/// whole-number cell indices with the column in x and the row in y. touchStartPos and
		/// touchEndPos are world points of the current drag.
		/// </summary>
		public int			row;
		public int			col;
		public GameObject	selectCell;
		public GameObject	leftNumberLine;
		public GameObject	topNumberLine;
		public Transform	touchStart;
		public Transform	touchMiddleAddPos;
		public Transform[]	touchMiddle;
		public Transform	touchEnd;
		public Transform	touchPopup;
		public TouchState	touchState;
		public Vector3		touchStartPos;
		public Vector3		touchEndPos;
		public Vector2		touchStartRowCol;
		public Vector2		touchEndRowCol;
	};
}
