/*
 * A scroll-list entry that passes clicks, description presses and releases to the
 * ScrollViewWindow1 singleton, shows or hides its goCheck mark, and can be greyed out with
 * LockedItem. It keeps no lock flag, so after LockedItem only the disabled Button and EventTrigger
 * keep input from arriving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace kittyswipe
{
    public class BoosterItem1 : MonoBehaviour
    {
        //integrated the eventtrigger for pointerdown event
        public Image spriteMain;
        public Sprite spriteMainHolder;
        public Texture2D texMain;
        public CAT catType;
        //Usage for buy button when clicked
        public int index;
        public bool isActive;
        public GameObject goCheck;
        //meta tags
        public Text description;
        public Text price;
        public Text appearance;
        public Image imgBubble;
        public Image checkInput;
        public Image imgCurr;
        public Color colLocked;
        public EventTrigger eventTrigger;//pointerdown event trigger
        void Start()
        {
        }
        public void OnClick()
        {
            ScrollViewWindow1._instance.OnClickItem(this);
        }
        /// <summary>
        /// Opens the description in any state; no lock check is made here.
        /// </summary>
        public void Description()
        {
            ScrollViewWindow1._instance.OnClickDescription(this);
        }
        public void OnReleaseDesc()
        {
            ScrollViewWindow1._instance.OnReleaseToolTip();
        }
        public void OnActivate()
        {
            goCheck.SetActive(true);
        }
        public void OnDeactivate()
        {
            goCheck.SetActive(false);
        }
        /// <summary>
        /// Needs an Image, a Button and an EventTrigger on this object and an Image on goCheck. The
        /// art turns black, the other parts take colLocked, and no text is cleared.
        /// </summary>
        public void LockedItem()
        {
            gameObject.GetComponent<Image>().color = colLocked;
            spriteMain.color = Color.black;
            goCheck.GetComponent<Image>().color = colLocked;
            description.color = colLocked;
            price.color = colLocked;
            appearance.color = colLocked;
            imgBubble.color = colLocked;
            checkInput.color = colLocked;
            imgCurr.color = colLocked;
            gameObject.GetComponent<Button>().interactable = false;
            gameObject.GetComponent<EventTrigger>().enabled = false;//disable the event trigger of the clone
        }
    }
}
