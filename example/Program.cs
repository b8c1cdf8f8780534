// The start. It does the host's part, which Unity and the game's scenes do on a device: it builds the
// boot scene, stands in for the menus (not in this code) by choosing episode 1 level 1, builds that
// level with blank art, and plays it from the screen points given as arguments, one shot each.
using System;
using System.Linq;
using UnityEngine;

public static class GameHost
{
	public const string Level = "ep1lvl1";

	/// <summary>Registers the scenes and builds the boot scene, as the app's start does.</summary>
	public static void Boot()
	{
		Engine.Scenes["MainMenu"] = () =>
		{
			Constant.CURRENT_EPISODE = 1;
			Constant.CURRENT_LEVEL = 1;
			new GameObject("SceneSwitcher").AddComponent<SceneSwitcher>();
		};
		Engine.Scenes[Level] = BuildLevel;
		Engine.Build(() =>
		{
			new GameObject("GameState").AddComponent<GameState>();
			GameObject music = new GameObject("BGAudio");
			music.AddComponent<AudioSource>();
			music.AddComponent<BGAudio>();
		});
	}

	public static GameObject Make(string name, string tag, Transform parent, float x, float y)
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	public static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
	{
		T c = g.AddComponent<T>();
		foreach (var f in fields) Engine.Set(c, f.field, f.value);
		return c;
	}

	public static Collider Box(GameObject g, float width, float height, bool trigger = false) =>
		Add<Collider>(g, ("size", new Vector3(width, height, 1)), ("isTrigger", trigger));

	/// <summary>A blank clip of 6 frames at 10 fps, with the given events on frames 2 and 5.</summary>
	public static tk2dSpriteAnimator Animator(GameObject g, string midEvent = "", string endEvent = "")
	{
		string[] events = { "", "", midEvent, "", "", endEvent };
		var clip = new tk2dSpriteAnimationClip { frames = events.Select(e => new tk2dSpriteAnimationFrame { eventInfo = e }).ToArray() };
		return Add<tk2dSpriteAnimator>(g, ("clip", clip));
	}

	static GameObject Tank(string name, float x, float y)
	{
		GameObject tank = Make(name, "enemy", null, x, y);
		Box(tank, 60, 60, true);
		tank.AddComponent<AudioSource>();
		GameObject blast = Make("Blast", "Untagged", tank.transform, 0, 0);
		blast.SetActive(false);
		Add<EnemyCollisionScript>(tank, ("BlastAnim", Animator(blast, "DisbleRenderOfParent", "AnimationEnded")));
		return tank;
	}

	// The shell prefab is of the weapon chosen, as the level's prefab would be.
	static Bullet Shell(string name)
	{
		GameObject shell = Make(name, "Bullet", null, 0, 0);
		Box(shell, 10, 10);
		shell.AddComponent<Rigidbody>();
		shell.AddComponent<Renderer>();
		shell.AddComponent<tk2dSprite>();
		shell.SetActive(false);
		return Add<Bullet>(shell, ("isHitBased", true), ("BulletType", Constant.CurrentBulletType));
	}

	/// <summary>
	/// The level, on an 800 x 480 screen seen by a camera at the origin: the hero's turret at (100,
	/// 240) with its guns, two tanks at (600, 100) and (600, 380), a concrete wall down the right side
	/// and a reflecting wall along the top.
	/// </summary>
	public static void BuildLevel()
	{
		Make("Main Camera", "MainCamera", null, 0, 0).AddComponent<Camera>();
		Make("GameRoot", Constant.Tags.GameRoot, null, 0, 0).AddComponent<GameplayScript>();
		GameObject panel = Make("PausePanel", "PausePanel", null, 400, 240);
		panel.AddComponent<PauseScript>();
		panel.SetActive(false);
		Add<HUDScript>(Make("HUD", "HUD", null, 0, 0), ("PausePanel", panel));
		Make("GameBG", Constant.Tags.GameBG, null, 400, 240);
		Box(Make("btnHunter", Constant.Tags.Button, null, 760, 40), 60, 60);
		Box(Make("ConcreteWall", Constant.Tags.ConcreteWall, null, 790, 240), 20, 480);
		Box(Make("ReflectingWall", Constant.Tags.ReflectingWall, null, 400, 470), 800, 20);
		Tank("Tank1", 600, 100);
		Tank("Tank2", 600, 380);

		Bullet shell = Shell("Shell");
		GameObject hunterMissile = Make("HunterMissile", "Untagged", null, 0, 0);
		Box(hunterMissile, 10, 10);
		hunterMissile.AddComponent<Rigidbody>();
		hunterMissile.SetActive(false);
		Add<HunterMissileMovementScript>(hunterMissile, ("enabled", false));

		GameObject hero = Make("Hero", Constant.Tags.Hero, null, 100, 240);
		Make("Body", "Untagged", hero.transform, 0, 0);
		GameObject turret = Make("Turret", "Untagged", hero.transform, 0, 0);
		turret.AddComponent<AudioSource>();
		Make("Muzzle", "Untagged", turret.transform, 40, 0);
		GameObject[] tops = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			tops[i] = Make("top" + (i + 1), "Untagged", turret.transform, 0, 0);
			Make("Muzzle", "Untagged", tops[i].transform, 40, 0);
			Add<SubFireScript>(tops[i], ("BulletPrefab", shell), ("bulletSpeed", 600f));
			tops[i].SetActive(false);
		}
		GameObject hunter = Make("hunter", "Untagged", turret.transform, -10, 0);
		Add<PlayerControlScript>(turret, ("BulletPrefab", shell), ("HunterPrefab", hunterMissile.GetComponent<HunterMissileMovementScript>()),
			("bulletSpeed", 600f), ("SmokeAnimator", Animator(Make("Smoke", "Untagged", turret.transform, 40, 0))),
			("hunterSmokeAnimator", Animator(Make("HunterSmoke", "Untagged", turret.transform, -10, 0))),
			("top1", tops[0]), ("top2", tops[1]), ("hunter", hunter), ("pAngleChangeCluster", 20f), ("pAngleChangeTwinLaser", 10f));
	}

	/// <summary>Presses the screen point, holds it a few frames and releases it.</summary>
	public static void Touch(float x, float y)
	{
		Engine.Pointer(new Vector3(x, y, 0), true);
		Engine.Frame();
		Engine.Run(0.1f);
		Engine.Pointer(new Vector3(x, y, 0), false);
		Engine.Frame();
	}

	static string hudText = "";

	static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += 1f / 60f)
		{
			Engine.Frame();
			string text = string.Join("  ", Engine.Labels);
			if (text == "" || text == hudText) continue;
			Console.WriteLine("HUD: " + text);
			hudText = text;
		}
	}

	static int Main(string[] args)
	{
		if (args.Length == 0 || !args.All(a => a.Split(',').Length == 2))
		{
			Console.WriteLine("usage: x,y [x,y ...]   each a screen point (800 x 480, origin bottom left) touched for one shot");
			return 2;
		}
		Boot();
		while (Engine.LoadedLevel != Level) Run(1f / 60f);
		Run(0.1f);
		foreach (string shot in args)
		{
			string[] xy = shot.Split(',');
			Console.WriteLine("Touch at " + shot);
			Touch(float.Parse(xy[0]), float.Parse(xy[1]));
			Run(0.5f);
		}
		for (float t = 0f; t < 30f && Constant.Current_Scene == Constant.Scenes.Gameplay; t += 0.1f) Run(0.1f);
		Console.WriteLine("Result: " + Constant.Current_Scene);
		return 0;
	}
}
