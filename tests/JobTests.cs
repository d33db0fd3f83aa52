// One short test a job of the game, through the example's scenes, driven by taps, keys and frames.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// The tap shows a ring of 10 small eggs, enabled and disabled together, on the next frame; the
	/// frame after that loads mainMenu.
	/// </summary>
	[Fact]
	public void SplashTapShowsTheEggRingAndLoadsTheMenu()
	{
		Play.Start("splash");
		Assert.True(Play.Shows("splashTexture"));
		Host.Tap(10, 10);
		Host.Frames(1);
		Assert.Equal(10, Play.Drawn("eggSmallDisabled").Count() + Play.Drawn("eggSmall").Count());
		Host.Frames(1);
		Assert.Contains("Loading scene mainMenu", Play.log);
	}

	/// <summary>
	/// A tap at 480, 320, the centre of the 960 × 640 screen, opens the main page. Its buttons lead
	/// on: 1 opens options, 2 logs a quit and 0 opens the level choice.
	/// </summary>
	[Fact]
	public void WelcomeOpensTheMainPageWhoseButtonsLeadOn()
	{
		Play.Menu();
		Host.Tap(480, 320);
		Host.Frames(1);
		Assert.Equal(3, Play.Drawn("").Count(b => b.style.StartsWith("mainButtonsStyle")));
		Play.TapMain(1);
		Assert.True(Play.Shows("titleOptions"));
		Play.Tap("menuButtonStyle");
		Play.TapMain(2);
		Assert.Contains("Application.Quit", Play.log);
		Play.TapMain(0);
		Assert.True(Play.Shows("titleChooseLevel"));
	}

	[Fact]
	public void LevelSelectionShowsProgressPagesAndStartsTheChosenLevel()
	{
		Play.Menu(MainMenuGUI.ScreenMenu.LevelSelection);
		// These are saved after the menu is up, so Host.Load rebuilds the menu to read them. Medal
		// 3 draws medalTexture2, and 120 appears both as the level score and as the total.
		PlayerPrefs.SetInt("level0medal", 3);
		PlayerPrefs.SetInt("level0score", 120);
		PlayerPrefs.SetInt("level1medal", 0);
		PlayerPrefs.SetInt("level", 1);
		Host.Load("mainMenu");
		Assert.True(Play.Shows("medalTexture2"));
		Assert.True(Play.Shows("120"));
		Assert.True(Play.Shows("120 pts total"));
		Assert.Equal(3, Play.Drawn("lockTexture").Count());
		Play.Tap("rightArrowStyle");
		Assert.True(Play.Shows("6"));
		Play.Tap("leftArrowStyle");
		// This tap selects a level, shown by medalBoxOn; Go then draws the egg ring, and the next
		// frame starts level number 1.
		Host.Tap(352, 324);
		Host.Frames(1);
		Assert.True(Play.Shows("medalBoxOn"));
		Play.Tap("goButtonStyle");
		Assert.True(Play.Shows("eggSmallDisabled"));
		Host.Frames(1);
		Assert.Contains("Loading scene game", Play.log);
		Assert.Equal(1, Level.levelNumber);
	}

	[Fact]
	public void HowToPlayPagesGoForwardBackAndToSettings()
	{
		Play.Menu(MainMenuGUI.ScreenMenu.Options);
		PlayerPrefs.SetInt("accelControl", 0);
		PlayerPrefs.SetFloat("accelSensitivity", 8);
		Player.accelControl = true;
		Play.Tap("howToPlayButtonStyle");
		Assert.True(Play.Shows("howToPlayTexture1"));
		// Three right taps go from page 1 to page 4.
		for (int page = 2; page <= 4; page++) Play.Tap("rightArrowStyle");
		Assert.True(Play.Shows("howToPlayTexture4"));
		Play.Tap("leftArrowStyle");
		Assert.True(Play.Shows("howToPlayTexture3"));
		// Passing through the settings page back to the main page must leave both saved values as
		// set, even though Player.accelControl is true.
		Play.Tap("settingsButtonStyle");
		Assert.True(Play.Shows("controlModeTexture"));
		Play.Tap("menuButtonStyle");
		Assert.Equal(3, Host.Screen.Count(b => b.style.StartsWith("mainButtonsStyle")));
		Assert.Equal(0, PlayerPrefs.GetInt("accelControl"));
		Assert.Equal(8f, PlayerPrefs.GetFloat("accelSensitivity"));
	}

	[Fact]
	public void SettingsAreSavedAndReadByTheGame()
	{
		Play.Menu(MainMenuGUI.ScreenMenu.Options);
		Play.Tap("settingsButtonStyle");
		Play.Tap("touchModeOff");
		// touchModeOff saves accelControl 0 at once.
		Assert.Equal(0, PlayerPrefs.GetInt("accelControl", -1));
		Play.Tap("rightArrowStyle");
		GUIRecord slider = Host.Screen.First(r => r.kind == "HorizontalSlider");
		// A tap one unit inside the slider's right end gives about 10. Loading the game then
		// copies that value over Player.accelSensitivity and clears Player.accelControl.
		Host.Tap(slider.rect.x + slider.rect.width - 1, slider.rect.y + 1);
		Play.Tap("menuButtonStyle");
		Assert.Equal(10f, PlayerPrefs.GetFloat("accelSensitivity"), 1);
		Player.accelSensitivity = 2;
		Play.Game(0);
		Assert.Equal(10f, Player.accelSensitivity, 1);
		Assert.False(Player.accelControl);
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, "OpenURL: http://www.studio.example")]
	[InlineData(RuntimePlatform.Android, "OpenURL: https://market.android.com/details?id=com.example.")]
	public void FullVersionContinueOpensTheStore(RuntimePlatform platform, string logged)
	{
		Play.Menu(MainMenuGUI.ScreenMenu.FullVersion, platform);
		Play.Tap("continueButtonStyle");
		Assert.Contains(Play.log, l => l.StartsWith(logged));
	}

	[Fact]
	public void TenTitleTapsWipeProgress()
	{
		// Nine taps on the title leave progress alone; the tenth empties every preference and
		// reloads the menu.
		Play.Menu(MainMenuGUI.ScreenMenu.LevelSelection);
		PlayerPrefs.SetInt("level3medal", 2);
		for (int i = 0; i < 9; i++) Play.Tap("titleChooseLevel");
		Assert.Equal(2, PlayerPrefs.GetInt("level3medal"));
		Play.Tap("titleChooseLevel");
		Assert.Empty(Host.Prefs);
		Host.Frames(1);
		Assert.Contains("Loading scene mainMenu", Play.log);
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, "OpenURL: ")]
	[InlineData(RuntimePlatform.WindowsWebPlayer, "ExternalEval: document.getElementById('scores').src = \"")]
	public void HighscoresButtonOpensTheDisplayPageWithTheDeviceId(RuntimePlatform platform, string logged)
	{
		Play.Menu(MainMenuGUI.ScreenMenu.LevelSelection, platform);
		Play.Tap("Highscores");
		// Only the web player wraps the URL in a script for the page. "OpenURL: " has exactly 9
		// characters, so logged.Length > 9 picks out the script case and adds its closing quote
		// and semicolon.
		Assert.Contains(logged + Scenes.scoreServer + "display?scoreboard=" + Scenes.Board("globalScoreBoard") + "&guid=" + PlayerPrefs.GetString("GUID") + "&os=" + platform + (logged.Length > 9 ? "\";" : ""), Play.log);
	}

	[Fact]
	public void MenuCameraCirclesTheOrigin()
	{
		Play.Menu();
		Transform camera = ((Camera)Object.FindObjectsOfType(typeof(Camera))[0]).transform;
		Vector3 p = camera.position;
		// The menu camera starts 10 from the y axis at height 3. 50 frames later its x must differ
		// at one decimal place.
		Assert.Equal(10, System.Math.Sqrt(p.x * p.x + p.z * p.z), 2);
		Assert.Equal(3, p.y, 3);
		Host.Frames(50);
		Assert.NotEqual(p.x, camera.position.x, 1);
	}
}
