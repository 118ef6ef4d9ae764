/*
 * Defines the Zombie cat as a Cats subclass. The constructor sets fixed stats, and the unlock
 * flag, level and progress come from ObscuredPrefs keys prefixed by description. UnlockCat and
 * UpdateLevel run the base logic first, then save or reload those keys.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Zombie, which inherits the abstract class Cats.
 	/// </summary>
	public class Zombie : Cats
	{
        /// <summary>
        /// Constructor of Zombie.
        /// </summary>
        /// <returns>New instance of Zombie</returns>
		public Zombie()
		{
			catType				= CAT.ZOMBIE;
			curr 				= CURRENCY.GOLD; 
			price 				= 500;
			imgPath 			= "cats/ico_zombie_cat";
			description			= "Michael";
			powerUpDescription 	= "The previous set of items will remain for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			// GetBool has no default here, so it reads false until UnlockCat has stored true under
			// "Michael".
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 20f;
			playground 			= PLAYGROUND.SHOP_LEFT;
			lobbyCatAppearanceRate = 25f;
			shopPrice 			= 100;
			rarity 				= 3;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "He prefers eating kitten brains instead of adult cat brains.";
            dropRate 			= 400;
		}

        /// <summary>
        /// Unlocks the zombie cat.
        /// </summary>
        public override void UnlockCat()
		{
			base.UnlockCat ();
			// The field is set along with the saved flag so this instance shows the unlock without
			// being rebuilt.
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
			// This is the same sentence as in the constructor, rebuilt so the swipe count matches
			// a level that has just risen, for example from 1 to 2.
			powerUpDescription = "The previous set of items will remain for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			ObscuredPrefs.Save ();
		}
	}
}
