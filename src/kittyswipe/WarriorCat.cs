using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class WarriorCat, which inherits the abstract class Cats.
 	/// </summary>
	public class WarriorCat : Cats
	{
        /// <summary>
		/// Constructor of Warrior Cat.
        /// </summary>
		/// <returns>New instance of Warrior Cat.</returns>
		public WarriorCat()
		{
			// assign variables here
			catType				= CAT.WARRIOR;
			curr 				= CURRENCY.GOLD; 
			price 				= 1000;

			imgPath 			= "cats/ico_titosotto";

			// "Tito" is both the display name and the prefix for this cat's prefs keys.
			description			= "Tito";
			powerUpDescription 	= "Heals 1 life.";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 2f;
			shopPrice 			= 100;
			playground 			= PLAYGROUND.SETTINGS_RIGHT;
			lobbyCatAppearanceRate = 25f;
			// Rarity 3 with a drop rate of 300.
			rarity 				= 3;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "Ang Tito Sen ng Eat Bulaga at mga Dabarkads.";	
            dropRate            = 300;
		}

        /// <summary>
		/// Unlocks the warrior cat.
        /// </summary>
		public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// The unlock is written under "Tito" and saved immediately.
			ObscuredPrefs.SetBool (description, true);
			ObscuredPrefs.Save ();
		}

        /// <summary>
		/// Overrides the UpdateLevel method. 
        /// </summary>
        public override void UpdateLevel()
		{
			base.UpdateLevel ();
			// Reloads the saved values after the base call has run.
			level = ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress = ObscuredPrefs.GetInt (description + "progress");
			ObscuredPrefs.Save ();
		}
	}
}
