using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    /// <summary>
    /// Represent a class FitnessInstructor, which inherits the abstract class Cats.
    /// </summary>
    public class FitnessInstructor : Cats
    {
        /// <summary>
        /// Constructor of FitnessInstructor
        /// </summary>
        /// <returns>New instance of Fitness Instructor.</returns>
        public FitnessInstructor()
        {
            // assign variables here
            catType = CAT.FITNESS;
            curr = CURRENCY.GOLD;
            price = 1000;

            imgPath = "cats/ico_fitness_cat";

            description = "Tina";
            // The text is fixed, so unlike the per-level cats it does not change as the level
            // rises.
            powerUpDescription = "Reduces energy countdown by 10%";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 2f;
            shopPrice = 100;
            playground = PLAYGROUND.SHOP_LEFT;
            lobbyCatAppearanceRate = 25f;
            rarity = 4;
            basePoints = 20;
            // Defaults to level 1 and progress 0 when nothing is stored under "Tinalevel" or
            // "Tinaprogress".
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "She promotes healthy lifestyle for all cats in the neighborhood. She is also Mick's wife. They fight all the time.";
            dropRate = 250;
            // Marked passive, unlike the swipe-triggered cats that leave this flag unset.
            isPassive = true;
        }

        /// <summary>
        /// Unlocks the fitness instructor cat.
        /// </summary>
        public override void UnlockCat()
        {
            base.UnlockCat();
            isUnlocked = true;
            // The unlock flag is keyed by "Tina" and saved at once so it survives a restart.
            ObscuredPrefs.SetBool(description, true);
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Overrides the UpdateLevel method.
		/// </summary>
        public override void UpdateLevel()
		{
			base.UpdateLevel ();
			// There is no text rebuild here because the power-up text does not depend on the
			// level.
			level = ObscuredPrefs.GetInt (description + "level", 1);
			levelProgress = ObscuredPrefs.GetInt (description + "progress");
			ObscuredPrefs.Save ();
		}
	}
}
