/*
 * Defines the Space cat. Its constructor sets constant stats and reads the unlock flag, level and
 * progress from ObscuredPrefs keyed by description. Its overrides call the base first, then save
 * the unlock or refresh the level-based fields.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Space Cat, which inherits the abstract class Cats.
 	/// </summary>
	public class SpaceCat : Cats
	{
        /// <summary>
        /// Constructor of Space Cat.
        /// </summary>
		public SpaceCat()
		{
			catType				= CAT.SPACE;
			curr 				= CURRENCY.GOLD; 
			price 				= 1000;
			imgPath 			= "cats/ico_space_cat";
			description			= "Bowie";
			// The swipe count follows the saved level: a stored "Bowielevel" of 4 gives "No time
			// limit for the next 4 swipe/s.", and a missing key gives 1.
			powerUpDescription 	= "No time limit for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 8f;
			playground 			= PLAYGROUND.SETTINGS_LEFT;
			lobbyCatAppearanceRate = 20f;
			shopPrice 			= 100;
			rarity 				= 3;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "Bowie wanted to become an astronaut because he promised to bring stardust to his lover.";	
            dropRate 			= 400;
		}
        /// <summary>
		/// Unlocks the space cat.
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
			// The text is rebuilt after the re-read so it follows any level change; without this
			// line it would keep the count from construction.
			powerUpDescription = "No time limit for the next " + ObscuredPrefs.GetInt (description + "level", 1) + " swipe/s.";
			ObscuredPrefs.Save ();
		}
	}
}
