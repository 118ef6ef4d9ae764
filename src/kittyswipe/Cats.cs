/*
 * Base type for every cat: a set of settable properties that subclass constructors fill, plus
 * persistence hooks. Unlock and level data live in ObscuredPrefs. The unlock flag uses description
 * itself as the key, and level data uses description with "level" or "progress" appended.
 * description must therefore be set before these methods run, and cats sharing a description would
 * share stored data.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    public class Cats : ICats
    {


        public int id { get; set; }
        public CAT catType { get; set; }
        public CURRENCY curr { get; set; }
        public string imgPath { get; set; }
        public string description { get; set; }
        public string powerUpDescription { get; set; }
        public int price { get; set; }
        public bool isUnlocked { get; set; }
        public bool isActivated { get; set; }
        public float appearanceRate { get; set; }
        public int shopPrice { get; set; }
        public PLAYGROUND playground { get; set; }
        public float lobbyCatAppearanceRate { get; set; }
        public bool isAvailable { get; set; }
        public int basePoints { get; set; }
        public int rarity { get; set; }
        public int level { get; set; }
        public int levelProgress { get; set; }
        public string fullDesc { get; set; }
        public int dropRate { get; set; }
        public bool isPassive { get; set; }
        /// <summary>
        /// Sets the defaults: a placeholder fullDesc that most subclasses replace, and non-passive,
        /// which makes CatMenuPage show base points.
        /// </summary>
        public Cats()
        {
fullDesc = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Sed posuere eu tortor quis placerat. Integer at purus imperdiet, mattis justo ac, aliquam libero. Suspendisse gravida vehicula rhoncus. Nam a neque vehicula orci pretium finibus in in arcu. Proin ut velit convallis, hendrerit neque nec, sodales nulla. Donec et erat vel tellus cursus rutrum. Sed tristique non erat ut dignissim. Donec eu mi urna. Sed porta enim sed nunc posuere, a tincidunt nibh pharetra. Nam feugiat lorem quis lacus luctus commodo. In ut dui eu diam finibus mollis viverra quis est. Integer tristique iaculis ipsum, sit amet facilisis velit vestibulum sed. Etiam rutrum, enim non vulputate vestibulum, leo ipsum malesuada eros, nec interdum lacus erat a tellus. Etiam maximus ac dui vitae semper. Nunc tincidunt aliquet feugiat. Vestibulum ante ipsum primis in faucibus orci luctus et ultrices posuere cubilia Curae;";
isPassive = false;

        }
        public virtual void UnlockCat()
        {
            isUnlocked = true;
            ObscuredPrefs.SetBool(description, true);
            ObscuredPrefs.Save();
        }
        /// <summary>
        /// GetInt without a default yields 0 when nothing is stored. Subclasses re-read with
        /// default 1, so a cat without an override can report level 0.
        /// </summary>
        public virtual void UpdateLevel()
        {
            level = ObscuredPrefs.GetInt(description + "level");
            levelProgress = ObscuredPrefs.GetInt(description + "progress");
        }

        /// <summary>
        /// Empty in the base class; subclasses can override it.
        /// </summary>
        public virtual void UpdateDropRate()
        {

        }
    }
    
}
