/*
 * Shows and redeems rewards stored in ObscuredPrefs as strings of the form TYPE,amount, under the
 * keys MAIL_ITEM_0 upward, with MAIL_COUNT giving how many there are. GenerateMail turns the keys
 * from mailIndex up to MAIL_COUNT into MailItem rows and keeps mailbox, goMail and each row's
 * index matched by position. Rows report their checks through OnSelect and OnDeselect into
 * toConsume. OnConsume then grants the chosen items, either directly or after a device check for
 * players in the Philippines. UpdateList removes the granted rows, rewrites the keys compactly,
 * refreshes the badge and saves the list.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fennonor;

namespace kittyswipe
{
    public class MailBox : MonoBehaviour
    {
        //Header Start
        public static MailBox instance;

        [SerializeField] GameObject goCanvas;
        [SerializeField] Text txtItemRecieved;

        [SerializeField] Sprite sprGem;
        [SerializeField] Sprite sprGold;
        [SerializeField] Sprite sprLife;

        [SerializeField] GameObject goMailItem;
        [SerializeField] Transform tfScrollParent;

        [SerializeField] public Sprite sprNoMail;
        [SerializeField] Sprite sprHasMail;

        [SerializeField] public Image imgMailBox;
        [SerializeField] public Text txtMail;

        [SerializeField] GameObject gofullHp;

        [SerializeField] Scrollbar scrollBar;
        [SerializeField] ScrollRect scrollRect;
        //Header End

        MailItem mailItemRef;

        /// <summary>
        /// mailbox[i], goMail[i] and the row whose index is i all describe the same mail, so every
        /// change to one list has to be made to the other as well.
        /// </summary>
        public List<string> mailbox;
        public List<MailItem> goMail;

        /// <summary>
        /// Positions in mailbox chosen for redemption, filled by OnSelect, OnDeselect and
        /// OnCheckAll.
        /// </summary>
        List<int> toConsume;

        string textdesc = "You have received ";
        string xurpasreward = "Here's ";

        /// <summary>
        /// Number of stored items already turned into rows. GenerateMail starts reading at
        /// MAIL_ITEM_ plus this number, so rows built earlier are not built again.
        /// </summary>
        int mailIndex;

        static Dictionary<string, int> acq;
        static Dictionary<string, int> acr;

        void Awake ()
        {
            instance = this;
        }

        /// <summary>
        /// mailIndex starts at 0, so any positive MAIL_COUNT shows the badge with the stored count
        /// and builds every row.
        /// </summary>
        void Start ()
        {
            mailbox = new List<string>();
            toConsume = new List<int>();
            goMail = new List<MailItem>();

            mailIndex = 0;

            if (ObscuredPrefs.GetInt("MAIL_COUNT") > mailIndex)
            {
                imgMailBox.sprite = sprHasMail;
                txtMail.text = ObscuredPrefs.GetInt("MAIL_COUNT").ToString();
                txtMail.transform.parent.gameObject.SetActive(true);
                StartCoroutine(GenerateMail());
            }
            else
            {
                txtMail.transform.parent.gameObject.SetActive(false);
                
            }

            
        }

        /// <summary>
        /// Builds rows only when MAIL_COUNT has grown past the rows already built; otherwise it
        /// hides the badge.
        /// </summary>
        public void MailBoxCount()
        {
            if (ObscuredPrefs.GetInt("MAIL_COUNT") > mailIndex)
            {
                imgMailBox.sprite = sprHasMail;
                txtMail.text = ObscuredPrefs.GetInt("MAIL_COUNT").ToString();
                txtMail.transform.parent.gameObject.SetActive(true);
                StartCoroutine(GenerateMail());
            }
            else
            {
                txtMail.transform.parent.gameObject.SetActive(false);

            }
        }

        /// <summary>
        /// Every stored item needs at least two comma-separated fields, because the second field is
        /// read for every type, including cats.
        /// </summary>
        public IEnumerator GenerateMail ()
        {
            bool hasMail = true;

            Debug.Log(ObscuredPrefs.GetInt("MAIL_COUNT") < mailIndex);

            // MAIL_COUNT is read again on each pass, so items added while the coroutine runs are
            // picked up before it ends.
            while (ObscuredPrefs.GetInt("MAIL_COUNT") > mailIndex)
            {
                Debug.Log(ObscuredPrefs.HasKey("MAIL_ITEM_" + mailIndex));
                Debug.Log(ObscuredPrefs.GetString("MAIL_ITEM_" + mailIndex));
                mailbox.Add(ObscuredPrefs.GetString("MAIL_ITEM_" + mailIndex));
                string item = ObscuredPrefs.GetString("MAIL_ITEM_" + mailIndex);
                
                GameObject go = Instantiate(goMailItem);
                go.transform.SetParent(tfScrollParent);
                mailItemRef = go.GetComponent<MailItem>();
                mailItemRef.index = mailIndex;

                string[] strItemSplit = item.Split(',');
                Debug.Log(strItemSplit[0] + strItemSplit[1]);
                // The first field picks the icon and text. GOLD, GEM and LIFE are literal tags,
                // and any other value must be a CAT enum name.
                switch(strItemSplit[0])
                {
                    case "GOLD":
                        mailItemRef.imgIcon.sprite = sprGold;
                        mailItemRef.imgIcon.rectTransform.sizeDelta = new Vector2(20,35);
                        // An amount above 1 gives the plural line, for example GOLD,50 shows "You
                        // have received 50 gold."; an amount of 1 or less gives the singular text.
                        if (int.Parse(strItemSplit[1]) > 1)
                        {
                            mailItemRef.txtItemRecieved.text = textdesc + strItemSplit[1] + " gold.";
                        }
                        else
                        {
                            mailItemRef.txtItemRecieved.text = textdesc + "a gold.";
                        }
                        break;
                    case "GEM":
                        mailItemRef.imgIcon.sprite = sprGem;
                        mailItemRef.imgIcon.rectTransform.sizeDelta = new Vector2(20, 35);
                        // Uses integer division by 35: GEM,70 gives 2 and the text "Here's 70
                        // (35x2) gems...", while GEM,50 gives 1 and drops the remainder.
                        int intSubscriptionCount = (int.Parse(strItemSplit[1]) / 35);

                        if (int.Parse(strItemSplit[1]) > 1)
                        {
                            mailItemRef.txtItemRecieved.text = xurpasreward + strItemSplit[1] + " (35x" + intSubscriptionCount + ") gems. Thank you for your patronage.";
                        }
                        else
                        {
                            mailItemRef.txtItemRecieved.text = textdesc + "a gem.";
                        }
                        break;
                    case "LIFE":
                        mailItemRef.imgIcon.sprite = sprLife;
                        if (int.Parse(strItemSplit[1]) > 1)
                        {
                            mailItemRef.txtItemRecieved.text = textdesc + strItemSplit[1] + " life.";
                        }
                        else
                        {
                            mailItemRef.txtItemRecieved.text = textdesc + "a life.";
                        }
                        break;
                    default:
                        // Enum.Parse throws ArgumentException if the tag is not a CAT name. The
                        // icon is cut from the 256 by 256 pixel square at the bottom-left origin
                        // of the texture found at the cat's imgPath.
                        CAT catType = (CAT)Enum.Parse(typeof(CAT), strItemSplit[0]);
                        Cats genCat = CatLookup.GetCatByName(catType);
                        Texture2D texMain = Resources.Load(genCat.imgPath) as Texture2D;
                        mailItemRef.imgIcon.sprite = Sprite.Create(texMain, new Rect(0, 0, 256, 256), new Vector2(0, 0));
                        mailItemRef.imgIcon.rectTransform.sizeDelta = new Vector2(40, 70);
                        mailItemRef.txtItemRecieved.text = textdesc + "a " + genCat.description;
                        break;
                }

                // SetParent keeps the world scale by default, so the local scale is set back to
                // one to fit the list.
                go.transform.localScale = Vector3.one;
                goMail.Add(mailItemRef);
                mailIndex++;
               
                // Yields once per row so the work is spread across frames; the scrollbar value and
                // scroll rect position are reset after each row.
                yield return null;
                scrollBar.value = 0;
                scrollRect.transform.localPosition = Vector3.zero;
            }
            // The badge shows mailIndex, which is the number of rows built so far.
            if (mailIndex > 0)
            {
                imgMailBox.sprite = sprHasMail;
                txtMail.text = mailIndex.ToString();
                txtMail.transform.parent.gameObject.SetActive(true);


            }
            else
            {
                imgMailBox.sprite = sprNoMail;
            }
            // Saves the whole in-memory list, not just the new rows, under ALL_MAILBOX_ITEMS
            // before asking FennoNor to save.
            ObscuredPrefs.SetString("ALL_MAILBOX_ITEMS", LanteviaSaveDataParams.SerializeSaveData(mailbox.ToArray()));
            FennoNor.Instance.SaveData();

            yield return null;
        }

        public void OnClickOpenMail()
        {
            if (ObscuredPrefs.GetInt("MAIL_COUNT") > mailIndex)
            {
            }

            // Registers OnClickCloseMail with EventManager, which pairs with the removal in
            // OnClickCloseMail.
            EventManager.AddListener(OnClickCloseMail);
            goCanvas.SetActive(true);
        }

        /// <summary>
        /// Removes its own listener and gives EventManager the landing screen's quit window
        /// instead, then clears all checks so the box reopens with nothing selected.
        /// </summary>
        public void OnClickCloseMail()
        {
            EventManager.RemoveListener(OnClickCloseMail);
            EventManager.AddListener(LandingScreen.Instance.OnShowQuitWindow);
            ClearCheckBox();
            goCanvas.SetActive(false);
        }

        public void OnSelect(int index)
        {
            toConsume.Add(index);
            Debug.Log(toConsume.Count);
        }

        public void OnDeselect(int index)
        {
            toConsume.Remove(index);
            Debug.Log(toConsume.Count);

        }

        /// <summary>
        /// Clears the selection first so no index is added twice, then selects every row and shows
        /// its check.
        /// </summary>
        public void OnCheckAll()
        {
            toConsume.Clear();
            for (int i = 0; i < mailbox.Count; i++)
            {
                toConsume.Add(i);
                goMail[i].isSelected = true;
                goMail[i].imgCheck.gameObject.SetActive(true);

            }
            Debug.Log(toConsume.Count);

        }

        /// <summary>
        /// Unchecks rows without removing them, and skips goMail entries that are null.
        /// </summary>
        void ClearCheckBox()
        {
            for (int i = 0; i < mailbox.Count; i++)
            {
                toConsume.Clear();
                if(goMail[i] != null)
                {
                    goMail[i].isSelected = false;
                    goMail[i].imgCheck.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Does nothing when the selection is empty. For players in the Philippines, Consume waits
        /// until FennoNor raises OnRequestData after the device ID check; for everyone else it runs
        /// at once.
        /// </summary>
        public void OnConsume()
        {
            if (toConsume.Count > 0)
            {
                    if (GeographicLocation.instance.isPhilippines)
                    {
                        FennoNor.Instance.OnRequestData += OnGetData;
                        LanteviaRegistration.instance.CheckDeviceID();
                    }
                    else
                    {
                        Consume();
                    }
                
            }
        }

        /// <summary>
        /// Grants each selected item and then lets UpdateList drop the granted ones; toConsume must
        /// hold valid mailbox indices when this runs.
        /// </summary>
        public void Consume()
        {
            for (int i = 0; i < toConsume.Count; i++)
            {
                string[] strItemSplit = mailbox[toConsume[i]].Split(',');
                switch (strItemSplit[0])
                {
                    case "GOLD":
                        SaveData.SaveGold(int.Parse(strItemSplit[1]));
                        break;
                    case "GEM":
                        SaveData.SaveGem(int.Parse(strItemSplit[1]));
                        break;
                    case "LIFE":
                        // When lifeRemainingTime is not above zero, it shows the full-life popup
                        // and leaves this item out of toConsume, so it stays in the mailbox while
                        // the other items are granted and removed by UpdateList.
                        if (SaveData.Instance.lifeRemainingTime > 0)
                        {
                            SaveData.IncreaseLife(int.Parse(strItemSplit[1]));
                        }
                        else
                        {
                            EventManager.AddListener(OnClickCloseFullHp);
                            gofullHp.SetActive(true);
                            // RemoveAt together with i-- stops the loop from skipping the entry
                            // that shifts into slot i.
                            toConsume.RemoveAt(i--);
                            continue;
                        }
                        break;
                    default:
                        CAT catType = (CAT)Enum.Parse(typeof(CAT), strItemSplit[0]);
                        Cats genCat = CatLookup.GetCatByName(catType);
                        // A cat the player already owns gains 25 levelProgress, saved under its
                        // description plus "progress", with UpdateLevel called before and after. A
                        // new cat is unlocked and its flag is saved under its description. The
                        // object changed is the CAT_REFERENCE instance.
                        if (genCat.isUnlocked)
                        {
                            genCat.UpdateLevel();
                            ObscuredPrefs.SetInt(genCat.description + "progress", genCat.levelProgress += 25);
                            genCat.UpdateLevel();
                        }
                        else
                        {
                            genCat.isUnlocked = true;
                            ObscuredPrefs.SetBool(genCat.description, true);
                        }
                        break;
                }

                // One fewer built row for each granted item; UpdateList later sets mailIndex to
                // the remaining count when some mail is left.
                mailIndex--;
            }

            // The landing screen text is refreshed after the rewards are saved and before the rows
            // are removed.
            LandingScreen.Instance.UpdateTextValues();
            UpdateList();
        }

        /// <summary>
        /// Unsubscribes first so one request leads to at most one Consume. A state equal to the
        /// text "null" grants nothing and keeps the current selection.
        /// </summary>
        public void OnGetData(string state) //Getting Cloud Data
        {
            FennoNor.Instance.OnRequestData -= OnGetData;

            if(state != "null")
            {
                Consume();
            }
        }

        // Updates The List Of Mail
        void UpdateList()
        {
            // Sorts ascending and removes from the highest index down, so lower indices stay
            // valid. With toConsume {0,2}, slot 2 goes first; removing 0 first would shift the
            // third mail into slot 1.
            toConsume.Sort();

            for (int i = toConsume.Count - 1; i >= 0 ; i--)
            {
                Debug.Log(toConsume[i]);
                mailbox.Remove(mailbox[toConsume[i]]);

                Destroy(goMail[toConsume[i]].gameObject);
                goMail.Remove(goMail[toConsume[i]]);
            }

            toConsume.Clear();

            // Renumbers the rows so each MailItem reports its new position on the next click.
            for(int i = 0; i < mailbox.Count; i++)
            {
                goMail[i].index = i;
            }

            int mailCount = 0;
            // Walks the existing keys from MAIL_ITEM_0 up to the first missing one, writing the
            // remaining mail into the lowest keys and deleting the rest. With keys 0 to 2 and one
            // mail left, key 0 is rewritten and keys 1 and 2 are deleted.
            for(int i = 0; ObscuredPrefs.HasKey("MAIL_ITEM_" + i); i++)
            {
                if (i < mailbox.Count)
                {
                    ObscuredPrefs.SetString("MAIL_ITEM_" + i, mailbox[i]);
                    mailCount++;
                }
                else
                {
                    ObscuredPrefs.DeleteKey("MAIL_ITEM_" + i);
                }
            }

            if (mailCount > 0)
            {
                imgMailBox.sprite = sprHasMail;
                txtMail.text = mailCount.ToString();
                txtMail.transform.parent.gameObject.SetActive(true);
                ObscuredPrefs.SetInt("MAIL_COUNT", mailCount);
                // mailIndex is set to match the rows kept, so the next GenerateMail reads only
                // keys past them.
                mailIndex = mailCount;
            }
            else
            {
                imgMailBox.sprite = sprNoMail;
                txtMail.transform.parent.gameObject.SetActive(false);
                ObscuredPrefs.SetInt("MAIL_COUNT", 0);
            }

            ObscuredPrefs.SetString("ALL_MAILBOX_ITEMS", LanteviaSaveDataParams.SerializeSaveData(mailbox.ToArray()));
            FennoNor.Instance.SaveData();
        }

        /// <summary>
        /// Closes the full-life popup opened in Consume and removes its listener.
        /// </summary>
        public void OnClickCloseFullHp()
        {
            EventManager.RemoveListener(OnClickCloseFullHp);
            gofullHp.SetActive(false);
        }

        /// <summary>
        /// Unlike MailBoxCount, shows the badge first and hides it only when MAIL_COUNT is zero or
        /// less, so an unchanged positive count keeps the current text.
        /// </summary>
        public void UpdateCount()
        {
            txtMail.transform.parent.gameObject.SetActive(true);

            if (ObscuredPrefs.GetInt("MAIL_COUNT") > mailIndex)
            {
                imgMailBox.sprite = sprHasMail;
                txtMail.text = ObscuredPrefs.GetInt("MAIL_COUNT").ToString();
                txtMail.transform.parent.gameObject.SetActive(true);
                StartCoroutine(GenerateMail());
            }
            else
            {
                if (ObscuredPrefs.GetInt("MAIL_COUNT") <= 0)
                {
                    txtMail.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Sets mailIndex back to 0 so GenerateMail reads every stored item from MAIL_ITEM_0
        /// onward, whatever rows already exist.
        /// </summary>
        public void SavedMail()
        {
            txtMail.transform.parent.gameObject.SetActive(true);
            mailIndex = 0;
           

            if (ObscuredPrefs.GetInt("MAIL_COUNT") > mailIndex)
            {
                imgMailBox.sprite = sprHasMail;
                txtMail.text = ObscuredPrefs.GetInt("MAIL_COUNT").ToString();
                txtMail.transform.parent.gameObject.SetActive(true);
                StartCoroutine(GenerateMail());
            }
            else
            {
                if (ObscuredPrefs.GetInt("MAIL_COUNT") <= 0)
                {
                    txtMail.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }
}
