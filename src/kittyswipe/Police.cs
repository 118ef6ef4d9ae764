/*
 * Defines the Police cat as a Cats subclass. The constructor sets fixed stats and restores the
 * unlock flag, level and progress from ObscuredPrefs keys derived from description. UnlockCat and
 * UpdateLevel call the base method first, then save or reload those keys.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    /// <summary>
    /// Represent a class Police, which inherits the abstract class Cats.
    /// </summary>
    public class Police : Cats
    {
        /// <summary>
        /// Constructor of Police
        /// </summary>
        /// <returns>New instance of Police.</returns>
        public Police()
        {
            // assign variables here
            catType = CAT.POLICE;
            curr = CURRENCY.GOLD;
            price = 500;

            imgPath = "cats/ico_jimmy";

            // This is the prefix for saved state, giving "Jimmy", "Jimmylevel" and
            // "Jimmyprogress", so changing it loses existing saves.
            description = "Jimmy";
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, hindi lalabas si Duhrizz.";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 5f;
            playground = PLAYGROUND.SHOP_RIGHT;
            lobbyCatAppearanceRate = 20f;
            shopPrice = 100;
            rarity = 2;
            basePoints = 20;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            // With no saved value, progress reads as 0 while level falls back to 1.
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "Isa sa mga hosts ng Eat Bulaga. Siya ay tinaguriang magaling mag-ingles. Siya ang nilalapitan sa tuwing may nangangailangan ng translation ng mga Tagalog na salita.";
            dropRate = 700;
        }

        /// <summary>
        /// Unlocks the police cat.
        /// </summary>
        public override void UnlockCat()
        {
            base.UnlockCat();
            isUnlocked = true;
            ObscuredPrefs.SetBool(description, true);
            // Save writes the flag out at once instead of leaving it for a later save.
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Overrides the UpdateLevel method.
        /// </summary>
        public override void UpdateLevel()
        {
            base.UpdateLevel();
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            // The text is rebuilt here with wording different from the constructor's, but both
            // embed the stored level; a level of 2 gives "...sa susunod na 2 round/s."
            powerUpDescription = "Hindi lalabas si Duhrizz sa susunod na " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s.";
            ObscuredPrefs.Save();
        }
    }

}
