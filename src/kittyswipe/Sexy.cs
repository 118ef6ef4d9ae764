/*
 * Defines a gold-priced cat that starts activated and keeps its unlock flag in ObscuredPrefs. It
 * sets no level, text or points, so it relies on the base defaults, including the placeholder
 * fullDesc and the level from the inherited UpdateLevel.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Sexy : Cats {
        public Sexy()
            : base()
        {
            catType = CAT.SEXY;
            curr = CURRENCY.GOLD;
            price = 1000;
            imgPath = "cats/ico_generic_cat";
            description = "Madonna";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = true;
            appearanceRate = 20.0f;
            shopPrice = 100;
        }

        public override void UnlockCat()
        {
            base.UnlockCat();
            isUnlocked = true;
            ObscuredPrefs.SetBool(description, true);
            ObscuredPrefs.Save();
        }
    }
}
