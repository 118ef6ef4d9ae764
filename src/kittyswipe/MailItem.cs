/*
 * One row of the mailbox list. MailBox fills in its text and icon and sets its index, and OnSelect
 * toggles isSelected and the check image while reporting each change to MailBox.instance, which
 * keeps the selected indices.
 */
using UnityEngine;
using UnityEngine.UI;

namespace kittyswipe
{
    public class MailItem : MonoBehaviour
    {
        public Text txtItemRecieved;
        public Image imgIcon;

        //display
        [SerializeField] Image bg;
        public Image imgCheck;
        [SerializeField] Sprite sprCheck;
        [SerializeField] Sprite sprNormal;

        public bool isSelected;
        
        /// <summary>
        /// Position in MailBox.mailbox; MailBox renumbers it after removing rows.
        /// </summary>
        public int index;
        public string item;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnSelect()
        {
            if (!isSelected)
            {
                isSelected = true;
                MailBox.instance.OnSelect(index);
                imgCheck.gameObject.SetActive(true);
            }
            else
            {
                isSelected = false;
                MailBox.instance.OnDeselect(index);
                imgCheck.gameObject.SetActive(false);
            }
        }
    }

}
