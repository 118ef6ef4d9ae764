using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    /// <summary>
    /// Represent a class MedicCat, which inherits the abstract class Cats.
    /// </summary>
    public class MedicCat : Cats
    {
        /// <summary>
        /// Constructor of MedicCat.
        /// </summary>
        /// <returns>New instance of Medic Cat.</returns>
        public MedicCat()
        {
            catType = CAT.MEDIC;
            curr = CURRENCY.GOLD;
            price = 1000;
            imgPath = "cats/ico_vicsotto";
            description = "Vic";
            // The text is fixed, so it needs no rebuild when the level changes.
            powerUpDescription = "Heals 1 life.";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 4f;
            shopPrice = 1000;
            playground = PLAYGROUND.MAIN_RIGHT;
            // A rate of zero here, where the other cats shown all use a positive rate.
            lobbyCatAppearanceRate = 0f;
            // This cat has the highest rarity and the lowest drop rate of the cats shown, and a
            // shop price ten times theirs.
            rarity = 5;
            basePoints = 20;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "Ang bossing ng Eat Bulaga at mga Dabarkads.";
            dropRate = 50;
        }

        /// <summary>
        /// Unlocks the medic cat.
        /// </summary>
        public override void UnlockCat()
        {
            base.UnlockCat();
            isUnlocked = true;
            // The unlock is stored under "Vic" and saved right away.
            ObscuredPrefs.SetBool(description, true);
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
        {
            base.UpdateLevel();
            // Reloads level and progress after the base call so the cached fields match storage.
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            ObscuredPrefs.Save();
        }
    }
}
