/*
 * Defines a gold-priced cat with fixed stats and a fixed power-up text. Unlock state, level and
 * progress come from ObscuredPrefs under keys built from description.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Emperor : Cats {
        public Emperor(): base()
        {
            catType = CAT.EMPEROR;
            curr = CURRENCY.GOLD;
            price = 1000;
            imgPath = "cats/ico_emperor_cat";
            // This is set before description, which works because the text depends on no stored
            // value and is never rebuilt.
            powerUpDescription = "Value is 16 points higher than Ringo.";
            description = "Mick";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 20.0f;
            playground = PLAYGROUND.SETTINGS_LEFT;
            lobbyCatAppearanceRate = 20;
            shopPrice = 100;
            basePoints = 36;
            rarity = 4;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "He is the emperor of all the stray cats in the nearby alley.";
            dropRate = 100;
        }

        public override void UnlockCat()
        {
            base.UnlockCat();
            isUnlocked = true;
            ObscuredPrefs.SetBool(description, true);
            ObscuredPrefs.Save();
        }

        /// <summary>
        /// Unlike most cats here, it neither rebuilds its text nor calls Save; it only re-reads the
        /// stored values.
        /// </summary>
        public override void UpdateLevel()
        {

            base.UpdateLevel();
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");

        }
    }
}
