// The rules, branches and error paths the jobs rest on.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// A medal already stored (2) survives UnlockLevel, while a level not seen before gets 0.
	/// SetLevelScore keeps the higher score and returns it, and a new higher score clears the
	/// posted flag.
	/// </summary>
	[Fact]
	public void LevelScoresNeverLoseAMedalAndAHigherScoreIsPostedAgain()
	{
		Play.Start("splash");
		PlayerPrefs.SetInt("level4medal", 2);
		LevelScore.UnlockLevel(4);
		LevelScore.UnlockLevel(5);
		Assert.Equal(2, PlayerPrefs.GetInt("level4medal"));
		Assert.Equal(0, PlayerPrefs.GetInt("level5medal"));
		LevelScore.SetLevelScore(4, 50);
		LevelScore.PostedLevelScore(4);
		Assert.Equal(50, LevelScore.SetLevelScore(4, 40));
		Assert.Equal(50, LevelScore.GetLevelScore(4, out bool posted));
		Assert.True(posted);
		LevelScore.SetLevelScore(4, 60);
		Assert.Equal(60, LevelScore.GetLevelScore(4, out posted));
		Assert.False(posted);
		LevelScore.SetLevelScore(42, 7);
		// The total is 60 from level 4 plus 7 from level 42, which makes 67.
		Assert.Equal(67, LevelScore.GetTotalScore());
	}

	/// <summary>
	/// Each row is a level and the item counts it should deal; for example, level 2 gives 23 eggs,
	/// 8 rocks and 5 bomb fish. The arrays are private, so reflection reads them.
	/// </summary>
	[Theory]
	[InlineData(0, 30, 0, 0, 0)]
	[InlineData(1, 25, 5, 0, 0)]
	[InlineData(2, 23, 8, 5, 0)]
	[InlineData(9, 21, 30, 27, 5)]
	public void ItemArraysDealEggsRocksBombFishAndSpinningSharksByLevel(int level, int eggs, int rocks, int bombFish, int sharks)
	{
		Play.Start("splash");
		Play.Game(level, race: false);
		Level l = Level.instance;
		Object[] items = (Object[])typeof(Level).GetField("itemArray", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(l);
		Object[] second = (Object[])typeof(Level).GetField("secondaryItemArray", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(l);
		Assert.Equal(eggs, items.Count(i => i == l.refEgg));
		Assert.Equal(rocks, items.Count(i => i == l.refRock));
		Assert.Equal(bombFish, items.Count(i => i == l.refBombFish));
		Assert.Equal(sharks, second.Count(i => i == l.refSpinnningShark));
		// The two arrays line up slot by slot, and a secondary item only ever sits on a slot whose
		// main item is an egg.
		Assert.All(Enumerable.Range(0, items.Length).Where(i => second[i] != null), i => Assert.Equal(l.refEgg, items[i]));
	}

	/// <summary>
	/// Level 1 picks from patterns 1 to 3, while level 5 picks from patterns 3 to 5.
	/// </summary>
	[Theory]
	[InlineData(1, new[] { "pattern1", "pattern2", "pattern3" })]
	[InlineData(5, new[] { "pattern3", "pattern4", "pattern5" })]
	public void PatternsAreChosenFromTheLevelsWindowFallingBackNearTheTablesEnd(int level, string[] window)
	{
		Play.Start("splash");
		Play.Game(level, race: false);
		Host.Frames(1);
		string[] chosen = Play.All<SurroundedBonus>().Select(b => b.name).Where(n => n.StartsWith("pattern")).ToArray();
		// Exactly two pattern bonuses are placed, and both must come from the level's window.
		Assert.Equal(2, chosen.Length);
		Assert.All(chosen, n => Assert.Contains(n, window));
	}

	/// <summary>
	/// Levels 0 to 39 get medal 2, level 40 gets medal 3, and the saved level is 38. The menu is
	/// then reloaded, so the page is worked out from these values.
	/// </summary>
	[Fact]
	public void MenuPagesStayInsideTheLevelsAndBonusLevelsOpenOnMedals()
	{
		Play.Menu(MainMenuGUI.ScreenMenu.LevelSelection);
		for (int i = 0; i < 40; i++) PlayerPrefs.SetInt("level" + i + "medal", 2);
		PlayerPrefs.SetInt("level40medal", 3);
		PlayerPrefs.SetInt("level", 38);
		Host.Load("mainMenu");
		Assert.True(Play.Shows("36") && Play.Shows("40"));
		Assert.Equal(3, PlayerPrefs.GetInt("level40medal"));
		// Using -1 as the default tells an unset key apart from a stored 0: level 41 is opened and
		// level 42 is not.
		Assert.Equal(0, PlayerPrefs.GetInt("level41medal", -1));
		Assert.Equal(-1, PlayerPrefs.GetInt("level42medal", -1));
		Play.Tap("rightArrowStyle");
		Assert.True(Play.Shows("39") && Play.Shows("bonusMedalBoxOff"));
		Assert.DoesNotContain(Host.Screen, r => r.style == "rightArrowStyle");
		Assert.Single(Play.Drawn("lockTexture"));
	}

	[Fact]
	public void PreferencesDefaultWhenNothingIsStored()
	{
		Play.Start("splash");
		// This is set to 9 before loading, so the check shows that loading puts back the default
		// of 5 when nothing is stored.
		Player.accelSensitivity = 9;
		Play.Game(0, race: false);
		Assert.Equal(5f, Player.accelSensitivity);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(0.5f, Level.instance.musicSource.volume);
		Assert.True(Player.accelControl);
	}

	/// <summary>
	/// Linux never posts. On Android a lower score that is already posted is skipped, while a
	/// higher score or an unposted best gets posted. On the web, a top posted score of 30 under the
	/// stored 50 gets posted.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, 0, 0, 0, 50, false)]
	[InlineData(RuntimePlatform.Android, 50, 1, 50, 40, false)]
	[InlineData(RuntimePlatform.Android, 50, 1, 50, 60, true)]
	[InlineData(RuntimePlatform.Android, 50, 0, 50, 40, true)]
	[InlineData(RuntimePlatform.OSXWebPlayer, 50, 1, 30, 40, true)]
	public void ScoresArePostedOnlyOnPhonesAndTheWebWhenNewOrUnposted(RuntimePlatform platform, int stored, int posted, int topPosted, int score, bool expected)
	{
		Play.Start("splash", platform);
		Play.Game(0, platform, race: false);
		PlayerPrefs.SetInt("level0score", stored);
		PlayerPrefs.SetInt("level0scorePosted", posted);
		PlayerPrefs.SetInt("TopScorePosted", topPosted);
		Player.instance.score = score;
		// The preferences are written after the scene loads and before the constructor runs, which
		// decides newPost.
		Assert.Equal(expected, new HighscorePosting(Level.instance, 0, score).newPost);
	}

	[Fact]
	public void Md5SumIsLowerCaseHex()
	{
		// The result is the 32-character lower-case hex MD5 digest of "abc".
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5.Md5Sum("abc"));
	}
}
