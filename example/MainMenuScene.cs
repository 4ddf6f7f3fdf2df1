using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the "MainMenu" scene in code: the objects, names and fields that MenuController and
/// UIViewport look up. Textures and clips are blank placeholders.
/// </summary>
public static class MainMenuScene
{
	public static void Build()
	{
		GameObject g_Menu = new GameObject("MenuController");
		g_Menu.AddComponent<AudioSource>();
		MenuController menu = g_Menu.AddComponent<MenuController>();
		menu.audio_Click = Make.Clip("Click", 0.2f);

		GameObject g_Root = new GameObject("UIRoot");
		menu.anchor_Objects = new UIAnchor[3];
		for (int i = 0; i < 3; i++)
		{
			menu.anchor_Objects[i] = Make.Obj("Anchor" + i, g_Root, new Vector3((i - 1) * 2000, 0, 0)).AddComponent<UIAnchor>();
		}
		menu.g_MainMenuPanel = Make.Obj("MainMenuPanel", g_Root, Vector3.zero);
		menu.g_CarGaragePanel = Panel("CarGaragePanel", g_Root);
		menu.g_InputOptionsPanel = Panel("InputOptionsPanel", g_Root);
		menu.g_GameModesPanel = Panel("GameModesPanel", g_Root);
		menu.g_StorePanel = Panel("StorePanel", g_Root);
		menu.g_MessagePanel = Panel("MessagePanel", g_Root);
		Make.Label("label_Message", menu.g_MessagePanel, "");
		menu.g_GameTipsPanel = Panel("GameTipsPanel", g_Root);
		menu.g_StoryPanel = Panel("StoryPanel", g_Root);
		menu.g_Difficulty = Panel("DifficultyPanel", g_Root);
		menu.g_FirstLevels = Make.Obj("FirstLevels", menu.g_Difficulty, Vector3.zero);
		menu.g_SecondLevels = Make.Obj("SecondLevels", menu.g_Difficulty, Vector3.zero);
		menu.g_SecondLevels.SetActive(false);

		menu.g_Car = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			menu.g_Car[i] = Make.Obj("GarageCar" + i, null, Vector3.zero);
			menu.g_Car[i].SetActive(false);
			GameObject g_StoreCar = Make.Obj("StoreCar" + i, null, Vector3.zero);
			g_StoreCar.SetActive(false);
			menu.g_BoughtCars.Add(g_StoreCar);
		}

		menu.g_SpeedUpgrade = Pips("Speed", menu.g_CarGaragePanel);
		menu.g_BrakeUpgrade = Pips("Brake", menu.g_CarGaragePanel);
		menu.g_HandlingUpgrade = Pips("Handling", menu.g_CarGaragePanel);
		menu.g_AccelerationUpgrade = Pips("Acceleration", menu.g_CarGaragePanel);
		menu.texture_bodyColors = new Texture[] { new Texture { name = "BodyRed" }, new Texture { name = "BodyBlue" }, new Texture { name = "BodyBlack" } };

		for (int i = 1; i <= 40; i++)
		{
			GameObject g_Level = Make.Button("Level" + i, i <= 20 ? menu.g_FirstLevels : menu.g_SecondLevels);
			g_Level.AddComponent<UISprite>();
			Make.Label(i.ToString(), g_Level, i.ToString());
			menu.g_Levels.Add(g_Level);
		}
		Make.Button("RightArrowCarChange", menu.g_CarGaragePanel);
		Make.Button("LeftArrowCarChange", menu.g_CarGaragePanel);
		Make.Button("RightArrowColorChange", menu.g_CarGaragePanel);
		Make.Button("LeftArrowColorChange", menu.g_CarGaragePanel);
		menu.g_ActiveControls = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			Make.Button("Control" + (i + 1), menu.g_InputOptionsPanel);
			menu.g_ActiveControls[i] = Make.Obj("ControlMarker" + (i + 1), menu.g_InputOptionsPanel, Vector3.zero);
			menu.g_ActiveControls[i].SetActive(i == 0);
		}
		Make.Button("NextLevels", menu.g_Difficulty).AddComponent<UISprite>().spriteName = "RightArrow";

		menu.g_Background1 = Make.Obj("Background1", null, Vector3.zero);
		menu.g_Background2 = Make.Obj("Background2", null, Vector3.zero);
		menu.g_Background2.SetActive(false);

		menu.label_Money = Make.Label("label_Money", menu.g_CarGaragePanel, "");
		menu.label_SpeedMoney = Make.Label("label_SpeedMoney", menu.g_CarGaragePanel, "");
		menu.label_BrakingMoney = Make.Label("label_BrakingMoney", menu.g_CarGaragePanel, "");
		menu.label_HandlingMoney = Make.Label("label_HandlingMoney", menu.g_CarGaragePanel, "");
		menu.label_AccelerationMoney = Make.Label("label_AccelerationMoney", menu.g_CarGaragePanel, "");
		menu.label_CarBoughtGarage = Make.Label("label_CarBoughtGarage", menu.g_CarGaragePanel, "");
		menu.label_CarBoughtShop = Make.Label("label_CarBoughtShop", menu.g_StorePanel, "");
		menu.label_CarPrice = Make.Label("label_CarPrice", menu.g_StorePanel, "");
		menu.label_MoneyShop = Make.Label("label_MoneyShop", menu.g_StorePanel, "");
		menu.label_MoneyBuyLevel = Make.Label("label_MoneyBuyLevel", menu.g_Difficulty, "");

		GameObject g_Camera = Make.Obj("Main Camera", null, new Vector3(0, 0, -10));
		g_Camera.tag = "MainCamera";
		g_Camera.AddComponent<Camera>();
		GameObject g_Viewport = Make.Obj("ViewportCamera", null, Vector3.zero);
		g_Viewport.AddComponent<Camera>();
		UIViewport viewport = g_Viewport.AddComponent<UIViewport>();
		viewport.topLeft = Make.Obj("TopLeft", null, new Vector3(-1, 0.5f, 0)).transform;
		viewport.bottomRight = Make.Obj("BottomRight", null, new Vector3(1, -0.5f, 0)).transform;
	}

	// Panels wait off-screen at the right-hand anchor
	static GameObject Panel(string name, GameObject g_Root)
	{
		return Make.Obj(name, g_Root, new Vector3(2000, 0, 0));
	}

	static GameObject[] Pips(string name, GameObject g_Parent)
	{
		GameObject[] g_Pips = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			g_Pips[i] = Make.Obj(name + "Pip" + i, g_Parent, Vector3.zero);
		}
		return g_Pips;
	}
}

/// <summary>
/// Small helpers that the scene builders share.
/// </summary>
public static class Make
{
	public static GameObject Obj(string name, GameObject g_Parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (g_Parent != null) go.transform.parent = g_Parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	public static UILabel Label(string name, GameObject g_Parent, string text)
	{
		UILabel label = Obj(name, g_Parent, Vector3.zero).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static GameObject Button(string name, GameObject g_Parent)
	{
		GameObject go = Obj(name, g_Parent, Vector3.zero);
		go.AddComponent<UIButton>();
		return go;
	}

	public static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
}
