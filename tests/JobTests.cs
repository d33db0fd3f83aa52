// One short test a job of the game, through the example's scenes.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void SplashTapShowsTheEggRingAndLoadsTheMenu()
	{
		Play.Start("splash");
		Host.Frames(1);
		Assert.True(Play.Shows("splashTexture"));
		Host.Tap(10, 10);
		Host.Frames(1);
		Assert.Equal(10, Play.Drawn("eggSmallDisabled").Count() + Play.Drawn("eggSmall").Count());
		Host.Frames(1);
		Assert.Contains("Loading scene mainMenu", Play.log);
	}
}
