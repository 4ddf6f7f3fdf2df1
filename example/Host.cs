using UnityEngine;
using System;
using System.IO;
using System.Reflection;

/// <summary>
/// The engine's host part: registers the two scenes, loads the first and runs frames from typed
/// commands, one a line, each followed by one frame.
/// </summary>
public static class Host
{
	public const float fl_Frame = 1 / 60f;

	public static void Start()
	{
		Engine.Reset();
		Engine.AddScene("MainMenu", MainMenuScene.Build);
		Engine.AddScene("Game", GameScene.Build);
		Engine.LoadLevel("MainMenu");
		// The scene's first frame runs before any touch or key reaches it
		Engine.Frame(fl_Frame);
	}

	// Ends at the end of input or when the game quits
	public static void Run(TextReader input, TextWriter output)
	{
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null)
		{
			Do(line, output);
		}
	}

	public static void Do(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string error = Command(words, output);
		if (error != null) output.WriteLine("error: " + error);
		Engine.Frame(fl_Frame);
	}

	static string Command(string[] words, TextWriter output)
	{
		string arg = words.Length > 1 ? words[1] : null;
		KeyCode key;
		RuntimePlatform platform;
		float number;
		switch (words[0])
		{
			case "click":
				return arg == null ? "click needs a method" : Click(arg, words.Length > 2 ? words[2] : null);
			case "press":
			case "release":
				if (!Enum.TryParse(arg, out key)) return "no such key: " + arg;
				Engine.Hold(key, words[0] == "press");
				return null;
			case "tilt":
				if (!float.TryParse(arg, out number)) return "tilt needs a number";
				Input.acceleration = new Vector3(number, 0, 0);
				return null;
			case "platform":
				if (!Enum.TryParse(arg, out platform)) return "no such platform: " + arg;
				Application.platform = platform;
				return null;
			case "wait":
				if (!float.TryParse(arg, out number)) return "wait needs seconds";
				for (int i = 0; i < Math.Round(number * 60) && !Engine.quit; i++) Engine.Frame(fl_Frame);
				return null;
			case "show":
				output.WriteLine("scene: " + Engine.loadedLevelName);
				foreach (MonoBehaviour b in Engine.Running())
				{
					UILabel label = b as UILabel;
					if (label != null) output.WriteLine(label.name + ": " + label.text.Replace("\n", " "));
				}
				return null;
			case "pref":
				if (arg == null) return "pref needs a key";
				output.WriteLine(arg + " = " + PlayerPrefs.GetInt(arg));
				return null;
		}
		return "no such command: " + words[0];
	}

	// An NGUI click: the button becomes UIButton.current, then the handler runs on the script that has it
	static string Click(string handler, string button)
	{
		GameObject g_Button = GameObject.Find(button ?? handler);
		if (button != null && (g_Button == null || g_Button.GetComponent<UIButton>() == null)) return "no such button: " + button;
		UIButton.current = g_Button != null ? g_Button.GetComponent<UIButton>() : null;
		foreach (MonoBehaviour b in Engine.Running())
		{
			MethodInfo m = b.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null && m.DeclaringType.Assembly == typeof(MenuController).Assembly)
			{
				try
				{
					m.Invoke(b, null);
				}
				catch (TargetInvocationException e)
				{
					return e.InnerException.Message;
				}
				return null;
			}
		}
		return "no such method: " + handler;
	}
}
