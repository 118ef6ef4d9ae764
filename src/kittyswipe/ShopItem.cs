using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using GameAnalyticsSDK;

namespace kittyswipe
{
    /// <summary>
    /// Holds a price, currency and cat type for one shop entry; no behaviour of its own.
    /// </summary>
    public class ShopItem : MonoBehaviour
    {
        public int intPrice;
        public Text txtPrice;
        public CURRENCY curr;
        public CAT catType;
        // Use this for initialization
        void Start ()
        {
	
        }
	
        // Update is called once per frame
        void Update ()
        {

        }
    }
}
