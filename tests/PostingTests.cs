// Highscore posting after a race, against the score server stand-in on this machine.
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>
/// The three tests share one fixed port, the static scene settings and the preferences, so they
/// depend on the assembly-wide switch in Play.cs that turns off parallel test runs.
/// </summary>
public class PostingTests
{
	const int port = 18642;

	/// <summary>
	/// Blocks on the GET through .Result and returns the page body as text; the tests then look in
	/// it for a "NAME score" entry.
	/// </summary>
	static string Board(string scoreboard)
	{
		using HttpClient client = new HttpClient();
		return client.GetStringAsync("http://127.0.0.1:" + port + "/display?scoreboard=" + scoreboard).Result;
	}

	/// <summary>Wins level 1 on the platform and answers the name prompt when it comes.</summary>
	static void WinAndType(RuntimePlatform platform, string name, int storedBest = 0)
	{
		// The server address and key are set before the splash scene loads, so every scene after
		// it sees them.
		Scenes.scoreServer = "http://127.0.0.1:" + port + "/";
		Scenes.secretKey = "test-key";
		Play.Start("splash", platform);
		// This has to come after Play.Start, which clears Host.Prefs, and before the game scene
		// loads.
		PlayerPrefs.SetInt("level0score", storedBest);
		Play.Game(0, platform);
		Play.Ride(Play.ToFinish().transform.position);
		Host.Frames(160 + 260);
		// While the name prompt is waiting, Retry is not shown yet; it shows up only once posting
		// is done.
		Assert.False(Play.Shows("Retry"));
		Host.Type(name);
		Host.Frames(30);
	}

	/// <summary>
	/// This runs once for a phone platform and once for a web player platform, and a win is posted
	/// on both.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.Android)]
	[InlineData(RuntimePlatform.WindowsWebPlayer)]
	public void WonRacePostsLevelAndTotalScoresUnderTheTypedName(RuntimePlatform platform)
	{
		HighscoreServer server = new HighscoreServer(port, "test-key");
		try {
			WinAndType(platform, "ABC");
			int score = Player.instance.score;
			// The board name is a format string; level index 0 fills it with 1, so the level's
			// board is number 1.
			Assert.Contains("ABC " + score, Board(string.Format(Scenes.Board("levelScoreBoard"), 1)));
			Assert.Contains("ABC " + score, Board(Scenes.Board("globalScoreBoard")));
			Assert.Equal(1, PlayerPrefs.GetInt("level0scorePosted"));
			Assert.Equal(score, PlayerPrefs.GetInt("TopScorePosted"));
			Assert.Equal("ABC", PlayerPrefs.GetString("TopScoreOwner"));
			Assert.True(Play.Shows("Retry"));
		} finally {
			// The server is stopped in finally, so the port is free for the next test even when an
			// assertion fails.
			server.Stop();
		}
	}

	/// <summary>
	/// The stored best of 500 has never been posted and beats the race score, so 500 is what
	/// reaches both boards.
	/// </summary>
	[Fact]
	public void AnUnpostedBestAboveTheRaceIsPostedAsTheLevelScoreAndInTheTotal()
	{
		HighscoreServer server = new HighscoreServer(port, "test-key");
		try {
			WinAndType(RuntimePlatform.Android, "LOW", 500);
			Assert.True(Player.instance.score < 500);
			Assert.Contains("LOW 500", Board(string.Format(Scenes.Board("levelScoreBoard"), 1)));
			Assert.Contains("LOW 500", Board(Scenes.Board("globalScoreBoard")));
			Assert.Equal(1, PlayerPrefs.GetInt("level0scorePosted"));
		} finally {
			server.Stop();
		}
	}

	/// <summary>
	/// No server is started on the port, so the request fails and both posted flags stay at 0.
	/// </summary>
	[Fact]
	public void WithTheServerDownTheErrorIsLoggedAndNothingIsMarkedPosted()
	{
		WinAndType(RuntimePlatform.Android, "ABC");
		Assert.Contains(Play.log, l => l.StartsWith("There was an error with the web request"));
		Assert.Equal(0, PlayerPrefs.GetInt("level0scorePosted"));
		Assert.Equal(0, PlayerPrefs.GetInt("TopScorePosted"));
	}
}
