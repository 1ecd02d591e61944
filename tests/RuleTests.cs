/*
 * Checks the numeric rules of the robot modes. These are how fast time drains by level and
 * purchase, when a win unlocks a level and pays coins, when the fail dialogue offers a video and
 * when zero health counts as death. They also cover how mission seconds map to stars, how enemy
 * waves avoid the last wave's points and when the minigun drops its target. Playing sets the
 * unlock count after the objective is accepted, so only rules applied later see it.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class RuleTests
{
	static GpUiManager Playing(int level, int levelsUnlocked, params string[] purchases)
	{
		var ui = Game.Accept(Game.Level("rescue", level, purchases));
		PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, levelsUnlocked);
		return ui;
	}

	[Fact]
	public void TimeDrainHalvesFromLevelFourteenAndWithDoubleTimeAlone()
	{
		// Level 13 keeps 0.01, while level 14 or doubleTime alone gives 0.005.
		Assert.Equal(0.01f, Playing(13, 13).timeDecreaseAmount);
		Assert.Equal(0.1f, Game.Find<GpUiManager>().staminaDecreaseAmount);
		Assert.Equal(0.005f, Playing(14, 14).timeDecreaseAmount);
		Assert.Equal(0.005f, Playing(13, 13, MyPlayerPrefs.doubleTime).timeDecreaseAmount);
	}

	[Fact]
	public void UnlockMovesOnlyAtFurthestLevelStopsAtTotalLevelsAndWinCountsOnce()
	{
		// At level 2 with 5 unlocked, neither a win nor a tutorial end raises the count.
		Playing(2, 5).ShowLevelCompleteDialogue();
		Assert.Equal(5, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
		Playing(2, 5).TutuorialEnd();
		Assert.Equal(5, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));

		// Level 16 is the last, so the count stays at 16; after the first win, further ends do
		// nothing, and coins stay at 50.
		var ui = Playing(16, 16);
		ui.ShowLevelCompleteDialogue();
		Assert.Equal(16, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
		ui.ShowLevelCompleteDialogue();
		ui.TutuorialEnd();
		ui.ShowLevelFailDialogue();
		Assert.Equal(50, PlayerPrefs.GetInt(MyPlayerPrefs.coins));
		Assert.False(ui.levelFailDialogue.activeSelf || ui.tutorialEndDialogue.activeSelf);
	}

	[Fact]
	public void WatchVideoIsOfferedOnEverySecondFailAtFurthestLevelBeforeTheLast()
	{
		// The video is offered only on a second fail (one before), at the furthest level, and not
		// on level 16.
		Assert.False(FailWatchVideo(2, 2, 0));
		Assert.True(FailWatchVideo(2, 2, 1));
		Assert.False(FailWatchVideo(2, 3, 1));
		Assert.False(FailWatchVideo(16, 16, 1));
	}

	static bool FailWatchVideo(int level, int levelsUnlocked, int failsBefore)
	{
		var ui = Playing(level, levelsUnlocked);
		GameConstants.levelFailCount = failsBefore;
		ui.ShowLevelFailDialogue();
		return ui.watchVideoToUnlock.activeSelf;
	}

	[Fact]
	public void NoHealthIsDeathOnlyDuringPlay()
	{
		var ui = Game.Level("rescue", 2);
		// Before the objective is accepted, zero health only shows the glow; during a pause it
		// does not fail either.
		ui.UpdateHealthBar(0);
		Assert.True(ui.GlowImage.activeSelf);
		Assert.False(ui.levelFailDialogue.activeSelf);

		ui = Playing(2, 2);
		ui.ShowPauseDialogue();
		ui.UpdateHealthBar(0);
		Assert.False(ui.levelFailDialogue.activeSelf);
	}

	[Fact]
	public void StarsAreThreeUpToSixtySecondsTwoUpToOneTwentyElseOne()
	{
		// Each boundary is checked on both sides: 60/61 seconds and 120/121 seconds.
		foreach (var (seconds, stars) in new[] { (60, 3), (61, 2), (120, 2), (121, 1) })
		{
			StarClass.timeOfMissionCompleted = seconds;
			StarClass.starMethod();
			Assert.Equal(stars, StarClass.numberOfStars);
		}
	}

	[Fact]
	public void EachWaveSpawnsAwayFromTheLastWavesPoints()
	{
		Game.Load("battle", 2);
		var battle = Game.Find<RobotBattleHandler>();
		// Starting from point 0 makes even the first wave avoid that point.
		var last = new[] { 0 };
		for (int wave = 0; wave < 30; wave++)
		{
			battle.ManageEnemies();
			var spawned = battle.newPositions.Take(battle.numberOfEnemiesToSpawn).ToArray();
			Assert.Empty(spawned.Intersect(last));
			last = spawned;
		}

		// A wave on every point, or a wave of none, leaves nothing to avoid.
		battle.spawnPositions = battle.spawnPositions.Take(1).ToArray();
		Assert.True(Task.Run(battle.ManageEnemies).Wait(1000) && Task.Run(battle.ManageEnemies).Wait(1000));
		battle.minimumEnemiesToSpawn = 0;
		battle.maximumEnemiesToSpawn = 1;
		battle.ManageEnemies();
		battle.minimumEnemiesToSpawn = 2;
		battle.maximumEnemiesToSpawn = 4;
		Assert.True(Task.Run(battle.ManageEnemies).Wait(1000));
	}

	[Fact]
	public void MinigunResetsAllWhenItsLineHitsSomethingElse()
	{
		Game.Load("battle", 2);
		Program.Wait(8.7f);
		var gun = Game.Find<MiniGun_FireScript_Handler>();
		Assert.True(gun.firing);
		// Renaming the civilian makes the gun's line hit something else; naming it back lets
		// scanning start again.
		GameObject.Find("Civilian").name = "Wall";
		Program.Wait(0.1f);
		Assert.False(gun.firing || gun.redCrossHair.activeSelf || gun.targetLocked.activeSelf || gun.scanner.activeSelf);
		Assert.True(gun.greenCrossHair.activeSelf && gun.stopping);
		Assert.False(gun.bulletTracer.GetComponent<ParticleSystem>().emission.enabled);
		Assert.False(gun.miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
		Assert.False(SoundManager.instance.miniGunFiredSound.isPlaying);
		GameObject.Find("Wall").name = "Civilian";
		Program.Wait(0.1f);
		Assert.True(gun.scanner.activeSelf);
		Assert.False(gun.firing);
	}
}
