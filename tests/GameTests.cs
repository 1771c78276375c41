/*
 * Plays puzzles through the Play harness and checks what the scene shows. StartPuzzle opens a
 * puzzle by theme and index, and Do runs its steps in order: key presses, touches at screen
 * points, lifts, clicks on named objects and waits in game time. Shown reads an object back as
 * quoted text, or as a bracketed sprite with an optional colour and a position, and gives null
 * when it is not shown; Count counts matches and Printed gives logged lines such as scene changes
 * and banner calls. Game fields such as m_PenaltyTime and the m_Debug ones are set between steps
 * to steer a run.
 */
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	[Fact]
	public void LoadShowsTheSizesBackgroundCluesNameFullTimeAndCursorTopLeft()
	{
		StartPuzzle(0, 0);
		Assert.Equal("\"Heart\"", Shown("2dGUI/Name"));
		Assert.Equal("\"10:\"", Shown("2dGUI/Time_minutes"));
		Assert.Equal("\"00\"", Shown("2dGUI/Time_seconds"));
		// Row clues list their runs after spaces and column clues stack them after bars: " 1 1" is
		// two runs of one in row 0, and "|2" is one run of two in column 0.
		Assert.Equal("\" 1 1\"", Shown("background_5/2dGUI/L0"));
		Assert.Equal("\" 3\"", Shown("background_5/2dGUI/L3"));
		Assert.Equal("\"|2\"", Shown("background_5/2dGUI/T0"));
		// On the 5 by 5 grid the top-left cell sits at (200, 1050); the later tests show each step
		// is 100 units, so column 4 is at x 600 and row 4 at y 650.
		Assert.Equal("[-] @ (200, 1050)", Shown("background_5/selectSell"));
		Assert.Null(Shown("background_10/selectSell"));
	}

	[Fact]
	public void CluesCountRunsStackColumnRunsAndShowZeroForAnEmptyLine()
	{
		StartPuzzle(1, 1);
		Assert.Null(Shown("background_5/selectSell"));
		Assert.Equal("\"Fish\"", Shown("background_10/2dGUI/Name"));
		Assert.Equal("\"0\"", Shown("background_10/2dGUI/L0"));
		Assert.Equal("\" 1 7\"", Shown("background_10/2dGUI/L2"));
		Assert.Equal("\" 7 2\"", Shown("background_10/2dGUI/L3"));
		Assert.Equal("\"|1|3\"", Shown("background_10/2dGUI/T7"));
	}

	[Fact]
	public void DebugFieldsShowTheSolutionOrPickThePuzzle()
	{
		StartPuzzle(0, 0);
		// With m_DebugShowPuzzle set, Retry loads the puzzle already filled: all 16 blocks appear,
		// the first at (300, 1050) in its colour.
		Game.m_DebugShowPuzzle = true;
		Do("key Escape", "click Button_Retry");
		Assert.Equal(16, Count("checkMarking_5/block"));
		Assert.Equal("[-] #E03030 @ (300, 1050)", Shown("checkMarking_5/block"));

		Game.m_DebugShowPuzzle = false;
		Game.m_DebugThemeIdx = 1;
		Game.m_DebugPuzzleIdx = 1;
		Do("key Escape", "click Button_Retry");
		Assert.Equal(0, Count("checkMarking_5/block"));
		Assert.Equal("\"Fish\"", Shown("2dGUI/Name"));
	}

	[Fact]
	public void ArrowKeysMoveTheCursorAndClueHighlightsAndWrapAtTheEdges()
	{
		StartPuzzle(0, 0);
		Do("key RightArrow");
		Assert.Equal("[-] @ (300, 1050)", Shown("selectSell"));
		Assert.Equal("[-] @ (300, 1160)", Shown("selectLineTop"));
		// Two LeftArrow presses from column 1 pass column 0 and wrap round to column 4 at x 600.
		Do("wait 0.1", "key LeftArrow", "wait 0.1", "key LeftArrow");
		Assert.Equal("[-] @ (600, 1050)", Shown("selectSell"));
		Do("wait 0.1", "key RightArrow");
		Assert.Equal("[-] @ (200, 1050)", Shown("selectSell"));
		Do("wait 0.1", "key UpArrow");
		// UpArrow from row 0 wraps to row 4, 1050 - 4 × 100 = 650, and the left clue highlight
		// follows to y 650.
		Assert.Equal("[-] @ (200, 650)", Shown("selectSell"));
		Assert.Equal("[-] @ (75, 650)", Shown("selectLineLeft"));
		Do("wait 0.1", "key DownArrow");
		Assert.Equal("[-] @ (200, 1050)", Shown("selectSell"));
	}

	[Fact]
	public void CursorStopsAtTheEdgeWhileAButtonIsHeld()
	{
		StartPuzzle(0, 0);
		// While the cross button at (690, 250) is held, arrows into the edge leave the cursor in
		// place instead of wrapping; after the lift the same LeftArrow wraps to x 600.
		Do("touch 690 250", "key LeftArrow", "wait 0.1", "key UpArrow");
		Assert.Equal("[-] @ (200, 1050)", Shown("selectSell"));
		Do("lift", "wait 0.1", "key LeftArrow");
		Assert.Equal("[-] @ (600, 1050)", Shown("selectSell"));
	}

	[Fact]
	public void StickMovesTheCursorEachInputDelayAndItsSpriteFollows()
	{
		StartPuzzle(0, 0);
		// Touches at (300, 250), (200, 150), (100, 250) and (200, 350) steer right, down, left and
		// up, with sprites arrow_2, arrow_3, arrow_4 and arrow_1; a lift shows arrow_0 and moves
		// nothing.
		Do("touch 300 250");
		Assert.Equal("[arrow_2]", Shown("btn_joystic"));
		Assert.Equal("[-] @ (300, 1050)", Shown("selectSell"));
		// The first step comes on the touch itself; the next comes only after the input delay,
		// which has not passed at 0.05 seconds but has by 0.12.
		Do("wait 0.05");
		Assert.Equal("[-] @ (300, 1050)", Shown("selectSell"));
		Do("wait 0.07");
		Assert.Equal("[-] @ (400, 1050)", Shown("selectSell"));
		Do("touch 200 150", "wait 0.12");
		Assert.Equal("[arrow_3]", Shown("btn_joystic"));
		Assert.Equal("[-] @ (400, 950)", Shown("selectSell"));
		Do("touch 100 250", "wait 0.12");
		Assert.Equal("[arrow_4]", Shown("btn_joystic"));
		Assert.Equal("[-] @ (300, 950)", Shown("selectSell"));
		Do("touch 200 350", "wait 0.12");
		Assert.Equal("[arrow_1]", Shown("btn_joystic"));
		Assert.Equal("[-] @ (300, 1050)", Shown("selectSell"));
		Do("lift", "wait 0.12");
		Assert.Equal("[arrow_0]", Shown("btn_joystic"));
		Assert.Equal("[-] @ (300, 1050)", Shown("selectSell"));
	}

	[Fact]
	public void FillPaintsARightCellAndGreysAFinishedLinesClue()
	{
		StartPuzzle(0, 0);
		Do("key RightArrow", "touch 520 250");
		Assert.Equal("[checkButton_click]", Shown("btn_check"));
		Assert.Equal("[-] #E03030 @ (300, 1050)", Shown("checkMarking_5/block"));
		Assert.Equal("\" 1 1\"", Shown("L0"));
		Do("lift", "wait 0.1", "key RightArrow", "wait 0.1", "key RightArrow", "touch 520 250");
		// #808080 is a grey of 128 in each channel: the stub's ToString turns 0.5 × 255 = 127.5
		// into 128.
		Assert.Equal("\" 1 1\" #808080", Shown("L0"));
		Assert.Equal("\"|4\"", Shown("T3"));
		Do("lift", "wait 0.1");
		Assert.Equal("[checkButton_nomal]", Shown("btn_check"));
	}

	[Fact]
	public void WrongFillShowsTheMarkCostsThePenaltyAndPlaysTheEffect()
	{
		StartPuzzle(0, 0);
		// The fill button is at (520, 250); filling the empty top-left cell is wrong, so the wrong
		// mark and the failure effect appear there and the penalty drops the minutes from 10 to 9.
		Do("touch 520 250");
		Assert.Equal("[-] @ (200, 1050)", Shown("xWrongMarking_5"));
		Assert.Equal("\"9:\"", Shown("2dGUI/Time_minutes"));
		Assert.Equal("[-] @ (200, 1050)", Shown("EffectFailedMark/effect"));
		Do("lift", "wait 0.6");
		Assert.Null(Shown("EffectFailedMark/effect"));
		// Filling the same cell again after the pause opens and closes adds no second wrong mark,
		// and the minutes still read 9.
		Do("key Escape", "key Escape", "touch 520 250", "lift");
		Assert.Equal(1, Count("xWrongMarking_5"));
		Assert.Equal("\"9:\"", Shown("2dGUI/Time_minutes"));
	}

	[Fact]
	public void WrongFillThatUsesUpTheTimeEndsTheGame()
	{
		StartPuzzle(0, 0);
		// A penalty of 600 seconds equals the whole 10 minutes, so one wrong fill ends the game at
		// once.
		Game.m_PenaltyTime = 600f;
		Do("touch 520 250", "lift");
		Assert.Equal("[-]", Shown("failed/failedWindow"));
		Assert.Contains("banner shown", Printed());
	}

	[Fact]
	public void CrossPutsAMarkOnAnEmptyCellAndTakesItOff()
	{
		StartPuzzle(0, 0);
		Do("touch 690 250");
		Assert.Equal("[-] @ (200, 1050)", Shown("xMarking_5"));
		Assert.Equal("[xButton_click]", Shown("btn_mark"));
		Do("lift", "wait 0.1", "touch 690 250", "lift");
		Assert.Null(Shown("xMarking_5"));
	}

	[Fact]
	public void MovingWhileAButtonIsHeldDoesTheSameToEachNewCell()
	{
		StartPuzzle(0, 0);
		// Holding fill on row 1 and stepping right four times fills the cell at each stop, 1 + 4 =
		// 5 cells, which completes and greys row 1's clue of 5.
		Do("key DownArrow", "touch 520 250", "wait 0.1", "key RightArrow", "wait 0.1", "key RightArrow", "wait 0.1", "key RightArrow", "wait 0.1", "key RightArrow");
		Assert.Equal(5, Count("checkMarking_5/block"));
		Assert.Equal("\" 5\" #808080", Shown("L1"));
		// Holding cross from column 4 of row 2 and stepping left twice marks columns 4, 3 and 2.
		Do("lift", "wait 0.1", "key DownArrow", "touch 690 250", "wait 0.1", "key LeftArrow", "wait 0.1", "key LeftArrow");
		Assert.Equal(3, Count("xMarking_5"));
	}

	[Fact]
	public void TouchRunSelectsAStraightRunAndThePopupFillsOrCrossesIt()
	{
		StartPuzzle(0, 0);
		Do("touch " + Cell(1, 0));
		Assert.Equal("[-] @ (200, 950)", Shown("background_5/selectSell"));
		// Cell(row, col) gives a cell's screen point; dragging along row 1 to column 4 marks the
		// ends at x 200 and 600 and puts a marker on each cell between, 5 - 2 = 3.
		Do("touch 410 960", "touch " + Cell(1, 4));
		Assert.Equal("[-] @ (200, 950)", Shown("TouchStart"));
		Assert.Equal("[-] @ (600, 950)", Shown("TouchEnd"));
		Assert.Equal(3, Count("TouchMiddlePos/selectSell_5_02"));
		Do("lift");
		Assert.Equal("\"5\"", Shown("TouchPopup/count"));
		Do("click TouchPopup/mark");
		Assert.Null(Shown("TouchPopup/count"));
		Assert.Equal(5, Count("checkMarking_5/block"));

		Run(4, 4, 2, 4, "check");
		Assert.Equal(3, Count("xMarking_5"));
		Assert.Equal(5, Count("checkMarking_5/block"));

		Do("touch " + Cell(4, 0));
		Assert.Equal("[-] @ (200, 650)", Shown("background_5/selectSell"));
		Assert.Equal(0, Count("TouchMiddlePos/selectSell_5_02"));
		Do("touch " + Cell(3, 0), "lift");
		Assert.Equal("\"2\"", Shown("TouchPopup/count"));
		Do("touch 400 400", "lift");
		Assert.Null(Shown("TouchPopup/count"));
		Assert.Equal(3, Count("xMarking_5"));
		Assert.DoesNotContain("Exception", Printed());

		// A grid taller than it is wide, 10 rows of 5 columns: a run down the whole first column.
		Host.Roots().Find(go => go.name == "BackgroundPack").transform.Find("background_10").GetComponent<MapInfo>().m_Col = 5;
		Game.m_DebugThemeIdx = 1;
		// Retry loads a theme 1 puzzle on the changed grid; the drag from (175, 1075) to (175,
		// 625) spans all 10 rows, so the popup counts 10 and 10 - 2 = 8 cells get middle markers.
		Do("key Escape", "click Button_Retry", "touch 175 1075", "touch 175 625", "lift");
		Assert.Equal("\"10\"", Shown("TouchPopup/count"));
		Assert.Equal(8, Count("TouchMiddlePos/selectSell_10_02"));
		Assert.DoesNotContain("Exception", Printed());
	}

	[Fact]
	public void WinShowsTheResultStoresTheTimeAndNextOrBackGoOn()
	{
		StartPuzzle(0, 0);
		// Sixty-five seconds of play give a result of 1:05, the elapsed time rather than the 8:55
		// left on the countdown, and that time is stored for the puzzle.
		Do("wait 65");
		Printed();
		SolveHeart();
		Assert.Equal("[heart]", Shown("resultWindow/Image_MapIcon"));
		Assert.Equal("\"Heart\"", Shown("resultWindow/Text_Name"));
		Assert.Equal("\"1:\"", Shown("resultWindow/Time_minutes"));
		Assert.Equal("\"05\"", Shown("resultWindow/Time_seconds"));
		Assert.Contains("banner shown", Printed());
		Assert.InRange(Global.GetPuzzleTime(0, 0), 65f, 66f);

		Do("click next");
		Assert.Null(Shown("resultWindow/Text_Name"));
		Assert.Equal("\"Arrow\"", Shown("2dGUI/Name"));
		Assert.Equal(0, Count("checkMarking_5/block"));
		Assert.Contains("banner hidden", Printed());

		Game.m_DebugPuzzleIdx = 9;
		Do("key Escape", "click Button_Retry");
		Assert.Equal("\"Diamond\"", Shown("2dGUI/Name"));
		Game.m_DebugPuzzleIdx = 0;
		Game.onButtonNext();
		Do("wait 0.1");
		Assert.Contains("scene: selectCat", Printed());
		Assert.Equal("\"1:05\"", Shown("PuzzlePanel/btn0/Text_Top"));
	}

	[Fact]
	public void BackFromTheResultReturnsToTheChooserOnThatTheme()
	{
		StartPuzzle(0, 0);
		SolveHeart();
		Do("click back", "wait 0.1");
		Assert.Contains("scene: selectCat", Printed());
		Assert.Equal("\"Heart\"", Shown("PuzzlePanel/btn0/Text_Bottom"));
		Assert.Equal("\"0:00\"", Shown("PuzzlePanel/btn0/Text_Top"));
	}

	[Fact]
	public void BestTimeIsKeptOnlyWhenFirstOrFaster()
	{
		// The stored 10 seconds beats the later 20-second solve and is kept; the 5-second solve
		// started from the chooser replaces it.
		Global.SetPuzzleTime(0, 0, 10f);
		StartPuzzle(0, 0);
		Do("wait 20");
		SolveHeart();
		Assert.Equal(10f, Global.GetPuzzleTime(0, 0));
		Do("click back", "wait 0.1", "click PuzzlePanel/btn0", "wait 5");
		SolveHeart();
		Assert.InRange(Global.GetPuzzleTime(0, 0), 5f, 6f);
	}

	[Fact]
	public void TimerCountsDownAndTimeOutShowsTheFailedDialogThenAnyKeyReturns()
	{
		StartPuzzle(0, 0);
		// 600 - 61.5 = 538.5 seconds remain, and the display reads 8:59.
		Do("wait 61.5");
		Assert.Equal("\"8:\"", Shown("2dGUI/Time_minutes"));
		Assert.Equal("\"59\"", Shown("2dGUI/Time_seconds"));
		Printed();
		// 539 more seconds pass the 600-second limit, so the seconds show 00 and the failed window
		// and banner appear.
		Do("wait 539");
		Assert.Equal("[-]", Shown("failed/failedWindow"));
		Assert.Equal("\"00\"", Shown("2dGUI/Time_seconds"));
		Assert.Contains("banner shown", Printed());
		// A Space press right after the time-out does not leave the scene; one a second later
		// returns to the chooser on the Basics theme and hides the banner.
		Do("key Space");
		Assert.DoesNotContain("scene:", Printed());
		Do("wait 1", "key Space", "wait 0.1");
		string printed = Printed();
		Assert.Contains("scene: selectCat", printed);
		Assert.Contains("banner hidden", printed);
		Assert.Equal("\"Basics\"", Shown("PuzzleTitle/Text"));
	}

	[Fact]
	public void PauseStopsTimerAndInputAndResumesOnEscapeOrClose()
	{
		StartPuzzle(0, 0);
		Do("click Button_Option");
		Assert.Equal("[-]", Shown("optionWindow/Button_Giveup"));
		Assert.Equal("[-]", Shown("optionWindow/Button_Retry"));
		Assert.Null(Shown("optionWindow/Button_GameExit"));
		// While paused, 5 seconds pass and an arrow and a cross press come in, yet the minutes,
		// the cursor and the marks stay as they were.
		Do("wait 5", "key RightArrow", "touch 690 250", "lift");
		Assert.Equal("\"10:\"", Shown("2dGUI/Time_minutes"));
		Assert.Equal("[-] @ (200, 1050)", Shown("selectSell"));
		Assert.Null(Shown("xMarking_5"));
		Do("key Escape");
		Assert.Null(Shown("optionWindow/Button_Retry"));
		Do("key RightArrow");
		Assert.Equal("[-] @ (300, 1050)", Shown("selectSell"));
		// Choosing Deutsch renames the puzzle to Herz; Back leaves the pause, and 1.1 seconds
		// later the running timer's seconds read 59.
		Do("key Escape", "click Button_Lang", "click Button_Deutsch", "click Button_Back", "wait 1.1");
		Assert.Null(Shown("optionWindow/Button_Retry"));
		Assert.Equal("\"Herz\"", Shown("2dGUI/Name"));
		Assert.Equal("\"59\"", Shown("2dGUI/Time_seconds"));
	}

	[Fact]
	public void GiveUpReturnsToTheChooserAndRetryStartsThePuzzleAgain()
	{
		StartPuzzle(0, 0);
		Do("touch 520 250", "lift", "key RightArrow", "key Escape", "click Button_Retry");
		Assert.Null(Shown("xWrongMarking_5"));
		Assert.Equal("\"10:\"", Shown("2dGUI/Time_minutes"));
		Assert.Equal("[-] @ (200, 1050)", Shown("selectSell"));
		Assert.Null(Shown("optionWindow/Button_Retry"));
		Do("wait 0.1", "key RightArrow");
		Assert.Equal("[-] @ (300, 1050)", Shown("selectSell"));
		Printed();
		Do("key Escape", "click Button_Giveup");
		Assert.Contains("scene: selectCat", Printed());
	}
}
