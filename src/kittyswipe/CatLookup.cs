/*
 * Holds static tables of cat objects and getters that return entries from them by slot number or
 * by CAT type. Each array builds its own instances, so the same class in two tables means two
 * separate objects. Getters return the stored object itself, so changes a caller makes, such as
 * setting id or isUnlocked, stay in that table for the rest of the run. UpdateCatUnlock refreshes
 * the unlock flags of the playground objects from ObscuredPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


namespace kittyswipe
{
    public class CatLookup
    {
        /// <summary>
        /// Full roster that GetCatInfo indexes and GetCatByName searches; its slot order is
        /// unrelated to the other tables, so a slot number from one table cannot be used with
        /// another.
        /// </summary>
        public static Cats[] CAT_REFERENCE = new Cats[]
        {
            new Generic (),new Grumpy (),new Lion (),new Sexy (),
            new Emperor (),new Bomb (),new Evil (),new Police (),
            new Ice (),new Hobo (),new Gummy (),new TimeCat (),
            new SpaceCat (),new WizardCat (),new Dapper (),new WarriorCat (),
            new Flamboyant (),new SuperheroCat (),new Sphynx (),new Alien (),new Lion (),
            new Zombie (),new Monk (),new FitnessInstructor (), new Bernardo3(),
            new MedicCat()
        };

        /// <summary>
        /// The Grumpy here is a different object from the Grumpy in CAT_REFERENCE, so unlocking one
        /// at runtime leaves the other's isUnlocked field unchanged.
        /// </summary>
        public static Cats[] CAT_PLAYGROUND_REF = new Cats[]
        {
           new Generic (),
           new Bomb (),
           new Ice (),
           new TimeCat (),
           new Grumpy (),
           new Flamboyant (),
           new Sphynx (),
           new Evil (),
           new Lion (),
           new Bernardo3(),
           new WarriorCat (),
           new SuperheroCat (),
           new MedicCat (),
           new Police (),
           new WizardCat ()
        };

        public static Cats[] CAT_MENU_REF = new Cats[]
        {
            new Generic (),
            new Ice (),
            new TimeCat (),
            new Bomb (),
            new Evil (),
            new WarriorCat (),
            new Grumpy (),
            new Flamboyant (),
            new SuperheroCat (),
            new Police (),
            new Sphynx (),
            new Lion (),
            new Monk (),
            new FitnessInstructor (),
            new Bernardo3(),
            new MedicCat (),
            new WizardCat ()
        };

        /// <summary>
        /// Holds the same classes in the same order as CAT_PLAYGROUND_REF but as separate objects,
        /// so GetPhotoAlbumRef and GetPlaygroundInfo share slot numbers without sharing state.
        /// </summary>
        public static Cats[] PHOTO_ALBUM = new Cats[]
        {
            new Generic (),
            new Bomb (),
            new Ice (),
            new TimeCat (),
            new Grumpy (),
            new Flamboyant (),
            new Sphynx (),
            new Evil (),
            new Lion (),
            new Bernardo3(),
            new WarriorCat (),
            new SuperheroCat (),
            new MedicCat (),
            new Police (),
            new WizardCat ()
        };

        /// <summary>
        /// Joined in the order Generic, Bomb, Ice, Time, Misc, the category tables give the same
        /// fifteen classes in the same order as CAT_PLAYGROUND_REF; TIME_CAT_REFERENCE adds none.
        /// </summary>
        public static Cats[] GENERIC_CAT_REFERENCE = new Cats[]
        {
            new Generic (),new Bomb (),new Ice (),new TimeCat ()
        };

        public static Cats[] BOMB_CAT_REFERENCE = new Cats[]
        {
            new Grumpy (),new Flamboyant (),new Sphynx ()
        };

        public static Cats[] ICE_CAT_REFERENCE = new Cats[]
        {
            new Evil (),new Lion (), new Bernardo3()
        };

        public static Cats[] TIME_CAT_REFERENCE = new Cats[]
        {
        };

        public static Cats[] MISC_CAT_REFERENCE = new Cats[]
        {
            new WarriorCat (),
            new SuperheroCat (),
            new MedicCat (),
            new Police (),
            new WizardCat ()
        };

        // Used for cat purchasing
        public static Cats[] CAT_SHOP_ITEM_REFERENCE = new Cats[]
        {
            new Evil (),new WarriorCat (),new Hobo (),new SpaceCat (),
            new Grumpy (),new Flamboyant (),new SuperheroCat (),new Police (),
            new Sphynx (),new Alien (),new WizardCat (),new Emperor (),
            new Lion (),
            new Zombie ()
        };

        /// <summary>
        /// Has one entry per CAT value listed here; reading a CAT that is not listed through the
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<CAT, int> CatDictionary = new Dictionary<CAT, int>()
       {
            {CAT.GENERIC,3},
            {CAT.BOMB,3},
            {CAT.TIME,3},
            {CAT.ICE,3},

            {CAT.DOG,3 },

            {CAT.EVIL,3},
            {CAT.WARRIOR,5},
            {CAT.HOBO,3},
            {CAT.SPACE,3},

            {CAT.GRUMPY,3},
            {CAT.FLAMBOYANT,3},
            {CAT.SUPERHERO,5},
            {CAT.POLICE,3},

            {CAT.SPHYNX,3},
            {CAT.ALIEN,3},
            {CAT.WIZARD,3},
            {CAT.EMPEROR,3},

            {CAT.GUMMY,3},
            {CAT.DAPPER,5},
            {CAT.PIRATE,5},
            {CAT.LION,3},

            {CAT.SEXY,3},
            {CAT.ZOMBIE,3},
            {CAT.MONK,0},
            {CAT.FITNESS,0},

            { CAT.BERNARDO3,3 },

            { CAT.MEDIC,5 }
        };

        /// <summary>
        /// This is a plain array index, so an id outside 0 to Length-1 throws
        /// IndexOutOfRangeException instead of returning null; the other index-based getters behave
        /// the same way.
        /// </summary>
        public static Cats GetCatInfo(int catID )
        {
            return CAT_REFERENCE[catID];
        }

        public static Cats GetPhotoAlbumRef( int catID )
        {
            return PHOTO_ALBUM[catID];
        }

        public static Cats GetPlaygroundInfo( int catID )
        {
            return CAT_PLAYGROUND_REF[catID];
        }

        public static Cats GetMenuInfo( int catID )
        {
            return CAT_MENU_REF[catID];
        }

        /// <summary>
        /// Does a linear scan and returns the first CAT_REFERENCE entry whose catType equals cat,
        /// or null if none matches. MailBox uses the result directly, so a CAT tag it receives must
        /// have an object here.
        /// </summary>
        public static Cats GetCatByName(CAT cat)
        {
            for (int i = 0; i < CAT_REFERENCE.Length; i++)
            {
                if (cat == CAT_REFERENCE[i].catType)
                {
                    return CAT_REFERENCE[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Writes id into the shared array element before returning it. Because id equals the slot
        /// number, repeated calls leave it unchanged; for example, GetGenericCatById(2) returns the
        /// Ice object with id 2.
        /// </summary>
        public static Cats GetGenericCatById(int id)
        {
            Cats cat = GENERIC_CAT_REFERENCE[id];
            cat.id = id;
            return cat;
        }

        public static Cats GetBombCatById(int id)
        {
            Cats cat = BOMB_CAT_REFERENCE[id];
            cat.id = id;
            return cat;
        }

        public static Cats GetIceCatById(int id)
        {
            Cats cat = ICE_CAT_REFERENCE[id];
            cat.id = id;
            return cat;
        }

        public static Cats GetTimeCatById(int id)
        {
            Cats cat = TIME_CAT_REFERENCE[id];
            cat.id = id;
            return cat;
        }

        public static Cats GetMisctCatById(int id)
        {
            Cats cat = MISC_CAT_REFERENCE[id];
            cat.id = id;
            return cat;
        }

        /// <summary>
        /// Follows the same pattern for the shop table: GetCatShopIndex(0) returns the Evil object
        /// with id set to 0.
        /// </summary>
        public static Cats GetCatShopIndex(int id)
        {
            Cats cat = CAT_SHOP_ITEM_REFERENCE[id];
            cat.id = id;
            return cat;
        }

        /// <summary>
        /// Only turns flags on. A cat already unlocked in memory is skipped, and a locked one takes
        /// the bool stored under its description, the key that MailBox.Consume writes when it
        /// grants a cat. Only CAT_PLAYGROUND_REF objects are refreshed.
        /// </summary>
        public static void UpdateCatUnlock()
        {
            for(int i = 0; i < CAT_PLAYGROUND_REF.Length; i++)
            {
                Cats infoSetter = CAT_PLAYGROUND_REF[i];

                if (!infoSetter.isUnlocked)
                {
                    infoSetter.isUnlocked = ObscuredPrefs.GetBool(infoSetter.description);
                }
            }
        }
    }
}
