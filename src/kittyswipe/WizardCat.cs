using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class WizardCat, which inherits the abstract class Cats.
 	/// </summary>
	public class WizardCat : Cats
	{
        /// <summary>
        /// Constructor of Wizard Cat.
        /// </summary>
        /// <returns>New instance of Wizard Cat</returns>
        public WizardCat()
		{
			// assign variables here
			catType				= CAT.WIZARD;
			curr 				= CURRENCY.GOLD; 
			price 				= 1000;
			imgPath 			= "cats/ico_baste";
			description			= "Baste";
			// The text is fixed and does not depend on the level.
			powerUpDescription 	= "Siguradong may bagay na eksaktong magmamatch sa gusto ng susunod na lalabas.";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 5f;
			shopPrice 			= 100;
			playground 			= PLAYGROUND.MAIN_RIGHT;
			lobbyCatAppearanceRate = 20f;
			rarity 				= 3;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "Siya ang pamangkin ni Bae. Siya ang mini version nito at minsan nang nag stand-in nung absent siya.";	
            // Rarity 3 with a drop rate of 700, far above the other rarity 3 cats shown.
            dropRate 			= 700;
		}

        /// <summary>
        /// Unlocks the wizard cat.
        /// </summary>
        public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// The unlock is keyed by "Baste" and flushed at once.
			ObscuredPrefs.SetBool (description, true);
			ObscuredPrefs.Save ();
		}

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
		{
			base.UpdateLevel ();
			// Reloads level and progress after the base call.
			level = ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress = ObscuredPrefs.GetInt (description + "progress");
			ObscuredPrefs.Save ();
		}
	}
}
