/*
 * Drives the robot modes, rescue and battle, through GpUiManager and the level scripts. The checks
 * cover level start and loading, the objective dialogue, the timer, stamina and health bars with
 * the fail dialogue, winning and coins, pause, restart and home, the robot buttons' events, both
 * cut scenes, the pick-up spot, the enemy wave, the minigun, the rate dialogue and particle
 * scaling. Most tests use level 2, and Playing accepts the objective so that the timer and
 * controls run. Static events are subscribed inside the tests. Waits are paired around each timed
 * event to bracket when it happens.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;

public class RobotTests
{
	// Counts the copies that Instantiate makes of a prefab it is put on.
	class Counted : MonoBehaviour
	{
		public static int count;

		void Awake()
		{
			count++;
		}
	}

	/// <summary>
	/// Loads level 2 of the mode and accepts its objective, so play is running.
	/// </summary>
	static GpUiManager Playing(string mode)
	{
		return Game.Accept(Game.Level(mode, 2));
	}

	[Fact]
	public void LevelStartResetsFlagsHalvesDrainsAndShowsLoadingForSevenSeconds()
	{
		// Both flags are set beforehand, so the assertions show that level start clears them.
		GameConstants.levelFailed = GameConstants.levelComplete = true;
		var ui = Game.Level("rescue", 14, MyPlayerPrefs.doubleTime, MyPlayerPrefs.doubleStamina);
		Assert.False(GameConstants.levelFailed || GameConstants.levelComplete);
		// Level 14 and doubleTime each halve the drain (RuleTests checks them one at a time), so
		// together they take 0.01 to 0.0025; doubleStamina halves 0.1 to 0.05.
		Assert.Equal(0.01f / 4, ui.timeDecreaseAmount);
		Assert.Equal(0.1f / 2, ui.staminaDecreaseAmount);
		// Counting the 0.1 seconds already waited in Game.Level, the loading screen goes away
		// between 6.9 and 7.1 seconds after load.
		Program.Wait(6.8f);
		Assert.True(ui.realLoading.activeSelf);
		Program.Wait(0.2f);
		Assert.False(ui.realLoading.activeSelf);
	}

	[Fact]
	public void ObjectiveShowsTextAndOkRestoresTimeAndShowsLevelTypeControls()
	{
		var ui = Game.Level("battle", 2);
		ui.ShowObjectiveDialogue("Kill the criminals");
		Assert.Equal("Kill the criminals", ui.objectiveDialogue.GetComponent<Text>().text);
		// A near-zero time scale before OK shows that OK sets it back to 1.
		Time.timeScale = 0.00001f;
		ui.objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().OkButtonClicked();
		Assert.Equal(1, Time.timeScale);
		Assert.False(ui.objectiveDialogue.activeSelf);
		Assert.True(ui.commonControls.All(c => c.activeSelf) && ui.map.activeSelf);
		// A battle level shows the shooting control at index 2 but not the one at index 0, and no
		// rescue control.
		Assert.True(ui.shootingControls[2].activeSelf && !ui.shootingControls[0].activeSelf);
		Assert.False(ui.rescueControls[0].activeSelf);
		Program.Wait(1);
		// One second at level 2's 0.01 drain leaves the timer at about 0.99.
		Assert.InRange(ui.timerFiller.fillAmount, 0.98f, 0.995f);
	}

	[Fact]
	public void TimeOutOpensFailDialogWithReasonAndDoubleTimeOffer()
	{
		var ui = Playing("rescue");
		// A fill of 0.004 runs out within the half second, so time runs out.
		ui.timerFiller.fillAmount = 0.004f;
		Program.Wait(0.5f);
		Assert.True(ui.levelFailDialogue.activeSelf && ui.doubleTimeButton.activeSelf);
		Assert.False(ui.doubleHealthButton.activeSelf || ui.commonControls[0].activeSelf);
		// The reason for failing appears about two seconds after the dialogue; index 0 is time and
		// index 1 is health.
		Program.Wait(2.1f);
		Assert.True(ui.reasonsOfLevelFail[0].activeSelf);
		Assert.False(ui.reasonsOfLevelFail[1].activeSelf);
	}

	[Fact]
	public void FlyingDrainsStaminaAndEmptyStopsFlightThenItRefills()
	{
		var ui = Playing("battle");
		bool stopped = false;
		GpUiManager.StopRobotFlying += () => stopped = true;
		ui.SetFlying(true);
		Program.Wait(1);
		// One second of flight takes stamina from 1 to about 0.9, so it runs out near 10 seconds;
		// the 9.5 further seconds pass that point.
		Assert.InRange(ui.staminaFiller.fillAmount, 0.89f, 0.91f);
		Program.Wait(9.5f);
		Assert.True(stopped);
		float stamina = ui.staminaFiller.fillAmount;
		Program.Wait(1);
		// Once flight stops, stamina refills by about 0.05 per second.
		Assert.InRange(ui.staminaFiller.fillAmount - stamina, 0.04f, 0.06f);
	}

	[Fact]
	public void HealthWarnsAtPointFourAndDeathOpensFailDialogWithDoubleHealthOffer()
	{
		var ui = Playing("rescue");
		int warnings = 0, cancels = 0;
		GpUiManager.ShowWarning += () => warnings++;
		GpUiManager.CancelWarning += () => cancels++;
		// The warning is inclusive at 0.4, and 0.41 cancels it; each event is raised once.
		ui.UpdateHealthBar(0.4f);
		Assert.True(ui.GlowImage.activeSelf);
		Assert.Equal(0.4f, ui.healthBarFiller.fillAmount);
		ui.UpdateHealthBar(0.41f);
		Assert.False(ui.GlowImage.activeSelf);
		Assert.Equal(1, warnings);
		Assert.Equal(1, cancels);
		// A negative health value shows as an empty bar and counts as death.
		ui.UpdateHealthBar(-0.2f);
		Assert.Equal(0, ui.healthBarFiller.fillAmount);
		Assert.True(ui.levelFailDialogue.activeSelf && ui.doubleHealthButton.activeSelf);
		Assert.False(ui.doubleTimeButton.activeSelf || ui.commonControls[0].activeSelf);
		Program.Wait(2.1f);
		Assert.True(ui.reasonsOfLevelFail[1].activeSelf);
	}

	[Fact]
	public void WinUnlocksNextLevelAddsCoinsThenShowsCoinsAndAd()
	{
		var ui = Playing("rescue");
		// With 2 unlocked and 10 coins, winning level 2 gives 3 unlocked and 10 + 50 = 60 coins;
		// the total earned is just 50 because prefs start empty.
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 2);
		PlayerPrefs.SetInt(MyPlayerPrefs.coins, 10);
		ui.ShowLevelCompleteDialogue();
		Assert.Equal(3, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
		Assert.Equal(60, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
		Assert.Equal(50, PlayerPrefs.GetInt(MyPlayerPrefs.totalCoinsEarned));
		Assert.True(ui.levelCompleteDialogue.activeSelf);
		Assert.False(ui.coinField.activeSelf);
		Program.Wait(2.1f);
		Assert.True(ui.coinField.activeSelf);
		Assert.Equal("60", ui.coinText.text);
		Assert.Equal(1, Game.Count("ad 2 asked"));

		// The tutorial end also unlocks the next level and pays 50 coins, here from a fresh 0.
		ui = Playing("rescue");
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 2);
		ui.TutuorialEnd();
		Assert.Equal(3, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
		Assert.Equal(50, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
		Assert.True(ui.tutorialEndDialogue.activeSelf);
		Program.Wait(2.1f);
		Assert.True(ui.coinField2.activeSelf);
	}

	[Fact]
	public void PauseThenResumeBringsControlsBackAndRestartOrHomeReloadsGamePlay()
	{
		var ui = Playing("rescue");
		ui.ShowPauseDialogue();
		var pause = ui.pauseDialogue.GetComponent<PauseHandler>();
		// While paused, the timer does not move for a whole second; after resume it drains again.
		float time = ui.timerFiller.fillAmount;
		Program.Wait(1);
		Assert.Equal(time, ui.timerFiller.fillAmount);
		pause.ResumeClicked();
		Assert.False(ui.pauseDialogue.activeSelf);
		Assert.True(ui.commonControls[0].activeSelf);
		Assert.Equal(1, Time.timeScale);
		Program.Wait(1);
		Assert.True(ui.timerFiller.fillAmount < time);

		ui.ShowPauseDialogue();
		pause.RestartClicked();
		// Restart sets PlayLevel and shows the dummy loading screen, which loads a new GamePlay
		// scene within 0.04 seconds.
		Assert.True(GameConstants.PlayLevel && ui.dummyLoading.activeSelf);
		Program.Wait(0.04f);
		Assert.NotSame(ui, ui = Game.Find<GpUiManager>());
		ui.ShowPauseDialogue();
		ui.pauseDialogue.GetComponent<PauseHandler>().HomeClicked();
		Program.Wait(0.04f);
		Assert.NotSame(ui, Game.Find<GpUiManager>());
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void RobotButtonsRaiseTheirEventsAndSetRocketButtonAndEnemyCount()
	{
		var ui = Playing("battle");
		int raised = 0;
		GpUiManager.OnFlyPressed += () => raised++;
		// Fire counts only when raised with true, so the four presses total 4.
		GpUiManager.OnFirePressed += check => raised += check ? 1 : 0;
		GpUiManager.OnEquipWeaponPressed += () => raised++;
		GpUiManager.OnRocketFirePressed += () => raised++;
		ui.flyButtonPressed();
		ui.fireButtonPressed(true);
		ui.equipWeaponButtonPressed();
		ui.rocketFireButtonPressed();
		Assert.Equal(4, raised);
		ui.setRocketLauncherButton(false);
		Assert.False(ui.rocketLauncherButton.interactable);
		// Enabling the rocket button clears playRocketSoundOnce.
		SoundManager.instance.playRocketSoundOnce = true;
		ui.setRocketLauncherButton(true);
		Assert.True(ui.rocketLauncherButton.interactable);
		Assert.False(SoundManager.instance.playRocketSoundOnce);
		ui.UpdateEnemyBar("3");
		Assert.Equal("3", ui.criminalCount.text);
	}

	[Fact]
	public void CutSceneShowsInjuredPersonThenSpotEntersPickUpAndButtonSwapsPersons()
	{
		bool objective = false;
		PersonHitHandler.ShowLevelObjective += () => objective = true;
		var ui = Game.Level("rescue", 2);
		var cutScene = Game.Find<PersonHitHandler>();
		// With the 0.1 seconds from Game.Level, the cut scene ends between 8.9 and 9.1 seconds
		// after load.
		Program.Wait(8.8f);
		Assert.False(objective || cutScene.realInjuredPerson.activeSelf);
		Program.Wait(0.2f);
		Assert.True(objective && cutScene.realInjuredPerson.activeSelf && cutScene.pickingSpot.activeSelf && cutScene.trafficCar.activeSelf);
		Assert.False(cutScene.walkingPerson.activeSelf || cutScene.cutSceneCam.activeSelf);
		Game.Accept(ui);
		// The rescue controls stay hidden until the player reaches the pick-up spot.
		Assert.False(ui.rescueControls[0].activeSelf);

		// Entering the spot swaps the common controls for the rescue ones, shows the final spot
		// and hides the map point and the spot's child 1 mesh.
		Program.Run("touch PickUpSpot");
		var spot = cutScene.pickingSpot.GetComponent<PickUpHandler>();
		Assert.True(ui.rescueControls[0].activeSelf && spot.finalSpot.activeSelf);
		Assert.False(ui.commonControls[0].activeSelf || spot.mapPoint.activeSelf);
		Assert.False(spot.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled);
		// Picking up puts the person in hand and brings the common controls back.
		ui.pickUpButtonPressed();
		var persons = Game.Find<PersonSwitchingHandler>();
		Assert.True(persons.level5PersonInHand.activeSelf && ui.commonControls[0].activeSelf);
		Assert.False(persons.level5LyingPerson.activeSelf || ui.rescueControls[0].activeSelf);
	}

	[Fact]
	public void CutSceneShowsGroupTwoThenSpawnsWaveAndRaisesCountAndObjective()
	{
		int count = 0;
		bool objective = false;
		RobotBattleHandler.SetEnemiesToKill += n => count = n;
		RobotBattleHandler.ShowLevelObjective += () => objective = true;
		Game.Level("battle", 2);
		var battle = Game.Find<RobotBattleHandler>();
		Assert.False(battle.liveEnvironment.activeSelf || battle.group2Objects[0].activeSelf);
		// The second group appears by 3 seconds, and the objective with the live scene by 8
		// seconds.
		Program.Wait(3);
		Assert.True(battle.group2Objects[0].activeSelf);
		Assert.False(objective);
		Program.Wait(5);
		Assert.True(objective && battle.liveEnvironment.activeSelf && battle.traffic.activeSelf);
		Assert.False(battle.cutScene.activeSelf);
		// A wave of 2 or 3 enemies is reported as the number to kill.
		Assert.InRange(count, 2, 3);
		// The "(Clone)" suffix comes from Instantiate, and the copy sits on one of the spawn
		// points.
		var enemy = GameObject.Find("Enemy(Clone)").transform.position;
		Assert.Contains(enemy, battle.spawnPositions.Select(p => p.transform.position));
	}

	[Fact]
	public void MinigunScansCivilianLocksAndFires()
	{
		int fired = 0;
		MiniGun_FireScript_Handler.GunBulletsFired += enemy => fired++;
		Game.Level("battle", 2);
		var gun = Game.Find<MiniGun_FireScript_Handler>();
		// Counted rides on the shell prefab, so each shell copied while firing is counted.
		gun.emptyshells.AddComponent<Counted>();
		Program.Wait(8.1f);
		Assert.True(gun.scanner.activeSelf);
		Assert.False(gun.firing);
		Program.Wait(0.5f);
		// Both counters are reset after 8.6 seconds, so the checks cover only the next half
		// second: 4 to 6 shells and 25 bullets.
		Counted.count = 0;
		fired = 0;
		Program.Wait(0.5f);
		Assert.True(gun.firing && gun.targetLocked.activeSelf && gun.redCrossHair.activeSelf && gun.cam.isShakeRunning);
		Assert.False(gun.scanner.activeSelf || gun.greenCrossHair.activeSelf);
		Assert.NotEqual(Quaternion.identity, gun.miniGun_FrontSideRotator.transform.rotation);
		Assert.True(gun.bulletTracer.GetComponent<ParticleSystem>().emission.enabled);
		Assert.True(SoundManager.instance.miniGunFiredSound.isPlaying);
		Assert.InRange(Counted.count, 4, 6);
		Assert.Equal(25, fired);
	}

	[Fact]
	public void RateOpensStoreAndSavesNeverSavesNotNowOnlyCloses()
	{
		var ui = Game.Level("rescue", 2);
		// The stub's GetComponentsInChildren also reaches inactive children, so the rate dialogue
		// is found although the complete dialogue is not shown.
		var rate = ui.levelCompleteDialogue.GetComponentsInChildren<RateUsHandler>()[0];
		rate.NotNowClicked();
		Assert.False(rate.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("RateUs"));
		rate.gameObject.SetActive(true);
		rate.NeverClicked();
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		PlayerPrefs.SetInt("RateUs", 0);
		rate.gameObject.SetActive(true);
		rate.RateUsClicked();
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		Assert.False(rate.gameObject.activeSelf);
		// Rating saves 1 like Never does, closes the dialogue and opens the store page once.
		Assert.Equal(1, Game.Count("OpenURL https://play.google.com/store/apps/details?id="));
	}

	[Fact]
	public void DummyLoadingLoadsGamePlay()
	{
		var ui = Game.Level("rescue", 2);
		// Showing the dummy loading screen alone is enough to load GamePlay.
		ui.dummyLoading.SetActive(true);
		Program.Wait(0.04f);
		Assert.NotSame(ui, Game.Find<GpUiManager>());
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void ParticleMultiplierScalesAndReplaysChildSystems()
	{
		Game.Level("rescue", 2);
		// Both child systems end up with size 2, speed 10 and lifetime 7.5, and are playing.
		var systems = Game.Find<ParticleSystemMultiplier>().GetComponentsInChildren<ParticleSystem>();
		Assert.Equal(2, systems.Length);
		foreach (var system in systems)
		{
			Assert.Equal(new[] { 2f, 10f, 7.5f }, new[] { system.startSize, system.startSpeed, system.startLifetime });
			Assert.True(system.isPlaying);
		}
	}
}
