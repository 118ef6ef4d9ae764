using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{ 
	/// <summary>
	/// Represent a class Superhero, which inherits the abstract class Cats.
 	/// </summary>
	public class SuperheroCat : Cats
	{
        /// <summary>
        /// Constructor of Superhero Cat.
        /// </summary>
        /// <returns>New instance of SuperheroCat.</returns>
        public SuperheroCat()
		{
			catType				= CAT.SUPERHERO;
			curr 				= CURRENCY.GOLD; 
			price 				= 1000;

			imgPath 			= "cats/ico_joey";

			description			= "Joey";
			// The text is fixed and is the same one used by the medic and warrior cats.
			powerUpDescription 	= "Heals 1 life.";
			isUnlocked			= ObscuredPrefs.GetBool (description);
			isActivated 		= false;
			appearanceRate 		= 3f;
			shopPrice 			= 100;
			playground 			= PLAYGROUND.MAIN_RIGHT;
			lobbyCatAppearanceRate = 20f;
			rarity 				= 4;
			basePoints 			= 20;
			// The level defaults to 1 when nothing is stored under "Joeylevel".
			level 				= ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress 		= ObscuredPrefs.GetInt (description + "progress");
			fullDesc 			= "Ang Henyo Master ng Eat Bulaga at mga Dabarkads.";	
            dropRate 			= 200;
		}

        /// <summary>
		/// Unlocks the superhero cat
        /// </summary>
		public override void UnlockCat()
		{
			base.UnlockCat ();
			isUnlocked = true;
			// The unlock is persisted under "Joey" and flushed at once.
			ObscuredPrefs.SetBool (description, true);
			ObscuredPrefs.Save ();
		}

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
		{
			base.UpdateLevel ();
			// Only level and progress are reloaded, because the text here does not embed the
			// level.
			level = ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress = ObscuredPrefs.GetInt (description + "progress");
			ObscuredPrefs.Save ();
		}
	}
}
