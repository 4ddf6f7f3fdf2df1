using UnityEngine;

/// <summary>
/// Builds the "Game" scene in code: the player's car, the rival, the traffic and road prefabs,
/// the lane markers, the camera and the labels that the game scripts look up.
/// </summary>
public static class GameScene
{
	// Lanes 0 to 3 from the right, where CarController.Update maps them
	public static readonly float[] fl_Lanes = { 6.75f, 2.25f, -2.25f, -6.75f };

	public static void Build()
	{
		GameObject g_Hud = new GameObject("HUD");
		GameObject g_PauseButton = Make.Button("PauseButton", g_Hud);

		// The player's car
		GameObject g_Player = Make.Obj("PlayerCar", null, new Vector3(fl_Lanes[1], 0, 0));
		g_Player.tag = "Player";
		g_Player.AddComponent<Rigidbody>();
		Make.Box(g_Player, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4), false);
		g_Player.AddComponent<AudioSource>();
		MCar car = g_Player.AddComponent<MCar>();
		car.frontWheelDrive = true;
		car.frontWheelSteering = true;
		car.minSteeringAngle = 5;
		car.maxSteeringAngle = 30;
		car.minTorque = 1500;
		car.maxTorque = 3000;
		car.engineIdle = Make.Clip("EngineIdle", 2);
		car.engineAccSp1 = Make.Clip("EngineAcc1", 2);
		car.engineAccSp2 = Make.Clip("EngineAcc2", 2);
		car.engineAccSp3 = Make.Clip("EngineAcc3", 2);
		car.engineDeAcc = Make.Clip("EngineDeAcc", 2);
		car.engineStart = Make.Clip("EngineStart", 1.5f);
		car.g_Car = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			car.g_Car[i] = Make.Obj("Body" + i, g_Player, Vector3.zero);
			car.g_Car[i].SetActive(false);
			Wheel("wheel_FL", car.g_Car[i], -0.8f, 1.3f);
			Wheel("wheel_FR", car.g_Car[i], 0.8f, 1.3f);
			Wheel("wheel_BL", car.g_Car[i], -0.8f, -1.3f);
			Wheel("wheel_BR", car.g_Car[i], 0.8f, -1.3f);
		}
		Make.Obj("CarGraphics", g_Player, Vector3.zero).AddComponent<MeshFilter>().mesh = new Mesh { name = "CarMesh" };
		CarCrashSnd sounds = Make.Obj("CarSounds", g_Player, Vector3.zero).AddComponent<CarCrashSnd>();
		sounds.crashSndLO = Make.Clip("CrashLow", 1);
		sounds.crashSndHI = Make.Clip("CrashHigh", 1);
		sounds.Skid = Make.Clip("Skid", 1);
		sounds.nitroSnd = Make.Clip("Nitro", 1);
		sounds.nitroStop = Make.Clip("NitroStop", 0.5f);
		Make.Obj("NitroFlameL", g_Player, new Vector3(-0.5f, 0.3f, -2));
		Make.Obj("NitroFlameR", g_Player, new Vector3(0.5f, 0.3f, -2));
		car.g_NitroLine = Make.Obj("NitroLine", g_Hud, Vector3.zero);
		car.g_NitroLine.SetActive(false);
		car.label_Speed = Make.Label("label_Speed", g_Hud, "");
		car.label_Nitro = Make.Label("label_Nitro", g_Hud, "");

		CarController controller = g_Player.AddComponent<CarController>();
		controller.g_PauseScreen = Make.Obj("PauseScreen", null, Vector3.zero);
		controller.g_PauseScreen.SetActive(false);
		controller.g_Controls = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			controller.g_Controls[i] = Make.Obj("Controls" + (i + 1), g_Hud, Vector3.zero);
		}
		controller.b_Controls = new bool[3];
		controller.g_ObjectsToDeactivateOnPause = new GameObject[] { g_PauseButton };

		CarCollision collision = g_Player.AddComponent<CarCollision>();
		collision.bool_IsPlayer = true;
		collision.g_Road = Engine.Prefab(Road());
		collision.g_Objects = new GameObject[] { Engine.Prefab(Make.Obj("Forest", null, new Vector3(20, 0, 0))) };
		collision.g_Terrain = new GameObject[] { Engine.Prefab(Make.Obj("Hills", null, Vector3.zero)) };
		collision.g_MoneyEarned = Make.Obj("MoneyEarned", g_Hud, Vector3.zero);
		collision.g_MoneyEarned.AddComponent<UISprite>();
		Tween(collision.g_MoneyEarned.AddComponent<TweenPosition>());
		Tween(collision.g_MoneyEarned.AddComponent<TweenScale>());
		Tween(collision.g_MoneyEarned.AddComponent<TweenAlpha>()).from = 0;
		collision.g_MoneyEarned.GetComponent<TweenPosition>().to = new Vector3(0, 100, 0);
		Make.Label("Label", collision.g_MoneyEarned, "");
		collision.label_TimeLabel = Make.Label("label_TimeLabel", g_Hud, "");
		Tween(collision.label_TimeLabel.gameObject.AddComponent<TweenAlpha>()).from = 0;

		Make.Obj("SpawnPos", null, new Vector3(fl_Lanes[1], 0, 0));
		Make.Obj("collisionSparks", null, Vector3.zero).AddComponent<ParticleSystem>();
		Road();

		// The camera
		GameObject g_Camera = Make.Obj("Main Camera", null, Vector3.zero);
		g_Camera.tag = "MainCamera";
		g_Camera.AddComponent<Camera>();
		g_Camera.AddComponent<CameraController>().g_Target = g_Player;
		g_Camera.AddComponent<CameraShakeScript>();

		// The rival and the lane markers that follow it
		GameObject g_Rival = Make.Obj("RivalCar", null, new Vector3(fl_Lanes[2], 0, 5));
		g_Rival.AddComponent<Rigidbody>();
		Make.Box(g_Rival, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4), false);
		CarAI ai = g_Rival.AddComponent<CarAI>();
		ai.g_PlayerCar = g_Player;
		ai.g_Wheels = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			ai.g_Wheels[i] = Make.Obj("RivalWheel" + i, g_Rival, Vector3.zero);
		}
		ai.texture_AI = new Texture[] { new Texture { name = "RivalBlack" }, new Texture { name = "RivalRed" } };
		ai.material_AI = new Material { name = "RivalBody" };
		for (int i = 0; i < 4; i++)
		{
			ai.list_CarsInFront.Add(Marker(i.ToString(), i, g_Rival, 30, true));
			GameObject g_Pos = Marker("carPos" + i, i, g_Rival, 0, false);
			if (i == 2) ai.g_ClosestDistance = g_Pos;
		}
		g_Rival.SetActive(false);

		// The level, the traffic and the finish
		GameObject g_Game = new GameObject("GameController");
		g_Game.AddComponent<AudioSource>();
		GameController game = g_Game.AddComponent<GameController>();
		game.g_PlayerCar = car;
		game.g_AICar = g_Rival;
		game.g_TrafficSpawnPos = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			game.g_TrafficSpawnPos[i] = Make.Obj("TrafficSpawn" + i, null, new Vector3(fl_Lanes[i], 0, 150));
			AICarPosition follow = game.g_TrafficSpawnPos[i].AddComponent<AICarPosition>();
			follow.g_CarToFollow = g_Player;
			follow.offsetZ = 150;
			game.list_TrafficPos.Add(i);
		}
		game.g_TrafficCars = new GameObject[] { Engine.Prefab(Traffic()) };
		game.g_ObjectsToDeactivateOnPause = new GameObject[] { g_PauseButton };
		game.g_DistanceParticles = Make.Obj("Finish", null, new Vector3(0, 0, 1000));
		game.g_DistanceParticles.tag = "Distance";
		Make.Box(game.g_DistanceParticles, Vector3.zero, new Vector3(30, 4, 2), true);
		game.label_Distance = Make.Label("label_Distance", g_Hud, "");
		game.label_Time = Make.Label("label_Time", g_Hud, "");
		game.label_MoneyInGame = Make.Label("label_MoneyInGame", g_Hud, "");
		game.label_Damage = Make.Label("label_Damage", Make.Obj("DamagePanel", g_Hud, Vector3.zero), "");
		game.g_FinishedPanel = Make.Obj("FinishedPanel", null, Vector3.zero);
		game.label_Rank = Make.Label("label_Rank", game.g_FinishedPanel, "");
		game.label_TotalMoney = Make.Label("label_TotalMoney", game.g_FinishedPanel, "");
		game.label_MoneyThisRound = Make.Label("label_MoneyThisRound", game.g_FinishedPanel, "");
		game.label_PreviousMoney = Make.Label("label_PreviousMoney", game.g_FinishedPanel, "");
		game.g_RestartButton = Make.Button("RestartButton", game.g_FinishedPanel);
		game.g_FinishedPanel.SetActive(false);
		game.audio_MoneyEarned = Make.Clip("MoneyEarned", 1);
	}

	static void Wheel(string name, GameObject g_Body, float x, float z)
	{
		Make.Obj(name, g_Body, new Vector3(x, -0.2f, z)).AddComponent<MWheel>();
	}

	static T Tween<T>(T tween) where T : UITweener
	{
		tween.duration = 0.5f;
		tween.enabled = false;
		return tween;
	}

	// 480 long: the ground that the wheels' rays hit, and a trigger at its far end
	static GameObject Road()
	{
		GameObject g_Road = Make.Obj("Road", null, Vector3.zero);
		g_Road.transform.localScale = new Vector3(1, 1, 100);
		Make.Box(Make.Obj("Ground", g_Road, Vector3.zero), new Vector3(0, -1, 0), new Vector3(30, 1, 4.8f), false);
		GameObject g_Trigger = Make.Obj("RoadTrigger", g_Road, new Vector3(0, 0, 2.4f));
		g_Trigger.tag = "RoadTrigger";
		Make.Box(g_Trigger, Vector3.zero, new Vector3(30, 2, 0.02f), true);
		return g_Road;
	}

	static GameObject Traffic()
	{
		GameObject g_Traffic = Make.Obj("TrafficCar", null, Vector3.zero);
		g_Traffic.AddComponent<Rigidbody>();
		TrafficCar traffic = g_Traffic.AddComponent<TrafficCar>();
		traffic.fl_Speed = 20;
		g_Traffic.AddComponent<DestroyAfterTime>();
		GameObject g_Body = Make.Obj("TrafficBody", g_Traffic, Vector3.zero);
		g_Body.tag = "CarTraffic";
		Make.Box(g_Body, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 4), false);
		traffic.g_Overtake1 = Make.Obj("Overtake1", g_Traffic, new Vector3(-4.5f, 0, 0));
		traffic.g_Overtake2 = Make.Obj("Overtake2", g_Traffic, new Vector3(4.5f, 0, 0));
		foreach (GameObject g_Overtake in new GameObject[] { traffic.g_Overtake1, traffic.g_Overtake2 })
		{
			g_Overtake.tag = "Overtake";
			Make.Box(g_Overtake, new Vector3(0, 0.5f, 0), new Vector3(2, 2, 1), true);
		}
		return g_Traffic;
	}

	static GameObject Marker(string name, int lane, GameObject g_Rival, float offsetZ, bool doCheck)
	{
		GameObject g_Marker = Make.Obj(name, null, new Vector3(fl_Lanes[lane], 0, 5 + offsetZ));
		// carPos markers are narrow, so the rival never touches two at once
		Make.Box(g_Marker, new Vector3(0, 0.5f, 0), new Vector3(doCheck ? 4.5f : 0.5f, 2, 4), true);
		AICarPosition position = g_Marker.AddComponent<AICarPosition>();
		position.g_CarToFollow = g_Rival;
		position.offsetZ = offsetZ;
		position.DoCheck = doCheck;
		return g_Marker;
	}
}
