using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Alien, which inherits the abstract class Cats.
 	/// </summary>
	public class Alien : Cats
	{
        /// <summary>
        /// Constructor of Alien cat.
        /// </summary>
        /// <returns>New instance of Alien.</returns>
        public Alien()
		{
			catType				= CAT.ALIEN;
			curr 				= CURRENCY.GOLD; 
			price 				= 1000;
			imgPath 			= "cats/ico_alien_cat";
			description			= "Janis";
			// The swipe count is the saved level, with 1 when no level has been stored yet.
			powerUpDescription 	= "No time limit for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 12f;
			playground 			= PLAYGROUND.MAIN_LEFT;
			lobbyCatAppearanceRate = 20f;
			shopPrice 			= 100;
			rarity 				= 4;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "She came from a galaxy far far away.";	
            // A drop rate of 80 is among the lowest of the fixed drop rates shown.
            dropRate 			= 80;
		}

        /// <summary>
        /// Unlocks the Alien cat.
        /// </summary>
        public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// The unlock is keyed by "Janis" and saved at once.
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
			// The text is rebuilt so that the swipe count follows the new level.
			powerUpDescription = "No time limit for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			ObscuredPrefs.Save ();
		}
	}
}
