/*
 * Static wrapper over PlayerPrefs that stores game progress, purchases, currency and one-off flags
 * as integers. Keys are built by appending numbers to the prefixes in SharedPreference, and
 * booleans are stored as 1 or 0. Cash and coins are seeded with starting amounts the first time
 * they are read, and they are clamped at zero when changed.
 */
using UnityEngine;

public class PreferenceManager
{
		private static int INITIAL_MISISLE_COUNT; 

    	public static class SharedPreference
		{
		public static string EPISODE_COMPLETED = "EP_COMPLETED";
		public static string EPISODE = "EP";
		public static string LEVEL = "LVL";
		public static string CASH = "CASH";
		public static string COINS = "COINS";
		public static string WEAPON = "W";
		public static string UPGRADE = "U";
		public static string ADS_REMOVED = "ADS_REMOVED";
		public static string LEVEL_STARS = "LVL_STARS";
		public static string HUNTER_WEAPON = "WEAPON_HUNTER";
		public static string HasLikedFB ="HasLikedFB";
		public static string RateUs = "RateUs";
		}

		private static int INITIAL_CASH = 50;


		public static void SaveEpisodeUnlocked(int EpisodeNumber)
		{
				// The key is the EPISODE prefix plus the number, so episode 3 becomes "EP3".
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.EPISODE + EpisodeNumber, 1);
		}

		public static bool getEpisodeUnlockedStatus(int EpisodeNumber)
		{
				// Episode 1 is always unlocked, whatever is stored.
				if (EpisodeNumber == 1) {
						return true;
				}
				return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.EPISODE + EpisodeNumber, 0) == 1;
		}

		public static void saveHunterWeaponCount(int count)
		{
		// Adds count to the stored total rather than replacing it.
		PlayerPrefs.SetInt (PreferenceManager.SharedPreference.HUNTER_WEAPON, getHunterWeaponCount() + count);
		}

		public static int getHunterWeaponCount()
		{
		// Falls back to INITIAL_MISISLE_COUNT when no count has been stored yet.
		return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.HUNTER_WEAPON, INITIAL_MISISLE_COUNT);
		}

		public static void consumeHunterWeapon()
		{
		PlayerPrefs.SetInt (PreferenceManager.SharedPreference.HUNTER_WEAPON, getHunterWeaponCount() - 1);
		}

		public static void SetIsWeaponBought(int weaponId)
		{
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.WEAPON + weaponId, 1);
		}

		public static bool GetIsWeaponBought(int weaponId)
		{
				// Weapon 0 always counts as owned.
				if (weaponId == 0) {
						return true;
				}
				return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.WEAPON + weaponId, 0) == 1;
		}

		public static void SetIsLevelComplete(int episodeNumber, int levelNumber, bool status)
		{
				// Episode and level numbers are concatenated as text, so episode 2, level 5
				// becomes "LVL25".
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.LEVEL + episodeNumber + levelNumber, status ? 1 : 0);
		}


		public static bool GetIsLevelComplete(int episodeNumber, int levelNumber)
		{
				// Level 1 of every episode is always reported as complete, whatever is stored.
				if (levelNumber == 1) {
						return true;
				}
				return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.LEVEL + episodeNumber + levelNumber, 0) == 1;
		}



		public static void setLevelStars(int episodeNumber, int levelNumber, int stars) {
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.LEVEL_STARS + episodeNumber + levelNumber, stars);
		}

		public static int getLevelStars(int episodeNumber, int levelNumber) {
				return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.LEVEL_STARS + episodeNumber + levelNumber, 0);
		}


		public static void SaveIsAdsRemoved()
		{
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.ADS_REMOVED, 1);
		}

		public static bool getIsAdsRemoved()
		{
				return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.ADS_REMOVED, 0) == 1;
		}
		public static int GetCash()
		{
				// -10000 marks a missing key. The starting cash of 50 is then written and the read
				// is repeated, so later calls see the stored value.
				int returnValue = PlayerPrefs.GetInt (PreferenceManager.SharedPreference.CASH, -10000);
				if (returnValue == -10000) {
						setStartCash ();
						return GetCash ();
				} else {
						return returnValue;
				}
		}
		
		private static void setStartCash()
		{
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.CASH, INITIAL_CASH);
		}
		
		public static void addCash(int cash)
		{
				// The result is clamped at zero: with 30 stored, addCash(-50) stores 0.
				if (GetCash () + cash < 0) {
						PlayerPrefs.SetInt (PreferenceManager.SharedPreference.CASH, 0);
				} else {
						PlayerPrefs.SetInt (PreferenceManager.SharedPreference.CASH, GetCash () + cash);
				}
		}
		public static int GetCoins()
		{
				// Uses the same sentinel scheme as GetCash, with 2000 starting coins.
				int returnValue = PlayerPrefs.GetInt (PreferenceManager.SharedPreference.COINS, -10000);
				if (returnValue == -10000) {
			
						setStartCoins ();
						return GetCoins ();
				} else {
			
						return returnValue;
				}
		}
		
		private static void setStartCoins()
		{
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.COINS, 2000);
		}
		
		public static void addCoins(int Coins)
		{
				if (GetCoins () + Coins < 0) {
						PlayerPrefs.SetInt (PreferenceManager.SharedPreference.COINS, 0);
				} else {
						PlayerPrefs.SetInt (PreferenceManager.SharedPreference.COINS, GetCoins () + Coins);
				}
		}

		public static void SetHasLikedFB()
		{
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.HasLikedFB, 1);
		}
		
		public static bool GetHasLikedFB()
		{
				return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.HasLikedFB, 0) == 1;

		}
		public static void hasRatedUs()
		{
				PlayerPrefs.SetInt (PreferenceManager.SharedPreference.RateUs, 1);

		}
		public static bool getRatedUs()
		{
				return PlayerPrefs.GetInt (PreferenceManager.SharedPreference.RateUs, 0) == 1;
		}

		public static void setTutorialPlayed()
		{
				// Uses a literal key rather than a SharedPreference constant; tutorialIntFun reads
				// the same key.
				PlayerPrefs.SetInt ("Tutorial", 1);
		}

		public static bool getHasTutorialPlayed()
		{
				return tutorialIntFun() == 1;
		}

		public static int tutorialIntFun()
		{
				return PlayerPrefs.GetInt("Tutorial", 0);
		}



}
