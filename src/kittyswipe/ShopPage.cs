/*
 * Holds one shop page's item slots and premium cat entries, filled by Shop.
 */
using UnityEngine;

namespace kittyswipe
{
    public class ShopPage : MonoBehaviour
    {
        public GameObject[] shopItems;
        public ItemPremiumCat[] itemPremiumCat;
    }
}
