using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
	/// <summary>
	/// The player's wallet, lives and countdowns. Every change is written to ObscuredPrefs at once
	/// (keys "diamond", "goldFish", "lifeMechanic", ...), so code that reads those keys directly
	/// sees the same values; Save() flushes them to disk.
	/// Lives come back one per refill period of real time. The moment of the next life is kept as a
	/// saved UTC timestamp, so the time that passes while the game is closed counts too. Each access
	/// to Instance brings the lives up to date first.
	/// </summary>
	public class SaveData
	{
		// ObscuredPrefs keys
		private const string KEY_GEM = "diamond";
		private const string KEY_GOLD = "goldFish";
		private const string KEY_LIFE = "lifeMechanic";
		/// <summary>UTC seconds since 1970 when the next life comes back; absent or 0 while lives are full.</summary>
		private const string KEY_LIFE_REFILL_TIME = "lifeRefillTime";
		/// <summary>UTC seconds since 1970 when the bought infinite lives end.</summary>
		private const string KEY_INFINITE_LIFE_END = "infiniteLifeTimeEnd";
		private const string KEY_ADS_TIME = "adsRemainingTime";
		private const string KEY_STAMP_TIME = "stampRemainingTime";
		private const string KEY_MAIL_COUNT = "MAIL_COUNT";

		// A first run has the gems for the walkthrough's lure.
		private const int STARTING_GEMS = 25;
		private const int INFINITE_LIFE_SECS = 15 * 60;
		private const int ADS_COUNTDOWN_SECS = 30 * 60;
		// The sticker card gives one sticker a day.
		private const int STAMP_COUNTDOWN_SECS = 24 * 60 * 60;
		private const int MAX_CAT_LEVEL = 5;

		private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private static SaveData instance;

		public int diamond;
		public int goldFish;

		public int lifeMechanic;
		public int defaultLifeMechanic = 9;
		/// <summary>Seconds for one life to come back, after the passive cat's cut.</summary>
		public int defaultLifeRefreshTimeSecs = 1800;
		/// <summary>The base refill period, before any cut.</summary>
		public int defaultLifeRefreshTimeSecsStorage = 1800;
		/// <summary>Seconds until the lives are full again; 0 when they are full.</summary>
		public int lifeRemainingTime;

		public int adsRemainingTime;
		public int stampRemainingTime;

		private long lifeRefillTime;
		private long infiniteLifeTimeEnd;

		public static SaveData Instance
		{
			get
			{
				SaveData data = Loaded();
				data.UpdateLifeForTimeElapsed();
				return data;
			}
		}

		private static SaveData Loaded()
		{
			if (instance == null)
			{
				instance = new SaveData();
				instance.defaultLifeRefreshTimeSecs = instance.defaultLifeRefreshTimeSecsStorage - (int)(instance.defaultLifeRefreshTimeSecsStorage * (PowerUpLifeTimerDecrease() / 100f));
				instance.ReadPrefs();
			}
			return instance;
		}

		//============================================================
		//		Load / Save
		//============================================================

		/// <summary>
		/// Reads every value back from ObscuredPrefs and brings the lives up to date.
		/// </summary>
		public static void Load()
		{
			SaveData data = Loaded();
			data.ReadPrefs();
			data.UpdateLifeForTimeElapsed();
		}

		public static void Save()
		{
			SaveData data = Instance;
			ObscuredPrefs.SetInt(KEY_GEM, data.diamond);
			ObscuredPrefs.SetInt(KEY_GOLD, data.goldFish);
			data.WriteLife();
			ObscuredPrefs.SetString(KEY_INFINITE_LIFE_END, data.infiniteLifeTimeEnd.ToString(CultureInfo.InvariantCulture));
			ObscuredPrefs.SetInt(KEY_ADS_TIME, data.adsRemainingTime);
			ObscuredPrefs.SetInt(KEY_STAMP_TIME, data.stampRemainingTime);
			ObscuredPrefs.Save();
		}

		private void ReadPrefs()
		{
			diamond = ObscuredPrefs.GetInt(KEY_GEM, STARTING_GEMS);
			goldFish = ObscuredPrefs.GetInt(KEY_GOLD, 0);
			lifeMechanic = ObscuredPrefs.GetInt(KEY_LIFE, defaultLifeMechanic);
			lifeRefillTime = ReadTime(KEY_LIFE_REFILL_TIME);
			infiniteLifeTimeEnd = ReadTime(KEY_INFINITE_LIFE_END);
			adsRemainingTime = ObscuredPrefs.GetInt(KEY_ADS_TIME, 0);
			stampRemainingTime = ObscuredPrefs.GetInt(KEY_STAMP_TIME, 0);
			if (!ObscuredPrefs.HasKey(KEY_LIFE))
			{
				// A first run starts with full lives; saving them lets the screens that read the
				// key directly show the full count.
				WriteLife();
			}
		}

		private void WriteLife()
		{
			ObscuredPrefs.SetInt(KEY_LIFE, lifeMechanic);
			ObscuredPrefs.SetString(KEY_LIFE_REFILL_TIME, lifeRefillTime.ToString(CultureInfo.InvariantCulture));
		}

		private static long ReadTime(string key)
		{
			long time;
			if (long.TryParse(ObscuredPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out time))
			{
				return time;
			}
			return 0;
		}

		private static long NowSeconds()
		{
			return (long)Math.Floor((DateTime.UtcNow - EPOCH).TotalSeconds);
		}

		//============================================================
		//		Currency
		//============================================================

		public static int RetrieveGem()
		{
			return Instance.diamond;
		}

		public static int RetrieveGold()
		{
			return Instance.goldFish;
		}

		/// <summary>Adds the amount to the gems; a negative amount spends them.</summary>
		public static void SaveGem(int amount)
		{
			SaveData data = Instance;
			data.diamond += amount;
			ObscuredPrefs.SetInt(KEY_GEM, data.diamond);
		}

		/// <summary>Adds the amount to the gold; a negative amount spends it.</summary>
		public static void SaveGold(int amount)
		{
			SaveData data = Instance;
			data.goldFish += amount;
			ObscuredPrefs.SetInt(KEY_GOLD, data.goldFish);
		}

		public static void ResetGemToZero()
		{
			Instance.diamond = 0;
			ObscuredPrefs.SetInt(KEY_GEM, 0);
		}

		public static void ResetGoldToZero()
		{
			Instance.goldFish = 0;
			ObscuredPrefs.SetInt(KEY_GOLD, 0);
		}

		//============================================================
		//		Mailbox
		//============================================================

		/// <summary>
		/// Counts one more mail item. The caller writes MAIL_ITEM_&lt;MAIL_COUNT&gt; first.
		/// </summary>
		public static void UpdateMailCount()
		{
			ObscuredPrefs.SetInt(KEY_MAIL_COUNT, ObscuredPrefs.GetInt(KEY_MAIL_COUNT) + 1);
			ObscuredPrefs.Save();
		}

		//============================================================
		//		Lives
		//============================================================

		/// <summary>
		/// Spends lives. Spending from full lives starts the refill clock.
		/// </summary>
		public static void DecreaseLife(int amount)
		{
			SaveData data = Instance;
			if (data.lifeMechanic >= data.defaultLifeMechanic)
			{
				data.lifeRefillTime = NowSeconds() + data.RefillPeriod();
			}
			data.lifeMechanic = Mathf.Max(0, data.lifeMechanic - amount);
			data.UpdateLifeForTimeElapsed();
			data.WriteLife();
		}

		/// <summary>Gives lives, never past the maximum.</summary>
		public static void IncreaseLife(int amount)
		{
			SaveData data = Instance;
			data.lifeMechanic = Mathf.Min(data.defaultLifeMechanic, data.lifeMechanic + amount);
			data.UpdateLifeForTimeElapsed();
			data.WriteLife();
		}

		public static void IncreaseLifeToMax()
		{
			SaveData data = Instance;
			data.lifeMechanic = data.defaultLifeMechanic;
			data.UpdateLifeForTimeElapsed();
			data.WriteLife();
		}

		public static bool IsInfiniteLife()
		{
			return NowSeconds() < Instance.infiniteLifeTimeEnd;
		}

		/// <summary>
		/// Starts 15 minutes of infinite lives, or adds them to the ones still running. The lives
		/// are filled so that the player can play at once.
		/// </summary>
		public static void SaveInfiniteLifeTimeEnd()
		{
			SaveData data = Instance;
			long start = Math.Max(NowSeconds(), data.infiniteLifeTimeEnd);
			data.infiniteLifeTimeEnd = start + INFINITE_LIFE_SECS;
			ObscuredPrefs.SetString(KEY_INFINITE_LIFE_END, data.infiniteLifeTimeEnd.ToString(CultureInfo.InvariantCulture));
			IncreaseLifeToMax();
		}

		/// <summary>
		/// The percent cut of the refill period: 10 while the fitness instructor cat, "Reduces
		/// energy countdown by 10%", is owned.
		/// </summary>
		public static int PowerUpLifeTimerDecrease()
		{
			Cats cat = CatLookup.GetCatByName(CAT.FITNESS);
			if (cat != null && ObscuredPrefs.GetBool(cat.description))
			{
				return 10;
			}
			return 0;
		}

		private int RefillPeriod()
		{
			return Mathf.Max(1, defaultLifeRefreshTimeSecs);
		}

		/// <summary>
		/// Gives back every life whose time has come and recomputes lifeRemainingTime.
		/// </summary>
		private void UpdateLifeForTimeElapsed()
		{
			long now = NowSeconds();
			int period = RefillPeriod();
			bool isChanged = false;

			if (lifeMechanic >= defaultLifeMechanic)
			{
				if (lifeRefillTime != 0)
				{
					lifeRefillTime = 0;
					isChanged = true;
				}
			}
			else
			{
				// No clock saved yet, or the device clock was set back: a full period from now.
				if (lifeRefillTime == 0 || lifeRefillTime - now > period)
				{
					lifeRefillTime = now + period;
					isChanged = true;
				}
				if (now >= lifeRefillTime)
				{
					long lifeGained = (now - lifeRefillTime) / period + 1;
					int lifeMissing = defaultLifeMechanic - lifeMechanic;
					if (lifeGained >= lifeMissing)
					{
						lifeMechanic = defaultLifeMechanic;
						lifeRefillTime = 0;
					}
					else
					{
						lifeMechanic += (int)lifeGained;
						lifeRefillTime += lifeGained * period;
					}
					isChanged = true;
				}
			}

			if (lifeMechanic >= defaultLifeMechanic)
			{
				lifeRemainingTime = 0;
			}
			else
			{
				// e.g. 2 lives missing, 300 secs to the next one and a 1620 sec period: 1920 secs.
				lifeRemainingTime = (int)(lifeRefillTime - now) + (defaultLifeMechanic - lifeMechanic - 1) * period;
			}

			if (isChanged)
			{
				WriteLife();
			}
		}

		//============================================================
		//		Ads and stamp countdowns (ticked by their screens)
		//============================================================

		public static void StartAdsCountDown()
		{
			Instance.adsRemainingTime = ADS_COUNTDOWN_SECS;
			ObscuredPrefs.SetInt(KEY_ADS_TIME, ADS_COUNTDOWN_SECS);
		}

		public static void UpdateAdsForTimeElapsed(int secs)
		{
			SaveData data = Instance;
			data.adsRemainingTime = Mathf.Max(0, data.adsRemainingTime - secs);
			ObscuredPrefs.SetInt(KEY_ADS_TIME, data.adsRemainingTime);
		}

		public static void StartStampCountDown()
		{
			Instance.stampRemainingTime = STAMP_COUNTDOWN_SECS;
			ObscuredPrefs.SetInt(KEY_STAMP_TIME, STAMP_COUNTDOWN_SECS);
		}

		public static void UpdateStampForTimeElapsed(int secs)
		{
			SaveData data = Instance;
			data.stampRemainingTime = Mathf.Max(0, data.stampRemainingTime - secs);
			ObscuredPrefs.SetInt(KEY_STAMP_TIME, data.stampRemainingTime);
		}

		//============================================================
		//		Cheat panel
		//============================================================

		public static void UnlockAllCats()
		{
			foreach (Cats cat in AllCats())
			{
				cat.UnlockCat();
			}
		}

		/// <summary>Every cat at the top level with a full bar.</summary>
		public static void MaxAllCats()
		{
			LevelAllCats(MAX_CAT_LEVEL);
		}

		/// <summary>
		/// Puts every cat at the level (1 to 5) with an empty bar; level 5 keeps the bar full, as a
		/// lured cat at the top level does.
		/// </summary>
		public static void LevelAllCats(int level)
		{
			level = Mathf.Clamp(level, 1, MAX_CAT_LEVEL);
			int progress = (level == MAX_CAT_LEVEL) ? 100 : 0;
			foreach (Cats cat in AllCats())
			{
				ObscuredPrefs.SetInt(cat.description + "level", level);
				ObscuredPrefs.SetInt(cat.description + "progress", progress);
			}
			foreach (Cats cat in AllCats())
			{
				cat.UpdateLevel();
			}
			ObscuredPrefs.Save();
		}

		/// <summary>The cats of every catalog list, so each list's copies are refreshed.</summary>
		private static IEnumerable<Cats> AllCats()
		{
			Cats[][] lists = new Cats[][] { CatLookup.CAT_REFERENCE, CatLookup.CAT_PLAYGROUND_REF, CatLookup.CAT_MENU_REF, CatLookup.PHOTO_ALBUM };
			for (int i = 0; i < lists.Length; i++)
			{
				for (int j = 0; j < lists[i].Length; j++)
				{
					yield return lists[i][j];
				}
			}
		}
	}
}
