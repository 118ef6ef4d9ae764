/*
 * Drives the sticker window for one lurable cat. It shows how many of five stickers were
 * collected, and from the fifth on it stores the cat's drop rate and queues a mailbox reward once.
 * While a sticker cooldown runs, stampRemainingTime in SaveData is counted down in two ways.
 * StampTickTimer takes off one second per second while the window is active, and the pause and
 * focus handlers measure time away from the app and take it off in one step. The static
 * isStampCollected shows that a sticker was already taken and decides whether away time is
 * measured.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{

    public class StampWindow : MonoBehaviour
    {
        public static StampWindow instance;

        public GameObject goStampWindow;
        public GameObject[] goStamps;
        public Image imgCat;
        public Text txtCatName, txtObjective, txtSessionObjective, txtEndSession;
        /// <summary>
        /// Shown in the objective text with group separators, e.g. 50000 as 50,000.
        /// </summary>
        public int intObjectivePoints;
        public Sprite sprtCat;
        public string strCatName;

        public int intDropRateLuring;
        
        //for time elapsed until timestamp to expire
        private int counterValue=0;
        private int pauseCounter = 0;
        private int focusCounter =0;
        /// <summary>
        /// A DateTime field starts at DateTime.MinValue, which GoToMaximize reads as no minimize
        /// recorded yet.
        /// </summary>
        private System.DateTime lastMinimize;
        private double minimizedSeconds=0;

        public static bool isStampCollected = false;

        void Awake()
        {
            StampWindow.instance = this;
        }

        // Use this for initialization
        void Start()
        {
            // Registers OnClickClose as the back handler; OnClickPlay swaps it for
            // ScrollViewWindow1's close.
            EventManager.AddListener(OnClickClose);
        }


        void Update()
        {

        }

        void OnEnable()
        {

            // Each enable with time remaining adds one to focusCounter and starts another tick
            // chain; GoToMaximize only measures a gap once the count reaches 2.
            if (SaveData.Instance.stampRemainingTime > 0)
            {
                this.focusCounter++;
                GoToMaximize();
                StartCoroutine(StampTickTimer());

            }
            this.InitializeStampWindow();
        }

        void OnDestroy()
        {
            // Marks the moment the window goes away as a minimize.
            GoToMinimize();
        }

        public void OnClickPlay()
        {
            EventManager.RemoveListener(OnClickClose);
            EventManager.AddListener(ScrollViewWindow1._instance.OnClickClose);

            this.goStampWindow.SetActive(false);
            ScrollViewWindow1._instance.goCanvas.SetActive(true);
        }

        public void OnClickClose()
        {
                EventManager.RemoveListener(OnClickClose);

                // Leaving reloads the landing scene by name.
                Application.LoadLevel("landing_screen2");
        }

        //Ported from old code

        void InitializeStampWindow()
        {
            // Hides every sticker, then turns on one per stored stamp, so a lowered count never
            // leaves extra stickers showing.
            this.ResetStamps();

            int stampCount = ObscuredPrefs.GetInt("stamps", 0);

            // Counts above 5 are clamped and written back; goStamps needs at least as many entries
            // as the stored count, up to five.
            if(stampCount >= 5)
            {
                stampCount = 5;
                ObscuredPrefs.SetInt("stamps", 5);
                // The cat's drop rate is saved on the first open with five stickers.
                bool isRewarded = ObscuredPrefs.HasKey(this.strCatName+"drop");
                // isRewarded is read before this SetInt, so it is false only while the drop key
                // has never been written.
                ObscuredPrefs.SetInt(this.strCatName+"drop", this.intDropRateLuring);
                this.txtSessionObjective.text = "You can now claim your reward in the mailbox.";
                this.txtObjective.text = "Unlocked! "+this.strCatName+" is now available for luring.";

                // The reward is queued once, on that first open, under the current mail count
                // index.
                if (!isRewarded)
                {
                    // The key's index is the current MAIL_COUNT, and SaveData.UpdateMailCount is
                    // called right after.
                    ObscuredPrefs.SetString("MAIL_ITEM_"+ObscuredPrefs.GetInt("MAIL_COUNT"), "MONK,1");
                    SaveData.UpdateMailCount();
                }
            }
            else
            {
                if(isStampCollected)
                {
                    this.txtSessionObjective.text = "Come again tomorrow to get another sticker";
                }
                else
                {
                    this.txtSessionObjective.text = "Reach "+intObjectivePoints.ToString("N0")+"+ points to get 1 sticker.";
                }

                // Example: 2 stored stamps give "Collect 3 stickers to unlock" followed by the
                // cat's name.
                this.txtObjective.text =  "Collect "+(5 - stampCount)+" stickers to unlock "+this.strCatName+"!";
            }

            this.imgCat.sprite = this.sprtCat;
            this.txtCatName.text = this.strCatName;

            for (int i = 0; i < stampCount; i++)
            {
                goStamps[i].SetActive(true);
            }
        }


        void ResetStamps()
        {
            for (int i = 0; i < goStamps.Length; i++)
            {
                goStamps[i].SetActive(false);
            }
        }

        //********************THINGS RELATED TO TIME TALLY UNTIL TIMESTAMP EXPIRE PER DAY

        protected void OnApplicationPause(bool isGamePause)
        {
            // Away time is only recorded once a sticker has been collected and the cooldown
            // matters.
            if (isStampCollected == true)
            {

                if (isGamePause == true)
                {
                    pauseCounter++;
                    GoToMinimize();
                }
            }
        }

        protected void OnApplicationFocus(bool isGameFocus)
        {
            if (isStampCollected == true)
            {
                if (isGameFocus == true)
                {
                    focusCounter++;
                    GoToMaximize();
                }
            }
        }

        protected void GoToMinimize()
        {
            // UtcNow keeps the measured gap free of time-zone and daylight-saving shifts.
            lastMinimize = System.DateTime.UtcNow;
        }

        protected void GoToMaximize()
        {
            // Example: with a pause 45 seconds before focus returns, 45 goes to counterValue and
            // to SaveData, and focusCounter drops back to 1 so the next focus gain, which makes it
            // 2, measures again.
            if (focusCounter >= 2) //initially zero 
            {
                // Skips the case where no minimize time was ever recorded.
                if (lastMinimize != System.DateTime.MinValue)
                {
                    if (minimizedSeconds <= int.MaxValue)
                    {

                        // The int cast drops fractional seconds, e.g. 45.8 s counts as 45.
                        minimizedSeconds = (System.DateTime.UtcNow - lastMinimize).TotalSeconds;
                        counterValue = counterValue + (int)minimizedSeconds;
                        this.focusCounter = 1;

                        // SaveData gets only the latest gap; earlier ones were taken off already.
                        SaveData.UpdateStampForTimeElapsed((int)minimizedSeconds);
                    }
                    else
                    {
                        Debug.LogWarning("invalid app pause/unpause operation");
                    }
                }
            }
        }

        /// <summary>
        /// Each pass takes one second off the cooldown, waits a second and starts a fresh run of
        /// itself, so the chain ticks once a second until stampRemainingTime is no longer positive.
        /// </summary>
        public IEnumerator StampTickTimer()
        {
            if (SaveData.Instance.stampRemainingTime > 0)
            {
                SaveData.UpdateStampForTimeElapsed(1);

                    yield return new WaitForSeconds(1.0f);
                    StartCoroutine(StampTickTimer());
            }
            else
            {
                // Once the cooldown is over, isStampCollected is cleared so pause and focus stop
                // being measured, and the prompt returns to the points goal.
                isStampCollected = false;
                this.txtSessionObjective.text = "Reach " + intObjectivePoints.ToString("N0") + "+ points to get 1 sticker.";
                StopCoroutine(StampTickTimer());
            }
        }
    }
}
