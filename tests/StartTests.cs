/*
 * Checks that a fresh start lands on the menu with the start-up values already set, even before
 * any wait.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartsOnTheMenuAndShowsWhatTheScriptsComputed()
	{
		Play.Menu();
		Assert.Contains("label_Money: 5000", Play.Do("show"));
		Assert.Equal(Color.blue, Play.Find<UISprite>("Level1").color);
	}

	[Fact]
	public void TheFirstTypedCommandFindsTheMenuStarted()
	{
		Play.Start();
		Assert.Contains("label_CarBoughtGarage: Car Unlocked", Play.Do("click MainMenuPlay", "show"));
	}
}
