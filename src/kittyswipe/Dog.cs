/*
 * Defines a free cat that starts activated, with its unlock flag read from ObscuredPrefs. Level
 * and progress are only filled by the inherited UpdateLevel, which gives 0 when nothing is stored.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Dog : Cats
    {
        public Dog()
            : base()
        {
            catType = CAT.DOG;
            curr = CURRENCY.GOLD;
            price = 0;
            imgPath = "/premiumcats/timecat";
            description = "dog";
            isUnlocked = ObscuredPrefs.GetBool(description);
            isActivated = true;
            appearanceRate = 30.0f;
            basePoints = 20;

            fullDesc = "Si Duhrizz ang rich, liberated at socialte na apo ni Lola Nidora. Nakatira siya sa New York at umuuwi lamang sa Manila upang bisitahin si Lola. Kasalukuyang may tampuhang nagaganap sa pagitan ni Lola at ni Duhrizz. Walang ibang nakakaalam kung ano ang pinagsimulan ng kanilang hidwaan.";

        }

    }

}
