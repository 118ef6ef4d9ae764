/*
 * Defines the Hobo cat, a Cats subclass. Its constructor sets fixed stats and loads the saved
 * unlock flag, level and progress from ObscuredPrefs, using keys built from description. UnlockCat
 * and UpdateLevel each call the base version first, then write or re-read those keys and save.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Hobo, which inherits the abstract class Cats.
 	/// </summary>
	public class Hobo : Cats
	{
        /// <summary>
        /// Constructor of Hobo
        /// </summary>
        /// <returns>New instance of Hobo.</returns>
		public Hobo()
		{
			catType				= CAT.HOBO;
			curr 				= CURRENCY.GOLD; 
			price 				= 500;
			imgPath 			= "cats/ico_hobo_cat";
			// description is also the prefix for every storage key, giving "Bono", "Bonolevel" and
			// "Bonoprogress", so renaming it orphans existing saved data.
			description			= "Bono";
			// The count comes from the stored level and defaults to 1 when none is saved, so a
			// fresh install shows "next 1 swipe/s".
			powerUpDescription 	= "The previous set of items will remain for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 16f;
			playground 			= PLAYGROUND.SETTINGS_RIGHT;
			lobbyCatAppearanceRate = 50f;
			shopPrice 			= 100;
			rarity 				= 2;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "He thinks can't live with or without trash.";	
            dropRate 			= 800;
		}

        /// <summary>
        /// Unlocks the hobo cat.
        /// </summary>
        public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			ObscuredPrefs.SetBool (description, true);
			ObscuredPrefs.Save ();	
		}

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
		{
			base.UpdateLevel ();
			level = ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress = ObscuredPrefs.GetInt (description + "progress");
			powerUpDescription = "The previous set of items will remain for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			ObscuredPrefs.Save ();
		}
	}
}
