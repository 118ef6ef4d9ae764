/*
 * Defines the default cat: free, unlocked and activated regardless of storage, with appearance
 * rate 100 and a fixed power-up text. Only its level and progress are read from ObscuredPrefs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Generic : Cats
    {
        public Generic()
            : base()
        {
            catType = CAT.GENERIC;
            curr = CURRENCY.GOLD;
            price = 0;
            imgPath = "cats/ico_lolanidora";
            powerUpDescription = "Nagmamaganda lang.";
            description = "Nidora";
            // Not read from storage, and there is no UnlockCat override, so this cat is unlocked
            // on every construction.
            isUnlocked = true;
            isActivated = true;
            appearanceRate = 100;
            shopPrice = 0;
            playground = PLAYGROUND.MAIN_LEFT;
            lobbyCatAppearanceRate = 80;
            isAvailable = true;
            rarity = 1;
            basePoints = 20;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
           fullDesc = "Si Lola Nidora ay isang mayamang negosyante. Grumaduate siya sa Ateneo de Municipal sa Espanya, dalubhasa sa pilosopiya, lingwahe, sining at kasaysayan. Nagtapos din sa Unibersidad Central de Madrid noong 1878. Maganda si Lola Nidora. Daw.";
            dropRate = -1;

        }
        /// <summary>
        /// Reloads level data with default 1. CatMenuPage shows this cat as max level whatever the
        /// value.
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
