using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace kittyswipe
{
    /// <summary> Cat list</summary>
    public enum CAT { 
        /// <summary>
        /// Values are numbered from 0 with GENERIC as the default. Adding a cat anywhere but the
        /// end shifts every later value; BOMB is 1 now.
        /// </summary>
        GENERIC, BOMB, TIME, ICE, DOG, EVIL, WARRIOR, HOBO, SPACE, GRUMPY,
        FLAMBOYANT, SUPERHERO, POLICE, SPHYNX, ALIEN, WIZARD, EMPEROR, LION, ZOMBIE,
        TOAD, BERNARDO3, MEDIC, GUMMY, DAPPER, PIRATE, SEXY, MONK, FITNESS };
	
	/// <summary>
	/// NONE is last (4), so default(POWER_UPS) is TIME, not NONE. Assign NONE explicitly for no
	/// power-up.
	/// </summary>
	public enum POWER_UPS { TIME, BOMB, MAGNET, REVERSE, NONE };
	
	/// <summary> Pick which column of the playgrund you are referring too </summary>
    /// <remarks> Left col from player inv point of view is 0, right is 1</remarks>
    public enum PLAYGROUND
    {MAIN_LEFT, MAIN_RIGHT, SHOP_LEFT, SHOP_RIGHT, SETTINGS_LEFT, SETTINGS_RIGHT};
	
    public enum INAPP_ITEM {
        INAPP_GEM1, INAPP_GEM2, INAPP_GEM3, INAPP_GEM4, INAPP_GEM5, INAPP_GEM6,
        INAPP_GOLD1, INAPP_GOLD2, INAPP_GOLD3, INAPP_GOLD4, INAPP_GOLD5, INAPP_GOLD6, 
        INAPP_LIFE1, INAPP_LIFE2
    };
	
	public enum INAPP_LIFE {LIFE_1, LIFE_2, LIFE_3 };
	
    /// <summary> Types of items in the cat shop </summary>
    public enum ITEM_TYPE { PREMIUM_CAT, LOCATION, GOLD, LIFE, GEM };

    /// <summary> List of sellable premium cats </summary>
    public enum PREMIUM_CAT { CAT_1, CAT_2, CAT_3, CAT_4, };

    //list of items
    public enum ITEM { POWERUP_TIME, POWERUP_BOMB, POWERUP_MAGNET, BOOST_SHIELD, BOOST_GOLD, BOOST_COMBO };

	/// <summary>
	/// GOLD is 0, so an unset curr on an ICats reads as gold.
	/// </summary>
	public enum CURRENCY { GOLD, GEM, CASH };

    public enum ITEM_NAME { PREMIUMCAT1 }
    
    public enum COLOR    { RED, BLACK, YELLOW, GREEN };
	
	public interface ICats
	{
		CAT catType { get; set; }
		CURRENCY curr { get; set; }
		string imgPath { get; set; }
		string description { get; set; }
		int price { get; set; }
		bool isUnlocked { get; set; }
		bool isActivated { get; set; }
		float appearanceRate { get; set; }
        int shopPrice { get; set; }
        PLAYGROUND playground { get; set; } //where cat is located
		float lobbyCatAppearanceRate { get; set; } //rate of this cat appearing in sleeping corner
		bool isAvailable { get; set; }
		int basePoints { get; set; }
		int rarity { get; set; }
		int level { get; set; }
		int levelProgress { get; set; }
		string fullDesc { get; set; }
		int dropRate { get; set; }
		bool isPassive { get; set; }
	}
	
    /// <summary>
    /// NONE is 2, so an unset SUIT reads as GOODSUIT.
    /// </summary>
    public enum SUIT { GOODSUIT, BADSUIT, NONE };

    public enum DIRECTIONS { UP, DOWN, LEFT, RIGHT };
}
