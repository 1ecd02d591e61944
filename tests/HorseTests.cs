/*
 * Drives the police-horse mode, mostly on level 2, and checks what the player sees and what is
 * saved. The checks cover the objective dialogue opening three seconds after load, the countdown
 * and its one failure, catching the running prisoner and the star-by-star win, pause, restart and
 * menu navigation, camera switching, jumping and the booster gauge. Every test starts from
 * Game.Load, which clears saved prefs and restores time, so unlock counts start fresh. Waits are
 * paired around each timed event, one just short of it and one just past it, to pin down when it
 * happens.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HorseTests
{
	/// <summary>
	/// Waiting 3.1 seconds gets past the three-second delay before the objective dialogue opens, so
	/// a caller can press its OK at once.
	/// </summary>
	static GameplayScriptPoliceHorse Level(int level = 2)
	{
		Game.Load("horse", level);
		Program.Wait(3.1f);
		return Game.Find<GameplayScriptPoliceHorse>();
	}

	/// <summary>
	/// Play begins only once the objective's OK is pressed; most tests build on this state.
	/// </summary>
	static GameplayScriptPoliceHorse Started()
	{
		var script = Level();
		script.OkButtonclickedOfObjectiveDialog();
		return script;
	}

	[Fact]
	public void LevelStartHidesControlsAsksBannerAndOpensObjectiveAfterThreeSeconds()
	{
		Game.Load("horse", 2);
		Program.Wait(2.9f);
		var script = Game.Find<GameplayScriptPoliceHorse>();
		// At 2.9 seconds none of these are shown yet, but the banner ad has already been asked
		// for, once.
		Assert.False(script.JoyStick.activeSelf || script.booster.activeSelf || script.ObjectiveDialog.activeSelf);
		Assert.Equal(1, Game.Count("banner ad asked"));
		Program.Wait(0.2f);
		Assert.True(script.ObjectiveDialog.activeSelf);
		script.OkButtonclickedOfObjectiveDialog();
		Program.Wait(1);
		// One second into the countdown, the timer shows minutes and seconds without zero padding,
		// as "0 : 2" below also shows.
		Assert.Equal("1 : 29", script.TimerText.text);
	}

	[Fact]
	public void ObjectiveOkShowsControlsMovesCameraToPlayerAndRunsThisLevelsPrisoner()
	{
		var script = Started();
		Program.Wait(0.1f);
		Assert.False(script.ObjectiveDialog.activeSelf);
		Assert.True(script.JoyStick.activeSelf && script.JumpButton.activeSelf && script.booster.activeSelf);
		var player = GameObject.FindGameObjectWithTag("Player").transform;
		// The main camera sits at a fixed offset of 3 up and 6 back from the player.
		Assert.Equal(player.position + new Vector3(0, 3, -6), script.mainCam.transform.position);
		// In level 2 the prisoner at child index 1 runs, while the one at index 0 stays still.
		var prisoner = script.PrisonerParent.transform.GetChild(1);
		Assert.True(prisoner.GetComponent<hoMove>().enabled && prisoner.GetComponent<Animator>().GetBool("Run"));
		Assert.True(prisoner.position.z > 20);
		Assert.False(script.PrisonerParent.transform.GetChild(0).GetComponent<hoMove>().enabled);
	}

	[Fact]
	public void CountdownShowsMinutesAndSecondsThenFailsOnceAtZero()
	{
		Game.Load("horse", 2);
		var script = Game.Find<GameplayScriptPoliceHorse>();
		// The limit is cut to 3 seconds before the objective is accepted: after 1 second the timer
		// reads "0 : 2", and 3 more seconds take it past zero.
		Game.Find<LevelInfoScript>().LevelTimer[1] = 3;
		Program.Wait(3.1f);
		script.OkButtonclickedOfObjectiveDialog();
		Program.Wait(1);
		Assert.Equal("0 : 2", script.TimerText.text);
		Program.Wait(3);
		Assert.True(script.LevelFailDialog.activeSelf);
		Assert.False(script.JoyStick.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.True(script.LevelFailSound.GetComponent<AudioSource>().isPlaying);
		Assert.False(script.GamePlaySound.GetComponent<AudioSource>().isPlaying);
		// The fail ad is asked for only once, so reaching zero fails the level a single time.
		Assert.Equal(1, Game.Count("ad 2 asked"));
	}

	[Fact]
	public void CatchStopsPrisonerAndPlayerThenCompletesWithStarsOneByOne()
	{
		var script = Started();
		Program.Wait(1);
		Program.Run("touch Prisoner2");
		var prisoner = GameObject.Find("Prisoner2");
		// Touching the prisoner snaps it to the PrisonerPosition marker and stops it, the player's
		// movement and the on-screen controls.
		Assert.Equal(GameObject.Find("PrisonerPosition").transform.position, prisoner.transform.position);
		Assert.True(prisoner.GetComponent<Animator>().GetBool("Catch"));
		Assert.False(prisoner.GetComponent<hoMove>().enabled || script.JoyStick.activeSelf || script.JumpButton.activeSelf);
		Assert.False(GameObject.Find("PlayerSetup").GetComponent<CharacterMotor>().enabled);
		Assert.False(GameObject.Find("PlayerSetup").GetComponent<Controller3DExample>().enabled);
		Assert.True(GameObject.Find("PoliceHorse").GetComponent<Animation>().IsPlaying("catch"));
		// The complete dialogue appears between 5.9 and 6.1 seconds after the catch.
		Program.Wait(5.9f);
		Assert.False(script.LevelCompleteDialog.activeSelf);
		Program.Wait(0.2f);
		Assert.True(script.LevelCompleteDialog.activeSelf);
		// Winning level 2 from fresh prefs unlocks level 3.
		Assert.Equal(3, PlayerPrefs.GetInt("Levels Unlocked"));
		Assert.True(script.LevelCompleteSound.GetComponent<AudioSource>().isPlaying);
		var stars = script.Stars.GetComponentsInChildren<Image>();
		// Stars light up one at a time: right after the dialogue the second is still off, and 1.2
		// seconds later all three are on.
		Assert.False(stars[1].enabled);
		Program.Wait(1.2f);
		Assert.True(stars[0].enabled && stars[1].enabled && stars[2].enabled);
		Assert.Equal(1, Game.Count("ad 2 asked"));
		// Ninety more seconds, well past the countdown, show that a won level no longer fails.
		Program.Wait(90);
		Assert.False(script.LevelFailDialog.activeSelf);

		// A replay of an earlier level keeps the later unlocks.
		script = Started();
		// An unlock count beyond this level (5 here) is kept rather than lowered to 3.
		PlayerPrefs.SetInt("Levels Unlocked", 5);
		script.showLevelCompleteDialog();
		script.NextButtonClicked();
		Assert.Equal(5, PlayerPrefs.GetInt("Levels Unlocked"));
	}

	[Fact]
	public void PauseFreezesAndHidesAllThenResumeBringsItBack()
	{
		var script = Started();
		script.PauseButtonClicked();
		Assert.True(script.PauseDialog.activeSelf);
		// Pausing hides the controls, stops the music, freezes time and asks for the pause ad
		// once.
		Assert.False(script.JoyStick.activeSelf || script.GamePlaySound.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Game.Count("ad 3 asked"));
		script.ResumebuttonClicked();
		Assert.False(script.PauseDialog.activeSelf);
		Assert.True(script.JoyStick.activeSelf && script.GamePlaySound.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RestartReloadsHomeAndNextGoToMenuWithTimeBack()
	{
		var script = Started();
		script.ShowpauseDialog();
		script.RestartButtonClicked();
		Engine.Step(0.02f);
		Assert.Equal("PoliceHorse", Application.loadedLevelName);
		// Restart loads a new PoliceHorse scene with a new script, and time runs again.
		Assert.NotSame(script, Game.Find<GameplayScriptPoliceHorse>());
		Assert.Equal(1, Time.timeScale);
		Game.Find<GameplayScriptPoliceHorse>().HomeButtonClicked();
		Engine.Step(0.02f);
		Assert.Equal("PoliceHorseMainMenu", Application.loadedLevelName);

		script = Started();
		script.showLevelFailDialog();
		// Next on the fail dialogue still leads to the menu, with level 3 unlocked and
		// Coming_From_GP set to "Yes".
		script.NextButtonClicked();
		Engine.Step(0.02f);
		Assert.Equal("PoliceHorseMainMenu", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("Levels Unlocked"));
		Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EveryCameraPressSwitchesCamera()
	{
		var script = Started();
		// Odd presses show the first-person camera and even presses the main camera, so four
		// presses cover two full cycles.
		for (int press = 1; press <= 4; press++)
		{
			script.changeCam();
			Assert.Equal(press % 2 == 1, script.fpsCam.activeSelf);
			Assert.Equal(press % 2 == 0, script.mainCam.activeSelf);
		}
	}

	[Fact]
	public void JumpLiftsWithoutGravityThenGravityAndCenterComeBack()
	{
		var script = Started();
		Program.Wait(0.1f);
		var player = GameObject.Find("PlayerSetup");
		script.JumpButtonClicked();
		Assert.True(GameObject.Find("PoliceHorse").GetComponent<Animation>().IsPlaying("jump"));
		Assert.False(GameObject.Find("TrotSound").GetComponent<AudioSource>().isPlaying);
		// The jump lifts the player at once and holds that height for 0.4 seconds; by 0.6 seconds
		// the player is back at 0, with the controller's center restored.
		float lifted = player.transform.position.y;
		Assert.True(lifted > 0);
		Program.Wait(0.4f);
		Assert.Equal(lifted, player.transform.position.y);
		Program.Wait(0.2f);
		Assert.Equal(0, player.transform.position.y);
		Assert.Equal(new Vector3(0.14f, 3.25f, 0.56f), player.GetComponent<CharacterController>().center);
	}

	[Fact]
	public void BoosterDrainsWhileHeldLocksWhenEmptyAndRefillsWhenReleased()
	{
		var script = Started();
		var gauge = script.booster.GetComponent<Image>();
		var button = script.booster.GetComponent<Button>();
		// Holding LeftShift for 1 second drains the gauge to between 0.7 and 0.8, and 1 second
		// after release it is full again.
		Program.Run("key down LeftShift");
		Program.Wait(1);
		Assert.InRange(gauge.fillAmount, 0.7f, 0.8f);
		Program.Run("key up LeftShift");
		Program.Wait(1);
		Assert.Equal(1, gauge.fillAmount);

		// After booster_down the gauge is empty and locked by 4.1 seconds, is still locked at 4.6
		// and is usable and full again by 6.1.
		script.booster_down();
		Program.Wait(4.1f);
		Assert.False(button.interactable || script.is_boost_pressed);
		Program.Wait(0.5f);
		Assert.False(button.interactable);
		Program.Wait(1.5f);
		Assert.True(button.interactable);
		Assert.Equal(1, gauge.fillAmount);
	}
}
