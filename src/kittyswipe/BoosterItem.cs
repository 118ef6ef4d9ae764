/*
 * A selectable entry in a scroll list. Clicks, presses and releases go to the ScrollViewWindow
 * singleton together with this item. A check mark object is shown or hidden on request, and
 * LockedItem greys the entry out. Once the entry is locked, isLocked stops the description
 * tooltip, and the Button and EventTrigger are turned off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace kittyswipe
{
    public class BoosterItem : MonoBehaviour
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
        public EventTrigger eventTrigger;
        public bool isLocked;
        //revamp
        public Text txtApperance;
        //revamp
        void Start()
        {
        }
        /// <summary>
        /// Plays the click sound only when the audio singleton exists. The hand-off to the window
        /// has no such check, so ScrollViewWindow._instance must be set.
        /// </summary>
        public void OnClick()
        {
            if(Audio.audioControlInstance != null)
            {
                Audio.audioControlInstance.PlaySFX("button");
            }
            ScrollViewWindow._instance.OnClickItem(this);
            
        }
        /// <summary>
        /// A locked item shows no tooltip. isLocked is set at the end of LockedItem.
        /// </summary>
        public void Description()
        {
            if (!isLocked)
            {
                ScrollViewWindow._instance.OnClickDescription(this);
            }
        }
        public void OnReleaseDesc()
        {
            ScrollViewWindow._instance.OnReleaseToolTip();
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
        /// Expects an Image, a Button and an EventTrigger on this object and an Image on goCheck.
        /// spriteMain turns black, every other part takes colLocked, and the appearance text is
        /// cleared.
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
            txtApperance.text = string.Empty;
            gameObject.GetComponent<Button>().interactable = false;
            gameObject.GetComponent<EventTrigger>().enabled = false;//disable the event trigger of the clone
            isLocked = true;
        }
    }
}
