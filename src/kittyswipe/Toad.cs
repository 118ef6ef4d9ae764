/*
 * Defines the Toad cat, which starts unlocked and activated at a price of 0. It overrides only
 * UpdateLevel, so any UnlockCat call uses the Cats version unchanged.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    /// <summary>
    /// Represent a class Toad, which inherits the abstract class Cats.
    /// </summary>
    public class Toad : Cats
    {
        /// <summary>
        /// Constructor of Toad
        /// </summary>
        /// <returns>New instance of Toad.</returns>
        public Toad()
        {
            // assign variables here
            catType = CAT.TOAD;
            curr = CURRENCY.GOLD;
            price = 0;
            imgPath = "cats/ico_lolababa";
            powerUpDescription = "Nothing special. Just a huge ego.";
            description = "Lola Babah";
            // This is set in code, not read from ObscuredPrefs, so the class loads no saved unlock
            // flag.
            isUnlocked = true;
            isActivated = true;
            appearanceRate = 100f;
            shopPrice = 0;
            playground = PLAYGROUND.MAIN_LEFT;
            lobbyCatAppearanceRate = 80f;
            isAvailable = true;
            rarity = 1;
            basePoints = 20;
            // Level and progress are still saved, under "Lola Babahlevel" and "Lola
            // Babahprogress", with the space kept in the key.
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "Siya ay ang karibal ni Lola Nidora sa payamanan. Overly-caring Lola ito ni Alden. Lagi niyang iniisprayan ng insect repellant ito sapagkat ayaw nyang may kahit anong insekto na nanggugulo sa kanyang apo.";
            // The drop rate is -1, the same value Monk falls back to when no drop entry is stored.
            dropRate = -1;

        }

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
        {
            base.UpdateLevel();
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            ObscuredPrefs.Save();
        }

    }
}
