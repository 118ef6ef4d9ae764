using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Monk, which inherits the abstract class Cats.
 	/// </summary>
	public class Monk : Cats
	{
        /// <summary>
        /// Constructor of Monk cat.
        /// </summary>
        /// <returns>New instance of Monk Cat.</returns>
        public Monk()
		{
			// assign variables here
			catType				= CAT.MONK;
			curr 				= CURRENCY.GOLD; 
			price 				= 1000;
			imgPath 			= "cats/ico_monk_cat";
			description			= "Morrissey";
			powerUpDescription 	= "Increases swipe time limit by 10%";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 2f;
			shopPrice 			= 100;
			playground 			= PLAYGROUND.SETTINGS_RIGHT;
			lobbyCatAppearanceRate = 25f;
			rarity 				= 5;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "He lives in the Alps. One day, he woke up and he is already in the big city. He still does not know what happened.";	
            // This is the only cat shown whose drop rate comes from prefs; it falls back to -1
            // when "Morrisseydrop" is unset.
            dropRate 			= ObscuredPrefs.GetInt (description + "drop", -1);
			// Passive like the fitness cat, with a fixed power-up text.
			isPassive 			= true;
		}

        /// <summary>
		/// Unlocks the monk cat.
        /// </summary>
		public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// The unlock is keyed by "Morrissey" and flushed at once.
			ObscuredPrefs.SetBool (description, true);
			ObscuredPrefs.Save ();
		}

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
		{
			base.UpdateLevel ();
			// The drop rate is not refreshed here; that is done only in UpdateDropRate.
			level = ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress = ObscuredPrefs.GetInt (description + "progress");
			ObscuredPrefs.Save ();
		}

        /// <summary>
		/// Reloads the saved drop rate.
        /// </summary>
        public override void UpdateDropRate()
		{
			base.UpdateDropRate ();
			// Reads the stored drop rate again after the base call, keeping -1 as the fallback
			// when none is saved.
			dropRate = ObscuredPrefs.GetInt (description + "drop", -1);
			ObscuredPrefs.Save ();
		}
	}
}
