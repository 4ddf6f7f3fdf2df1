/*
 * Runs the menu scene of a racing game: panel navigation, car and colour choice, upgrade and car
 * purchases, level unlocking, control choice and social sharing. All progress is kept in
 * PlayerPrefs. Start writes defaults for missing keys, then InitializeCarUpgrades and the
 * InitializeLevels coroutine read those keys back into on-screen indicators. Button handlers move
 * panels in pairs through IETweenPos: one panel slides to anchor 1 while the other leaves to
 * anchor 0 or 2. The garage works on i_Car and i_Current, the store on i_CurrentShop, and each
 * purchase writes PlayerPrefs and then recomputes prices and labels. Static fields such as i_Mode,
 * i_LevelSelected, i_Control and the four power values outlive the switch to the Game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Every click sound goes through the audio shortcut property, so this object needs an AudioSource
/// next to it.
/// </summary>
public class MenuController : MonoBehaviour {
	
	/// <summary>
	/// Target positions for panel slides. IETweenPos copies the local position of the entry at the
	/// index it is given, so the array needs entries 0, 1 and 2.
	/// </summary>
	public UIAnchor[] anchor_Objects;
	public GameObject g_MainMenuPanel;
	public GameObject g_CarGaragePanel;
	public GameObject g_InputOptionsPanel;
	public GameObject g_GameModesPanel;
	public GameObject g_StorePanel;
	public GameObject g_MessagePanel;
	public GameObject g_GameTipsPanel;
	public GameObject g_StoryPanel;
	public GameObject g_Difficulty;
	public GameObject g_FirstLevels;
	public GameObject g_SecondLevels;
	/// <summary>
	/// Garage display cars, indexed by i_Current. ChangeCar wraps over this length, and Update,
	/// ShowCar and ChangeCars index it directly.
	/// </summary>
	public GameObject[] g_Car;
	/// <summary>
	/// Markers for the three control schemes. ChangeControl shows entry 0, 1 or 2 for the buttons
	/// Control1 to Control3.
	/// </summary>
	public GameObject[] g_ActiveControls;
	/// <summary>
	/// Index into texture_bodyColors. ChangeCarColor wraps it in both directions.
	/// </summary>
	public int i_CarColor = 0;
	/// <summary>
	/// Garage selection. ChangeCar keeps it equal to i_Current, and the ownership checks in the Buy
	/// methods and CarGaragePanelPlay read this one.
	/// </summary>
	public int i_Car = 0;
	/// <summary>
	/// Upgrade pips for each stat. InitializeCarUpgrades activates the first N, where N is the
	/// stored level. Each array therefore needs at least as many entries as the highest level the
	/// Buy methods allow, which is 15 for car 4.
	/// </summary>
	public GameObject[] g_SpeedUpgrade;
	public GameObject[] g_BrakeUpgrade;
	public GameObject[] g_HandlingUpgrade;
	public GameObject[] g_AccelerationUpgrade;
	public Texture[] texture_bodyColors;
	/// <summary>
	/// Level buttons coloured by InitializeLevels. Entry i uses the Level i and LevelCompleted i
	/// keys. Entry 0 must exist because it is set green without a check.
	/// </summary>
	public List<GameObject> g_Levels = new List<GameObject>();
	/// <summary>
	/// Store display cars, indexed by i_CurrentShop. Update reads entry i_CurrentShop every frame,
	/// so the list must not be empty.
	/// </summary>
	public List<GameObject> g_BoughtCars = new List<GameObject>(); 
	/// <summary>
	/// Static, so the value survives Application.LoadLevel switching to Game. EndlessOneWay sets it
	/// from the number in the level button's child name.
	/// </summary>
	public static int i_LevelSelected = 0;
	/// <summary>
	/// Set to 1 by EndlessNoAI and to 2 by EndlessOneWay. It is static for the same scene-switch
	/// reason.
	/// </summary>
	public static int i_Mode = 0;
	public int i_SpeedUpgrades = 0;
	public int i_BrakeUpgrades = 0;
	public int i_HandlingUpgrades = 0;
	/// <summary>
	/// Car whose pips, prices and model are active. It is static, and Start resets it from i_Car.
	/// </summary>
	public static int i_Current = 0;
	public GameObject g_Background1;
	public GameObject g_Background2;
	
	public UILabel label_Money;
	public UILabel label_SpeedMoney;
	public UILabel label_BrakingMoney;
	public UILabel label_HandlingMoney;
	public UILabel label_AccelerationMoney;
	public UILabel label_CarBoughtShop;
	public UILabel label_CarBoughtGarage;
	public UILabel label_CarPrice;
	public UILabel label_MoneyShop;
	public UILabel label_MoneyBuyLevel;
	
	/// <summary>
	/// Price of the next level for each stat. CheckMoneyNeededForUpgrade writes these and the Buy
	/// methods read them, so a price is current only after InitializeCarUpgrades has run for the
	/// shown car.
	/// </summary>
	public int i_SpeedMoneyNeeded = 0;
	public int i_BrakeMoneyNeeded = 0;
	public int i_HandlingMoneyNeeded = 0;
	public int i_AccelerationMoneyNeeded = 0;
	
	/// <summary>
	/// Twenty PlayerPrefs keys, four per car, built in Awake.
	/// </summary>
	public string[] s_Upgrades;
	
	/// <summary>
	/// Stored upgrade levels of the current car, copied by InitializeCarUpgrades. They are static
	/// so they remain after the Game scene loads.
	/// </summary>
	public static int i_SpeedPower = 0;
	public static int i_BrakePower = 0;
	public static int i_HandlingPower = 0;
	public static int i_AccelerationPower = 0;
	
	/// <summary>
	/// Chosen control scheme, 1 to 3, set by ChangeControl. It is static like the other values
	/// carried into the next scene.
	/// </summary>
	public static int i_Control = 1;
	
	public AudioClip audio_Click;
	
	/// <summary>
	/// Price of the car shown in the store. ChangeCarsShop sets it and BuyCar charges it.
	/// </summary>
	public int MoneyNeeded;
	
	/// <summary>
	/// Which level page NextLevels shows; true means g_FirstLevels.
	/// </summary>
	private bool b_FirstLevelsShown = true;
	/// <summary>
	/// Unlock price. EndlessOneWay computes it and YesBuy charges it.
	/// </summary>
	public int moneyNeededToUnlock;

	/// <summary>
	/// Scratch value for ChangeCarShop. The lasting store index is i_CurrentShop below, which
	/// Update, BuyCar and the store labels read.
	/// </summary>
	int i_CarShop;
	int i_CurrentShop;
	
	/// <summary>
	/// Body text for the rate dialog, filled in RateDialogPopUp. rateUrl is the page that dialog is
	/// given.
	/// </summary>
	private string rateText 		= string.Empty;
    private string rateUrl 			= "https://play.google.com/store/apps/details?id=com.example.streetguardians";
	
	/// <summary>
	/// Static, so once OnAuth sets it, Connect skips authentication for the rest of the run.
	/// </summary>
	public static bool IsAuthenticated;
	
	/// <summary>
	/// Builds the upgrade keys before Start runs, because InitializePlayerPrefs and every upgrade
	/// method index s_Upgrades. The index is 4 × car + stat, with speed 0, brake 1, handling 2 and
	/// acceleration 3. Key names count cars from 1. For example, car 2 handling is 4 × 2 + 2 = 10,
	/// which is key Car3Handling.
	/// </summary>
	private void Awake()
	{
		s_Upgrades = new string[20];
		
		s_Upgrades[0] = "Car1Speed";
		s_Upgrades[1] = "Car1Brake";
		s_Upgrades[2] = "Car1Handling";
		s_Upgrades[3] = "Car1Acceleration";
		
		s_Upgrades[4] = "Car2Speed";
		s_Upgrades[5] = "Car2Brake";
		s_Upgrades[6] = "Car2Handling";
		s_Upgrades[7] = "Car2Acceleration";
		
		s_Upgrades[8] = "Car3Speed";
		s_Upgrades[9] = "Car3Brake";
		s_Upgrades[10] = "Car3Handling";
		s_Upgrades[11] = "Car3Acceleration";
		
		s_Upgrades[12] = "Car4Speed";
		s_Upgrades[13] = "Car4Brake";
		s_Upgrades[14] = "Car4Handling";
		s_Upgrades[15] = "Car4Acceleration";
		
		s_Upgrades[16] = "Car5Speed";
		s_Upgrades[17] = "Car5Brake";
		s_Upgrades[18] = "Car5Handling";
		s_Upgrades[19] = "Car5Acceleration";

	}
	// Use this for initialization
	void Start () 
	{
		//Setup admob banner
		SA_Singleton<AndroidAdMobController>.instance.Init("YOUR_ADMOB_AD_UNIT_ID");
		
		// The menu opens on car i_Car, so the static i_Current left from an earlier visit is
		// discarded.
		i_Current = i_Car;
		// Time scale is global and carries across scenes. WaitForSeconds in the panel slides and
		// in InitializeLevels runs on scaled time, so a leftover zero would stall them.
		Time.timeScale = 1;
		
		SA_Singleton<SPFacebook>.instance.Init();
		
		SA_Singleton<AndroidTwitterManager>.instance.Init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
		// The handler is subscribed here and removed in OnDestroy. A successful result reaches
		// OnAuth.
		SA_Singleton<AndroidTwitterManager>.instance.OnAuthCompleteAction += OnAuthCompleteAction;
		
		// Defaults must be written before InitializeCarUpgrades reads upgrade levels. The level
		// colouring runs last, as a coroutine.
		InitializePlayerPrefs();
		InitializeCarUpgrades();
		
		StartCoroutine(InitializeLevels());
	}
	
	// The Twitter manager outlives the menu, so the handler is taken off when the menu goes
	void OnDestroy()
	{
		SA_Singleton<AndroidTwitterManager>.instance.OnAuthCompleteAction -= OnAuthCompleteAction;
	}
	
	private void InitializePlayerPrefs()
	{
		// Each default is written only when its key is missing, so saved progress is never
		// overwritten. A new player starts with 5000 money.
		if(!PlayerPrefs.HasKey("Money"))
		{
			PlayerPrefs.SetInt("Money", 5000);
		}
		// The plain Level key is separate from the indexed Level0 to Level40 keys seeded below.
		if(!PlayerPrefs.HasKey("Level"))
		{
			PlayerPrefs.SetInt("Level",1);
		}
		
		label_Money.text = PlayerPrefs.GetInt("Money").ToString();
		label_MoneyShop.text = PlayerPrefs.GetInt("Money").ToString();
		
		#region Upgrades
			// Starting levels differ per car. Car 0 begins at speed 6 and handling 8, exactly the
			// levels where BuySpeed and BuyHandling still accept one more purchase, costing 600
			// and 800.
			if(!PlayerPrefs.HasKey(s_Upgrades[0])){PlayerPrefs.SetInt(s_Upgrades[0],6);}
			if(!PlayerPrefs.HasKey(s_Upgrades[1])){PlayerPrefs.SetInt(s_Upgrades[1],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[2])){PlayerPrefs.SetInt(s_Upgrades[2],8);}
			if(!PlayerPrefs.HasKey(s_Upgrades[3])){PlayerPrefs.SetInt(s_Upgrades[3],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[4])){PlayerPrefs.SetInt(s_Upgrades[4],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[5])){PlayerPrefs.SetInt(s_Upgrades[5],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[6])){PlayerPrefs.SetInt(s_Upgrades[6],4);}
			if(!PlayerPrefs.HasKey(s_Upgrades[7])){PlayerPrefs.SetInt(s_Upgrades[7],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[8])){PlayerPrefs.SetInt(s_Upgrades[8],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[9])){PlayerPrefs.SetInt(s_Upgrades[9],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[10])){PlayerPrefs.SetInt(s_Upgrades[10],8);}
			if(!PlayerPrefs.HasKey(s_Upgrades[11])){PlayerPrefs.SetInt(s_Upgrades[11],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[12])){PlayerPrefs.SetInt(s_Upgrades[12],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[13])){PlayerPrefs.SetInt(s_Upgrades[13],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[14])){PlayerPrefs.SetInt(s_Upgrades[14],8);}
			if(!PlayerPrefs.HasKey(s_Upgrades[15])){PlayerPrefs.SetInt(s_Upgrades[15],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[16])){PlayerPrefs.SetInt(s_Upgrades[16],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[17])){PlayerPrefs.SetInt(s_Upgrades[17],1);}
			if(!PlayerPrefs.HasKey(s_Upgrades[18])){PlayerPrefs.SetInt(s_Upgrades[18],8);}
			if(!PlayerPrefs.HasKey(s_Upgrades[19])){PlayerPrefs.SetInt(s_Upgrades[19],1);}
		#endregion
		
		// Car 0 is owned from the start; cars 1 to 4 must be bought in the store.
		if(!PlayerPrefs.HasKey("Car0Bought"))
		{
			PlayerPrefs.SetInt("Car0Bought",1);
		}
		
		if(!PlayerPrefs.HasKey("Car1Bought"))
		{
			PlayerPrefs.SetInt("Car1Bought",0);
		}
		
		if(!PlayerPrefs.HasKey("Car2Bought"))
		{
			PlayerPrefs.SetInt("Car2Bought",0);
		}
		
		if(!PlayerPrefs.HasKey("Car3Bought"))
		{
			PlayerPrefs.SetInt("Car3Bought",0);
		}
		if(!PlayerPrefs.HasKey("Car4Bought"))
		{
			PlayerPrefs.SetInt("Car4Bought",0);
		}
			
		// Seeds keys Level0 to Level40 as locked and not completed. Both keys are written only
		// when the Level key for that index is missing.
		for(int i = 0; i < 41; i++)
		{
			if(!PlayerPrefs.HasKey("Level" + i))
			{
				PlayerPrefs.SetInt("Level" + i, 0);
				PlayerPrefs.SetInt("LevelCompleted" + i,0);
			}
		}
		
		// The flag makes the Level0 unlock happen only once. On a first run the loop above leaves
		// Level0 at 0, and this block then sets it to 1.
		if(!PlayerPrefs.HasKey ("InitializeFirstLevel"))
		{
			PlayerPrefs.SetInt("LevelCompleted0",0);
			PlayerPrefs.SetInt("Level0",1);
			
			PlayerPrefs.SetInt("InitializeFirstLevel",1);
		}

	}
	
	private void InitializeBoughtCars()
	{
	}
	
	/// <summary>
	/// Hides every pip first and then shows as many as the stored level for the current car. A
	/// smaller count than last time therefore still displays correctly. If i_Current is outside 0
	/// to 4, all pips stay hidden and the static powers keep their old values.
	/// </summary>
	private void InitializeCarUpgrades()
	{
		for(int i = 0; i < g_SpeedUpgrade.Length; i++)
		{
			g_SpeedUpgrade[i].SetActive(false);
		}
		for(int i = 0; i < g_BrakeUpgrade.Length; i++)
		{
			g_BrakeUpgrade[i].SetActive(false);
		}
		
		for(int i = 0; i < g_HandlingUpgrade.Length; i++)
		{
			g_HandlingUpgrade[i].SetActive(false);	
		}
		
		for(int i = 0; i < g_AccelerationUpgrade.Length; i++)
		{
			g_AccelerationUpgrade[i].SetActive(false);
		}
		
		// Car 0 reads keys 0 to 3; each later block shifts four keys per car.
		if(i_Current == 0)
		{
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[0],0); i ++)
			{
				g_SpeedUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[1],0); i ++)
			{
				g_BrakeUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[2],0); i ++)
			{
				g_HandlingUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[3],0); i ++)
			{
				g_AccelerationUpgrade[i].SetActive(true);	
			}
			
			// These statics carry the car's levels into the next scene.
			i_SpeedPower = PlayerPrefs.GetInt(s_Upgrades[0],0);
			i_BrakePower = PlayerPrefs.GetInt(s_Upgrades[1],0);
			i_HandlingPower = PlayerPrefs.GetInt(s_Upgrades[2],0);
			i_AccelerationPower = PlayerPrefs.GetInt(s_Upgrades[3],0);
		}
		
		if(i_Current == 1)
		{
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[4],0); i ++)
			{
				g_SpeedUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[5],0); i ++)
			{
				g_BrakeUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[6],0); i ++)
			{
				g_HandlingUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[7],0); i ++)
			{
				g_AccelerationUpgrade[i].SetActive(true);	
			}
			
			i_SpeedPower = PlayerPrefs.GetInt(s_Upgrades[4],0);
			i_BrakePower = PlayerPrefs.GetInt(s_Upgrades[5],0);
			i_HandlingPower = PlayerPrefs.GetInt(s_Upgrades[6],0);
			i_AccelerationPower = PlayerPrefs.GetInt(s_Upgrades[7],0);
		}
		
		if(i_Current == 2)
		{
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[8],0); i ++)
			{
				g_SpeedUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[9],0); i ++)
			{
				g_BrakeUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[10],0); i ++)
			{
				g_HandlingUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[11],0); i ++)
			{
				g_AccelerationUpgrade[i].SetActive(true);	
			}
			
			i_SpeedPower = PlayerPrefs.GetInt(s_Upgrades[8],0);
			i_BrakePower = PlayerPrefs.GetInt(s_Upgrades[9],0);
			i_HandlingPower = PlayerPrefs.GetInt(s_Upgrades[10],0);
			i_AccelerationPower = PlayerPrefs.GetInt(s_Upgrades[11],0);
		}
		
		if(i_Current == 3)
		{
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[12],0); i ++)
			{
				g_SpeedUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[13],0); i ++)
			{
				g_BrakeUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[14],0); i ++)
			{
				g_HandlingUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[15],0); i ++)
			{
				g_AccelerationUpgrade[i].SetActive(true);	
			}
			
			i_SpeedPower = PlayerPrefs.GetInt(s_Upgrades[12],0);
			i_BrakePower = PlayerPrefs.GetInt(s_Upgrades[13],0);
			i_HandlingPower = PlayerPrefs.GetInt(s_Upgrades[14],0);
			i_AccelerationPower = PlayerPrefs.GetInt(s_Upgrades[15],0);
		}
		
		if(i_Current == 4)
		{
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[16],0); i ++)
			{
				g_SpeedUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[17],0); i ++)
			{
				g_BrakeUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[18],0); i ++)
			{
				g_HandlingUpgrade[i].SetActive(true);	
			}
			for(int i = 0; i < PlayerPrefs.GetInt(s_Upgrades[19],0); i ++)
			{
				g_AccelerationUpgrade[i].SetActive(true);	
			}
			
			i_SpeedPower = PlayerPrefs.GetInt(s_Upgrades[16],0);
			i_BrakePower = PlayerPrefs.GetInt(s_Upgrades[17],0);
			i_HandlingPower = PlayerPrefs.GetInt(s_Upgrades[18],0);
			i_AccelerationPower = PlayerPrefs.GetInt(s_Upgrades[19],0);
		}
		
		// Prices and Max Level labels are refreshed after every display change, and this is how
		// the Buy methods get the new price.
		CheckMoneyNeededForUpgrade();
	}
	
	public void ExitGame()
	{
		// Quits the built player; in the editor this call has no effect.
		Application.Quit();
	}
	
	/// <summary>
	/// Colours every level button in passes: all red, level 0 green, every completed level green,
	/// then every unlocked but uncompleted level blue. Later passes override earlier ones. After
	/// first-run seeding, Level0 is unlocked and not completed, so button 0 turns green and then
	/// blue. YesBuy restarts this coroutine to recolour after an unlock.
	/// </summary>
	IEnumerator InitializeLevels()
	{
		//Yield properly, and all levels set to red
		yield return new WaitForSeconds(.01f);
		
		// Each button needs UISprite and UIButton components, plus a UILabel on child 0 that takes
		// the same colour.
		for(int i = 0; i < g_Levels.Count; i++)
		{
			g_Levels[i].GetComponent<UISprite>().color = Color.red;
			g_Levels[i].transform.GetChild(0).GetComponent<UILabel>().color = Color.red;
			
			yield return new WaitForSeconds(.01f);
			//For some reason this is the only way to get these buttons to work
			g_Levels[i].GetComponent<UIButton>().defaultColor = g_Levels[i].GetComponent<UISprite>().color;
		}
		
		//Set first level to green
		g_Levels[0].GetComponent<UISprite>().color = Color.green;
		g_Levels[0].transform.GetChild(0).GetComponent<UILabel>().color = Color.green;

		//Set each level completed to green after being completed
		for(int i = 0; i < g_Levels.Count; i++)
		{
			// Missing keys read as 0, so a level without saved data stays red.
			if(PlayerPrefs.GetInt("LevelCompleted" + i) == 1)
			{
				g_Levels[i].GetComponent<UISprite>().color = Color.green;
				g_Levels[i].transform.GetChild(0).GetComponent<UILabel>().color = Color.green;
				
				yield return new WaitForSeconds(.01f);
				//For some reason this is the only way to get these buttons to work
				g_Levels[i].GetComponent<UIButton>().defaultColor = g_Levels[i].GetComponent<UISprite>().color;
			}
		}
		//Set the next level to blue...
		for(int i = 0; i < g_Levels.Count; i++)
		{
			// The completed test keeps finished levels green rather than turning them blue.
			if(PlayerPrefs.GetInt("Level" + i) == 1 && PlayerPrefs.GetInt("LevelCompleted" + i) == 0)
			{		
				g_Levels[i].GetComponent<UISprite>().color = Color.blue;
				g_Levels[i].transform.GetChild(0).GetComponent<UILabel>().color = Color.blue;
				
				yield return new WaitForSeconds(.02f);
				//For some reason this is the only way to get these buttons to work
				g_Levels[i].GetComponent<UIButton>().defaultColor = g_Levels[i].GetComponent<UISprite>().color;
			}
		}
		
	}
	
	/// <summary>
	/// The price of the next upgrade is the current level × 100. For example, brake level 3 costs
	/// 300. The label switches to "Max Level" above a threshold that differs per car and per stat.
	/// The Buy* methods stop at the same levels.
	/// </summary>
	private void CheckMoneyNeededForUpgrade()
	{
		// Car 0 shows Max Level above speed 6, brake 3, handling 8 and acceleration 3. The price
		// field still holds level × 100 in that case, but the Buy methods refuse at those levels,
		// so nothing is charged.
		if(i_Current == 0)
		{
			i_SpeedMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[0])*100;
			label_SpeedMoney.text = i_SpeedMoneyNeeded.ToString();
			
			i_BrakeMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[1])*100;
			label_BrakingMoney.text = i_BrakeMoneyNeeded.ToString();
			
			i_HandlingMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[2])*100;
			label_HandlingMoney.text = i_HandlingMoneyNeeded.ToString();
			
			i_AccelerationMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[3])*100;
			label_AccelerationMoney.text = i_AccelerationMoneyNeeded.ToString();
			
			if(PlayerPrefs.GetInt(s_Upgrades[0]) > 6)
			{
				label_SpeedMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[1]) > 3)
			{
				label_BrakingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[2]) > 8)
			{
				label_HandlingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[3]) > 3)
			{
				label_AccelerationMoney.text = "Max Level";
			}
		}
		
		if(i_Current == 1)
		{
			i_SpeedMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[4])*100;
			label_SpeedMoney.text = i_SpeedMoneyNeeded.ToString();
			
			i_BrakeMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[5])*100;
			label_BrakingMoney.text = i_BrakeMoneyNeeded.ToString();
			
			i_HandlingMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[6])*100;
			label_HandlingMoney.text = i_HandlingMoneyNeeded.ToString();
			
			i_AccelerationMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[7])*100;
			label_AccelerationMoney.text = i_AccelerationMoneyNeeded.ToString();
			
			if(PlayerPrefs.GetInt(s_Upgrades[4]) > 5)
			{
				label_SpeedMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[5]) > 5)
			{
				label_BrakingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[6]) > 5)
			{
				label_HandlingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[7]) > 4)
			{
				label_AccelerationMoney.text = "Max Level";
			}
		}
		
		if(i_Current == 2)
		{
			i_SpeedMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[8])*100;
			label_SpeedMoney.text = i_SpeedMoneyNeeded.ToString();
			
			i_BrakeMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[9])*100;
			label_BrakingMoney.text = i_BrakeMoneyNeeded.ToString();
			
			i_HandlingMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[10])*100;
			label_HandlingMoney.text = i_HandlingMoneyNeeded.ToString();
			
			i_AccelerationMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[11])*100;
			label_AccelerationMoney.text = i_AccelerationMoneyNeeded.ToString();
			
			if(PlayerPrefs.GetInt(s_Upgrades[8]) > 8)
			{
				label_SpeedMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[9]) > 7)
			{
				label_BrakingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[10]) > 9)
			{
				label_HandlingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[11]) > 8)
			{
				label_AccelerationMoney.text = "Max Level";
			}
		}
			
			if(i_Current == 3)
			{
				i_SpeedMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[12])*100;
				label_SpeedMoney.text = i_SpeedMoneyNeeded.ToString();
				
				i_BrakeMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[13])*100;
				label_BrakingMoney.text = i_BrakeMoneyNeeded.ToString();
				
				i_HandlingMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[14])*100;
				label_HandlingMoney.text = i_HandlingMoneyNeeded.ToString();
				
				i_AccelerationMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[15])*100;
				label_AccelerationMoney.text = i_AccelerationMoneyNeeded.ToString();
				
				// Worked case: car 3 speed at level 12 is above 11. The label reads Max Level
				// while i_SpeedMoneyNeeded holds 1200.
				if(PlayerPrefs.GetInt(s_Upgrades[12]) > 11)
				{
					label_SpeedMoney.text = "Max Level";
				}
				
				if(PlayerPrefs.GetInt(s_Upgrades[13]) > 9)
				{
					label_BrakingMoney.text = "Max Level";
				}
				
				if(PlayerPrefs.GetInt(s_Upgrades[14]) > 12)
				{
					label_HandlingMoney.text = "Max Level";
				}
				
				if(PlayerPrefs.GetInt(s_Upgrades[15]) > 11)
				{
					label_AccelerationMoney.text = "Max Level";
				}
		}
		
		if(i_Current == 4)
		{
			i_SpeedMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[16])*100;
			label_SpeedMoney.text = i_SpeedMoneyNeeded.ToString();
			
			i_BrakeMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[17])*100;
			label_BrakingMoney.text = i_BrakeMoneyNeeded.ToString();
			
			i_HandlingMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[18])*100;
			label_HandlingMoney.text = i_HandlingMoneyNeeded.ToString();
			
			i_AccelerationMoneyNeeded = PlayerPrefs.GetInt(s_Upgrades[19])*100;
			label_AccelerationMoney.text = i_AccelerationMoneyNeeded.ToString();
			
			// Car 4 stops above level 14 for every stat, so 15 is the largest pip count any array
			// must cover.
			if(PlayerPrefs.GetInt(s_Upgrades[16]) > 14)
			{
				label_SpeedMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[17]) > 14)
			{
				label_BrakingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[18]) > 14)
			{
				label_HandlingMoney.text = "Max Level";
			}
			
			if(PlayerPrefs.GetInt(s_Upgrades[19]) > 14)
			{
				label_AccelerationMoney.text = "Max Level";
			}
		}
	}
	
	/// <summary>
	/// Spins the shown garage and store cars at 20 degrees per second about the vertical axis,
	/// scaled by frame time. It also re-reads Money every frame, so any change reaches all three
	/// money labels without further calls.
	/// </summary>
	void Update () 
	{
		// Rotation is skipped while a car is inactive, for example before ShowCar enables it.
		if(g_Car[i_Current].activeInHierarchy)
		{
			g_Car[i_Current].transform.Rotate(Vector3.up * Time.deltaTime * 20);
		}
		if(g_BoughtCars[i_CurrentShop].activeInHierarchy)
		{
			g_BoughtCars[i_CurrentShop].transform.Rotate(Vector3.up * Time.deltaTime * 20);
		}
		
		label_Money.text = PlayerPrefs.GetInt("Money").ToString();
		label_MoneyShop.text = PlayerPrefs.GetInt("Money").ToString();
		label_MoneyBuyLevel.text = PlayerPrefs.GetInt("Money").ToString();
	}
	
	#region MainMenu
	
	public void MainMenuPlay()
	{
		audio.PlayOneShot(audio_Click);
		StartCoroutine(IETweenPos(g_MainMenuPanel,0,0.3f));
		StartCoroutine(IETweenPos(g_CarGaragePanel,1,0.3f));
		
		// The car appears through ShowCar after the 0.3 s slide, not at once.
		StartCoroutine(ShowCar());
		
		g_Background1.SetActive(false);
		g_Background2.SetActive(true);
		
		// The label is driven by the Car{index}Bought key, where 1 means owned.
		if(PlayerPrefs.GetInt("Car" + i_Current + "Bought") == 1)
		{
			label_CarBoughtGarage.text = "Car Unlocked";
			label_CarBoughtGarage.color = Color.green;
		}
		else
		{
			label_CarBoughtGarage.text = "Car Locked";
			label_CarBoughtGarage.color = Color.red;
		}
	}
	
	public void MainMenuSettings()
	{
		audio.PlayOneShot(audio_Click);
		StartCoroutine(IETweenPos(g_MainMenuPanel,0,0.3f));
		StartCoroutine(IETweenPos(g_InputOptionsPanel,1,0.3f));
		g_Background1.SetActive(false);
		g_Background2.SetActive(true);
	}
	
	public void InputPanelBack()
	{
		StartCoroutine(IETweenPos(g_MainMenuPanel,1,0.3f));
		StartCoroutine(IETweenPos(g_InputOptionsPanel,2,0.3f));
		g_Background1.SetActive(true);
		g_Background2.SetActive(false);
		audio.PlayOneShot(audio_Click);
	}
	
	#endregion
	
	public void CarGaragePanelPlay()
	{
		// An owned car goes on to the game modes with the garage model hidden. An unowned car
		// opens the store with that same car selected, so it can be bought there.
		if(PlayerPrefs.GetInt("Car" + i_Car + "Bought") == 1)
		{
			g_Car[i_Current].SetActive(false);
			
			StartCoroutine(IETweenPos(g_GameModesPanel,1,0.3f));
			StartCoroutine(IETweenPos(g_CarGaragePanel,0,0.3f));
			
			audio.PlayOneShot(audio_Click);	
		}
		else
		{
			audio.PlayOneShot(audio_Click);
			StartCoroutine(IETweenPos(g_StorePanel,1,0.3f));
			StartCoroutine(IETweenPos(g_CarGaragePanel,2,0.3f));
			
			// The store reads i_CurrentShop, so it is set before ChangeCarsShop prices and shows
			// that car.
			i_CurrentShop = i_Car;
			
			g_Background1.SetActive(false);
			g_Background2.SetActive(true);
			
			ChangeCarsShop();
		}
	}
	
	public void CarGaragePanelBack()
	{	
		g_Car[i_Current].SetActive(false);
			
		StartCoroutine(IETweenPos(g_MainMenuPanel,1,0.3f));
		StartCoroutine(IETweenPos(g_CarGaragePanel,0,0.3f));
		g_Background1.SetActive(true);
		g_Background2.SetActive(false);
		audio.PlayOneShot(audio_Click);
	}
	
	public void ChangeCarColor()
	{
		// The clicked button's name picks the direction, and the index wraps. With four textures,
		// right from 3 gives 0 and left from 0 gives 3.
		if(UIButton.current.name == "RightArrowColorChange")
		{
			i_CarColor++;
			if(i_CarColor >= texture_bodyColors.Length)
			{
				i_CarColor = 0;	
			}
			// Resources.Load returns the shared material asset, so the new texture shows on every
			// renderer that uses it. A material with this name must exist under a Resources
			// folder.
			Material theCarMat = Resources.Load("Car03BodyPlayer") as Material;
			theCarMat.mainTexture = texture_bodyColors[i_CarColor];
		}
		if(UIButton.current.name == "LeftArrowColorChange")
		{
			i_CarColor--;
			if(i_CarColor < 0)
			{
				i_CarColor = texture_bodyColors.Length - 1;	
			}
			Material theCarMat = Resources.Load("Car03BodyPlayer") as Material;
			theCarMat.mainTexture = texture_bodyColors[i_CarColor];
		}
		audio.PlayOneShot(audio_Click);
	}
	
	
	public void ChangeCar()
	{
		// Steps i_Car over g_Car with wraparound and mirrors it into i_Current. A button with any
		// other name leaves the car unchanged, but the label, model and pips below are still
		// refreshed.
		if(UIButton.current.name == "RightArrowCarChange")
		{
			i_Car++;
			if(i_Car >= g_Car.Length)
			{
				i_Car = 0;	
			}
			i_Current = i_Car;
		}
		if(UIButton.current.name == "LeftArrowCarChange")
		{
			i_Car--;
			if(i_Car < 0)
			{
				i_Car = g_Car.Length - 1;	
			}
			i_Current = i_Car;
		}
		
		if(PlayerPrefs.GetInt("Car" + i_Current + "Bought") == 1)
		{
			label_CarBoughtGarage.text = "Car Unlocked";
			label_CarBoughtGarage.color = Color.green;
		}
		else
		{
			label_CarBoughtGarage.text = "Car Locked";
			label_CarBoughtGarage.color = Color.red;
		}
		
		ChangeCars();
		audio.PlayOneShot(audio_Click);
	}
	
	public void ChangeCars()
	{
		// Hides every garage car before showing the current one, so after this call only one is
		// active. InitializeCarUpgrades then rebuilds the pips, powers and prices for that car.
		for(int i = 0; i < g_Car.Length; i++)
		{
			g_Car[i].SetActive(false);
		}
		
		g_Car[i_Current].SetActive(true);
		
		InitializeCarUpgrades();
	}
	
	public void BuySpeed()
	{
		audio.PlayOneShot(audio_Click);
		// Ownership is tested first, then money against the price from CheckMoneyNeededForUpgrade,
		// then the per-car cap. Example: car 1 at speed 5 passes its cap of 5, rises to 6 and
		// costs 500; after that the cap refuses and the label reads Max Level. Too little money
		// flashes the money label, and an unowned car opens the store instead.
		if(PlayerPrefs.GetInt("Car" + i_Car + "Bought") == 1)
		{
			if(PlayerPrefs.GetInt("Money") >= i_SpeedMoneyNeeded)
			{
				if(i_Current == 0)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[0]) <= 6)
					{	
						PlayerPrefs.SetInt(s_Upgrades[0], PlayerPrefs.GetInt(s_Upgrades[0]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_SpeedMoneyNeeded);
					}	
				}
				if(i_Current == 1)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[4]) <= 5)
					{	
						PlayerPrefs.SetInt(s_Upgrades[4], PlayerPrefs.GetInt(s_Upgrades[4]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_SpeedMoneyNeeded);
					}	
				}
				if(i_Current == 2)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[8]) <= 8)
					{	
						PlayerPrefs.SetInt(s_Upgrades[8], PlayerPrefs.GetInt(s_Upgrades[8]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_SpeedMoneyNeeded);
					}	
				}
				if(i_Current == 3)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[12]) <= 11)
					{	
						PlayerPrefs.SetInt(s_Upgrades[12], PlayerPrefs.GetInt(s_Upgrades[12]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_SpeedMoneyNeeded);
					}	
				}
				if(i_Current == 4)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[16]) <= 14)
					{	
						PlayerPrefs.SetInt(s_Upgrades[16], PlayerPrefs.GetInt(s_Upgrades[16]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_SpeedMoneyNeeded);
					}	
				}
				
				// Redraws the pips and recomputes the price for the new level, which the next
				// click then uses.
				InitializeCarUpgrades();
			}
			else
			{
				StartCoroutine(FlashMoney());
			}
		}
		else
		{
			audio.PlayOneShot(audio_Click);
			StartCoroutine(IETweenPos(g_StorePanel,1,0.3f));
			StartCoroutine(IETweenPos(g_CarGaragePanel,2,0.3f));
			
			i_CurrentShop = i_Car;
			
			g_Background1.SetActive(false);
			g_Background2.SetActive(true);
			
			ChangeCarsShop();
		}
	}
	
	public void BuyBrake()
	{
		audio.PlayOneShot(audio_Click);
		// Same flow as BuySpeed, for brakes. The caps for cars 0 to 4 are 3, 5, 7, 9 and 14. A
		// purchase is allowed at the cap value itself, so the highest stored level is the cap + 1,
		// which is 4 for car 0.
		if(PlayerPrefs.GetInt("Car" + i_Car + "Bought") == 1)
		{
			if(PlayerPrefs.GetInt("Money") >= i_BrakeMoneyNeeded)
			{
				if(i_Current == 0)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[1]) <= 3)
					{	
						PlayerPrefs.SetInt(s_Upgrades[1], PlayerPrefs.GetInt(s_Upgrades[1]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_BrakeMoneyNeeded);
					}	
				}
				if(i_Current == 1)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[5]) <= 5)
					{	
						PlayerPrefs.SetInt(s_Upgrades[5], PlayerPrefs.GetInt(s_Upgrades[5]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_BrakeMoneyNeeded);
					}	
				}
				if(i_Current == 2)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[9]) <= 7)
					{	
						PlayerPrefs.SetInt(s_Upgrades[9], PlayerPrefs.GetInt(s_Upgrades[9]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_BrakeMoneyNeeded);
					}	
				}
				if(i_Current == 3)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[13]) <= 9)
					{	
						PlayerPrefs.SetInt(s_Upgrades[13], PlayerPrefs.GetInt(s_Upgrades[13]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_BrakeMoneyNeeded);
					}	
				}
				if(i_Current == 4)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[17]) <= 14)
					{	
						PlayerPrefs.SetInt(s_Upgrades[17], PlayerPrefs.GetInt(s_Upgrades[17]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_BrakeMoneyNeeded);
					}	
				}
				
				InitializeCarUpgrades();
			}
			else
			{
				StartCoroutine(FlashMoney());
			}
		}
		else
		{
			audio.PlayOneShot(audio_Click);
			StartCoroutine(IETweenPos(g_StorePanel,1,0.3f));
			StartCoroutine(IETweenPos(g_CarGaragePanel,2,0.3f));
			
			i_CurrentShop = i_Car;
			
			g_Background1.SetActive(false);
			g_Background2.SetActive(true);
			
			ChangeCarsShop();
		}
	}
	
	public void BuyHandling()
	{
		audio.PlayOneShot(audio_Click);
		// Same flow as BuySpeed, for handling. The caps for cars 0 to 4 are 8, 5, 9, 12 and 14, so
		// car 3 can reach level 13.
		if(PlayerPrefs.GetInt("Car" + i_Car + "Bought") == 1)
		{
			if(PlayerPrefs.GetInt("Money") >= i_HandlingMoneyNeeded)
			{
				if(i_Current == 0)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[2]) <= 8)
					{	
						PlayerPrefs.SetInt(s_Upgrades[2], PlayerPrefs.GetInt(s_Upgrades[2]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_HandlingMoneyNeeded);
					}	
				}
				if(i_Current == 1)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[6]) <= 5)
					{	
						PlayerPrefs.SetInt(s_Upgrades[6], PlayerPrefs.GetInt(s_Upgrades[6]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_HandlingMoneyNeeded);
					}	
				}
				if(i_Current == 2)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[10]) <= 9)
					{	
						PlayerPrefs.SetInt(s_Upgrades[10], PlayerPrefs.GetInt(s_Upgrades[10]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_HandlingMoneyNeeded);
					}	
				}
				if(i_Current == 3)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[14]) <= 12)
					{	
						PlayerPrefs.SetInt(s_Upgrades[14], PlayerPrefs.GetInt(s_Upgrades[14]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_HandlingMoneyNeeded);
					}	
				}
				if(i_Current == 4)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[18]) <= 14)
					{	
						PlayerPrefs.SetInt(s_Upgrades[18], PlayerPrefs.GetInt(s_Upgrades[18]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_HandlingMoneyNeeded);
					}	
				}
				
				InitializeCarUpgrades();
			}
			else
			{
				StartCoroutine(FlashMoney());
			}
		}
		else
		{
			audio.PlayOneShot(audio_Click);
			StartCoroutine(IETweenPos(g_StorePanel,1,0.3f));
			StartCoroutine(IETweenPos(g_CarGaragePanel,2,0.3f));
			
			
			i_CurrentShop = i_Car;
			
			g_Background1.SetActive(false);
			g_Background2.SetActive(true);
			
			ChangeCarsShop();
		}
	}
	
	public void BuyAcceleration()
	{
		audio.PlayOneShot(audio_Click);
		// Same flow as BuySpeed, for acceleration. The caps for cars 0 to 4 are 3, 4, 8, 11 and
		// 14.
		if(PlayerPrefs.GetInt("Car" + i_Car + "Bought") == 1)
		{
			if(PlayerPrefs.GetInt("Money") >= i_AccelerationMoneyNeeded)
			{
				if(i_Current == 0)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[3]) <= 3)
					{	
						PlayerPrefs.SetInt(s_Upgrades[3], PlayerPrefs.GetInt(s_Upgrades[3]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_AccelerationMoneyNeeded);
					}	
				}
				if(i_Current == 1)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[7]) <= 4)
					{	
						PlayerPrefs.SetInt(s_Upgrades[7], PlayerPrefs.GetInt(s_Upgrades[7]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_AccelerationMoneyNeeded);
					}	
				}
				if(i_Current == 2)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[11]) <= 8)
					{	
						PlayerPrefs.SetInt(s_Upgrades[11], PlayerPrefs.GetInt(s_Upgrades[11]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_AccelerationMoneyNeeded);
					}	
				}
				if(i_Current == 3)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[15]) <= 11)
					{	
						PlayerPrefs.SetInt(s_Upgrades[15], PlayerPrefs.GetInt(s_Upgrades[15]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_AccelerationMoneyNeeded);
					}	
				}
				if(i_Current == 4)
				{
					if(PlayerPrefs.GetInt(s_Upgrades[19]) <= 14)
					{	
						PlayerPrefs.SetInt(s_Upgrades[19], PlayerPrefs.GetInt(s_Upgrades[19]) + 1);
						PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - i_AccelerationMoneyNeeded);
					}	
				}
				
				InitializeCarUpgrades();
			}
			else
			{
				StartCoroutine(FlashMoney());
			}
		}
		else
		{
			audio.PlayOneShot(audio_Click);
			StartCoroutine(IETweenPos(g_StorePanel,1,0.3f));
			StartCoroutine(IETweenPos(g_CarGaragePanel,2,0.3f));
			
			i_CurrentShop = i_Car;
			
			g_Background1.SetActive(false);
			g_Background2.SetActive(true);
			
			ChangeCarsShop();
		}
	}
	
	/// <summary>
	/// Buys the car shown in the shop at MoneyNeeded, which ChangeCarsShop sets. Money must be at
	/// least the price. An already-owned car is left as it is.
	/// </summary>
	public void BuyCar()
	{
		// Ownership is tested on the store index, not the garage one.
		if(PlayerPrefs.GetInt("Car" + i_CurrentShop + "Bought") == 0)
		{
			if(PlayerPrefs.GetInt("Money") >= MoneyNeeded)
			{
				PlayerPrefs.SetInt("Car" + i_CurrentShop + "Bought",1);
				PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money") - MoneyNeeded);
			}
		}
		// Runs even when nothing was bought, so the shop label always matches the stored state.
		CheckBoughtCar();
	}
	
	/// <summary>
	/// Turns the main money label red for 0.2 s and then white again, as feedback for a refused
	/// purchase.
	/// </summary>
	IEnumerator FlashMoney()
	{
		label_Money.color = Color.red;
		
		yield return new WaitForSeconds(.2f);
		
		label_Money.color = Color.white;
	}
	
	public void EndlessOneWay()
	{
		audio.PlayOneShot(audio_Click);
		
		// Child 0 of the clicked level button must be named with an integer, or int.Parse throws.
		// The keys checked use that number minus one. Example: a child named 5 reads
		// LevelCompleted4 and Level4, and the unlock price is 1000 × 5 = 5000.
		i_LevelSelected = int.Parse(UIButton.current.transform.GetChild(0).name);
		
		// A completed level is refused with a message. An unlocked level loads Game in mode 2. A
		// locked level opens the pay prompt.
		if(PlayerPrefs.GetInt("LevelCompleted" + (i_LevelSelected-1)) == 0)
		{
			if(PlayerPrefs.GetInt("Level" + (i_LevelSelected-1)) == 1)
			{
				i_Mode = 2;
				Application.LoadLevel("Game");	
			}
			else
			{
				moneyNeededToUnlock = 1000 * i_LevelSelected;
				g_MessagePanel.transform.GetChild(0).GetComponent<UILabel>().text = "Pay " + moneyNeededToUnlock + " To Unlock?";
				StartCoroutine(IETweenPos(g_MessagePanel,1,0.3f));
				StartCoroutine(IETweenPos(g_Difficulty,2,0.3f));
			}
		}
		else
		{
			g_MessagePanel.transform.GetChild(0).GetComponent<UILabel>().text = "Already played this level";
			
			StartCoroutine(IETweenPos(g_MessagePanel,1,0.3f));
			StartCoroutine(IETweenPos(g_Difficulty,2,0.3f));
		}
		
		
		
	}
	public void BackFromMessage()
	{
		// Closes the prompt without paying and brings back the level list.
		StartCoroutine(IETweenPos(g_MessagePanel,2,0.3f));
		StartCoroutine(IETweenPos(g_Difficulty,1,0.3f));
	}
	
	/// <summary>
	/// Unlocks the level chosen in EndlessOneWay when money covers moneyNeededToUnlock, recolours
	/// the buttons, charges the price and returns to the level list.
	/// </summary>
	public void YesBuy()
	{
		if(PlayerPrefs.GetInt("Money") >= moneyNeededToUnlock)
		{
			// Uses the same index minus one as EndlessOneWay, so the key and the price refer to
			// the level clicked last.
			PlayerPrefs.SetInt("Level" + (i_LevelSelected-1),1);
			
			StartCoroutine(InitializeLevels());
			PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money") - moneyNeededToUnlock);
		}
		// The panels close whether or not the player could pay; when money falls short, nothing is
		// charged.
		StartCoroutine(IETweenPos(g_MessagePanel,2,0.3f));
		StartCoroutine(IETweenPos(g_Difficulty,1,0.3f));
	}
	
	public void EndlessNoAI()
	{
		audio.PlayOneShot(audio_Click);
		
		// Skips level choice: mode 1 goes into the static i_Mode and the Game scene loads.
		i_Mode = 1;
		Application.LoadLevel("Game");	
	}
	
	public void NextLevels()
	{
		audio.PlayOneShot(audio_Click);
		// Flips between the two level pages. Starting from true, the first press shows
		// g_SecondLevels with a left arrow.
		b_FirstLevelsShown = !b_FirstLevelsShown;
		
		if(b_FirstLevelsShown)
		{
			g_FirstLevels.SetActive(true);
			g_SecondLevels.SetActive(false);
			UIButton.current.GetComponent<UISprite>().spriteName = "RightArrow";
			// normalSprite is set as well as the sprite, so the button keeps the new arrow as its
			// resting state.
			UIButton.current.normalSprite = UIButton.current.GetComponent<UISprite>().spriteName;
		}
		else
		{
			UIButton.current.GetComponent<UISprite>().spriteName = "LeftArrow";
			UIButton.current.normalSprite = UIButton.current.GetComponent<UISprite>().spriteName;
			g_FirstLevels.SetActive(false);
			g_SecondLevels.SetActive(true);
		}
	}
	
	public void OneOnOne()
	{
		audio.PlayOneShot(audio_Click);
		// Brings in the level list panel from the game modes panel.
		StartCoroutine(IETweenPos(g_Difficulty,1,0.3f));
		StartCoroutine(IETweenPos(g_GameModesPanel,2,0.3f));
	}
	
	public void StorePanelEnter()
	{
		audio.PlayOneShot(audio_Click);
		StartCoroutine(IETweenPos(g_StorePanel,1,0.3f));
		StartCoroutine(IETweenPos(g_MainMenuPanel,2,0.3f));
		g_Background1.SetActive(false);
		g_Background2.SetActive(true);
		
		
		// The store opens on whatever i_CurrentShop last held, which is 0 on the first visit.
		ChangeCarsShop();
	}
	
	public void StorePanelBack()
	{
		audio.PlayOneShot(audio_Click);
		StartCoroutine(IETweenPos(g_StorePanel,2,0.3f));
		StartCoroutine(IETweenPos(g_MainMenuPanel,1,0.3f));	
		
		// The store car is hidden on leaving, so Update stops rotating it and it does not show
		// behind the main menu.
		g_BoughtCars[i_CurrentShop].SetActive(false);
		
		g_Background1.SetActive(true);
		g_Background2.SetActive(false);
	}
	
	public void GameModePanelBack()
	{
		audio.PlayOneShot(audio_Click);
		// CarGaragePanelPlay hid the garage car, so ShowCar enables it again after the slide.
		StartCoroutine(ShowCar());
		StartCoroutine(IETweenPos(g_CarGaragePanel,1,0.3f));
		StartCoroutine(IETweenPos(g_GameModesPanel,2,0.3f));
	}
	
	/// <summary>
	/// Steps the shop car with wraparound over g_BoughtCars, from the car that the store shows.
	/// </summary>
	public void ChangeCarShop()
	{
		// Starts from the shown car, so stepping continues from wherever the garage sent the
		// store. With five cars, right from 4 wraps to 0.
		i_CarShop = i_CurrentShop;
		if(UIButton.current.name == "RightArrowCarChange")
		{
			i_CarShop++;
			if(i_CarShop >= g_BoughtCars.Count)
			{
				i_CarShop = 0;	
			}
			i_CurrentShop = i_CarShop;
		}
		if(UIButton.current.name == "LeftArrowCarChange")
		{
			i_CarShop--;
			if(i_CarShop < 0)
			{
				i_CarShop = g_BoughtCars.Count - 1;	
			}
			i_CurrentShop = i_CarShop;
		}
		
		ChangeCarsShop();
		
		audio.PlayOneShot(audio_Click);
	}
	
	public void ChangeCarsShop()
	{
		// Sets the price by store index: 0 for car 0, then 5000, 7000, 12000 and 15000 for cars 1
		// to 4. An index outside 0 to 4 keeps the previous price.
		if(i_CurrentShop == 0)
		{
			MoneyNeeded = 0;
		}
		if(i_CurrentShop == 1)
		{
			MoneyNeeded = 5000;
		}
		if(i_CurrentShop == 2)
		{
			MoneyNeeded = 7000;
		}
		if(i_CurrentShop == 3)
		{
			MoneyNeeded = 12000;
		}
		if(i_CurrentShop == 4)
		{
			MoneyNeeded = 15000;
		}
		// An owned car shows Car Purchased in place of a price.
		if(PlayerPrefs.GetInt("Car" + i_CurrentShop + "Bought") == 1)
		{
			label_CarPrice.text = "Car Purchased";
		}
		else
		{
			label_CarPrice.text = MoneyNeeded + "";
		}
		
		// All store cars are hidden and only the chosen one is shown, then the lock label is
		// refreshed.
		for(int i = 0; i < g_BoughtCars.Count; i++)
		{
			g_BoughtCars[i].SetActive(false);
		}
		g_BoughtCars[i_CurrentShop].SetActive(true);
		
		CheckBoughtCar();
	}
	
	public void CheckBoughtCar()
	{
		// Store counterpart of the garage ownership label, keyed by i_CurrentShop.
		if(PlayerPrefs.GetInt("Car" + i_CurrentShop + "Bought") == 1)
		{
			label_CarBoughtShop.text = "Car Unlocked";
			label_CarBoughtShop.color = Color.green;
		}
		else
		{
			label_CarBoughtShop.text = "Car Locked";
			label_CarBoughtShop.color = Color.red;
		}
	}
	
	public void GameTips()
	{
		// The tips and story panels swap places with the main menu and flip the two backgrounds.
		// Unlike most handlers, these play no click sound.
		StartCoroutine(IETweenPos(g_GameTipsPanel,1,0.3f));
		StartCoroutine(IETweenPos(g_MainMenuPanel,2,0.3f));
		
		g_Background1.SetActive(false);
		g_Background2.SetActive(true);
	}
	
	public void GameTipsBack()
	{
		StartCoroutine(IETweenPos(g_GameTipsPanel,2,0.3f));
		StartCoroutine(IETweenPos(g_MainMenuPanel,1,0.3f));	
		
		g_Background1.SetActive(true);
		g_Background2.SetActive(false);
	}
	
	public void StoryTips()
	{
		StartCoroutine(IETweenPos(g_StoryPanel,1,0.3f));
		StartCoroutine(IETweenPos(g_MainMenuPanel,2,0.3f));
		
		g_Background1.SetActive(false);
		g_Background2.SetActive(true);
	}
	
	public void StoryTipsBack()
	{
		StartCoroutine(IETweenPos(g_StoryPanel,2,0.3f));
		StartCoroutine(IETweenPos(g_MainMenuPanel,1,0.3f));	
		
		g_Background1.SetActive(true);
		g_Background2.SetActive(false);
	}
	
	public void DifficultyPanelBack()
	{
		audio.PlayOneShot(audio_Click);
		StartCoroutine(IETweenPos(g_GameModesPanel,1,0.3f));
		StartCoroutine(IETweenPos(g_Difficulty,2,0.3f));
	}
	
	public void ChangeControl()
	{
		audio.PlayOneShot(audio_Click);
		// Hides every control marker, then shows the one matching the pressed button's name and
		// stores its scheme number. Any other name leaves all markers hidden and i_Control
		// unchanged.
		for(int i = 0; i < g_ActiveControls.Length; i++)
		{
			g_ActiveControls[i].SetActive(false);
		}
		if(UIButton.current.name == "Control1")
		{
			g_ActiveControls[0].SetActive(true);
			i_Control = 1;
		}
		if(UIButton.current.name == "Control2")
		{
			g_ActiveControls[1].SetActive(true);
			i_Control = 2;
		}
		if(UIButton.current.name == "Control3")
		{
			g_ActiveControls[2].SetActive(true);
			i_Control = 3;
		}
	}
	
	public IEnumerator IETweenPos(GameObject theObject, int thePos, float theDuration)
	{
		// Adds a new TweenPosition that runs from the object's current local position to anchor
		// thePos, and removes it after the duration. Because the start is read at call time, a
		// move begun mid-slide starts from wherever the panel is at that moment.
		TweenPosition theTween = theObject.AddComponent<TweenPosition>();
		theTween.from = theObject.transform.localPosition;
		theTween.to = anchor_Objects[thePos].transform.localPosition;
		theTween.duration = theDuration;
		
		// Waiting for the full duration lets the slide finish before Destroy. This wait runs on
		// scaled time.
		yield return new WaitForSeconds(theTween.duration);
		
		Destroy(theTween);			
	}
	
	
	
	public void Facebook()
	{
		// Passes a fixed link and fixed texts to the Facebook singleton's PostWithAuthCheck.
		SA_Singleton<SPFacebook>.instance.PostWithAuthCheck("","https://example.com/myapp/?storyID=thelarch","Street Guardians","Race the black list and WIN","Are you up to the challenge?","","","","");
	}
	
	public void Rate()
	{
		RateDialogPopUp();
	}
	
	private void RateDialogPopUp() {
        string dialogTitle 		= "Rate Us";
        rateText				= "It would be helpful if you could rate us!!";
        // Shows the native rate popup with the title, the message held in rateText and the page in
        // rateUrl.
        AndroidRateUsPopUp.Create(dialogTitle, rateText, rateUrl);
    }
	
	public void Twitter()
	{
		// Opens a native share intent with a fixed message. This path does not read
		// IsAuthenticated or call Connect.
		AndroidSocialGate.StartShareIntent("Share Twitter", "Hello, Check out my new Game -Street Guardians #streetguardians" , "twi");
	}
	
	private void Connect()
	{
		// Asks the Twitter manager to authenticate only while IsAuthenticated is false. The result
		// arrives later through OnAuthCompleteAction.
		if(!IsAuthenticated)
        {
			SA_Singleton<AndroidTwitterManager>.instance.AuthenticateUser();
        }
	}
	
	void OnAuth()
    {
		IsAuthenticated = true;
    }
	
	//--------------------------------------
    //  EVENTS
    //--------------------------------------

    void OnAuthCompleteAction(TWResult result)
    {
        // Only a successful result marks the session as authenticated; a failure leaves the flag
        // as it was.
        if(result.IsSucceeded) {
            OnAuth();
        }
    }
	
	IEnumerator ShowCar()
	{
		// Waits 0.3 s, the same duration the panel slides use, so the car appears once the garage
		// panel has arrived.
		yield return new WaitForSeconds(.3F);
		g_Car[i_Current].SetActive(true);
	}
}
