// The example's host: it does the engine's part for the game's scripts. It loads the level,
// runs the frames, passes on the player's typed taps and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float Frame = 0.02f;
	const string Usage = "commands: wait SECONDS | call Type.Method [argument] | touch NAME | key down|up KEYCODE";

	public static void Main(string[] args)
	{
		string mode = args.Length > 0 ? args[0] : "horse";
		if (!new[] { "horse", "rescue", "battle" }.Contains(mode))
		{
			Console.WriteLine("usage: horse|rescue|battle [LEVEL]");
			return;
		}
		Application.LoadLevel(Levels.Register(mode, args.Length > 1 ? int.Parse(args[1]) : 1));
		// The load, then the level's first frame.
		Engine.Step(0);
		Engine.Step(0);
		Console.WriteLine(Usage);
		Show();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line.Trim());
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Show();
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				Wait(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "call":
				string[] call = rest.Split(' ', 2);
				Call(call[0], call.Length > 1 ? call[1] : null);
				break;
			case "touch":
				// The player's collider enters that object's trigger.
				GameObject.Find(rest).SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>());
				break;
			case "key":
				string[] key = rest.Split(' ');
				Input.Press(Enum.Parse<KeyCode>(key[1]), key[0] == "down");
				Engine.Step(Frame);
				break;
			default:
				Console.WriteLine(Usage);
				break;
		}
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Frame); i++)
		{
			Engine.Step(Frame);
		}
	}

	// A tap on a button, or a public call that the rest of the game makes, on the level's component.
	static void Call(string target, string argument)
	{
		int dot = target.LastIndexOf('.');
		Type type = typeof(GpUiManager).Assembly.GetType(target.Substring(0, dot));
		object component = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
		var method = type.GetMethod(target.Substring(dot + 1));
		method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray(), null);
	}

	static void Show()
	{
		var canvas = GameObject.Find("Canvas");
		Console.WriteLine("[" + Application.loadedLevelName + ", " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s] "
			+ (canvas == null ? "" : string.Join(", ", Shown(canvas.transform))));
	}

	// The active dialogs and controls, with their texts, fill amounts and locked buttons.
	static IEnumerable<string> Shown(Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			var item = parent.GetChild(i).gameObject;
			var image = item.GetComponent<Image>();
			if (!item.activeSelf || image != null && !image.enabled)
			{
				continue;
			}
			var text = item.GetComponent<Text>();
			var button = item.GetComponent<Button>();
			var inner = Shown(item.transform).ToList();
			yield return item.name + (text != null ? " \"" + text.text + "\"" : "")
				+ (image != null ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "")
				+ (button != null && !button.interactable ? " (locked)" : "")
				+ (inner.Count > 0 ? " [" + string.Join(", ", inner) + "]" : "");
		}
	}
}
