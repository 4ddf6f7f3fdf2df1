/*
 * Sets up and relays the on-screen driving controls. At start it hides all three control sets and
 * shows the one chosen by MenuController.i_Control. That scheme's method also picks a handling
 * sensitivity for the selected car index. UI buttons call the On/Off pairs, which only set static
 * UniversalInput flags. Scheme 3 keeps UpKey set, so the car accelerates unless braking or using
 * nitro. PauseOn is a toggle shared by the camera buttons, Remove and GameController.Continue.
 * Update classifies the car's x position into four lane indices.
 */
using UnityEngine;

public class CarController : MonoBehaviour 
{
	bool b_Paused;
	public GameObject g_PauseScreen;
	public GameObject[] g_Controls;
	/// <summary>
	/// Each flag marks whether the matching entry of g_Controls is the active scheme. NitroOff and
	/// DeccelerateOff read index 2.
	/// </summary>
	public bool[] b_Controls;
	/// <summary>
	/// The first instance to wake is kept; later instances leave use_CC unchanged.
	/// </summary>
	public static CarController use_CC;
	public GameObject[] g_ObjectsToDeactivateOnPause;
	public float fl_HandlingSensitivity;
	public int i_PlayerPosition;

	void Awake()
	{
		if (!use_CC) 
		{
			use_CC=this;
		}
		else
		{
			return;
		}
	}
	// Use this for initialization
	void Start () 
	{
		// Both arrays need at least three entries, since indices 0 to 2 are used directly.
		g_Controls[0].SetActive(false);
		g_Controls[1].SetActive(false);
		g_Controls[2].SetActive(false);
		b_Controls[0]=false;
		b_Controls[1]=false;
		b_Controls[2]=false;
		if (MenuController.i_Control==1) 
		{
			Control1();
		}
		if (MenuController.i_Control==2) 
		{
			Control2();
		}
		if (MenuController.i_Control==3) 
		{
			Control3();
		}
		// The starting camera offsets match Camera1.
		CameraController.instance.v_PosOffset= new Vector3(0,4.5f,-5.52f);
		CameraController.instance.v_RotOffset=new Vector3(25.5f,0,0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Lane index from x: 0 for x≥4.5, 1 for [0,4.5), 2 for [-4.5,0), 3 below -4.5.
		if (transform.position.x>=4.5f) 
		{
			i_PlayerPosition=0;
		}
		if (transform.position.x>=0) 
		{
			if (transform.position.x<4.5f) 
			{
				i_PlayerPosition=1;
			}
		}
		if (transform.position.x>=-4.5f) 
		{
			if (transform.position.x<0f) 
			{
				i_PlayerPosition=2;
			}
		}
		if (transform.position.x<-4.5f) 
		{
			i_PlayerPosition=3;
		}
	}	

	public void PauseOn()
	{
		b_Paused=!b_Paused;
		if (b_Paused) 
		{
			// Gameplay is frozen with a timeScale of 0.00001 rather than zero. Unpausing sets it
			// back to 1.
			Time.timeScale=0.00001f;
			g_PauseScreen.SetActive(true);
			for (int i=0;i<g_ObjectsToDeactivateOnPause.Length;i++) 
			{
				g_ObjectsToDeactivateOnPause[i].SetActive(false);
			}
		}
		else
		{
			Time.timeScale=1;
			g_PauseScreen.SetActive(false);
			for (int i=0;i<g_ObjectsToDeactivateOnPause.Length;i++) 
			{
				g_ObjectsToDeactivateOnPause[i].SetActive(true);
			}
		}
	}

	public void Control1()
	{
		UniversalInput.UpKey=false;
		g_Controls[0].SetActive(true);
		b_Controls[0]=true;
		b_Controls[1]=false;
		b_Controls[2]=false;
		// The handling values cover car indices 0 to 4. Any other index leaves
		// fl_HandlingSensitivity at its previous value.
		if (MenuController.i_Current==0) 
		{
			fl_HandlingSensitivity=146;
		}
		if (MenuController.i_Current==1) 
		{
			fl_HandlingSensitivity=190;
		}
		if (MenuController.i_Current==2) 
		{
			fl_HandlingSensitivity=132;
		}
		if (MenuController.i_Current==3) 
		{
			fl_HandlingSensitivity=134;
		}
		if (MenuController.i_Current==4) 
		{
			fl_HandlingSensitivity=174;
		}
	}

	public void Control2()
	{
		UniversalInput.UpKey=false;
		g_Controls[1].SetActive(true);
		b_Controls[1]=true;
		b_Controls[0]=false;
		b_Controls[2]=false;
		if (MenuController.i_Current==0) 
		{
			fl_HandlingSensitivity=190;
		}
		if (MenuController.i_Current==1) 
		{
			fl_HandlingSensitivity=190;
		}
		if (MenuController.i_Current==2) 
		{
			fl_HandlingSensitivity=100;
		}
		if (MenuController.i_Current==3) 
		{
			fl_HandlingSensitivity=108;
		}
		if (MenuController.i_Current==4) 
		{
			fl_HandlingSensitivity=130;
		}
		
	}

	public void Control3()
	{
		// Setting UpKey here turns on constant acceleration for scheme 3.
		UniversalInput.UpKey=true;
		g_Controls[2].SetActive(true);
		b_Controls[2]=true;
		b_Controls[0]=false;
		b_Controls[1]=false;
		if (MenuController.i_Current==0) 
		{
			fl_HandlingSensitivity=190;
		}
		if (MenuController.i_Current==1) 
		{
			fl_HandlingSensitivity=190;
		}
		if (MenuController.i_Current==2) 
		{
			fl_HandlingSensitivity=100;
		}
		if (MenuController.i_Current==3) 
		{
			fl_HandlingSensitivity=104;
		}
		if (MenuController.i_Current==4) 
		{
			fl_HandlingSensitivity=130;
		}
	}

	public void Remove()
	{
		// PauseOn toggles first, so when the game is paused this unpauses and restores the hidden
		// objects before all controls are hidden. Called while unpaused, it pauses instead.
		PauseOn();
		g_PauseScreen.SetActive(false);
		g_Controls[0].SetActive(false);
		g_Controls[1].SetActive(false);
		g_Controls[2].SetActive(false);
		b_Controls[0]=false;
		b_Controls[1]=false;
		b_Controls[2]=false;
	}

	public void Camera1()
	{
		Time.timeScale=1;
		CameraController.instance.v_PosOffset= new Vector3(0,4.5f,-5.52f);
		CameraController.instance.v_RotOffset=new Vector3(25.5f,0,0);
		// Each camera button sets timeScale to 1 and then toggles pause. When pressed from the
		// pause screen, this closes it with the new view.
		PauseOn();
	}
	public void Camera2()
	{
		CameraController.instance.v_PosOffset= new Vector3(0f,25.2f,-1.9f);
		CameraController.instance.v_RotOffset=new Vector3(65.0f,0,0);
		Time.timeScale=1;
		PauseOn();
	}
	public void Camera3()
	{
		Time.timeScale=1;
		CameraController.instance.v_PosOffset= new Vector3(0,5.0f,-5f);
		CameraController.instance.v_RotOffset=new Vector3(32.44f,0,0);
		PauseOn();
	}
	public void Camera4()
	{
		Time.timeScale=1;
		CameraController.instance.v_PosOffset= new Vector3(0f,13.8f,-5.52f);
		CameraController.instance.v_RotOffset=new Vector3(45.59f,0,0);
		PauseOn();
	}

	public void ResetOn()
	{
		UniversalInput.ResetKey=true;
		
	}
	public void ResetOff()
	{
		UniversalInput.ResetKey=false;
	}
	public void AccelerateOn()
	{
		UniversalInput.UpKey=true;
	}
	public void AccelerateOff()
	{
		UniversalInput.UpKey=false;
	}
	public void NitroOn()
	{
		UniversalInput.NitroKey=true;
		// Nitro clears UpKey. NitroOff sets UpKey again only under scheme 3 and clears it
		// otherwise.
		UniversalInput.UpKey=false;
	}
	public void NitroOff()
	{
		UniversalInput.NitroKey=false;
		if (b_Controls[2]) 
		{
			UniversalInput.UpKey=true;
		}
		else
		{
			UniversalInput.UpKey=false;
		}
	}
	public void DeccelerateOn()
	{
		UniversalInput.DownKey=true;
	}
	public void DeccelerateOff()
	{
		UniversalInput.DownKey=false;
		// Releasing the brake restores automatic acceleration under scheme 3. Other schemes leave
		// UpKey as it is.
		if (b_Controls[2]) 
		{
			UniversalInput.UpKey=true;
		}
	}
	public void RightOn()
	{
		UniversalInput.RightKey=true;
	}
	public void RightOff()
	{
		UniversalInput.RightKey=false;
	}
	public void LeftOn()
	{
		UniversalInput.LeftKey=true;
	}
	public void LeftOff()
	{
		UniversalInput.LeftKey=false;
	}
}
