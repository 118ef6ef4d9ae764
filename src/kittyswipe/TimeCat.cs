using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class TimeCat, which inherits the abstract class Cats.
 	/// </summary>
	public class TimeCat : Cats
	{
        /// <summary>
        /// Constructor of Time Cat
        /// </summary>
        /// <returns>New instance of Time cat.</returns>
        public TimeCat()
		{
			// assign variables here
			catType				= CAT.TIME;
			curr 				= CURRENCY.GOLD; 
			price 				= 250;

			imgPath 			= "cats/ico_lolatinidora";

			description			= "Tinidora";
			// The round count in the text is the saved level, 1 by default.
			powerUpDescription 	= "Walang time limit ang susunod na " + ObscuredPrefs.GetInt (description + "level", 1) + " round/s.";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 5f;
			shopPrice 			= 100;
			playground 			= PLAYGROUND.SHOP_RIGHT;
			lobbyCatAppearanceRate = 80f;
			rarity 				= 1;
			basePoints 			= 20;
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "Si Tinidora ang wild and free-spirited na kapatid ni Nidora at Tidora.";
            // Rarity 1 with a drop rate of 1000, the highest fixed rate shown, shared with the ice
            // cat.
            dropRate 			= 1000;
		}

        /// <summary>
		/// Unlocks the time cat.
        /// </summary>
		public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// The unlock is stored under "Tinidora" and saved immediately.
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
			// The text is rebuilt after the reload so that the count stays current.
			powerUpDescription = "Walang time limit ang susunod na " + ObscuredPrefs.GetInt (description + "level", 1) + " round/s.";
			ObscuredPrefs.Save ();
		}
	}
}
