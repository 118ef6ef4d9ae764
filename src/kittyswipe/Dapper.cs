using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Dapper, which inherits the abstract class Cats.
 	/// </summary>
	public class Dapper : Cats
	{
        /// <summary>
        /// Constructor of Dapper
        /// </summary>
        /// <returns>New instance of Dapper.</returns>
		public Dapper()
		{
			// assign variables here
			catType				= CAT.DAPPER;
			curr 				= CURRENCY.GOLD; 
			price 				= 1000;

			imgPath 			= "cats/ico_time_cat";

			// The description doubles as the prefs key for the unlock flag.
			description			= "Elvis";
			// Only the unlock state is read from prefs; level, progress and drop rate keep their
			// base values here.
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 10f;
			shopPrice 			= 100;
            rarity              = 3;
		}

        /// <summary>
        /// Unlocks the dapper cat.
        /// </summary>
        public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// The unlock is persisted under "Elvis" and saved right away.
			ObscuredPrefs.SetBool (description, true);
			ObscuredPrefs.Save ();
		}
	}
}
