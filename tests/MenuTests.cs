/*
 * Drives the main menu through Play's typed commands, then checks the results through PlayerPrefs,
 * scene objects found by name, and the static fields of MenuController and CarController. Each
 * test begins with Play.Menu, which deletes all prefs, resets those statics and waits one second,
 * so every test starts from the first-start state. Because the tests share that state, they rely
 * on running one at a time. A panel counts as shown when its local x is 0, and clicks that slide
 * panels are followed by a wait so the slide can finish.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Find's result is used without a null check, so a name with no object makes this throw
	/// instead of returning a value.
	/// </summary>
	static float X(string name)
	{
		return GameObject.Find(name).transform.localPosition.x;
	}

	[Fact]
	public void FirstStartWritesTheDefaultProgressAndColoursTheLevels()
	{
		// A fresh start should write 5000 money, car 0 owned and car 1 not, speed 6 and handling 8
		// under the Car1 keys, and Level0 unlocked. Level2 is neither unlocked nor completed, so
		// both its sprite and its button's default colour are red.
		Play.Menu();
		Assert.Equal(5000, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("Car0Bought"));
		Assert.Equal(0, PlayerPrefs.GetInt("Car1Bought"));
		Assert.Equal(6, PlayerPrefs.GetInt("Car1Speed"));
		Assert.Equal(8, PlayerPrefs.GetInt("Car1Handling"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level0"));
		Assert.Equal(Color.red, Play.Find<UISprite>("Level2").color);
		Assert.Equal(Color.red, Play.Find<UIButton>("Level2").defaultColor);

		// Progress already saved is kept
		PlayerPrefs.SetInt("Money", 123);
		PlayerPrefs.SetInt("LevelCompleted2", 1);
		// Reloading the scene re-runs the start-up code on the saved prefs. LevelCompleted2 shows
		// as green on Level3 and its label "3", so button names count from one while pref keys
		// count from zero.
		Engine.LoadLevel("MainMenu");
		Play.Do("wait 1");
		Assert.Equal("123", Play.Find<UILabel>("label_Money").text);
		Assert.Equal(Color.green, Play.Find<UISprite>("Level3").color);
		Assert.Equal(Color.green, Play.Find<UILabel>("3").color);
		Assert.Equal(Color.blue, Play.Find<UISprite>("Level1").color);
	}

	[Fact]
	public void PanelsSlideToTheirAnchorsAndBack()
	{
		Play.Menu();
		// Each row holds an opening button, the panel it should bring to x 0, and the back button
		// that sends it away again.
		string[,] moves = {
			{ "MainMenuPlay", "CarGaragePanel", "CarGaragePanelBack" },
			{ "MainMenuSettings", "InputOptionsPanel", "InputPanelBack" },
			{ "GameTips", "GameTipsPanel", "GameTipsBack" },
			{ "StoryTips", "StoryPanel", "StoryTipsBack" },
			{ "StorePanelEnter", "StorePanel", "StorePanelBack" } };
		for (int i = 0; i < moves.GetLength(0); i++)
		{
			// While any of these panels is shown, the main panel is off x 0 and Background1 cannot
			// be found. The back button restores both.
			Play.Do("click " + moves[i, 0], "wait 0.4");
			Assert.Equal(0, X(moves[i, 1]), 2);
			Assert.NotEqual(0, X("MainMenuPanel"));
			Assert.False(GameObject.Find("Background1") != null);
			Play.Do("click " + moves[i, 2], "wait 0.4");
			Assert.NotEqual(0, X(moves[i, 1]));
			Assert.Equal(0, X("MainMenuPanel"), 2);
			Assert.True(GameObject.Find("Background1") != null);
		}
		// Each back button returns one step: from difficulty to game modes, then to the garage
		// with car 0 shown.
		Play.Do("click MainMenuPlay", "click CarGaragePanelPlay", "wait 0.4");
		Assert.Equal(0, X("GameModesPanel"), 2);
		Play.Do("click OneOnOne", "wait 0.4");
		Assert.Equal(0, X("DifficultyPanel"), 2);
		Play.Do("click DifficultyPanelBack", "wait 0.4");
		Assert.Equal(0, X("GameModesPanel"), 2);
		Play.Do("click GameModePanelBack", "wait 0.4");
		Assert.Equal(0, X("CarGaragePanel"), 2);
		Assert.True(GameObject.Find("GarageCar0") != null);
	}

	[Fact]
	public void GarageArrowsCycleTheCarsWithTheirLockPipsAndPrices()
	{
		Play.Menu();
		// Left from car 0 wraps round to car 4. Car 4 is locked, shows handling pip 7 but no speed
		// pip 1, and prices its next speed step at 100.
		Play.Do("click MainMenuPlay", "wait 0.4", "click ChangeCar LeftArrowCarChange");
		Assert.Equal(4, MenuController.i_Current);
		Assert.True(GameObject.Find("GarageCar4") != null);
		Assert.Null(GameObject.Find("GarageCar0"));
		Assert.Equal("Car Locked", Play.Find<UILabel>("label_CarBoughtGarage").text);
		Assert.Null(GameObject.Find("SpeedPip1"));
		Assert.True(GameObject.Find("HandlingPip7") != null);
		Assert.Equal("100", Play.Find<UILabel>("label_SpeedMoney").text);
		// Right from car 4 wraps back to car 0, which is owned. Speed 6 shows pips up to 5 and
		// prices the next step at 600, which is level times 100.
		Play.Do("click ChangeCar RightArrowCarChange");
		Assert.Equal(0, MenuController.i_Current);
		Assert.Equal("Car Unlocked", Play.Find<UILabel>("label_CarBoughtGarage").text);
		Assert.True(GameObject.Find("SpeedPip5") != null);
		Assert.Null(GameObject.Find("SpeedPip6"));
		Assert.Equal("600", Play.Find<UILabel>("label_SpeedMoney").text);
		Assert.Equal(6, MenuController.i_SpeedPower);
	}

	[Fact]
	public void ColourArrowsCycleTheTexturesOnTheSharedMaterial()
	{
		Play.Menu();
		// The body material is a shared resource, so reading its mainTexture shows each arrow's
		// effect. It starts red: right gives blue, two lefts pass red to black, and one right
		// returns to red.
		Material body = (Material)Resources.Load("Car03BodyPlayer");
		Play.Do("click ChangeCarColor RightArrowColorChange");
		Assert.Equal("BodyBlue", body.mainTexture.name);
		Play.Do("click ChangeCarColor LeftArrowColorChange", "click ChangeCarColor LeftArrowColorChange");
		Assert.Equal("BodyBlack", body.mainTexture.name);
		Play.Do("click ChangeCarColor RightArrowColorChange");
		Assert.Equal("BodyRed", body.mainTexture.name);
	}

	[Fact]
	public void UpgradesArePaidByLevelAndStopAtTheCap()
	{
		Play.Menu();
		string[] stats = { "Speed", "Brake", "Handling", "Acceleration" };
		int money = 5000;
		foreach (string stat in stats)
		{
			// Car 0's stats live under the Car1 keys. Each step costs the current level times 100,
			// so speed 6 costs 600 and leaves 4400. The new pip is named by the old level.
			int level = PlayerPrefs.GetInt("Car1" + stat);
			Play.Do("click Buy" + stat);
			money -= level * 100;
			Assert.Equal(level + 1, PlayerPrefs.GetInt("Car1" + stat));
			Assert.Equal(money, PlayerPrefs.GetInt("Money"));
			Assert.True(GameObject.Find(stat + "Pip" + level) != null);
		}
		// Speed has reached its cap of 7, so its label reads Max Level. Brake is now at 2 and
		// prices its next step at 200.
		Assert.Equal("Max Level", Play.Find<UILabel>("label_SpeedMoney").text);
		Assert.Equal("200", Play.Find<UILabel>("label_BrakingMoney").text);

		// Speed stops at level 7 for car 0, where the label says Max Level
		money = PlayerPrefs.GetInt("Money");
		// A click at the cap should change neither the level nor the money.
		Play.Do("click BuySpeed");
		Assert.Equal(7, PlayerPrefs.GetInt("Car1Speed"));
		Assert.Equal(money, PlayerPrefs.GetInt("Money"));

		// Too little money flashes the money label
		PlayerPrefs.SetInt("Money", 100);
		// 100 money against a 200 price leaves brake at 2 and turns the money label red, and it is
		// back to white within 0.3 seconds.
		Play.Do("click BuyBrake");
		Assert.Equal(2, PlayerPrefs.GetInt("Car1Brake"));
		Assert.Equal(Color.red, Play.Find<UILabel>("label_Money").color);
		Play.Do("wait 0.3");
		Assert.Equal(Color.white, Play.Find<UILabel>("label_Money").color);

		// A car not owned opens the store on it
		Play.Do("click ChangeCar RightArrowCarChange", "click BuyHandling", "wait 0.4");
		Assert.Equal(4, PlayerPrefs.GetInt("Car2Handling"));
		Assert.Equal(0, X("StorePanel"), 2);
		Assert.Equal("5000", Play.Find<UILabel>("label_CarPrice").text);
	}

	[Fact]
	public void StoreSellsTheCarsThatTheMoneyCovers()
	{
		Play.Menu();
		// The store opens on car 0, already bought. Left wraps to car 4 at 15000, and two rights
		// reach car 1 at 5000.
		Play.Do("click StorePanelEnter");
		Assert.Equal("Car Purchased", Play.Find<UILabel>("label_CarPrice").text);
		Play.Do("click ChangeCarShop LeftArrowCarChange");
		Assert.Equal("15000", Play.Find<UILabel>("label_CarPrice").text);
		Assert.True(GameObject.Find("StoreCar4") != null);
		Play.Do("click ChangeCarShop RightArrowCarChange", "click ChangeCarShop RightArrowCarChange");
		Assert.Equal("5000", Play.Find<UILabel>("label_CarPrice").text);

		// Money equal to the price buys the car
		Play.Do("click BuyCar");
		Assert.Equal(1, PlayerPrefs.GetInt("Car1Bought"));
		Assert.Equal(0, PlayerPrefs.GetInt("Money"));
		Assert.Equal("Car Unlocked", Play.Find<UILabel>("label_CarBoughtShop").text);

		// With 0 money, car 2 stays unbought and shows as locked.
		Play.Do("click ChangeCarShop RightArrowCarChange", "click BuyCar");
		Assert.Equal(0, PlayerPrefs.GetInt("Car2Bought"));
		Assert.Equal("Car Locked", Play.Find<UILabel>("label_CarBoughtShop").text);
	}

	[Fact]
	public void PlayGoesOnWithAnOwnedCarAndOpensTheStoreForALockedOne()
	{
		Play.Menu();
		// Play with locked car 1 opens the store and leaves the game modes panel away from x 0.
		// With owned car 0, Play reaches the game modes panel.
		Play.Do("click MainMenuPlay", "click ChangeCar RightArrowCarChange", "click CarGaragePanelPlay", "wait 0.4");
		Assert.Equal(0, X("StorePanel"), 2);
		Assert.NotEqual(0, X("GameModesPanel"));
		Play.Do("click StorePanelBack", "click MainMenuPlay", "click ChangeCar LeftArrowCarChange", "click CarGaragePanelPlay", "wait 0.4");
		Assert.Equal(0, X("GameModesPanel"), 2);
	}

	[Fact]
	public void ControlSchemeShowsItsMarkerAndItsControlsInTheGame()
	{
		// Expected handling sensitivity for schemes 1, 2 and 3.
		float[] handling = { 146, 190, 190 };
		for (int i = 1; i <= 3; i++)
		{
			Play.Menu();
			Play.Do("click ChangeControl Control" + i);
			for (int j = 1; j <= 3; j++) Assert.Equal(i == j, GameObject.Find("ControlMarker" + j) != null);
			// Play.Game restarts the menu, repeats the scheme click and enters endless mode. This
			// checks that the choice survives the scene change: only the matching Controls object
			// exists and the car's matching flag is set.
			Play.Game(0, "click ChangeControl Control" + i);
			Play.Do("wait 0.1");
			Assert.Equal(i, MenuController.i_Control);
			for (int j = 1; j <= 3; j++) Assert.Equal(i == j, GameObject.Find("Controls" + j) != null);
			Assert.True(CarController.use_CC.b_Controls[i - 1]);
			Assert.Equal(handling[i - 1], CarController.use_CC.fl_HandlingSensitivity);
		}
	}

	[Fact]
	public void RaceLevelsLoadUnlockOrSayTheyWerePlayed()
	{
		Play.Menu();
		// Level3 is locked, so clicking it asks 3000 in the message panel, and back returns to
		// difficulty. Answering yes with 5000 sets Level2, leaves 2000 and turns the button blue.
		Play.Do("click EndlessOneWay Level3", "wait 0.4");
		Assert.Equal("Pay 3000 To Unlock?", Play.Find<UILabel>("label_Message").text);
		Assert.Equal(0, X("MessagePanel"), 2);
		Play.Do("click BackFromMessage", "wait 0.4");
		Assert.Equal(0, X("DifficultyPanel"), 2);
		Play.Do("click EndlessOneWay Level3", "click YesBuy", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Level2"));
		Assert.Equal(2000, PlayerPrefs.GetInt("Money"));
		Assert.Equal(Color.blue, Play.Find<UISprite>("Level3").color);

		// Too little money unlocks nothing
		PlayerPrefs.SetInt("Money", 100);
		// With 100 money, yes unlocks nothing and takes nothing.
		Play.Do("click EndlessOneWay Level4", "click YesBuy", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("Level3"));
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));

		// A completed level shows a message instead of loading.
		PlayerPrefs.SetInt("LevelCompleted0", 1);
		Play.Do("click EndlessOneWay Level1");
		Assert.Equal("Already played this level", Play.Find<UILabel>("label_Message").text);

		// NextLevels flips between the first page and one holding Level21, swapping its arrow
		// sprite each time.
		Play.Do("click NextLevels");
		Assert.Null(GameObject.Find("Level1"));
		Assert.True(GameObject.Find("Level21") != null);
		Assert.Equal("LeftArrow", Play.Find<UIButton>("NextLevels").normalSprite);
		Play.Do("click NextLevels");
		Assert.Equal("RightArrow", Play.Find<UISprite>("NextLevels").spriteName);

		// Unlocked Level3 loads the Game scene with mode 2 and selected level 3.
		Play.Do("click EndlessOneWay Level3", "wait 0.1");
		Assert.Equal("Game", Engine.loadedLevelName);
		Assert.Equal(2, MenuController.i_Mode);
		Assert.Equal(3, MenuController.i_LevelSelected);
	}

	[Fact]
	public void ShareRateSignInAndBannerReachThePlugIn()
	{
		// Plug-in calls appear only as printed lines, which Play collects from the console. The
		// second Connect, made after sign-in, prints no new sign-in.
		Assert.Contains("AdMob: banner", Play.Menu());
		Assert.Contains("Facebook: post", Play.Do("click Facebook"));
		Assert.Contains("Rate: Rate Us", Play.Do("click Rate"));
		Assert.Contains("Share: Share Twitter", Play.Do("click Twitter"));
		Assert.False(MenuController.IsAuthenticated);
		Assert.Contains("Twitter: sign in", Play.Do("click Connect"));
		Assert.True(MenuController.IsAuthenticated);
		Assert.DoesNotContain("Twitter: sign in", Play.Do("click Connect"));
	}

	[Fact]
	public void ExitGameEndsTheRun()
	{
		Play.Menu();
		System.IO.StringWriter output = new System.IO.StringWriter();
		// Host.Run reads commands from the string reader. The test expects the show command after
		// ExitGame to print no scene line.
		Host.Run(new System.IO.StringReader("click ExitGame\nshow\n"), output);
		Assert.DoesNotContain("scene:", output.ToString());
	}

	[Fact]
	public void ViewportCameraFollowsItsCorners()
	{
		Play.Menu();
		Camera camera = Play.Find<Camera>("ViewportCamera");
		// With the starting corners, the camera gets this rect and size 0.5. Moving BottomRight to
		// (1, -1) raises the size to 0.75 after a short wait.
		Assert.Equal(new Rect(0.21875f, 0.25f, 0.5625f, 0.5f), camera.rect);
		Assert.Equal(0.5f, camera.orthographicSize, 3);
		GameObject.Find("BottomRight").transform.position = new Vector3(1, -1, 0);
		Play.Do("wait 0.1");
		Assert.Equal(0.75f, camera.orthographicSize, 3);
	}
}
