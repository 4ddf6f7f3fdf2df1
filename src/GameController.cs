/*
 * Runs one race round. Start registers the singleton, sets time, traffic rate and AI speed from
 * the mode and level, shows money and loads an interstitial. Update counts down the time, spawns
 * traffic at an interval set by the player's speed, and tracks distance to g_DistanceParticles. It
 * ends the round when time runs out. FinishedGame runs once: it hides objects and, after one
 * second, shows the finish panel and freezes time. It then scores by race rank (mode 2) or by time
 * (mode 1). Traffic lanes are drawn without repeats from a refilled pool of four.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class GameController : MonoBehaviour 
{
	public GameObject[] g_TrafficSpawnPos;
	public GameObject[] g_TrafficCars;
	public GameObject[] g_ObjectsToDeactivateOnPause;

	public MCar g_PlayerCar;
	public GameObject g_AICar;
	public GameObject g_DistanceParticles;
	public GameObject g_FinishedPanel;

	public float fl_timeToSpawn;
	public int i_MoneyThisRound;
	/// <summary>
	/// This accumulates frame time until it passes fl_timeToSpawn, which CheckCarSpeed rewrites.
	/// </summary>
	float fl_TimerToSpawn;
	float fl_CarAISpeedScaleValue;

	public UILabel label_Distance;
	public UILabel label_Rank;
	public UILabel label_TotalMoney;
	public UILabel label_Time;
	public UILabel label_MoneyThisRound;
	public UILabel label_PreviousMoney;
	public UILabel label_MoneyInGame;
	public float distance;
	public static float fl_CarAISpeed;
	public static float fl_TrafficSpawnTimer=0; 
	public float fl_TimeRemaining;
	public float fl_Damage;
	public static GameController _instance;
	/// <summary>
	/// The list needs at least one entry before the first spawn. It refills with lanes 0 to 3
	/// whenever it empties.
	/// </summary>
	public List<int> list_TrafficPos=new List<int>();
	bool b_FinishedGameOnce=false;
	public GameObject g_RestartButton;
	public UILabel label_Damage;
	public AudioClip audio_MoneyEarned;
	/// <summary>
	/// As a static field this count carries over between rounds. Every second loss shows an
	/// interstitial and resets it to zero.
	/// </summary>
	public static int i_NumberLost;

		void Start () 
		{
			// Later instances return here and skip all setup.
			if (!_instance) 
			{
				_instance=this;
			}
			else
			{
				return;
			}
			InitializeLevelDifficulty();
			Time.timeScale=1;
			LabelMoney();
			fl_Damage=0;
			SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
			SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		}

		public void PlayAudio(AudioClip theAudio)
		{
			audio.PlayOneShot(theAudio);
		}
	private void InitializeLevelDifficulty()
	{
		if (MenuController.i_Mode==2) 
		{
			g_AICar.SetActive(true);
			// For example, level 5 gives 0.2 + 0.7 = 0.9 seconds, and level 1 gives 1.7.
			fl_TrafficSpawnTimer=(1f/MenuController.i_LevelSelected)+0.7f;
			if (MenuController.i_LevelSelected>0 && MenuController.i_LevelSelected<=10) 
			{
				fl_CarAISpeedScaleValue=16;
			}
			if (MenuController.i_LevelSelected>10 && MenuController.i_LevelSelected<15) 
			{
				fl_CarAISpeedScaleValue=15;
			}
			if (MenuController.i_LevelSelected>15 && MenuController.i_LevelSelected<=25) 
			{
				fl_CarAISpeedScaleValue=13;
			}
			
			// These later checks overwrite the earlier ones. Only levels 1 to 9 keep a scale of
			// 16, and levels 10 to 40 all end at 10. So level 5 gives an AI speed of 80 and level
			// 12 gives 120.
			if (MenuController.i_LevelSelected>=10 && MenuController.i_LevelSelected<20) 
			{
				fl_CarAISpeedScaleValue=10;
			}
			if (MenuController.i_LevelSelected>=20 && MenuController.i_LevelSelected<30) 
			{
				fl_CarAISpeedScaleValue=10;
			}
			if (MenuController.i_LevelSelected>=30 && MenuController.i_LevelSelected<=40) 
			{
				fl_CarAISpeedScaleValue=10;
			}
			fl_CarAISpeed=MenuController.i_LevelSelected*fl_CarAISpeedScaleValue;

			// The finish is placed at z = level × 1000, and the time limit is level × 26 + 10.
			// Level 5 gives z 5000 and 140 seconds.
			g_DistanceParticles.transform.position=new Vector3(g_DistanceParticles.transform.position.x,g_DistanceParticles.transform.position.y,MenuController.i_LevelSelected*1000);
			fl_TimeRemaining=(MenuController.i_LevelSelected*26)+10;
			label_Damage.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			g_AICar.SetActive(false);
			// Mode 1 starts with 60 seconds and a visible damage readout, and checkpoints add more
			// time.
			fl_TrafficSpawnTimer=0.9f;
			fl_TimeRemaining=60;
			label_Damage.transform.parent.gameObject.SetActive(true);
			label_Damage.text=fl_Damage+"% Damage";
		}
	}

	// Update is called once per frame
	void Update () 
	{
			// The spawn timer keeps counting after the round ends; only the countdown stops.
			fl_TimerToSpawn+=Time.deltaTime;
			if (!b_FinishedGameOnce) 
			{
				fl_TimeRemaining-=Time.deltaTime;
			}
			if (fl_TimerToSpawn>fl_timeToSpawn) 
			{
				fl_TimerToSpawn=0;
				CheckCarSpeed();
			}
			distance=Vector3.Distance(g_PlayerCar.transform.position,g_DistanceParticles.transform.position);

			if (fl_TimeRemaining<0 && !b_FinishedGameOnce) 
			{
				// When the round ends here, fl_TimeRemaining is still negative, so CheckRank
				// reports "Time Finished".
				FinishedGame();
				// Clamped after finishing; the countdown stops once the game has finished.
				fl_TimeRemaining=0;
			}

			label_Distance.text=distance.ToString("f0")+" Distance";
			label_Time.text=fl_TimeRemaining.ToString("f0")+" seconds";
	}	

	public void LabelMoney()
	{
		label_MoneyInGame.text=PlayerPrefs.GetInt("Money").ToString();
	}

	public void DamageLabel()
	{
		label_Damage.text=fl_Damage+"% Damage";
	}
	
	public void CheckCarSpeed()
	{
		// Below speed 30 no traffic spawns and the interval is unchanged. For example, with
		// fl_TrafficSpawnTimer 0.9 the interval is 0.9 seconds between 30 and 60, and 0.6 seconds
		// at 60 or more.
		if (g_PlayerCar.forwardSpeed>=30 && g_PlayerCar.forwardSpeed<60) 
		{
			fl_timeToSpawn=fl_TrafficSpawnTimer;
			SpawnTraffic();
		}
		if (g_PlayerCar.forwardSpeed>=60) 
		{
			fl_timeToSpawn=fl_TrafficSpawnTimer-0.3f;
			SpawnTraffic();
		}
	}	

	public void Restart()
	{
		// timeScale is set back to 1 because finishing or pausing leaves it near zero, and that
		// value carries across scene loads.
		Time.timeScale=1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void MainMenu()
	{
		Time.timeScale=1;
		Application.LoadLevel("MainMenu");
	}

	public void Continue()
	{
		Time.timeScale=1;
		CarController.use_CC.PauseOn();
	}

	public void FinishedGame()
	{
		if (!b_FinishedGameOnce) 
		{
			b_FinishedGameOnce=true;
			//Pause game
			for (int i=0;i<g_ObjectsToDeactivateOnPause.Length;i++) 
			{
				g_ObjectsToDeactivateOnPause[i].SetActive(false);
			}
			StartCoroutine(IEFinishedGame());
			if (MenuController.i_Mode==2) 
			{
				CheckRank();
			}
			else
			{
				CheckTime();
			}
		}
	}

	IEnumerator IEFinishedGame()
	{
		g_PlayerCar.motorDrag=50f;
		yield return new WaitForSeconds(1);		
		g_FinishedPanel.SetActive(true);
		// Before the freeze, motorDrag of 50 slows the player's car for the one-second delay.
		Time.timeScale=0.00001f;
	}
	
	public void CheckRank()
	{
		// Distance left along the road, so a car past the line counts as nearer.
		float distancePlayer=g_DistanceParticles.transform.position.z-g_PlayerCar.transform.position.z;
		float distanceAI=g_DistanceParticles.transform.position.z-g_AICar.transform.position.z;
		label_PreviousMoney.text=PlayerPrefs.GetInt("Money").ToString();

		// Winning needs time left and a distance to the finish no greater than the AI car's. A tie
		// counts for the player.
		if (fl_TimeRemaining>=0) 
		{
			if (distancePlayer>distanceAI) 
			{
				label_Rank.text="Blacklist Car Won";
				label_MoneyThisRound.text="0";
				label_TotalMoney.text="Total: "+PlayerPrefs.GetInt("Money").ToString();
				label_MoneyThisRound.text="0";
				i_NumberLost++;
			}
			else
			{
				g_RestartButton.SetActive(false);
				// The reward is level × 25, so level 4 pays 100. The completion key uses the level
				// minus one, which gives "LevelCompleted3" for level 4.
				PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money")+(MenuController.i_LevelSelected*25));
				label_MoneyThisRound.text=(MenuController.i_LevelSelected*25).ToString();
				PlayerPrefs.SetInt("LevelCompleted"+(MenuController.i_LevelSelected-1).ToString(),1);
				string theMoney=PlayerPrefs.GetInt("Money").ToString();
				label_Rank.text="You Won";
				label_TotalMoney.text="Total: "+theMoney;
			}
		}
		else
		{
			label_Rank.text="Time Finished";
			label_MoneyThisRound.text="0"; 
			label_TotalMoney.text="Total: "+PlayerPrefs.GetInt("Money").ToString();
			label_MoneyThisRound.text="0";
			i_NumberLost++;
		}
		if (i_NumberLost==2) 
		{
			i_NumberLost=0;
			  SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();    
			print("Show Interstitial");
		}
	}

	public void CheckTime()
	{
		label_MoneyThisRound.text=i_MoneyThisRound.ToString(); 
		// Mode 1 has no win state, so every finish counts as a loss. Its money is already added to
		// PlayerPrefs during the round.
		i_NumberLost++;
		label_Rank.text="Time over";
		label_TotalMoney.text="Total: "+PlayerPrefs.GetInt("Money").ToString();
		if (i_NumberLost==2) 
		{
			i_NumberLost=0;
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();    
			print("Show Interstitial");
		}
	}
	
	public void FinishedRaceContinue()
	{
	}
	public void FinishedRaceRestart()
	{
		Application.LoadLevel("Game");
	}
	public void FinishedRaceMainMenu()
	{
		Application.LoadLevel("MainMenu");
	}

	void SpawnTraffic()
	{
		int theRand=Random.Range(0,list_TrafficPos.Count);
		int theLane=list_TrafficPos[theRand];
		// Once the pool has been refilled, every four spawns in a row use each lane exactly once.
		list_TrafficPos.RemoveAt(theRand);
		if (list_TrafficPos.Count<=0) 
		{
			for (int i=0;i<4;i++) 
			{
				list_TrafficPos.Add(i);	
			}
		}
		int theRand2=Random.Range(0,g_TrafficCars.Length);
		GameObject theCar=(GameObject)Instantiate(g_TrafficCars[theRand2],g_TrafficSpawnPos[theLane].transform.position,g_TrafficSpawnPos[theLane].transform.rotation);
		// The chosen lane is stored on the spawned car's TrafficCar component.
		theCar.GetComponent<TrafficCar>().i_CarPos=theLane;
	}	
}
