/*
 * Defines a gold-priced cat whose constructor sets fixed stats and loads unlock state, level and
 * progress from ObscuredPrefs keyed by description. UnlockCat stores the flag, saves and logs.
 * UpdateLevel reloads the level data and rebuilds the power-up text around the stored level.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Lion : Cats
    {
        public Lion()
            : base()
        {
            catType = CAT.LION;
            curr = CURRENCY.GOLD;
            price = 500;
            imgPath = "cats/ico_bernardo2";
            description = "Bernardo2";
            // The round count in this text is the stored level with default 1, so stored level 2
            // shows 2.
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 20.0f;
            shopPrice = 100;
            playground = PLAYGROUND.SETTINGS_RIGHT;
            lobbyCatAppearanceRate = 50;
            rarity = 3;
            basePoints = 20;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
           fullDesc = "Bodyguard ni Lola Tidora. Nagkaroon siya ng maikli ngunit mainit na relasyon kay Lola Tidora. Hindi ito nagtagal dahil sa sobrang pagkaseloso niya.";
            dropRate = 400;
        }
        public override void UnlockCat()
        {
            base.UnlockCat();
            isUnlocked = true;
            ObscuredPrefs.SetBool(description, true);
            ObscuredPrefs.Save();
			Debug.Log("UNLOCKED!!");
        }

        public override void UpdateLevel()
        {
            // The base read defaults to 0, and the default-1 read right after replaces it, so a
            // cat with nothing stored shows level 1.
            base.UpdateLevel();
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            ObscuredPrefs.Save();
        }
    }
    
}
