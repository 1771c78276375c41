/*
 * Checks the title screen, the theme chooser and the puzzle list by scripted presses, clicks,
 * swipes and waits, reading the screen text and the captured console. Some tests seed
 * GlobalManager first, through m_selectTheme or SetPuzzleTime, to see how the chooser reflects
 * that state. Screen values are quoted label text or bracketed sprite names, sometimes with an "@
 * (x, y)" position. Page turning, drag thresholds and a language change made while options cover
 * the list are each exercised through the same command flow.
 */
using UnityEngine;
using Xunit;

public class TitleAndChooserTests : Play
{
	[Fact]
	public void TitleSwapsTheButtonPlaysTheTouchAndOpensTheChooserWithNoTheme()
	{
		// Seeded with 1 so the test can show that leaving the title resets it to -1, opening the
		// chooser on the theme list.
		Global.m_selectTheme = 1;
		// Space swaps the play sprite and plays the touch sound at once; the scene change comes
		// between 0.4 and 0.6 seconds later.
		Do("key Space");
		Assert.Equal("[title_play_on] @ (400, 400)", Shown("title/playButton"));
		Assert.Contains("sound: sound_UItouch", Printed());
		Do("wait 0.4");
		Assert.DoesNotContain("scene: selectCat", Printed());
		Do("wait 0.2");
		Assert.Contains("scene: selectCat", Printed());
		Assert.Equal(-1, Global.m_selectTheme);
		Assert.Equal("\"0/10\"", Shown("ThemePanel/btn0/Text"));
	}

	[Fact]
	public void ThemeListShowsEachThemeWithIconAndClearedCountOnePageAndTheBanner()
	{
		// One stored time in theme 0 makes its counter 1/10 while theme 1 reads 0/2; with only two
		// themes, btn2 is absent and there is one page dot.
		Global.SetPuzzleTime(0, 4, 30f);
		Do("key Space", "wait 0.6");
		Assert.Equal("\"1/10\"", Shown("ThemePanel/btn0/Text"));
		Assert.Equal("[basics]", Shown("ThemePanel/btn0/Image"));
		Assert.Equal("\"0/2\"", Shown("ThemePanel/btn1/Text"));
		Assert.Equal("[animals]", Shown("ThemePanel/btn1/Image"));
		Assert.Null(Shown("ThemePanel/btn2/Text"));
		Assert.Equal(1, Count("page_Dot"));
		Assert.Contains("banner shown", Printed());
	}

	[Fact]
	public void ThemeShowsItsTitleAndPuzzlesNineToAPageAndBackReturnsToTheThemes()
	{
		// 125.7 seconds is shown as "2:05", minutes and whole seconds; an unsolved puzzle shows
		// "--:--", "???" and unknown_puzzle but still its difficulty icon.
		Global.SetPuzzleTime(0, 1, 125.7f);
		OpenTheme(0);
		Assert.Equal("\"Basics\"", Shown("PuzzleTitle/Text"));
		Assert.Equal("[basics]", Shown("PuzzleTitle/Image"));
		Assert.Equal("\"--:--\"", Shown("PuzzlePanel/btn0/Text_Top"));
		Assert.Equal("\"???\"", Shown("PuzzlePanel/btn0/Text_Bottom"));
		Assert.Equal("[unknown_puzzle]", Shown("PuzzlePanel/btn0/Img_Icon"));
		Assert.Equal("[Difficulty_5]", Shown("PuzzlePanel/btn0/Img_Level"));
		Assert.Equal("\"2:05\"", Shown("PuzzlePanel/btn1/Text_Top"));
		Assert.Equal("\"Arrow\"", Shown("PuzzlePanel/btn1/Text_Bottom"));
		Assert.Equal("[arrow]", Shown("PuzzlePanel/btn1/Img_Icon"));
		// Nine puzzle buttons fit a page, so theme 0's ten puzzles need two page dots.
		Assert.Equal(9, Count("Text_Top"));
		Assert.Equal(2, Count("page_Dot"));

		Do("click btn_theme");
		Assert.Null(Shown("PuzzleTitle/Text"));
		Assert.Equal("\"1/10\"", Shown("ThemePanel/btn0/Text"));
		Assert.Equal(1, Count("page_Dot"));
	}

	[Fact]
	public void ComingBackFromAGameReopensThatTheme()
	{
		// Giving up from theme 1 returns to the chooser opened on Animals, with its own puzzle
		// list.
		StartPuzzle(1, 0);
		Do("key Escape", "click Button_Giveup", "wait 0.1");
		Assert.Contains("scene: selectCat", Printed());
		Assert.Equal("\"Animals\"", Shown("PuzzleTitle/Text"));
		Assert.Equal("[Difficulty_10]", Shown("PuzzlePanel/btn1/Img_Level"));
	}

	[Fact]
	public void SwipeTurnsThePageClampsAtTheEndsAndSnapsBackWhenShort()
	{
		OpenTheme(0);
		// A 200-pixel leftward drag falls short and snaps back to the first page; a 350-pixel one
		// turns to the second page, which holds one puzzle and shows page_other on the first dot.
		// A further left swipe stays on the last page, and rightward swipes return to the first
		// and stay there.
		Do("touch 600 600", "touch 400 600", "lift", "wait 1");
		Assert.Equal("\"???\"", Shown("PuzzlePanel/btn8/Text_Bottom"));

		Do("touch 600 600", "touch 250 600", "lift", "wait 1");
		Assert.Null(Shown("PuzzlePanel/btn8/Text_Bottom"));
		Assert.Equal(1, Count("Text_Top"));
		Assert.Equal("[page_other]", Shown("page_Dot"));

		Do("touch 600 600", "touch 250 600", "lift", "wait 1");
		Assert.Equal(1, Count("Text_Top"));

		Do("touch 200 600", "touch 600 600", "lift", "wait 1");
		Assert.Equal(9, Count("Text_Top"));
		Assert.Equal("[page_select]", Shown("page_Dot"));

		Do("touch 200 600", "touch 600 600", "lift", "wait 1");
		Assert.Equal(9, Count("Text_Top"));
	}

	[Fact]
	public void DragOverFiftyPixelsKeepsTheReleaseFromClicking()
	{
		OpenTheme(0);
		// A 60-pixel drag before the release keeps the click from loading the game; a 20-pixel
		// drag does not.
		Do("touch 400 600", "touch 340 600", "click PuzzlePanel/btn0", "lift");
		Assert.DoesNotContain("scene: game", Printed());
		Do("touch 400 600", "touch 380 600", "click PuzzlePanel/btn0", "lift");
		Assert.Contains("scene: game", Printed());
	}

	[Fact]
	public void PickingAPuzzleStoresItHidesTheBannerAndLoadsTheGame()
	{
		// Picking the fourth puzzle hides the banner, stores theme 0 and puzzle 3, and the game
		// shows its name, House.
		OpenTheme(0);
		Printed();
		Do("click PuzzlePanel/btn3");
		string printed = Printed();
		Assert.Contains("banner hidden", printed);
		Assert.Contains("scene: game", printed);
		Assert.Equal(0, Global.m_selectTheme);
		Assert.Equal(3, Global.m_selectPuzzle);
		Assert.Equal("\"House\"", Shown("2dGUI/Name"));
	}

	[Fact]
	public void OptionsOpenAndCloseByEscapeOrButtonAndALanguageChangeRenamesThePuzzleList()
	{
		OpenTheme(0);
		// Escape opens options over the puzzle list, hiding its title and buttons; a second Escape
		// closes them.
		Do("key Escape");
		Assert.Equal("[option_on]", Shown("optionWindow/Button_Sound"));
		Assert.Null(Shown("PuzzleTitle/Text"));
		Assert.Null(Shown("PuzzlePanel/btn0/Text_Top"));
		Do("key Escape");
		Assert.Null(Shown("optionWindow/Button_Sound"));
		Assert.Equal("\"Basics\"", Shown("PuzzleTitle/Text"));

		// Closing after choosing Korean rebuilds the list's title in Korean, and exactly one title
		// line remains.
		Do("click Button_Option", "click Button_Lang", "click Button_Korean", "click Button_Back");
		Assert.Null(Shown("optionWindow/Button_Sound"));
		Assert.Equal("\"기초\"", Shown("PuzzleTitle/Text"));
		Assert.Equal(1, Count("PuzzleTitle/Text"));
	}

	[Fact]
	public void ALanguageChangeClosedOnTheThemeListLeavesTheChooserWorking()
	{
		// The same change made over the theme list prints no exception, Escape still toggles the
		// options, and a theme then opens with its Korean title.
		Do("key Space", "wait 0.6", "key Escape", "click Button_Lang", "click Button_Korean", "click Button_Back");
		Assert.DoesNotContain("Exception", Printed());
		Assert.Null(Shown("optionWindow/Button_Sound"));
		Do("key Escape");
		Assert.DoesNotContain("Exception", Printed());
		Assert.Equal("[option_on]", Shown("optionWindow/Button_Sound"));
		Do("key Escape", "click ThemePanel/btn0");
		Assert.Equal("\"기초\"", Shown("PuzzleTitle/Text"));
	}
}
