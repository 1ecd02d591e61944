using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads one of the example's levels afresh, with the given purchases, and keeps the log.
/// </summary>
static class Game
{
	public static StringWriter Log;

	public static void Load(string mode, int level, params string[] purchases)
	{
		PlayerPrefs.DeleteAll();
		foreach (var purchase in purchases)
		{
			PlayerPrefs.SetInt(purchase, 1);
		}
		Time.timeScale = 1;
		GameConstants.levelFailCount = 0;
		Console.SetOut(Log = new StringWriter());
		Application.LoadLevel(Levels.Register(mode, level));
		Engine.Step(0);
	}

	public static GpUiManager Level(string mode, int level, params string[] purchases)
	{
		Load(mode, level, purchases);
		Program.Wait(0.1f);
		return Find<GpUiManager>();
	}

	// The robot level with its objective accepted: play has started.
	public static GpUiManager Accept(GpUiManager ui)
	{
		ui.ShowObjectiveDialogue("Objective");
		ui.objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().OkButtonClicked();
		return ui;
	}

	public static T Find<T>()
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static int Count(string logged)
	{
		return Log.ToString().Split(logged).Length - 1;
	}
}
