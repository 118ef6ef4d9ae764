/*
 * Defines a gold-priced cat whose constructor sets fixed stats and loads unlock state, level and
 * progress from ObscuredPrefs keyed by description. UnlockCat stores the flag, saves and logs.
 * UpdateLevel reloads the level data and rebuilds the power-up text, whose round count is the
 * stored level.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace kittyswipe
{
    public class Evil : Cats
    {
        public Evil()
            : base()
        {
            catType = CAT.EVIL;
            curr = CURRENCY.GOLD;
            price = 500;
            imgPath = "cats/ico_bernardo1";
            description = "Bernardo1";
            // Uses default level 1, the same as the level field below, so the text and the level
            // agree before anything is stored.
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 15.0f;
            shopPrice = 100;
            playground = PLAYGROUND.SHOP_LEFT;
            lobbyCatAppearanceRate = 50;
            rarity = 2;
            basePoints = 20;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");

            fullDesc = "Bodyguard ni Lola Tidora. Mayroon siyang isang malubhang karamdaman na itinatago niya maging sa kanyang pamilya.";
            dropRate = 600;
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

            // The base read has no default, and the default-1 read right after replaces its value.
            base.UpdateLevel();
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            ObscuredPrefs.Save();

        }


    }

}
