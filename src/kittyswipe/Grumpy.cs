/*
 * Defines a gold-priced cat whose power-up text states a point bonus that grows with the stored
 * level. The bonus is computed in the constructor and again in UpdateLevel, and unlock state
 * persists through ObscuredPrefs keyed by description.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Grumpy : Cats {
        public Grumpy()
            : base()
        {
            catType = CAT.GRUMPY;
            curr = CURRENCY.GOLD;
            price = 500;
            imgPath = "cats/ico_rogelio1";
            description = "Rogelio1";
           
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 10.0f;
            playground = PLAYGROUND.SHOP_LEFT;
            lobbyCatAppearanceRate = 50;
            shopPrice = 100;
            basePoints = 24;
            rarity = 2;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "Bodyguard ni Lola Nidora. Maraming beses na siyang nasawi sa pag-ibig. Hanggang ngayon ay umaasa pa rin siyang makakahanap ng true love.";
            dropRate = 1000;
            // The bonus is 4 plus 3 per level above 1: level 2 gives 7, and level 5 gives 4 + 4×3
            // = 16. This is 4 points below the cats that use the same step with a start of 8.
            powerUpDescription = "Mas mataas ng " + (4 + (ObscuredPrefs.GetInt(description + "level", 1) - 1) * 3).ToString() + " points kay Lola Nidora.";

        }

        public override void UnlockCat()
        {
            base.UnlockCat();
            isUnlocked = true;
            ObscuredPrefs.SetBool(description, true);
            ObscuredPrefs.Save();
        }

        public override void UpdateLevel()
        {
            base.UpdateLevel();
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
           // Rebuilt here so the text follows level changes stored by other code.
           powerUpDescription = "Mas mataas ng " + (4 + (ObscuredPrefs.GetInt(description + "level", 1) - 1) * 3).ToString() + " points kay Lola Nidora.";
            ObscuredPrefs.Save();
        }
    }
}
