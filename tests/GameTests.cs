/*
 * Plays the game through scripted sessions and checks with xUnit what each session leaves behind.
 * Each test opens a level with Play.Game, where the assertions expect MenuController.i_Mode to be
 * one more than the argument and only argument 1 to bring the rival car. It then feeds key
 * presses, clicks, platform and tilt changes and waits as text commands to Play.Do, and searches
 * the text Play.Do returns, including what "show" prints of the labels, with Contains and Regex.
 * The helpers read the singletons and running behaviours afresh on every call, because a restart
 * replaces them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Read through the static instance on every use, so after a restart or a new Play.Game these
	/// point at the new level's objects and not at a destroyed one.
	/// </summary>
	static MCar Car { get { return MCar.use_MCar; } }
	static GameController Game { get { return GameController._instance; } }

	/// <summary>
	/// Gets the AudioSource held in the named field, such as AS_crash, AS_skid or AS_nitro, of the
	/// CarCrashSnd on the CarSounds object; Play.Field looks the field up by its name, so renaming
	/// it breaks these tests only at run time.
	/// </summary>
	static AudioSource Sound(string name)
	{
		return (AudioSource)Play.Field(Play.Find<CarCrashSnd>("CarSounds"), name);
	}

	/// <summary>
	/// Keeps only the TrafficCar behaviours among those Engine.Running returns, so spawned traffic
	/// can be counted and inspected.
	/// </summary>
	static List<TrafficCar> Traffic()
	{
		return Engine.Running().FindAll(b => b is TrafficCar).ConvertAll(b => (TrafficCar)b);
	}

	/// <summary>
	/// Sets the world position with y always 0; callers take x from GameScene.fl_Lanes or from
	/// constants such as 2.25.
	/// </summary>
	static void Put(GameObject go, float x, float z)
	{
		go.transform.position = new Vector3(x, 0, z);
	}

	[Fact]
	public void RaceAndEndlessSetUpTheLevel()
	{
		Play.Game(1);
		Play.Do("wait 1.1");
		Assert.Equal(2, MenuController.i_Mode);
		Assert.True(GameObject.Find("RivalCar") != null);
		Assert.Equal(1.7f, GameController.fl_TrafficSpawnTimer, 3);
		Assert.Equal(16, GameController.fl_CarAISpeed);
		Assert.Equal(1000, Game.g_DistanceParticles.transform.position.z);
		Assert.Null(GameObject.Find("DamagePanel"));
		// The character class accepts either 35 or 36 seconds in the race's time label.
		Assert.Matches("label_TimeLabel: Drive 1000 miles within 3[56] seconds", Play.Do("show"));

		Play.Game(0);
		Assert.Equal(1, MenuController.i_Mode);
		Assert.Null(GameObject.Find("RivalCar"));
		Assert.InRange(Game.fl_TimeRemaining, 59, 60);
		Assert.Contains("label_Damage: 0% Damage", Play.Do("show"));
	}

	[Fact]
	public void KeyboardDrivesBrakesSteersAndBoosts()
	{
		Play.Game(0);
		Car.nitro = 0;
		// With the tank empty, pressing nitro only plays the stop clip.
		Play.Do("press LeftControl", "release LeftControl");
		Assert.Equal("NitroStop", Sound("AS_nitro").lastPlayed.name);
		Car.nitro = 100;

		Play.Do("press UpArrow", "wait 4");
		Assert.InRange(Car.forwardSpeed, 60, 100);
		// The speed label shows twice the forward speed with no decimals, so a speed of 47.6 shows
		// as "95".
		Assert.Equal((Car.forwardSpeed * 2).ToString("F0"), Play.Find<UILabel>("label_Speed").text);
		Play.Do("wait 12");
		// The 0.01 above 100 leaves room for float error at the top speed the test expects.
		Assert.InRange(Car.forwardSpeed, 95, 100.01f);
		Play.Do("release UpArrow", "press DownArrow", "wait 3");
		Assert.True(Car.forwardSpeed < 30);

		// A 0.3 second tap of RightArrow must bring the car into lane 0 with x between 4.5 and 12,
		// and half a second later x must still match to one decimal place, so the car has settled.
		Play.Do("release DownArrow", "press UpArrow", "press RightArrow", "wait 0.3", "release RightArrow", "wait 0.5");
		float x = Car.transform.position.x;
		Assert.InRange(x, 4.5f, 12);
		Assert.Equal(0, CarController.use_CC.i_PlayerPosition);
		Play.Do("wait 0.5");
		Assert.Equal(x, Car.transform.position.x, 1);
		Play.Do("press LeftArrow", "wait 1", "release LeftArrow", "wait 0.5");
		// A full second of LeftArrow must carry the car over to lane 3.
		Assert.Equal(3, CarController.use_CC.i_PlayerPosition);

		Play.Do("press LeftControl", "wait 2");
		// Two seconds of boost use about 20 of the 100 nitro, about 10 a second, and the label
		// must read 80.
		Assert.InRange(Car.nitro, 79, 81);
		Assert.Equal("80% nitro", Play.Find<UILabel>("label_Nitro").text);
		Assert.True(Car.forwardSpeed > 101);
		Assert.True(GameObject.Find("NitroLine") != null);
		Play.Do("release LeftControl", "wait 2");
		// After release the nitro refills past 82 within two seconds and the NitroLine object goes
		// away.
		Assert.True(Car.nitro > 82);
		Assert.Null(GameObject.Find("NitroLine"));
	}

	[Fact]
	public void LaneZeroStartsAtFourAndAHalf()
	{
		Play.Game(0);
		Put(Car.gameObject, 4.7f, 0);
		Play.Do("wait 0.05");
		// The test expects x = 4.7 to count as lane 0.
		Assert.Equal(0, CarController.use_CC.i_PlayerPosition);
	}

	[Fact]
	public void OnAPhoneTheButtonsAndTiltDriveTheCar()
	{
		// The extra command picks control scheme 2 before play; "platform Android" then lets the
		// clicked buttons drive the car.
		Play.Game(0, "click ChangeControl Control2");
		Play.Do("platform Android", "click AccelerateOn", "wait 3");
		float speed = Car.forwardSpeed;
		Assert.True(speed > 40);
		Play.Do("click AccelerateOff", "click DeccelerateOn", "wait 1", "click DeccelerateOff");
		Assert.True(Car.forwardSpeed < speed - 10);
		Play.Do("click AccelerateOn", "click LeftOn", "wait 1", "click LeftOff");
		float x = Car.transform.position.x;
		Assert.True(x < 1);
		Play.Do("click RightOn", "wait 1", "click RightOff");
		Assert.True(Car.transform.position.x > x + 2);
		Play.Do("click NitroOn", "wait 1");
		// Under this scheme nitro must not hold the accelerate key, neither while pressed nor
		// after release.
		Assert.False(UniversalInput.UpKey);
		Assert.InRange(Car.nitro, 89, 91);
		Play.Do("click NitroOff");
		Assert.False(UniversalInput.UpKey);

		// Scheme 1 steers by tilt
		Play.Game(0);
		// Without ChangeControl the level opens in scheme 1, where a tilt of 1 held for a second
		// must steer right past x = 4.5.
		Play.Do("platform Android", "click AccelerateOn", "wait 2", "tilt 1", "wait 1", "tilt 0");
		Assert.True(Car.transform.position.x > 4.5f);

		// Scheme 3 accelerates by itself, and again after braking or nitro
		Play.Game(0, "click ChangeControl Control3");
		Play.Do("platform Android", "wait 2");
		Assert.True(Car.forwardSpeed > 30);
		// With braking and nitro both released, scheme 3 must still hold the accelerate key.
		Play.Do("click DeccelerateOn", "click DeccelerateOff", "click NitroOn", "click NitroOff");
		Assert.True(UniversalInput.UpKey);
	}

	[Fact]
	public void PauseSlowsTimeAndItsButtonsResumeRestartOrLeave()
	{
		Play.Game(0);
		Play.Do("click PauseOn");
		Assert.True(GameObject.Find("PauseScreen") != null);
		Assert.Null(GameObject.Find("PauseButton"));
		// Pause sets the time scale to 0.00001 and not to 0, so the check is on that exact value.
		Assert.Equal(0.00001f, Time.timeScale);
		Play.Do("click Continue");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PauseScreen"));
		Assert.True(GameObject.Find("PauseButton") != null);

		string[] views = { "Camera1", "Camera2", "Camera3", "Camera4" };
		// Pitch expected for each camera button, matched with views by index.
		float[] pitch = { 25.5f, 65, 32.44f, 45.59f };
		for (int i = 0; i < 4; i++)
		{
			// Each camera button also closes the pause screen and restores time scale 1.
			Play.Do("click PauseOn", "click " + views[i], "wait 0.1");
			Assert.Equal(pitch[i], CameraController.instance.v_RotOffset.x);
			Assert.Equal(1, Time.timeScale);
			Assert.Null(GameObject.Find("PauseScreen"));
		}

		Play.Do("click PauseOn", "click Remove");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("Controls1"));
		Assert.Null(GameObject.Find("PauseScreen"));

		GameController first = Game;
		Play.Do("click Restart", "wait 0.1");
		// Uses the overloaded ==, so the destroyed first GameController counts as null;
		// Assert.Null checks the reference only and would fail on the old object.
		Assert.True(first == null);
		Assert.True(Game != null);
		Play.Do("click MainMenu");
		Assert.Equal("MainMenu", Engine.loadedLevelName);
		Play.Do("click EndlessNoAI", "click FinishedRaceMainMenu");
		Assert.Equal("MainMenu", Engine.loadedLevelName);
		Play.Do("click EndlessNoAI", "click FinishedRaceRestart");
		Assert.Equal("Game", Engine.loadedLevelName);
	}

	[Fact]
	public void TrafficSpawnsAtSpeedInLanesWithoutRepeatAndIsClearedAfterTenSeconds()
	{
		Play.Game(0);
		Play.Do("wait 1");
		// No traffic appears while the player stands still.
		Assert.Empty(Traffic());
		Play.Do("press UpArrow", "wait 4");
		List<TrafficCar> cars = Traffic();
		// The first four spawned cars must take four different lanes, since the set drops repeats.
		Assert.Equal(4, new HashSet<int>(cars.ConvertAll(c => c.i_CarPos).GetRange(0, 4)).Count);
		Assert.Equal(GameScene.fl_Lanes[cars[0].i_CarPos], cars[0].transform.position.x, 3);
		float z = cars[0].transform.position.z;
		Play.Do("release UpArrow", "press DownArrow", "wait 1");
		// While the player brakes, traffic car 0 must still move 20 to 22 units forward in that
		// second.
		Assert.InRange(cars[0].transform.position.z, z + 20, z + 22);
		Play.Do("wait 12");
		// The twelve further seconds cover the ten after which traffic should be cleared, so no
		// traffic car may remain.
		Assert.Empty(Traffic());
	}

	[Fact]
	public void RoadTriggersSpawnTheNextRoadOnceAndACarOffTheRoadIsPutBack()
	{
		Play.Game(0);
		BoxCollider trigger = Play.Find<BoxCollider>("RoadTrigger");
		// A one-unit ray down from z = 600 finds no road box yet; once the car enters the trigger
		// at z = 239 it must, because the next road piece now covers that point.
		Assert.False(Physics.Raycast(new Vector3(0, 0, 600), new Vector3(0, -1, 0), 1));
		Put(Car.gameObject, 2.25f, 239);
		Play.Do("wait 0.1");
		Assert.True(Physics.Raycast(new Vector3(0, 0, 600), new Vector3(0, -1, 0), 1));
		// The trigger turns itself off, so it spawns the next road only once.
		Assert.False(trigger.enabled);
		Assert.Equal(480, GameObject.Find("Forest").transform.position.z, 2);
		Assert.True(GameObject.Find("Hills") != null);

		Play.Do("press UpArrow", "wait 3", "release UpArrow");
		// x = 20 is off the road; the loop waits up to 80 steps of 0.1 s (8 s) for the car to be
		// put back, and it must land at (0, 0, 240) with its speed cleared.
		Put(Car.gameObject, 20, 300);
		for (int i = 0; i < 80 && Car.transform.position.x > 12; i++) Play.Do("wait 0.1");
		Assert.True(Vector3.Distance(new Vector3(0, 0, 240), Car.transform.position) < 0.01f);
		Play.Do("wait 0.1");
		Assert.True(Car.forwardSpeed < 1);

		// The next trigger's trees and hills stand beside its new road piece
		Object.Destroy(GameObject.Find("Forest"));
		Object.Destroy(GameObject.Find("Hills"));
		Put(Car.gameObject, 2.25f, 719);
		Play.Do("wait 0.1");
		Assert.Equal(960, GameObject.Find("Forest").transform.position.z, 2);
		Assert.Equal(960, GameObject.Find("Hills").transform.position.z, 2);
	}

	// Drives in lane 1 until the player hits a traffic car, or overtakes one
	static string DriveIntoTraffic(bool overtake)
	{
		// The output of each 0.1 s step is kept for the caller; the loop ends on the first
		// "Increased" message or a playing crash sound, or after 300 steps (30 s).
		string output = Play.Do("press UpArrow");
		for (int i = 0; i < 300 && (overtake ? !output.Contains("Increased") : !Sound("AS_crash").isPlaying); i++) output += Play.Do("wait 0.1");
		return output;
	}

	[Fact]
	public void OvertakingATrafficCarPaysBySpeedAndDistance()
	{
		Play.Game(0);
		string output = DriveIntoTraffic(true);
		Match m = Regex.Match(output, @"Increased Money By (\d+)\s+([\d.]+) ---- ([\d.]+)");
		Assert.True(m.Success);
		// Expected pay is the truncated speed divided by 10 plus the distance times 1.2,
		// truncated: speed 95.4 and distance 12.5 give 9.5 + 15 = 24.5, so 24.
		int paid = (int)((int)float.Parse(m.Groups[2].Value) / 10f + float.Parse(m.Groups[3].Value) * 1.2f);
		Assert.Equal(paid, int.Parse(m.Groups[1].Value));
		// At least, since other overtakes may pay in the same run; 5000 is the starting money
		// these tests expect, as the checkpoint test's 5010 shows.
		Assert.True(PlayerPrefs.GetInt("Money") >= 5000 + paid);
		Assert.Matches(@"Label: \d+ Earned", Play.Do("show"));
		Assert.Equal("MoneyEarned", Game.GetComponent<AudioSource>().lastPlayed.name);
	}

	[Fact]
	public void CrashingSoundsDamagesShakesAndSparks()
	{
		Play.Game(0);
		// A crash at 30 picks the low clip at full volume; the real crash that follows must pick
		// the high one.
		Play.Find<CarCrashSnd>("CarSounds").playCrashSnd(30);
		Assert.Equal("CrashLow", Sound("AS_crash").clip.name);
		Assert.Equal(1, Sound("AS_crash").volume);
		Play.Do("wait 1");
		DriveIntoTraffic(false);
		Assert.Equal("CrashHigh", Sound("AS_crash").clip.name);
		// Damage is forward speed divided by 30 and truncated, so a speed of 95 shows "3% Damage".
		Assert.Equal((int)(Car.forwardSpeed / 30) + "% Damage", Play.Find<UILabel>("label_Damage").text);
		// The shake timer is read by field name and must still be running after the crash.
		Assert.True((float)Play.Field(Camera.main.GetComponent<CameraShakeScript>(), "fl_TimeLeft") > 0);
		Assert.True(Play.Find<ParticleSystem>("collisionSparks").emitted > 0);
		// At least one traffic car must have both overtake markers turned off.
		Assert.Contains(Traffic(), t => !t.g_Overtake1.activeSelf && !t.g_Overtake2.activeSelf);
	}

	[Fact]
	public void EndlessCheckpointsPayAndAddTimeUntilTimeRunsOut()
	{
		Play.Game(0);
		float time = Game.fl_TimeRemaining;
		// z = 999 is just short of the first checkpoint at 1000, where the first test found the
		// distance particles.
		Put(Car.gameObject, 2.25f, 999);
		Play.Do("wait 0.1");
		// One checkpoint pays 10 onto the 5000 start and adds between 19.5 and 29.1 seconds, and
		// the particles move on to the next checkpoint, 2500 to 5000 out.
		Assert.Equal(5010, PlayerPrefs.GetInt("Money"));
		Assert.InRange(Game.fl_TimeRemaining - time, 19.5f, 29.1f);
		Assert.InRange(Game.g_DistanceParticles.transform.position.z, 2500, 5000);
		string label = Play.Find<UILabel>("label_TimeLabel").text;
		Assert.StartsWith("Checkpoint crossed", label);
		Assert.Contains(" " + Game.distance.ToString("f0") + " miles", label);

		// With half a second left, two seconds of waiting run the clock out and show the results
		// with the game paused at time scale 0.00001.
		Game.fl_TimeRemaining = 0.5f;
		string shown = Play.Do("wait 2", "show");
		Assert.Contains("label_Rank: Time over", shown);
		Assert.Contains("label_MoneyThisRound: 10", shown);
		Assert.Contains("label_TotalMoney: Total: 5010", shown);
		Assert.Contains("label_Time: 0 seconds", shown);
		Assert.Equal(0.00001f, Time.timeScale);
	}

	[Fact]
	public void RaceFinishPaysTheWinnerAndEverySecondLossShowsAnAd()
	{
		Play.Game(1);
		Put(Car.gameObject, 2.25f, 999);
		// In a race the same spot is the finish: the win pays 25, sets LevelCompleted0 and shows
		// no restart button.
		string shown = Play.Do("wait 1.2", "show");
		Assert.Contains("label_Rank: You Won", shown);
		Assert.Contains("label_MoneyThisRound: 25", shown);
		Assert.Equal(5025, PlayerPrefs.GetInt("Money"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelCompleted0"));
		Assert.Null(GameObject.Find("RestartButton"));

		Play.Do("click FinishedRaceRestart", "wait 0.1");
		// The rival is placed at 1046, past the finish at 1000, before the player gets there, so
		// the player loses.
		Put(GameObject.Find("RivalCar"), -2.25f, 1046);
		Put(Car.gameObject, 2.25f, 999);
		shown = Play.Do("wait 1.2", "show");
		Assert.Contains("label_Rank: Blacklist Car Won", shown);
		// The first loss shows no interstitial and the second, a timeout, does; money stays 5025
		// because PlayerPrefs last across restarts and losses pay nothing.
		Assert.DoesNotContain("AdMob: show interstitial", shown);

		Play.Do("click FinishedRaceRestart", "wait 0.1");
		Game.fl_TimeRemaining = 0.1f;
		shown = Play.Do("wait 1.2", "show");
		Assert.Contains("label_Rank: Time Finished", shown);
		Assert.Contains("AdMob: show interstitial", shown);
		Assert.Equal(5025, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void RivalKeepsPaceKnowsItsLaneAndBlocksThePlayer()
	{
		Play.Game(1);
		Play.Do("wait 0.1");
		CarAI ai = CarAI._instance;
		// The rival starts in lane 2 at speed 5.
		Assert.Equal(2, ai.i_CarPosition);
		Assert.Equal(5, ai.fl_TempSpeed);

		// A car in the marker ahead of its lane sends it to the nearest free one
		GameObject g_Marker = GameObject.Find("2");
		Object.Instantiate(Game.g_TrafficCars[0], g_Marker.transform.position, Quaternion.identity);
		Play.Do("wait 0.1");
		Assert.Equal("1", ai.g_ClosestDistance.name);
		Play.Do("wait 1");
		Assert.Equal(1, ai.i_CarPosition);

		// It moves into the player's lane
		Put(Car.gameObject, GameScene.fl_Lanes[3], 0);
		// Up to 40 waits of 0.5 s (20 s) for the rival to reach the player's lane 3.
		for (int i = 0; i < 40 && ai.i_CarPosition != 3; i++) Play.Do("wait 0.5");
		Assert.Equal(3, ai.i_CarPosition);

		// Turning back during a lane change, it keeps the lane it is in
		Play.Do("wait 0.5");
		// With the random lane-change timer at 0, the target flips to marker 2 and back to 3 in
		// the middle of the change, and the rival must end in lane 3.
		ai.changePositionRandomlyTimer = 0;
		ai.g_ClosestDistance = GameObject.Find("2");
		Play.Do("wait 0.1");
		ai.g_ClosestDistance = GameObject.Find("3");
		Play.Do("wait 0.5");
		Assert.Equal(3, ai.i_CarPosition);

		// Behind the player it drives at the player's speed + 15
		Put(Car.gameObject, GameScene.fl_Lanes[3], ai.transform.position.z + 50);
		Play.Do("press UpArrow", "wait 2.1");
		Assert.Equal(ai.playerCarSpeed + 15, ai.fl_TempSpeed);
	}

	[Fact]
	public void CameraFollowsThePlayerAtTheChosenOffsetAndPitch()
	{
		Play.Game(0);
		Play.Do("press UpArrow", "wait 1");
		Transform cam = Camera.main.transform;
		// Camera1 sits 4.5 above and 5.52 behind the car at pitch 25.5, the first pitch in the
		// pause test; Camera2 sits 25.2 above and 1.9 behind at 65.
		Assert.True(Vector3.Distance(Car.transform.position + new Vector3(0, 4.5f, -5.52f), cam.position) < 0.01f);
		Assert.Equal(25.5f, cam.eulerAngles.x, 2);
		Play.Do("click PauseOn", "click Camera2", "wait 0.1");
		Assert.True(Vector3.Distance(Car.transform.position + new Vector3(0, 25.2f, -1.9f), cam.position) < 0.01f);
		Assert.Equal(65, cam.eulerAngles.x, 2);
	}

	[Fact]
	public void EngineSkidAndNitroSoundsFollowTheCar()
	{
		Play.Game(0);
		AudioSource engine = Car.GetComponent<AudioSource>();
		// The engine clip must go from start to idle, through the acceleration clips, to the
		// slowdown clip as the car speeds up and then coasts.
		Assert.Equal("EngineStart", engine.clip.name);
		Play.Do("wait 2");
		Assert.Equal("EngineIdle", engine.clip.name);
		Play.Do("press UpArrow", "wait 0.3");
		Assert.Equal("EngineAcc1", engine.clip.name);
		Play.Do("wait 4");
		Assert.Equal("EngineAcc3", engine.clip.name);
		Play.Do("release UpArrow", "wait 0.5");
		Assert.Equal("EngineDeAcc", engine.clip.name);

		// A short steer plays the skid, which must have stopped a second later.
		Play.Do("press RightArrow", "wait 0.2", "release RightArrow");
		Assert.True(Sound("AS_skid").isPlaying);
		Play.Do("wait 1");
		Assert.False(Sound("AS_skid").isPlaying);

		// The flames grow while nitro is held and collapse after
		Transform flame = Car.transform.FindChild("NitroFlameL");
		Play.Do("press LeftControl", "wait 0.5");
		Assert.True(Sound("AS_nitro").isPlaying);
		// After half a second of nitro the left flame's x scale lies between 3.5 and 4.9, and 0.1
		// s after release it is 0.
		Assert.InRange(flame.localScale.x, 3.5f, 4.9f);
		Play.Do("release LeftControl", "wait 0.1");
		Assert.False(Sound("AS_nitro").isPlaying);
		Assert.Equal("NitroStop", Sound("AS_nitro").lastPlayed.name);
		Assert.Equal(0, flame.localScale.x);
	}
}
