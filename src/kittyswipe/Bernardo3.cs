/*
 * Defines one collectible cat on top of Cats. The constructor sets fixed shop and gameplay stats,
 * then loads the unlock flag, level and progress from ObscuredPrefs using keys built from
 * description. UnlockCat stores the unlock flag. UpdateLevel reloads the level data and rebuilds
 * the power-up text.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Bernardo3 : Cats
    {
        public Bernardo3()
            : base()
        {
            catType = CAT.BERNARDO3;
            curr = CURRENCY.GOLD;
            price = 1000;
            imgPath = "cats/ico_bernardo3";
            description = "Bernardo3";
            // The power-up text embeds the stored level, with a default of 1. That is why it is
            // built here and rebuilt in UpdateLevel whenever the level may have changed.
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = false;
            appearanceRate = 25.0f;
            playground = PLAYGROUND.SHOP_RIGHT;
            lobbyCatAppearanceRate = 0;
            shopPrice = 1000;
            rarity = 4;
            basePoints = 20;
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");

            fullDesc = "Bodyguard ni Lola Tidora. Nagdecide siyang maging astronaut balang araw ngunit hindi niya alam kung paano ito makakamit.";

            dropRate = 200;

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

            // base.UpdateLevel reads the level without a default. The default-1 read below
            // replaces that value, so a cat with nothing stored reports level 1, not 0.
            base.UpdateLevel();
            level = ObscuredPrefs.GetInt(description + "level", 1);
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
            powerUpDescription = "Sa next " + ObscuredPrefs.GetInt(description + "level", 1) + " round/s, tatlo lang ang items.";
            ObscuredPrefs.Save();

        }
    }
}
