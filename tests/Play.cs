using UnityEngine;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the host does, on empty prefs, and drives it with typed commands.
/// </summary>
public static class Play
{
	public static string Start()
	{
		PlayerPrefs.DeleteAll();
		MenuController.i_Mode = 0;
		MenuController.i_Control = 1;
		MenuController.IsAuthenticated = false;
		GameController.i_NumberLost = 0;
		UniversalInput.UpKey = UniversalInput.DownKey = UniversalInput.LeftKey = UniversalInput.RightKey = UniversalInput.NitroKey = false;
		return Printed(Host.Start);
	}

	public static string Menu()
	{
		return Start() + Do("wait 1");
	}

	// Endless (mode 1) or the given race level, through the menu's buttons
	public static void Game(int level = 0, params string[] menu)
	{
		Menu();
		Do(menu);
		Do("click MainMenuPlay", "click CarGaragePanelPlay");
		Do(level == 0 ? "click EndlessNoAI" : "click EndlessOneWay Level" + level, "wait 0");
	}

	public static string Do(params string[] lines)
	{
		return Printed(() => { foreach (string line in lines) Host.Do(line, System.Console.Out); });
	}

	// What the host and the scripts printed
	static string Printed(System.Action run)
	{
		StringWriter output = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		run();
		System.Console.SetOut(console);
		return output.ToString();
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
	}
}
