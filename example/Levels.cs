// The example's levels: what the game's scenes would hold, built on the engine stand-in and
// registered for Application.LoadLevel. There is no art: an object with its component stands for
// each part, and UI objects stand under one Canvas.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CnControls;
using UnityStandardAssets.Effects;

/// <summary>
/// Builds each level's object tree in code. Register maps level names to builders, and SceneManager
/// runs the matching builder when Application.LoadLevel takes effect. Each builder calls Begin
/// first and activates the root last.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Root of the level being built. Make puts every object with no parent under it, and Begin
	/// replaces it on each build.
	/// </summary>
	static GameObject level;
	/// <summary>
	/// Parent of all UI objects. Program.Show finds it by the name "Canvas" and lists its active
	/// children.
	/// </summary>
	static GameObject canvas;

	/// <summary>
	/// Registers the levels and sets the level number, as the game's menu would; returns the name
	/// of the level to load for the mode: horse, rescue or battle.
	/// </summary>
	public static string Register(string mode, int number)
	{
		// Registration order gives the indices: PoliceHorse 0, PoliceHorseMainMenu 1, GamePlay 2.
		// AddLevel never adds a name twice, so a second Register keeps these indices and only
		// swaps the builders.
		SceneManager.AddLevel("PoliceHorse", Horse);
		SceneManager.AddLevel("PoliceHorseMainMenu", () => { });
		// The cast gives the conditional a delegate type. Any mode but "battle", including
		// "horse", registers Rescue for GamePlay.
		SceneManager.AddLevel("GamePlay", mode == "battle" ? (Action)Battle : Rescue);
		// The horse level keeps its number in PlayerPrefs, which outlive loads, and Horse reads it
		// back. The robot levels use the static GameConstants.currentLevel instead.
		if (mode == "horse")
		{
			PlayerPrefs.SetInt("CurrentLevel", number);
			return "PoliceHorse";
		}
		GameConstants.currentLevel = number;
		return "GamePlay";
	}

	// The level is built inactive and wired, then activated, as a scene is loaded.
	static void Begin()
	{
		level = new GameObject("Level");
		level.SetActive(false);
		// Canvas must come after level is set, since Make with no parent attaches to level.
		canvas = Make("Canvas");
	}

	/// <summary>
	/// A null parent means the level root. With active false the object itself starts hidden, and
	/// Program.Show skips it.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var item = new GameObject(name);
		item.transform.SetParent((parent ?? level).transform);
		item.SetActive(active);
		return item;
	}

	/// <summary>
	/// Returns the new component, not the object. Callers use .gameObject when they need the
	/// object.
	/// </summary>
	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// With playing true the AudioSource starts at once, as the trot and gameplay music do.
	/// </summary>
	static GameObject Sound(string name, bool playing = false)
	{
		var sound = Make<AudioSource>(name);
		if (playing)
		{
			sound.Play();
		}
		return sound.gameObject;
	}

	static void Horse()
	{
		Begin();
		// Reads the number Register saved. If it was never saved, level 1 is used.
		int number = PlayerPrefs.GetInt("CurrentLevel", 1);
		var script = Make<GameplayScriptPoliceHorse>("GameplayScript");
		var player = Make<CharacterController>("PlayerSetup").gameObject;
		player.tag = "Player";
		player.AddComponent<CharacterMotor>();
		player.AddComponent<Controller3DExample>();
		var horse = Make<Animation>("PoliceHorse", player);
		// Animation.IsPlaying only reports a clip while less than its length has passed since
		// Play. A clip left at length 0 would never count as playing.
		horse["jump"].length = 1;
		horse["catch"].length = 2;
		Sound("TrotSound", true);
		Sound("MaleSound");
		Make("PrisonerPosition").transform.position = new Vector3(0, 0, 3);
		// Time limits for the five horse levels, level 1 first: level 3 gets 120 s.
		Make<LevelInfoScript>("LevelInfo").LevelTimer = new[] { 60, 90, 120, 150, 180 };

		script.JoyStick = Make("JoyStick", canvas);
		script.TimeBar = Make("TimeBar", canvas);
		script.TimerText = script.TimeBar.AddComponent<Text>();
		script.JumpButton = Make("JumpButton", canvas);
		script.PauseButton = Make("PauseButton", canvas);
		script.changeCamButton = Make("ChangeCamButton", canvas);
		script.booster = Make("Booster", canvas);
		script.booster.AddComponent<Image>();
		script.booster.AddComponent<Button>();
		script.ObjectiveDialog = Make("ObjectiveDialog", canvas, false);
		script.LevelCompleteDialog = Make("LevelCompleteDialog", canvas, false);
		script.Stars = Make("Stars", script.LevelCompleteDialog);
		for (int i = 1; i <= 3; i++)
		{
			// Stars start disabled, and Show skips a disabled Image, so only stars that are
			// enabled later get listed.
			Make<Image>("Star" + i, script.Stars).enabled = false;
		}
		script.nextButton = Make("NextButton", script.LevelCompleteDialog);
		script.homeButton = Make("HomeButton", script.LevelCompleteDialog);
		script.LevelFailDialog = Make("LevelFailDialog", canvas, false);
		script.PauseDialog = Make("PauseDialog", canvas, false);
		script.LevelCompleteSound = Sound("LevelCompleteSound");
		script.LevelFailSound = Sound("LevelFailSound");
		script.GamePlaySound = Sound("GamePlaySound", true);
		script.ButtonclickSound = Sound("ButtonclickSound");

		// One prisoner a level, in level order, each starting further down the road.
		script.PrisonerParent = Make("PrisonerParent");
		// Prisoner i stands at z = 10·i: Prisoner1 at 10, Prisoner5 at 50.
		for (int i = 1; i <= 5; i++)
		{
			var prisoner = Make<PrisonerCatchScript>("Prisoner" + i, script.PrisonerParent);
			prisoner.transform.position = new Vector3(0, 0, 10 * i);
			prisoner.gameObject.AddComponent<hoMove>().enabled = false;
			prisoner.gameObject.AddComponent<Animator>();
			prisoner.GamePlay = script;
			prisoner.Joystick = script.JoyStick;
			prisoner.JumpButton = script.JumpButton;
		}
		var follow = Make<CameraFollow>("Main Camera");
		// The child index is number − 1, so level 3 frames Prisoner3. The level number must lie
		// between 1 and 5.
		follow.target = script.PrisonerParent.transform.GetChild(number - 1);
		follow.secondTarget = player.transform;
		// CameraFollow keeps the camera 3 units above and 6 behind its current target.
		follow.offset = new Vector3(0, 3, -6);
		script.mainCam = follow.gameObject;
		script.fpsCam = Make("FpsCamera", player, false);
		// Activation comes last, after every field is wired.
		level.SetActive(true);
	}

	// The robot level "GamePlay": what the rescue and the battle levels share.
	static GpUiManager GamePlay()
	{
		Begin();
		var sounds = Make<SoundManager>("SoundManager");
		// Every public AudioSource field of SoundManager gets a child object named after the
		// field, such as gpSound. The static instance field is not an AudioSource, so it is
		// skipped.
		foreach (var field in typeof(SoundManager).GetFields())
		{
			if (field.FieldType == typeof(AudioSource))
			{
				field.SetValue(sounds, Make<AudioSource>(field.Name, sounds.gameObject));
			}
		}
		// Program's "touch" command finds the object tagged Player and sends its Collider to the
		// object touched.
		Make<Collider>("Robot").gameObject.tag = "Player";
		var ui = Make<GpUiManager>("GpUiManager");
		ui.timeDecreaseAmount = 0.01f;
		ui.staminaIncreaseAmount = 0.05f;
		ui.staminaDecreaseAmount = 0.1f;
		ui.healthBarFiller = Make<Image>("HealthBar", canvas);
		ui.staminaFiller = Make<Image>("StaminaBar", canvas);
		ui.GlowImage = Make("WarningGlow", canvas, false);
		// The TimeBar is commonControls[4], which levels with no time limit hide.
		ui.commonControls = new[] { Make("Joystick", canvas, false), Make("FlyButton", canvas, false), Make("LookPad", canvas, false), Make("PauseButton", canvas, false), Make("TimeBar", canvas, false) };
		// Order in commonControls matters: index 0 carries the joystick parts and index 4 the
		// timer filler.
		ui.commonControls[0].AddComponent<SimpleJoystick>();
		ui.joystickBase = ui.commonControls[0].AddComponent<RectTransform>();
		ui.joyStickPosition = Make<RectTransform>("JoystickHome", ui.commonControls[0]);
		ui.timerFiller = ui.commonControls[4].AddComponent<Image>();
		// Index 1 carries the rocket button and index 3 the enemy count text.
		ui.shootingControls = new[] { Make("FireButton", canvas, false), Make("RocketFireButton", canvas, false), Make("EquipWeaponButton", canvas, false), Make("EnemyCount", canvas, false) };
		ui.rocketLauncherButton = ui.shootingControls[1].AddComponent<Button>();
		ui.criminalCount = ui.shootingControls[3].AddComponent<Text>();
		ui.rescueControls = new[] { Make("PickUpButton", canvas, false) };
		ui.map = Make("Map", canvas, false);

		ui.objectiveDialogue = Make("ObjectiveDialogue", canvas, false);
		ui.objectiveDialogue.AddComponent<ObjectiveDialogueHandler>().objectiveTextField = ui.objectiveDialogue.AddComponent<Text>();
		ui.pauseDialogue = Make<PauseHandler>("PauseDialogue", canvas, false).gameObject;
		ui.levelCompleteDialogue = Make("LevelCompleteDialogue", canvas, false);
		ui.coinField = Make("Coins", ui.levelCompleteDialogue, false);
		ui.coinText = ui.coinField.AddComponent<Text>();
		Make<RateUsHandler>("RateUsDialogue", ui.levelCompleteDialogue);
		ui.tutorialEndDialogue = Make("TutorialEndDialogue", canvas, false);
		// Each of the two dialogs has its own child named "Coins", with a separate text field.
		ui.coinField2 = Make("Coins", ui.tutorialEndDialogue, false);
		ui.coinText2 = ui.coinField2.AddComponent<Text>();
		ui.levelFailDialogue = Make("LevelFailDialogue", canvas, false);
		// Index 0 is the time-out reason and index 1 health loss, matching
		// GameConstants.reasonOfFailure.
		ui.reasonsOfLevelFail = new[] { Make("TimeOutReason", ui.levelFailDialogue, false), Make("HealthLostReason", ui.levelFailDialogue, false) };
		ui.doubleTimeButton = Make("DoubleTimeOffer", ui.levelFailDialogue, false);
		ui.doubleHealthButton = Make("DoubleHealthOffer", ui.levelFailDialogue, false);
		ui.watchVideoToUnlock = Make("WatchVideoDialogue", canvas, false);
		ui.realLoading = Make("Loading", canvas, false);
		ui.dummyLoading = Make<dummyLoading>("DummyLoading", canvas, false).gameObject;

		// The multiplier sits on the parent, and Fire and Smoke are its children.
		var effect = Make<ParticleSystemMultiplier>("Explosion");
		effect.multiplier = 2;
		Make<ParticleSystem>("Fire", effect.gameObject);
		Make<ParticleSystem>("Smoke", effect.gameObject);
		return ui;
	}

	static void Rescue()
	{
		// Both robot levels build the shared part first, then add their own, then call
		// SetLevelType: 2 here, 1 in Battle.
		var ui = GamePlay();
		var cutScene = Make<PersonHitHandler>("CutScene");
		cutScene.walkingPerson = Make<Animator>("WalkingPerson").gameObject;
		cutScene.cutSceneCam = Make("CutSceneCamera");
		cutScene.wheelAnims = new[] { Make<Animation>("CarWheels") };
		cutScene.walkingDelay = 2;
		cutScene.hitDelay = 1;
		cutScene.realInjuredPerson = Make("InjuredPerson", null, false);
		cutScene.trafficCar = Make("TrafficCar");
		var spot = Make<PickUpHandler>("PickUpSpot", null, false);
		cutScene.pickingSpot = spot.gameObject;
		Make("SpotMarker", spot.gameObject);
		Make<SkinnedMeshRenderer>("SpotPatient", spot.gameObject);
		spot.finalSpot = Make("FinalSpot", null, false);
		spot.mapPoint = Make("MapPoint", ui.map);
		// Each level's persons: the lying ones shown, the ones in hand hidden.
		var persons = Make<PersonSwitchingHandler>("Persons");
		// Only fields declared on PersonSwitchingHandler itself are filled. Each gets a child
		// object of the same name, active unless the name contains "InHand".
		foreach (var field in typeof(PersonSwitchingHandler).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			field.SetValue(persons, Make(field.Name, persons.gameObject, !field.Name.Contains("InHand")));
		}
		ui.SetLevelType(2);
		level.SetActive(true);
	}

	static void Battle()
	{
		var ui = GamePlay();
		var battle = Make<RobotBattleHandler>("BattleHandler");
		battle.enemyPrefab = Make("Enemy");
		// Six spawn points in a row at z 30, with x running 0, 10, …, 50.
		battle.spawnPositions = new GameObject[6];
		for (int i = 0; i < battle.spawnPositions.Length; i++)
		{
			battle.spawnPositions[i] = Make("SpawnPoint" + i);
			battle.spawnPositions[i].transform.position = new Vector3(10 * i, 0, 30);
		}
		battle.minimumEnemiesToSpawn = 2;
		battle.maximumEnemiesToSpawn = 4;
		// Both arrays have four slots, the same as maximumEnemiesToSpawn.
		battle.lastSpawnPosition = new int[4];
		battle.newPositions = new int[4];
		battle.cutScene = Make("BattleCutScene");
		battle.group2ActiveTime = 3;
		battle.cutSceneLength = 5;
		battle.group2Objects = new[] { Make("Group2", null, false) };
		battle.liveEnvironment = Make("LiveEnvironment");
		battle.traffic = Make("Traffic");

		// The gun on the robot looks down the road at a civilian of the live environment.
		var target = Make<Collider>("Civilian", battle.liveEnvironment);
		// The segment from GunStart (0,2,1) to Muzzle (0,2,40) passes through this centre. A
		// Physics.Linecast along it would meet the sphere of radius 1 about 9/39 ≈ 0.23 of the way
		// along.
		target.transform.position = new Vector3(0, 2, 10);
		target.radius = 1;
		var gun = Make<MiniGun_FireScript_Handler>("MiniGun");
		Make("Muzzle", gun.gameObject).transform.position = new Vector3(0, 2, 40);
		gun.startPosition = Make("GunStart", gun.gameObject).transform;
		gun.startPosition.position = new Vector3(0, 2, 1);
		gun.miniGun_FrontSideRotator = Make("Barrel", gun.gameObject);
		Make<MeshRenderer>("MuzzleFlash", gun.miniGun_FrontSideRotator).enabled = false;
		gun.barrelRotationSpeed = 720;
		gun.emptyShellSpawn_location = Make("ShellSpawn", gun.gameObject);
		gun.emptyshells = Make("Shell");
		gun.bulletTracer = Make<ParticleSystem>("BulletTracer", gun.gameObject).gameObject;
		gun.scanner = Make("Scanner", canvas, false);
		gun.targetLocked = Make("TargetLocked", canvas, false);
		gun.greenCrossHair = Make("GreenCrossHair", canvas);
		gun.redCrossHair = Make("RedCrossHair", canvas, false);
		gun.notifytext = Make<Text>("NotifyText", canvas);
		// Here the Main Camera carries ShakeCamera. In the horse level it carries CameraFollow
		// instead.
		gun.cam = Make<ShakeCamera>("Main Camera");
		ui.SetLevelType(1);
		level.SetActive(true);
	}
}
