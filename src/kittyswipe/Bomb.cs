/*
 * Defines a gold-priced cat with fixed stats set in the constructor. Its unlock state, level and
 * progress come from ObscuredPrefs under keys built from description. UnlockCat stores the flag
 * and saves. UpdateLevel reloads level and progress and rebuilds the level-dependent power-up
 * text.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Bomb : Cats
    {
        public Bomb()
            : base()
        {
            catType = CAT.BOMB;
            curr = CURRENCY.GOLD;
            price = 250;
            imgPath = "cats/ico_lolatidora";
            description = "Tidora";
            // With no stored level the text shows a round count of 1. After UpdateLevel at stored
            // level 3 it shows 3.
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 10.0f;
            shopPrice = 100;
            playground = PLAYGROUND.SETTINGS_LEFT;
            lobbyCatAppearanceRate = 80;
            rarity = 1;
            basePoints = 20;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            fullDesc = "Siya ay isa sa mga triplets na mag aate. Siya ay mahilig sa mga makabagong ideya.";
            dropRate = 1000;
        }
        public override void UnlockCat()
        {
            // base.UnlockCat already sets the flag and saves. The steps that follow repeat that
            // work and leave the same stored state.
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
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            ObscuredPrefs.Save();
        }
    }
}
