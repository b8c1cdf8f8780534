/*
 * Keeps the game's shared state in static fields that any script reads and writes directly, along
 * with the tag and scene-name strings that other scripts compare against. Weapon, colour and level
 * data sit in private tables that only the lookup methods reach. Those methods index by an enum's
 * integer value or by the 1-based episode and level numbers, so the enum order and the table rows
 * must stay in step.
 */
using UnityEngine;

/// <summary>
/// The game's shared state, tags and scene names, and the data each weapon and level uses.
/// </summary>
public class Constant
{
	public enum BulletType { MORTAR, CLUSTER, LASER, TWINLASER, HUNTER }
	public enum BulletColor { RED, GREEN, BLUE, YELLOW }
	public enum DoorMovement { UP, DOWN }
	public enum Scenes { MainMenu, EpisodeSelect, LevelSelect, Gameplay, GamePause, LevelFail, LevelComplete, Store, BuyCoin }

	public static class Tags
	{
		public const string Bullet = "Bullet";
		public const string Button = "Button";
		public const string ButtonWallDoor = "ButtonWallDoor";
		public const string Barrel = "Barrel";
		public const string ConcreteWall = "ConcreteWall";
		public const string GlassWall = "GlassWall";
		public const string ReflectingWall = "ReflectingWall";
		public const string WoodenMovePieces = "WoodenMovePieces";
		public const string GameRoot = "GameRoot";
		public const string GameBG = "GameBG";
		public const string Hero = "Hero";
	}

	public static class SceneNames
	{
		public const string MainMenu = "MainMenu";
		public const string Episode_Select = "Episode_Select";
		public const string Store = "Store";
	}

	/// <summary>What a level keeps while the player visits the store.</summary>
	public class GameplayDetails
	{
		public int Score;
		public int Bullets;
	}

	public const int RATEUS_REWARD = 100;

	public static BulletType CurrentBulletType = BulletType.MORTAR;
	public static int CURRENT_EPISODE = 1;
	public static int CURRENT_LEVEL = 1;
	public static Scenes Current_Scene = Scenes.MainMenu;
	public static bool isMusicEnabled = true;
	public static bool isGamePaused = false;
	public static int totalBullets = 0;
	public static int totalScore = 0;
	public static bool comingFromGameplay = false;
	public static GameplayDetails GameplayData = new GameplayDetails();

	// Indexed by BulletType.
	static readonly BulletDTO[] BULLET_PROPERTIES = {
		new BulletDTO { MaxBulletHits = 3, MaxTime = 5f },
		new BulletDTO { MaxBulletHits = 2, MaxTime = 5f },
		new BulletDTO { MaxBulletHits = 1, MaxTime = 2f },
		new BulletDTO { MaxBulletHits = 1, MaxTime = 2f },
		new BulletDTO { MaxBulletHits = 1, MaxTime = 8f },
	};

	// Indexed by BulletColor.
	static readonly Color[] BULLET_COLORS = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0) };

	// Shells per level, a row per episode.
	static readonly int[][] LEVEL_BULLETS = {
		new int[] { 3, 3, 4, 4, 5, 5, 6, 6, 7, 7 },
		new int[] { 4, 4, 5, 5, 6, 6, 7, 7, 8, 8 },
		new int[] { 4, 5, 5, 6, 6, 7, 7, 8, 8, 9 },
		new int[] { 5, 5, 6, 6, 7, 7, 8, 8, 9, 9 },
		new int[] { 5, 6, 6, 7, 7, 8, 8, 9, 9, 10 },
	};

	/// <summary>
	/// GameplayData gets a new instance with Score and Bullets at 0, so a reference kept to the old
	/// instance still holds the old values.
	/// </summary>
	public static void resetGameplayData()
	{
		comingFromGameplay = false;
		GameplayData = new GameplayDetails();
	}

	public static void setBulletColor(GameObject bullet, BulletColor color)
	{
		// GREEN is 1, so the bullet gets the colour (0, 1, 0).
		bullet.GetComponent<Bullet>().BulletColor = BULLET_COLORS[(int)color];
	}

	public static BulletDTO getBulletProperties(BulletType type)
	{
		// MORTAR (0) gives 3 hits and 5 seconds, and HUNTER (4) gives 1 hit and 8 seconds. The
		// shared instance is returned, so changing its fields changes them for every later caller.
		return BULLET_PROPERTIES[(int)type];
	}

	/// <summary>The bullet's sprite shows the current weapon.</summary>
	public static void setBulletSprites(GameObject bullet)
	{
		bullet.GetComponent<tk2dSprite>().spriteId = (int)CurrentBulletType;
	}

	public static int getBullets()
	{
		// Episode 1 level 1 reads row 0, column 0 and gives 3. An episode outside 1-5 or a level
		// outside 1-10 throws IndexOutOfRangeException.
		return LEVEL_BULLETS[CURRENT_EPISODE - 1][CURRENT_LEVEL - 1];
	}
}
