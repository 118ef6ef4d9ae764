/*
 * Defines a gold-priced cat whose power-up text states a point bonus that grows with the stored
 * level. The constructor and UpdateLevel both compute the bonus from ObscuredPrefs keyed by
 * description, and UnlockCat persists the unlock flag.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Sphynx : Cats
    {
        public Sphynx()
            : base()
        {
            catType = CAT.SPHYNX;
            curr = CURRENCY.GOLD;
            price = 500;
            imgPath = "cats/ico_rogelio3";
            description = "Rogelio3";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 15.0f;
            playground = PLAYGROUND.SHOP_RIGHT;
            lobbyCatAppearanceRate = 20;
            shopPrice = 100;
            basePoints = 28;
            rarity = 2;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "Bodyguard ni Lola Nidora. Galit siya sa dalawa pa niyang kasamahang Rogelio ngunit napipilitan siyang sumama sa mga ito dahil sa nangangailangan siya ng pera.";
            dropRate = 600;
            // The bonus is 8 plus 3 per level above 1, so level 4 gives 8 + 3×3 = 17. It comes
            // after description because the key is built from description.
            powerUpDescription = "Mas mataas ng " + (8 + (ObscuredPrefs.GetInt(description + "level", 1) - 1) * 3).ToString() + " points kay Lola Nidora.";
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
            // Recomputed from storage on every refresh, then saved, so the bonus follows level
            // ups.
            powerUpDescription = "Mas mataas ng " + (8 + (ObscuredPrefs.GetInt(description + "level", 1) - 1) * 3).ToString() + " points kay Lola Nidora.";
            ObscuredPrefs.Save();
        }
    }
    
}
