/*
 * Extends the track, pays money and ends races as the car touches triggers and traffic. A road
 * trigger records the respawn point and spawns a road piece, scenery and terrain ahead. A distance
 * trigger either moves the checkpoint ahead and pays a bonus (mode 1) or finishes the race (mode
 * 2). An overtake trigger pays money scaled by the car's speed and distance. Traffic hits add
 * damage in mode 1 and shake the camera for the player. Score, time and distance are shared
 * through GameController._instance and the "Money" PlayerPrefs key.
 */
using UnityEngine;
using System.Collections;

public class CarCollision : MonoBehaviour 
{
	public GameObject g_Road;
	public GameObject[] g_Objects;
	public GameObject[] g_Terrain;
	public GameObject g_currentTerrain;

	public bool bool_IsPlayer; 
	public Vector3 spawnPos;
	public GameObject g_MoneyEarned;
	public UILabel label_TimeLabel;
	private bool canShake=true;

	void Start () 
	{
		// The first bounds check runs after 5 seconds and then every 2 seconds. spawnPos starts at
		// the object named SpawnPos and is replaced by each road trigger the car enters.
		InvokeRepeating("CheckRespawnPosition",5,2);
		spawnPos=GameObject.Find("SpawnPos").transform.position;
		if (bool_IsPlayer) 
		{
			StartCoroutine(ShowFirstLabel());
		}
	}

	IEnumerator ShowFirstLabel()
	{
		yield return new WaitForSeconds(1.0F);
		// The tween is reset before PlayForward so the fade replays from its start each time the
		// text changes.
		label_TimeLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();				
		label_TimeLabel.text="Drive "+GameController._instance.distance.ToString("f0")+" miles within "+GameController._instance.fl_TimeRemaining.ToString("f0")+" seconds";
		label_TimeLabel.gameObject.GetComponent<TweenAlpha>().PlayForward();
	}

	void OnTriggerEnter(Collider other) 
	{
		if (other.gameObject.tag=="RoadTrigger") 
		{
			spawnPos=other.gameObject.transform.position;
			// Disabling the trigger's collider stops the same trigger from spawning a second set
			// of road, scenery and terrain.
			other.collider.enabled=false;
			SpawnObjects(other.gameObject);
		}
		if (other.gameObject.tag=="Distance") 
		{
			if (MenuController.i_Mode==1) 
			{
				// Integer Random.Range excludes its maximum, so the checkpoint moves 1500 to 3999
				// units further along z and the time bonus below is 20 to 29 seconds.
				other.transform.position=new Vector3(other.transform.position.x,other.transform.position.y,other.transform.position.z+Random.Range(1500,4000));
				PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money")+10);
				GameController._instance.fl_TimeRemaining+=Random.Range(20,30);
				GameController._instance.i_MoneyThisRound+=10;
				// This distance is used by the label text; GameController.Update recomputes it
				// every frame as well.
				GameController._instance.distance=Vector3.Distance(transform.position,other.transform.position);
				CheckPointMoney();
			}
			else if (MenuController.i_Mode==2) 
			{
				if (MenuController.i_LevelSelected>= PlayerPrefs.GetInt("Level")) 
				{
					print("here2");
				}
				// The collider is turned off so this trigger ends the race only once; FinishedGame
				// also ignores repeat calls.
				other.gameObject.collider.enabled=false;
				GameController._instance.FinishedGame();
			}
		}
		if (other.gameObject.tag=="Overtake" && bool_IsPlayer) 
		{
			other.collider.enabled=false;
			// The payout uses the gap to the overtake trigger at the moment of contact.
			// forwardSpeed is cut to an int before it is passed in.
			float dist=Vector3.Distance(transform.position,other.transform.position);
			OvertakeMoney((int)GetComponent<MCar>().forwardSpeed,dist);
 			print(GetComponent<MCar>().forwardSpeed+" ---- "+dist);
		}
	}
	void OnCollisionEnter (Collision other) 
	{
		if (other.gameObject.tag=="CarTraffic" && MenuController.i_Mode==1) 
		{
			// In mode 1 this runs for any car carrying this script. It needs the traffic collider
			// to be a child of the object holding TrafficCar, whose g_Overtake1 and g_Overtake2
			// are then hidden.
			IncreaseDamage((int)GetComponent<MCar>().forwardSpeed);
			other.transform.parent.GetComponent<TrafficCar>().g_Overtake1.SetActive(false);
			other.transform.parent.GetComponent<TrafficCar>().g_Overtake2.SetActive(false);
		}
		if (other.gameObject.tag=="CarTraffic" && bool_IsPlayer && canShake) 
		{
			StartCoroutine(ShakeCameraTime());
			Camera.main.GetComponent<CameraShakeScript>().Shake(); 
		}
	}
		
	IEnumerator ShakeCameraTime()
	{
		// canShake blocks a new shake for half a second after a player crash starts one.
		canShake=false;
		yield return new WaitForSeconds(0.5F);
		canShake=true;
	}

	/// <summary>
	/// Damage is speed divided by 30 and truncated. For example, speed 75 gives 2.5, which adds 2;
	/// any speed below 30 adds nothing.
	/// </summary>
	void IncreaseDamage(int theDamage)
	{
		float theValue=theDamage/30f;
		theDamage=(int)theValue;
		GameController._instance.fl_Damage+=theDamage;
		GameController._instance.DamageLabel();
	}

	public void CheckPointMoney()
	{
		label_TimeLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();				
		label_TimeLabel.text="Checkpoint crossed\n Drive "+GameController._instance.distance.ToString("f0")+" miles within "+GameController._instance.fl_TimeRemaining.ToString("f0")+" seconds for the next checkpoint";
		label_TimeLabel.gameObject.GetComponent<TweenAlpha>().PlayForward();
	}
	//theSpeed is the players speed
	//theDistance is the distance from the overtaking car
	public void OvertakeMoney(float theSpeed,float theDistance)
	{
		// For example, speed 80 and distance 5 give 8 + 6 = 14, so 14 is added to Money and shown
		// as "14 Earned".
		float theValue=(theSpeed/10)+(theDistance*1.2f);
		int value=(int)theValue;
		PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money")+value);
		GameController._instance.LabelMoney();
		g_MoneyEarned.transform.FindChild("Label").GetComponent<UILabel>().text=value.ToString()+" Earned";
		StartCoroutine(ShowMoneyEarned());
		print("Increased Money By "+value);
	}

	public IEnumerator ShowMoneyEarned()
	{
		GameController._instance.PlayAudio(GameController._instance.audio_MoneyEarned);
		// All three tweens are reset first. Position starts at once, and scale and alpha follow
		// 0.2 seconds later.
		g_MoneyEarned.GetComponent<TweenPosition>().ResetToBeginning();
		g_MoneyEarned.GetComponent<TweenScale>().ResetToBeginning();
		g_MoneyEarned.GetComponent<TweenAlpha>().ResetToBeginning();
		g_MoneyEarned.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(0.2f);
		g_MoneyEarned.GetComponent<TweenScale>().PlayForward();
		g_MoneyEarned.GetComponent<TweenAlpha>().PlayForward();
	}

	private void SpawnObjects(GameObject other)
	{
		int r=Random.Range(0,g_Objects.Length);
		int t=Random.Range(0,g_Terrain.Length);
		GameObject road=(GameObject)Instantiate(g_Road,other.transform.localPosition,other.transform.rotation);
		// The road is placed 2.4 times the road prefab's z scale ahead of the trigger. The scenery
		// keeps its prefab's x and y but takes the road's z. The terrain uses the same forward
		// offset with y forced to 0.
		road.transform.position=other.transform.position+new Vector3(0,0,g_Road.transform.localScale.z*2.4f);
		GameObject forest=(GameObject)Instantiate(g_Objects[r],other.transform.localPosition,other.transform.rotation);
		forest.transform.position=new Vector3(g_Objects[r].transform.position.x,g_Objects[r].transform.position.y,road.transform.position.z);
		g_currentTerrain=g_Terrain[t];
		GameObject theHills=(GameObject)Instantiate(g_currentTerrain,other.transform.position,other.transform.rotation);
		theHills.transform.position=new Vector3(other.transform.position.x,0,other.transform.position.z)+new Vector3(0,0,g_Road.transform.localScale.z*2.4f);
	}

	private void CheckRespawnPosition()
	{
		// The car is sent back when y leaves -10..10 or x leaves -12..12. If both ranges are
		// exceeded, ResetPosition runs twice.
		if (transform.position.y>10 || transform.position.y<-10) 
		{
			ResetPosition();
		}
		if (transform.position.x<-12 || transform.position.x>12) 
		{
			ResetPosition();
		}
	}

	public void ResetPosition()
	{
		// spawnPos is the position of the last road trigger entered, or SpawnPos if none has been
		// entered yet.
		transform.position=spawnPos;
		if (GetComponent<MCar>())
		{
			// Speed, body velocity and motor speed are zeroed so the car does not carry its old
			// momentum from the spawn point.
			GetComponent<MCar>().forwardSpeed=0;
			GetComponent<MCar>().motorSpeed=0;
			rigidbody.velocity=Vector3.zero;
		}
	}
}
