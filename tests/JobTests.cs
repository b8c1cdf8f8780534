using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, then the rules those jobs rest on. The game's
// scripts run on the engine stand-in, in the scenes that example/ builds.
public class JobTests
{
	public JobTests()
	{
		Engine.Reset();
		Constant.CurrentBulletType = Constant.BulletType.MORTAR;
		Constant.CURRENT_EPISODE = Constant.CURRENT_LEVEL = 1;
		Constant.Current_Scene = Constant.Scenes.MainMenu;
		Constant.isGamePaused = false;
		Constant.isMusicEnabled = true;
		Constant.resetGameplayData();
		AdManager.areAdsInit = AdManager.TAPJOY_INIT = true;
		// BGAudio's private static objectCounts outlives a single test, so it is zeroed through
		// reflection; the music test expects the first of two new BGAudio objects to be the one
		// that survives.
		typeof(BGAudio).GetField("objectCounts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
	}

	/// <summary>
	/// Runs one frame after building, so a test starts after a first update of the level rather
	/// than on objects that have never been updated.
	/// </summary>
	static PlayerControlScript Level()
	{
		Engine.Build(GameHost.BuildLevel);
		Engine.Frame();
		return GameObject.Find("Turret").GetComponent<PlayerControlScript>();
	}

	/// <summary>
	/// The AudioSource is added before T, so it already exists when T is added; the box collider is
	/// only made when width is above zero, and the component leaves the build lambda through the
	/// captured variable.
	/// </summary>
	static T Build<T>(string name, string tag = "Untagged", float x = 0, float y = 0, float width = 0, float height = 0) where T : Component, new()
	{
		T component = null;
		Engine.Build(() =>
		{
			GameObject g = GameHost.Make(name, tag, null, x, y);
			if (width > 0) GameHost.Box(g, width, height);
			g.AddComponent<AudioSource>();
			component = g.AddComponent<T>();
		});
		return component;
	}

	static void RunUntil(Func<bool> done)
	{
		// The cap of 3600 frames ends the wait even if the condition never comes true, so a broken
		// script cannot hang the test run.
		for (int frame = 0; frame < 3600 && !done(); frame++) Engine.Frame();
	}

	static int Logged(string text) => Engine.Log.Count(line => line.Contains(text));
	static Bullet[] Shells() => GameObject.FindGameObjectsWithTag("Bullet").Select(g => g.GetComponent<Bullet>()).ToArray();
	static GameObject Tank(int n) => GameObject.Find("Tank" + n);
	static GameObject[] Named(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == name).ToArray();
	/// <summary>
	/// Gives degrees from 0 up to 360, counted anticlockwise from +x: (0, 1) gives 90 + 360 = 450 %
	/// 360 = 90, and (0, -1) gives -90 + 360 = 270.
	/// </summary>
	static float Heading(Vector3 v) => (Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg + 360) % 360;

	/// <summary>
	/// Releasing Escape and running one frame is how these tests press the back button.
	/// </summary>
	static void Back()
	{
		Engine.KeyUp(KeyCode.Escape);
		Engine.Frame();
	}

	[Fact]
	public void BootKeepsGameStateSetsUpAdsOnceAndLoadsMainMenuAfterOneSecond()
	{
		// Clearing both flags lets boot go through ad setup; building a second GameState
		// afterwards must not repeat the banner or interstitial request.
		AdManager.areAdsInit = AdManager.TAPJOY_INIT = false;
		GameHost.Boot();
		// An empty MainMenu scene is registered so the delayed load has something to load, after
		// which GameState and GOTapJoy must still be found.
		Engine.Scenes["MainMenu"] = () => { };
		Engine.Build(() => new GameObject("GameState2").AddComponent<GameState>());
		Assert.Equal(1, Logged("banner requested"));
		Assert.Equal(1, Logged("interstitial requested"));
		Assert.NotNull(GameObject.Find("GOTapJoy").GetComponent<TapJoyScript>());
		// 0.95 s is just under the one-second delay, and the next 0.1 s crosses it.
		Engine.Run(0.95f);
		Assert.Null(Engine.LoadedLevel);
		Engine.Run(0.1f);
		Assert.Equal("MainMenu", Engine.LoadedLevel);
		Assert.NotNull(GameObject.Find("GameState"));
		Assert.NotNull(GameObject.Find("GOTapJoy"));
	}

	[Fact]
	public void TapjoyConnectIsAskedOncePerProcessAndItsFailureLogged()
	{
		AdManager.TAPJOY_INIT = false;
		AdManager.initTapJoy();
		Engine.Frame();
		AdManager.initTapJoy();
		Engine.Frame();
		// Two calls, each followed by a frame, must ask for a connection only once, and the failed
		// connection must still leave its line in the log.
		Assert.Equal(1, Logged("connect requested for GOTapJoy"));
		Assert.Contains(Engine.Log, line => line.Contains("TAPJOY       FAILED"));
	}

	[Theory]
	[InlineData(Constant.Scenes.MainMenu, null, "Application.Quit")]
	[InlineData(Constant.Scenes.EpisodeSelect, "MainMenu", null)]
	[InlineData(Constant.Scenes.LevelSelect, "Episode_Select", null)]
	[InlineData(Constant.Scenes.Store, "MainMenu", null)]
	[InlineData(Constant.Scenes.LevelFail, null, null)]
	[InlineData(Constant.Scenes.LevelComplete, null, null)]
	public void BackKeyTakesOneStepForTheScene(Constant.Scenes scene, string loads, string logs)
	{
		Build<GameState>("GameState");
		Constant.comingFromGameplay = true;
		Constant.Current_Scene = scene;
		Back();
		Assert.Equal(loads, Engine.LoadedLevel);
		// A row with no log line compares zero with zero, so only rows that name one check that it
		// appears exactly once.
		Assert.Equal(logs == null ? 0 : 1, logs == null ? 0 : Logged(logs));
		// Back from the store clears comingFromGameplay; every other row must leave it as set
		// above.
		Assert.Equal(scene != Constant.Scenes.Store, Constant.comingFromGameplay);
	}

	[Fact]
	public void ResumeContentShowsOnOddResumesAfterTheFirstCall()
	{
		Build<GameState>("GameState");
		// Four resumes with one pause among them: nothing is logged after the first, one line
		// after the third and two after the fourth.
		Engine.Pause(false);
		Assert.Equal(0, Logged("game_resume"));
		Engine.Pause(false);
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.Equal(1, Logged("game_resume"));
		Engine.Pause(false);
		Assert.Equal(2, Logged("game_resume"));
	}

	[Fact]
	public void ExitAppQuits()
	{
		Build<GameState>("GameState").exitApp();
		Assert.Equal(1, Logged("Application.Quit"));
	}

	[Fact]
	public void SceneSwitcherLoadsTheEpisodeLevel()
	{
		Constant.CURRENT_EPISODE = 2;
		Constant.CURRENT_LEVEL = 4;
		Build<SceneSwitcher>("SceneSwitcher");
		Engine.Frame();
		// The scene name is made from both numbers, so episode 2 level 4 loads ep2lvl4.
		Assert.Equal("ep2lvl4", Engine.LoadedLevel);
	}

	[Fact]
	public void TurretTurnsToTheFingerButNotOnButtonsOrWhilePaused()
	{
		Transform turret = Level().transform;
		// Two touches turn the turret to 90 and then 0 degrees; the touch at (760, 40) and the
		// touch while paused must both leave it at 0.
		Engine.Pointer(new Vector3(100, 400, 0), true);
		Engine.Frame();
		Assert.Equal(90f, turret.eulerAngles.z, 2);
		Engine.Pointer(new Vector3(300, 240, 0), true);
		Engine.Frame();
		Assert.Equal(0f, turret.eulerAngles.z, 2);
		Engine.Pointer(new Vector3(760, 40, 0), true);
		Engine.Frame();
		Assert.Equal(0f, turret.eulerAngles.z, 2);
		Constant.isGamePaused = true;
		Engine.Pointer(new Vector3(100, 400, 0), true);
		Engine.Frame();
		Assert.Equal(0f, turret.eulerAngles.z, 2);
	}

	[Fact]
	public void ReleaseFiresAPooledShellAlongTheBarrel()
	{
		Level();
		GameHost.Touch(100, 400);
		Bullet shell = Assert.Single(Shells());
		Assert.Equal(90f, Heading(shell.rigidbody.velocity), 2);
		// A level starts with three shells (the hunter weapon test below keeps 3), so one shot
		// leaves 2; the label only shows the new count after the next frame.
		Assert.Equal(2, Constant.totalBullets);
		Assert.True(GameObject.Find("Smoke").activeSelf);
		Assert.Equal(1, Logged("AudioSource.Play Turret"));
		Engine.Frame();
		Assert.Contains("Shells : 2", Engine.Labels);
	}

	[Theory]
	[InlineData(Constant.BulletType.CLUSTER, 3)]
	[InlineData(Constant.BulletType.TWINLASER, 2)]
	[InlineData(Constant.BulletType.LASER, 1)]
	public void SideGunsFireForClusterAndTwinLaserOnly(Constant.BulletType weapon, int shells)
	{
		Constant.CurrentBulletType = weapon;
		Level();
		GameHost.Touch(100, 400);
		// Cluster fires 3 shells, twin laser 2 and laser 1, all at speed 600 with distinct
		// whole-degree headings, yet each fire still costs only one shell from the count.
		Assert.Equal(shells, Shells().Length);
		Assert.All(Shells(), b => Assert.Equal(600f, b.rigidbody.velocity.magnitude, 1));
		Assert.Equal(shells, Shells().Select(b => (int)Heading(b.rigidbody.velocity)).Distinct().Count());
		Assert.Equal(2, Constant.totalBullets);
	}

	[Fact]
	public void WithNoShellsLeftTheHunterButtonPulsesAndTheCountFades()
	{
		// With music off no turret sound is logged; three touches use up the shells, the fourth
		// finds none, the hunter button then pulses between 1.05 and 1.2 of its scale, and the
		// empty count label is gone a second later.
		Constant.isMusicEnabled = false;
		Level();
		for (int i = 0; i < 4; i++) GameHost.Touch(780, 240);
		Assert.Equal(0, Logged("AudioSource.Play Turret"));
		Engine.Run(0.1f);
		Assert.InRange(GameObject.Find("btnHunter").transform.localScale.x, 1.05f, 1.2f);
		Assert.Contains("Shells : 0", Engine.Labels);
		Engine.Run(1f);
		Assert.DoesNotContain("Shells : 0", Engine.Labels);
	}

	[Theory]
	[InlineData("ConcreteWall", null)]
	[InlineData("GlassWall", typeof(MirrorScript))]
	[InlineData("GlassWall", typeof(WoodenBoxScript))]
	[InlineData("Barrel", typeof(BarrelScript))]
	public void ShellsGoBackToThePoolOnConcreteGlassAndBarrels(string tag, Type piece)
	{
		Level();
		Engine.Build(() =>
		{
			GameObject wall = GameHost.Make("Wall", tag, null, 300, 240);
			GameHost.Box(wall, 20, 100);
			wall.AddComponent<AudioSource>();
			wall.AddComponent<tk2dSprite>();
			GameObject blast = GameHost.Make("Blast", "Untagged", wall.transform, 0, 0);
			blast.SetActive(false);
			// The blast animation sits on the child object for a barrel and on the wall itself for
			// every other piece.
			tk2dSpriteAnimator animator = GameHost.Animator(piece == typeof(BarrelScript) ? blast : wall, "", "AnimationEnded");
			if (piece == typeof(BarrelScript)) wall.AddComponent<BarrelScript>().BlastAnim = animator;
			else if (piece == typeof(MirrorScript)) wall.AddComponent<MirrorScript>();
			else if (piece != null) wall.AddComponent<WoodenBoxScript>();
		});
		GameHost.Touch(300, 240);
		Bullet shell = Shells()[0];
		Engine.Run(0.4f);
		Assert.False(shell.gameObject.activeSelf);
		// Unity's overloaded != treats a destroyed object as null, so this shows the shell was
		// only deactivated for reuse, not destroyed.
		Assert.True(shell != null);
		if (piece == null) return;
		Assert.False(GameObject.Find("Wall").collider.enabled);
		// A hit barrel switches its sprite to id 7.
		if (piece == typeof(BarrelScript)) Assert.Equal(7, GameObject.Find("Wall").GetComponent<tk2dSprite>().spriteId);
		Engine.Run(1f);
		// A second later only the barrel's object remains; mirror and wooden box objects are
		// removed.
		Assert.Equal(piece == typeof(BarrelScript), GameObject.Find("Wall") != null);
	}

	[Fact]
	public void ReflectingWallsBounceAShellUntilItsMaxHits()
	{
		Level();
		Engine.Build(() =>
		{
			GameHost.Box(GameHost.Make("Right", Constant.Tags.ReflectingWall, null, 300, 240), 20, 100);
			GameHost.Box(GameHost.Make("Left", Constant.Tags.ReflectingWall, null, 40, 240), 20, 100);
		});
		GameHost.Touch(300, 240);
		Bullet shell = Shells()[0];
		// The shell flies at 0 degrees, bounces off the right wall to 180, then off the left wall
		// back to 0 while still active, and the next hit reaches its maximum and returns it to the
		// pool.
		Engine.Run(0.3f);
		Assert.Equal(180f, shell.transform.eulerAngles.z, 2);
		Engine.Run(0.6f);
		Assert.True(shell.gameObject.activeSelf);
		Assert.Equal(0f, shell.transform.eulerAngles.z, 2);
		Engine.Run(0.4f);
		Assert.False(shell.gameObject.activeSelf);
	}

	[Fact]
	public void TimeBasedShellsGoBackAfterTheirMaxTime()
	{
		Level();
		GameHost.Touch(0, 240);
		Bullet shell = Shells()[0];
		// Setting isTimeBased after the shot still counts, so the flag is read during flight; the
		// maximum time lies between 4.8 and 5.1 seconds.
		shell.isTimeBased = true;
		Engine.Run(4.8f);
		Assert.True(shell.gameObject.activeSelf);
		Engine.Run(0.3f);
		Assert.False(shell.gameObject.activeSelf);
	}

	[Fact]
	public void AClusterShellSplitsOnceIntoTwoMortarsAtPlusAndMinus45Degrees()
	{
		Constant.CurrentBulletType = Constant.BulletType.CLUSTER;
		Level();
		Engine.Build(() => GameHost.Box(GameHost.Make("Wall", Constant.Tags.ReflectingWall, null, 300, 240), 20, 20));
		GameHost.Touch(300, 240);
		// The centre shell is the one still at y = 240; the side shells leave at other headings.
		Bullet shell = Shells().Single(b => b.transform.position.y == 240);
		// The centre shell bounces off the small wall to 180 and splits into shells at 180 - 45 =
		// 135 and 180 + 45 = 225, becoming a plain mortar itself so it cannot split again.
		Engine.Run(0.4f);
		Assert.Equal(Constant.BulletType.MORTAR, shell.BulletType);
		float[] headings = Shells().Select(b => Heading(b.rigidbody.velocity)).OrderBy(h => h).ToArray();
		Assert.Single(headings, h => Math.Abs(h - 135) < 0.1f);
		Assert.Single(headings, h => Math.Abs(h - 225) < 0.1f);
	}

	[Fact]
	public void ATankIsDestroyedAtItsMaxHits()
	{
		Level();
		GameObject tank = Tank(1);
		// With MaxHits at 2 the first hit leaves the tank's collider on and the shell recycled;
		// the second disables it.
		tank.GetComponent<EnemyCollisionScript>().MaxHits = 2;
		GameHost.Touch(600, 100);
		Engine.Run(1f);
		Assert.Empty(Shells());
		Assert.True(tank.collider.enabled);
		GameHost.Touch(600, 100);
		RunUntil(() => !tank.collider.enabled);
		Engine.Frame();
		// Destroying a tank starts tweens on the background and the hero, adds 750 to the score,
		// plays the tank's sound and vibrates once, and unparents the blast before the tank is
		// hidden.
		Assert.NotNull(GameObject.Find("GameBG").GetComponent<iTween>());
		Assert.NotNull(GameObject.Find("Hero").GetComponent<iTween>());
		Engine.Run(1f);
		Assert.Equal(750, Constant.totalScore);
		Assert.Contains("Score : 750  Hunters : 0", Engine.Labels);
		Assert.Equal(1, Logged("AudioSource.Play Tank1"));
		Assert.Equal(1, Logged("Handheld.Vibrate"));
		Assert.False(tank.activeSelf);
		Assert.Null(GameObject.Find("Blast").transform.parent);
	}

	[Fact]
	public void LaserShellsPassThroughTanks()
	{
		Constant.CurrentBulletType = Constant.BulletType.LASER;
		Level();
		GameObject tank = Tank(1);
		GameHost.Touch(600, 100);
		Engine.Run(1f);
		// A laser shell disables the tank's collider but stays in flight instead of being
		// recycled.
		Assert.Single(Shells());
		Assert.False(tank.collider.enabled);
	}

	[Fact]
	public void ShellsGoneWithTanksLeftFailTheLevel()
	{
		Level();
		for (int i = 0; i < 3; i++) GameHost.Touch(780, 240);
		// All three shells are fired off the field; the level is still in play 2 s later and has
		// failed by 4 s.
		Engine.Run(2f);
		Assert.Equal(Constant.Scenes.Gameplay, Constant.Current_Scene);
		Engine.Run(2f);
		Assert.Equal(Constant.Scenes.LevelFail, Constant.Current_Scene);
	}

	[Fact]
	public void DestroyingTheLastTankWithTheLastShellCompletesAndSavesTheLevel()
	{
		Constant.CURRENT_LEVEL = 2;
		Level();
		GameHost.Touch(780, 240);
		// One shell is wasted and one destroys the first tank; the level is not yet saved as
		// complete until the last shell destroys the second tank at (600, 380).
		GameHost.Touch(600, 100);
		Engine.Run(1f);
		Assert.False(PreferenceManager.GetIsLevelComplete(1, 2));
		GameHost.Touch(600, 380);
		Engine.Run(5f);
		Assert.Equal(Constant.Scenes.LevelComplete, Constant.Current_Scene);
		Assert.True(PreferenceManager.GetIsLevelComplete(1, 2));
	}

	[Fact]
	public void AHunterMissileIsUsedUpAndHomesOnATankAfterItsDelay()
	{
		PreferenceManager.saveHunterWeaponCount(2);
		PlayerControlScript player = Level();
		// Two calls with two missiles owned use only one, so a second call while a missile exists
		// is ignored.
		player.fireHunter();
		player.fireHunter();
		HunterMissileMovementScript missile = GameObject.Find("HunterMissile").GetComponent<HunterMissileMovementScript>();
		Assert.Equal(1, PreferenceManager.getHunterWeaponCount());
		Assert.Null(GameObject.Find("hunter"));
		// The missile stays disabled for a delay between 0.9 and 1.1 seconds before it starts
		// homing.
		Engine.Run(0.9f);
		Assert.False(missile.enabled);
		Engine.Run(0.2f);
		Assert.True(missile.enabled);
		Engine.Run(1f);
		Assert.NotNull(GameObject.Find("hunter"));
		Engine.Run(30f);
		// Within 30 s it destroys a tank for 750 points and is destroyed itself.
		Assert.Equal(750, Constant.totalScore);
		Assert.True(missile == null);
	}

	[Fact]
	public void FiringWithTheHunterWeaponLaunchesAHomingMissileAndUsesNoShell()
	{
		Constant.CurrentBulletType = Constant.BulletType.HUNTER;
		PreferenceManager.saveHunterWeaponCount(1);
		Level();
		GameHost.Touch(780, 240);
		Assert.Equal(0, PreferenceManager.getHunterWeaponCount());
		// The touch uses the last hunter missile instead of a shell, so the count stays at the
		// level's 3.
		Assert.Equal(3, Constant.totalBullets);
		Engine.Run(1f);
		Assert.True(GameObject.Find("HunterMissile").GetComponent<HunterMissileMovementScript>().enabled);
	}

	[Fact]
	public void AnAirStrikeSendsARealMissileAtEachTankAndDummiesBlastNearTheirs()
	{
		Level();
		AirstrikeScript strike = null;
		Engine.Build(() =>
		{
			GameObject missile = GameHost.Make("Missile", "Untagged", null, 0, 0);
			GameHost.Box(missile, 10, 10);
			missile.AddComponent<Rigidbody>();
			missile.AddComponent<AudioSource>();
			GameObject blast = GameHost.Make("MissileBlast", "Untagged", missile.transform, 0, 0);
			blast.SetActive(false);
			missile.AddComponent<AirstrikeMissileScript>().BlastAnim = GameHost.Animator(blast, "DisbleRenderOfParent", "AnimationEnded");
			missile.SetActive(false);
			// The missile prefab and its blast start inactive; the strike object spawns copies of
			// it.
			strike = GameHost.Add<AirstrikeScript>(new GameObject("Airstrike"), ("MissilePrefab", missile.GetComponent<AirstrikeMissileScript>()));
		});
		Engine.Frame();
		strike.launchStrike();
		GameObject[] missiles = Named("Missile");
		// Two real missiles, one per tank, keep their colliders on; the dummies, between 4 and 7
		// of them, have theirs off.
		Assert.InRange(missiles.Count(m => !m.collider.enabled), 4, 7);
		Assert.Equal(2, missiles.Count(m => m.collider.enabled));
		Engine.Run(1f);
		// Every missile has shrunk below 0.99 of its scale after a second.
		Assert.All(missiles, m => Assert.InRange(m.transform.localScale.x, 0f, 0.99f));
		Engine.Run(15f);
		Assert.Equal(Constant.Scenes.LevelComplete, Constant.Current_Scene);
		Assert.All(missiles, m => Assert.False(m.activeSelf));
		Assert.Null(GameObject.Find("MissileBlast"));
		// A second strike reuses the recycled missiles, which start slow again.
		strike.launchStrike();
		Engine.Frame();
		missiles = Named("Missile");
		// Each reused missile starts within one unit of x = 0 or x = 700, the smaller distance
		// being to whichever of the two is nearer.
		Assert.All(missiles, m => Assert.InRange(Math.Min(Math.Abs(m.transform.position.x), Math.Abs(m.transform.position.x - 700)), 0f, 1f));
		// Missiles whose targets are destroyed hide themselves.
		foreach (GameObject target in Named("New Game Object")) UnityEngine.Object.Destroy(target);
		Engine.Run(0.1f);
		Assert.All(missiles, m => Assert.False(m.activeSelf));
	}

	[Fact]
	public void ABarrelBlastsOnceWhenAWoodenPieceHitsIt()
	{
		BarrelScript barrel = Build<BarrelScript>("Barrel", "Barrel", 100, 0, 20, 20);
		Engine.Build(() =>
		{
			barrel.gameObject.AddComponent<tk2dSprite>();
			GameObject blast = GameHost.Make("Blast", "Untagged", barrel.transform, 0, 0);
			blast.SetActive(false);
			barrel.BlastAnim = GameHost.Animator(blast, "", "AnimationEnded");
			GameObject piece = GameHost.Make("Piece", Constant.Tags.WoodenMovePieces, null, 0, 0);
			GameHost.Box(piece, 20, 20);
			piece.AddComponent<Rigidbody>().velocity = new Vector3(300, 0, 0);
		});
		Engine.Run(0.5f);
		// The moving wooden piece hits the barrel, which switches to sprite 7 and shows its blast;
		// a second later the blast is hidden and only one barrel sound has played.
		Assert.Equal(7, barrel.GetComponent<tk2dSprite>().spriteId);
		Assert.True(barrel.BlastAnim.gameObject.activeSelf);
		Engine.Run(1f);
		Assert.False(barrel.BlastAnim.gameObject.activeSelf);
		Assert.Equal(1, Logged("AudioSource.Play Barrel"));
	}

	[Fact]
	public void DoorsTweenOpenAndShutAndIgnoreCallsMidTween()
	{
		Constant.CURRENT_EPISODE = 2;
		DoorButtonScript button = Build<DoorButtonScript>("Button", Constant.Tags.Button, 300, 240, 20, 100);
		DoorScript up = Build<DoorScript>("Door1", "Untagged", 500, 0), down = Build<DoorScript>("Door2", "Untagged", 500, 100);
		button.gameObject.AddComponent<tk2dSprite>();
		up.DOOR_OPEN_CLOSE_DISTANCE = down.DOOR_OPEN_CLOSE_DISTANCE = 100;
		down.DoorMovement = Constant.DoorMovement.DOWN;
		button.Door1 = up;
		button.Door2 = down;
		Engine.Frame();
		// In episode 2 the button shows sprite 45.
		Assert.Equal(45, button.GetComponent<tk2dSprite>().spriteId);
		up.openCloseDoor();
		Engine.Run(1f);
		// Called again at 1 s while the first tween is still running, so this call is ignored; by
		// 2.1 s the door has opened 100 units to x = 400 and logged one completion.
		up.openCloseDoor();
		Engine.Run(1.1f);
		Assert.Equal(400f, up.transform.position.x, 3);
		Assert.Equal(1, Logged("door open complete"));
		Level();
		// A shot at the button toggles both doors: the open one returns to x = 500 and the other
		// moves 100 to x = 600, while the shell stays in flight.
		GameHost.Touch(400, 240);
		Engine.Run(2.5f);
		Assert.Equal(500f, up.transform.position.x, 3);
		Assert.Equal(600f, down.transform.position.x, 3);
		Assert.True(Shells()[0].gameObject.activeSelf);
	}

	[Fact]
	public void BuyHomingYesSavesTheGameAndOpensTheStoreNoHidesTheDialog()
	{
		Level();
		GameHost.Touch(780, 240);
		BuyHomingDialogScript dialog = Build<BuyHomingDialogScript>("Dialog");
		Engine.Frame();
		// The dialog is hidden by No, yet a direct call to Yes still works: it saves the two
		// shells left, marks the way back to gameplay and loads the store.
		dialog.OnNoPressed();
		Assert.False(dialog.gameObject.activeSelf);
		dialog.OnYesPressed();
		Engine.Frame();
		Assert.True(Constant.comingFromGameplay);
		Assert.Equal(2, Constant.GameplayData.Bullets);
		Assert.Equal("Store", Engine.LoadedLevel);
	}

	[Fact]
	public void RateUsRewardsOnlyYesAndMaybeLeavesItUnrated()
	{
		Build<RateUs>("RateUs").gameObject.SendMessage("onMayBePressed");
		// Maybe leaves the app unrated; No marks it rated without a reward, so cash stays at 50;
		// Yes adds the reward, opens the market URL and hides the dialog.
		Assert.False(PreferenceManager.getRatedUs());
		Build<RateUs>("RateUs").gameObject.SendMessage("onNoPressed");
		Assert.True(PreferenceManager.getRatedUs());
		Assert.Equal(50, PreferenceManager.GetCash());
		RateUs yes = Build<RateUs>("RateUs");
		yes.gameObject.SendMessage("onYesPressed");
		Assert.Equal(50 + Constant.RATEUS_REWARD, PreferenceManager.GetCash());
		Assert.Equal(1, Logged("Application.OpenURL market://"));
		Assert.False(yes.gameObject.activeSelf);
	}

	[Fact]
	public void BackPausesThroughTheHudAndResumesThroughThePanel()
	{
		Level();
		Build<GameState>("GameState");
		Back();
		Assert.True(Constant.isGamePaused);
		Assert.Equal(Constant.Scenes.GamePause, Constant.Current_Scene);
		Assert.NotNull(GameObject.Find("PausePanel"));
		Back();
		Assert.False(Constant.isGamePaused);
		Assert.Equal(Constant.Scenes.Gameplay, Constant.Current_Scene);
		Assert.Null(GameObject.Find("PausePanel"));
	}

	[Fact]
	public void TheCoinPanelsBackClosesItAndReturnsToTheStore()
	{
		Build<GameState>("GameState");
		InAppScreenHandler panel = Build<InAppScreenHandler>("InAppPanel");
		// Enabling the panel switches the scene to BuyCoin, so building it or showing it again
		// does that; its back button and the back key both hide it and return to Store.
		Assert.Equal(Constant.Scenes.BuyCoin, Constant.Current_Scene);
		panel.BackButtonPressed();
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(Constant.Scenes.Store, Constant.Current_Scene);
		panel.gameObject.SetActive(true);
		Assert.Equal(Constant.Scenes.BuyCoin, Constant.Current_Scene);
		Back();
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(Constant.Scenes.Store, Constant.Current_Scene);
	}

	[Fact]
	public void SavedProgressKeepsItsDefaultsAndClamps()
	{
		Assert.Equal(50, PreferenceManager.GetCash());
		PreferenceManager.addCash(-80);
		// Cash starts at 50 and stops at zero: 50 - 80 gives 0, not -30; coins start at 2000, 2000
		// - 500 = 1500, and 1500 - 3000 gives 0.
		Assert.Equal(0, PreferenceManager.GetCash());
		Assert.Equal(2000, PreferenceManager.GetCoins());
		PreferenceManager.addCoins(-500);
		Assert.Equal(1500, PreferenceManager.GetCoins());
		PreferenceManager.addCoins(-3000);
		Assert.Equal(0, PreferenceManager.GetCoins());
		// Weapon 0, level 3-1 and episode 1 count as had from the start.
		Assert.True(PreferenceManager.GetIsWeaponBought(0));
		Assert.False(PreferenceManager.GetIsWeaponBought(2));
		PreferenceManager.SetIsWeaponBought(2);
		Assert.True(PreferenceManager.GetIsWeaponBought(2));
		Assert.True(PreferenceManager.GetIsLevelComplete(3, 1));
		PreferenceManager.SetIsLevelComplete(2, 5, true);
		Assert.True(PreferenceManager.GetIsLevelComplete(2, 5));
		Assert.False(PreferenceManager.GetIsLevelComplete(5, 2));
		Assert.True(PreferenceManager.getEpisodeUnlockedStatus(1));
		Assert.False(PreferenceManager.getEpisodeUnlockedStatus(3));
		PreferenceManager.SaveEpisodeUnlocked(3);
		Assert.True(PreferenceManager.getEpisodeUnlockedStatus(3));
		Assert.Equal(0, PreferenceManager.getHunterWeaponCount());
		PreferenceManager.saveHunterWeaponCount(2);
		PreferenceManager.saveHunterWeaponCount(3);
		PreferenceManager.consumeHunterWeapon();
		// Saving adds to the hunter count instead of replacing it: 0 + 2 + 3 - 1 = 4.
		Assert.Equal(4, PreferenceManager.getHunterWeaponCount());
		PreferenceManager.setLevelStars(1, 2, 3);
		Assert.Equal(3, PreferenceManager.getLevelStars(1, 2));
		// A level with no stars saved gives 0.
		Assert.Equal(0, PreferenceManager.getLevelStars(1, 3));
		Assert.False(PreferenceManager.getIsAdsRemoved() || PreferenceManager.GetHasLikedFB() || PreferenceManager.getHasTutorialPlayed());
		PreferenceManager.SaveIsAdsRemoved();
		PreferenceManager.SetHasLikedFB();
		PreferenceManager.setTutorialPlayed();
		Assert.True(PreferenceManager.getIsAdsRemoved() && PreferenceManager.GetHasLikedFB() && PreferenceManager.getHasTutorialPlayed());
	}

	[Fact]
	public void OnlyTheFirstMusicObjectIsKeptAndPlays()
	{
		Build<BGAudio>("Music1");
		Build<BGAudio>("Music2");
		Engine.Frame();
		Application.LoadLevel("Next");
		Engine.Frame();
		// Only one BGAudio plays and survives a level load; the second one built is removed.
		Assert.Equal(1, Logged("AudioSource.Play"));
		Assert.NotNull(GameObject.Find("Music1"));
		Assert.Null(GameObject.Find("Music2"));
	}

	[Fact]
	public void TheFpsLabelCountsTheFramesOfTheLastSecond()
	{
		Build<FPSScript>("FPS");
		// Six frames of 0.25 s each, 1.5 s in all.
		for (int frame = 0; frame < 6; frame++) Engine.Frame(0.25f);
		Assert.Contains("FPS : 6", Engine.Labels);
	}

	[Fact]
	public void ATimedObjectIsDestroyedAfterItsLifetime()
	{
		GameObject timed = null;
		Engine.Build(() => GameHost.Add<Destroy>(timed = new GameObject("Timed"), ("lifetime", 0.5f)));
		Engine.Run(0.45f);
		// Unity's implicit bool conversion is false once an object is destroyed, so the 0.5 s
		// lifetime ends between 0.45 and 0.55 s.
		Assert.True(timed);
		Engine.Run(0.1f);
		Assert.False(timed);
	}

	[Fact]
	public void TheAgentHeadsForItsMovingTargetOnceStarted()
	{
		NavMeshAi ai = Build<NavMeshAi>("Follower");
		ai.nav = ai.gameObject.AddComponent<NavMeshAgent>();
		ai.nav.speed = 10;
		ai.target = new GameObject("Target").transform;
		ai.target.position = new Vector3(5, 0, 0);
		// The agent stays put until isStarted is set; at speed 10 it covers the 5 units to the
		// target within the second, and the 8 units after the target moves.
		Engine.Run(1f);
		Assert.Equal(0f, ai.transform.position.x);
		ai.isStarted = true;
		Engine.Run(1f);
		Assert.Equal(5f, ai.transform.position.x, 3);
		ai.target.position = new Vector3(5, 8, 0);
		Engine.Run(1f);
		Assert.Equal(8f, ai.transform.position.y, 3);
	}

	[Fact]
	public void ThePoolReusesRecycledInstances()
	{
		AudioSource prefab = new GameObject("Prefab").AddComponent<AudioSource>();
		prefab.gameObject.SetActive(false);
		prefab.CreatePool();
		AudioSource first = prefab.Spawn(new Vector3(3, 4, 0));
		Assert.True(first.gameObject.activeSelf);
		// Spawn hands out a new active instance, not the inactive prefab, at the given position.
		Assert.NotSame(prefab, first);
		Assert.Equal(new Vector3(3, 4, 0), first.transform.position);
		first.Recycle();
		Assert.False(first.gameObject.activeSelf);
		// Recycling hides the instance and returns it to the pool; the next Spawn reuses it and
		// empties the pool, so the Spawn after that makes a new instance.
		Assert.Equal(1, ObjectPoolExtensions.Count(prefab));
		Assert.Same(first, prefab.Spawn());
		Assert.Equal(0, ObjectPoolExtensions.Count(prefab));
		Assert.NotSame(first, prefab.Spawn());
	}

	[Fact]
	public void HudSettersSetTheCountsAndStartTheHunterPulseOnce()
	{
		PlayerControlScript player = Level();
		player.setBulletsAndScore(5, 900);
		Assert.Equal(5, Constant.totalBullets);
		Assert.Equal(900, Constant.totalScore);
		GameHost.Touch(780, 240);
		// The setters write the shared counts, and a later shot counts down from the new value: 5
		// - 1 = 4.
		Assert.Equal(4, Constant.totalBullets);
		player.startHunterScale();
		player.startHunterScale();
		Transform button = GameObject.Find("btnHunter").transform;
		float[] scales = Enumerable.Range(0, 48).Select(frame => { Engine.Frame(); return button.localScale.x; }).ToArray();
		// Two start calls give one pulse: over 48 frames the scale rises to 1.2 and then settles
		// back to 1.
		int peak = Array.IndexOf(scales, scales.Max());
		Assert.Equal(1.2f, scales[peak], 3);
		Assert.Equal(1f, scales.Skip(peak).Min(), 3);
	}

	[Fact]
	public void AShellIsOutOfBoundsOnlyBeyond1000()
	{
		Bullet shell = Build<Bullet>("Shell", "Bullet", 1000, -1000);
		// A shell exactly at 1000 on either axis is still in bounds; 1000.5 past zero on x or on y
		// is out.
		Assert.False(shell.isOutOfBound());
		shell.transform.position = new Vector3(-1000.5f, 0, 0);
		Assert.True(shell.isOutOfBound());
		shell.transform.position = new Vector3(0, 1000.5f, 0);
		Assert.True(shell.isOutOfBound());
	}
}
