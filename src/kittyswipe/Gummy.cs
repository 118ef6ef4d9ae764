/*
 * Defines a gold-priced, rarity-5 cat of type ICE whose unlock flag persists in ObscuredPrefs. It
 * sets no level, points or power-up text, so it keeps the base placeholder fullDesc. Its level
 * comes from the inherited UpdateLevel and is 0 if nothing is stored.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Gummy : Cats
    {
        public Gummy()
            : base()
        {
            catType = CAT.ICE;
            curr = CURRENCY.GOLD;
            price = 1000;
            imgPath = "cats/ico_ice_cat";
            description = "Perry";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 15.0f;
            shopPrice = 100;
            rarity = 5;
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
