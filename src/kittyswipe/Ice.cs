using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Ice, which inherits the abstract class Cats.
 	/// </summary>
	public class Ice : Cats
	{
        /// <summary>
        /// Constructor of Ice
        /// </summary>
        /// <returns>New instance of Ice.</returns>
		public Ice()
		{
			// assign variables here
			catType				= CAT.ICE;
			curr 				= CURRENCY.GOLD; 
			price 				= 250;

			imgPath 			= "cats/ico_isadora";

			description			= "Isadora";
			// The round count comes from the saved level, so the text always matches
			// "Isadoralevel" and falls back to 1.
			powerUpDescription 	= "Sa next " + ObscuredPrefs.GetInt (description + "level", 1) + " round/s, di magbabago ang items.";
			// The unlock state is keyed by the description string, so two cats with the same
			// description would share one unlock.
			isUnlocked			= ObscuredPrefs.GetBool (description);
			// This cat starts activated and available, unlike most cats, which start inactive.
			isActivated 		= true;
			appearanceRate 		= 12f;
			shopPrice 			= 100;
			playground 			= PLAYGROUND.MAIN_RIGHT;
			lobbyCatAppearanceRate = 80f;
			isAvailable 		= true;
			rarity 				= 1;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "Siya ang adopted sister nila Nidora, Tidora at Tinidora.";	
            dropRate 			= 1000;
		}

        /// <summary>
        /// Unlocks the ice cat.
		/// </summary>
		public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// Writing the flag and saving right away keeps the unlock on the device even if the
			// app closes straight after.
			ObscuredPrefs.SetBool (description, true);
			ObscuredPrefs.Save ();
		}

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
		{
			base.UpdateLevel ();
			// Prefs are read after the base call so that any level or progress it has just stored
			// is what ends up in the fields.
			level = ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress = ObscuredPrefs.GetInt (description + "progress");
			// Keeps the round count in the text in step with the reloaded level.
			powerUpDescription = "Sa next " + ObscuredPrefs.GetInt (description + "level", 1) + " round/s, di magbabago ang items.";
			ObscuredPrefs.Save ();
		}
	}
}
