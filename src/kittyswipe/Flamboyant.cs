/*
 * Defines a gold-priced cat whose power-up text states a point bonus that grows with the stored
 * level. The constructor and UpdateLevel both compute it from ObscuredPrefs, and UnlockCat
 * persists the unlock flag.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Flamboyant : Cats
    {
        public Flamboyant()
            : base()
        {
            catType = CAT.FLAMBOYANT;
            curr = CURRENCY.GOLD;
            price = 500;
            imgPath = "cats/ico_rogelio2";
            description = "Rogelio2";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 10.0f;
            playground = PLAYGROUND.MAIN_LEFT;
            lobbyCatAppearanceRate = 20;
            shopPrice = 100;
            basePoints = 28;
            rarity = 2;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
           fullDesc = "Bodyguard ni Lola Nidora. Mayroon siyang lihim na pagtingin kay Duhrizz ngunit never siyang napansin nito.";
            dropRate = 800;
            // The bonus is 8 plus 3 per level above 1: level 1 gives 8, level 3 gives 8 + 2×3 =
            // 14, and level 5 gives 20. It is set after description because the key is built from
            // description.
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
             // Recomputed from storage, not from the level field, using the same formula as the
             // constructor.
             powerUpDescription = "Mas mataas ng " + (8 + (ObscuredPrefs.GetInt(description + "level", 1) - 1) * 3).ToString() + " points kay Lola Nidora.";
            ObscuredPrefs.Save();

        }
    }
}
