/*
 * Checks the option window, pooled sound effects, banner ads and saved settings by driving the
 * game through Play's command lines and reading back the screen text and the captured console
 * output. Most tests first press Space and wait 0.6 seconds to reach the theme chooser, then open
 * the options there. Sound checks look for console lines such as "sound: name" and "sound stopped:
 * name", and sprite checks compare the bracketed sprite name that Shown returns. The last test
 * points Host at a temporary prefs file and starts a fresh Player to see which values survive a
 * restart.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OptionsSoundAdsTests : Play
{
	[Fact]
	public void SoundAndMusicToggleTheirSpritesAndStopOrStartTheSound()
	{
		Do("key Space", "wait 0.6", "click Button_Option");
		// Discards what opening the options printed, so the next assertions see only the toggle
		// clicks.
		Printed();
		Do("click Button_Sound");
		Assert.Equal("[option_off]", Shown("Button_Sound"));
		// Muting prints no "sound:" line at all; the click that unmutes again plays sound_control.
		Assert.DoesNotContain("sound:", Printed());
		Do("click Button_Sound");
		Assert.Equal("[option_on]", Shown("Button_Sound"));
		Assert.Contains("sound: sound_control", Printed());

		// Music toggles on its own: off stops the bgm source, on restarts it looping.
		Do("click Button_BGM");
		Assert.Equal("[option_off]", Shown("Button_BGM"));
		Assert.Contains("sound stopped: bgm", Printed());
		Do("click Button_BGM");
		Assert.Equal("[option_on]", Shown("Button_BGM"));
		Assert.Contains("sound: bgm (loop)", Printed());
	}

	[Fact]
	public void LanguageListMarksTheCurrentOneAndAChoiceAppliesItAndChangesTheFlag()
	{
		Do("key Space", "wait 0.6", "click Button_Option");
		// With English as the setup's starting language, the flag on Button_Lang shows english.
		Assert.Equal("[english]", Shown("Button_Lang/img"));
		Do("click Button_Lang");
		// The current language's button uses the orange sprite and every other one the yellow
		// sprite.
		Assert.Equal("[orangeButton]", Shown("languageWnd/Button_English"));
		Assert.Equal("[yellowButton]", Shown("languageWnd/Button_Japan"));
		// The option window's buttons cannot be found while the list is open, and they come back
		// once a language is chosen.
		Assert.Null(Player.FindButton("Button_Sound"));
		Do("click Button_Japan");
		Assert.Null(Shown("languageWnd/Button_Japan"));
		Assert.Equal("[japan]", Shown("Button_Lang/img"));
		Assert.Equal(Language.Japan, Global.m_DisplayLanguage);
		Assert.NotNull(Player.FindButton("Button_Sound"));
		// Reopening the list now marks Japanese orange and English yellow.
		Do("click Button_Lang");
		Assert.Equal("[orangeButton]", Shown("languageWnd/Button_Japan"));
		Assert.Equal("[yellowButton]", Shown("languageWnd/Button_English"));
	}

	[Fact]
	public void ExitQuitsAndIsShownOnlyInTheChooserAndNotOnIPhone()
	{
		Do("key Space", "wait 0.6", "click Button_Option");
		// In the chooser the exit button is shown and the give-up button is absent.
		Assert.Equal("[-]", Shown("Button_GameExit"));
		Assert.Null(Shown("Button_Giveup"));
		Do("click Button_GameExit");
		Assert.True(Host.quit);

		Host.quit = false;
		// On iPhone, after starting a puzzle, giving up and reopening the options in the chooser,
		// the window is open (the sound toggle shows) but has no exit button.
		Application.platform = RuntimePlatform.IPhonePlayer;
		Do("click Button_Back", "click ThemePanel/btn0", "click PuzzlePanel/btn0", "key Escape", "click Button_Giveup", "wait 0.1", "key Escape");
		Assert.Equal("[option_on]", Shown("Button_Sound"));
		Assert.Null(Shown("Button_GameExit"));
	}

	[Fact]
	public void EffectsPlayOnceThroughPooledSoundControllersAndTheMusicLoopsAcrossScenes()
	{
		Do("key Space", "wait 0.6");
		Transform pool = ObjectPool.Instance.transform;
		// Escape plays the touch effect through a SoundController that sits at the scene root
		// while it plays and does not loop.
		Do("key Escape");
		GameObject sound = Host.Roots().Find(go => go.name == "SoundController");
		Assert.True(sound.activeSelf);
		Assert.False(sound.GetComponent<AudioSource>().loop);
		// After 2.1 seconds it is deactivated and parented back under ObjectPool's transform.
		Do("wait 2.1");
		Assert.False(sound.activeSelf);
		Assert.Same(pool, sound.transform.parent);
		Printed();
		// The next effect reuses that same object: it turns active again and no new
		// SoundController appears at the root.
		Do("key Escape");
		Assert.True(sound.activeSelf);
		Assert.Null(Host.Roots().Find(go => go.name == "SoundController"));
		Assert.Contains("sound: sound_UItouch", Printed());

		// An effect of 2.5 seconds (tests/data) goes back to the pool only once it has played out.
		Do("wait 2.1");
		// At 2.1 seconds this effect is still active; at 4.1 seconds, past its length, it is
		// inactive.
		Global.PlaySoundEffect("long_effect");
		Do("wait 2.1");
		Assert.True(sound.activeSelf);
		Do("wait 2");
		Assert.False(sound.activeSelf);

		// The BGM source is a child of GlobalManager, so entering the game scene keeps the same
		// playing source and prints no new bgm start.
		AudioSource music = Global.transform.Find("BGM").GetComponent<AudioSource>();
		Assert.True(music.loop && music.isPlaying);
		Do("key Escape", "click ThemePanel/btn0", "click PuzzlePanel/btn0");
		Assert.Same(music, Global.transform.Find("BGM").GetComponent<AudioSource>());
		Assert.True(music.isPlaying);
		Assert.DoesNotContain("sound: bgm", Printed());
	}

	[Fact]
	public void BannerShowsAndHidesOnceLoadedAndHonoursWhatWasAskedBefore()
	{
		// Requests made before GoogleMobileAd.LoadBanners print nothing; after loading, the output
		// is exactly one "banner shown" line.
		BaseAds shown = new AdsAdmob();
		BaseAds hidden = new AdsAdmob();
		shown.Init();
		hidden.Init();
		Printed();
		shown.Show();
		hidden.Show();
		hidden.Hide();
		Assert.DoesNotContain("banner", Printed());
		GoogleMobileAd.LoadBanners();
		Assert.Equal("banner shown\n", Printed());
		// Only changes print: the second Hide adds nothing, and Show after it prints again.
		shown.Hide();
		shown.Hide();
		Assert.Equal("banner hidden\n", Printed());
		shown.Show();
		Assert.Equal("banner shown\n", Printed());
	}

	[Fact]
	public void SettingsAndBestTimesLastAcrossRuns()
	{
		// A unique temp file gives this test its own prefs store; Host.prefsPath must be set after
		// Reset and before the new Player starts.
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
		Host.Reset();
		Host.prefsPath = path;
		Player = new Player();
		Player.Start();
		// Turns sound and music off, picks Spanish, then solves Heart (theme 0, puzzle 0) so a
		// best time is stored.
		Do("key Space", "wait 0.6", "click Button_Option", "click Button_Sound", "click Button_BGM", "click Button_Lang", "click Button_Spain", "click Button_Back");
		StartPuzzle(0, 0);
		SolveHeart();

		// Same path, fresh Player: clearing the output first means the check sees only startup,
		// and deleting the file after Start means what follows is what Start loaded.
		Host.Reset();
		Host.prefsPath = path;
		Printed();
		Player = new Player();
		Player.Start();
		File.Delete(path);
		Assert.DoesNotContain("sound:", Printed());
		Assert.False(Global.m_ableSound);
		Assert.False(Global.m_ableBGM);
		Assert.Equal(Language.Spain, Global.m_DisplayLanguage);
		Do("key Space", "wait 0.6");
		// The solved Heart counts toward theme 0, giving 1/10.
		Assert.Equal("\"1/10\"", Shown("ThemePanel/btn0/Text"));
	}
}
