/*
 * Shows a rate prompt once the timesplayed count reaches a threshold, unless the player has
 * already been sent to the store page. Messages and DateRange are plain serializable containers
 * with no logic of their own. Dismissing the prompt from outside also restarts
 * MailBox.GenerateMail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace kittyswipe
{
    [System.Serializable]
    public class Messages
    {
        public long timestampstart;
        public long timestampend;
        public string[] title;
        public string[] content;
    }

    [System.Serializable]
    public class DateRange
    {
        public string status;
        public Messages[] messages;
    }

    public class RateUs : MonoBehaviour
    {
        [SerializeField] GameObject goRingoRate;
        [SerializeField] GameObject goRateUs;
        [SerializeField] GameObject goMessage;

        int rateUsTimes;

        // Use this for initialization
        void Start()
        {
            // The threshold defaults to 3 until a prompt has been shown.
            rateUsTimes = PlayerPrefs.GetInt("RateUsTime", 3);

            if (ObscuredPrefs.GetBool("rewarded_rating") == true)
            {
                return;
            }
            else
            {
                if (PlayerPrefs.GetInt("timesplayed") >= rateUsTimes)
                {
                    goRingoRate.SetActive(true);
                    EventManager.AddListener(OnClickOutside);
                    // Resets the play counter and raises the threshold to 10, so after the first
                    // prompt the next one needs ten more plays.
                    PlayerPrefs.SetInt("timesplayed", 0);
                    PlayerPrefs.SetInt("RateUsTime", 10);
                }
            }
        }


        public void OnClickOutside()
        {
            EventManager.RemoveListener(OnClickOutside);
            goRingoRate.SetActive(false);
            goRateUs.SetActive(false);
            goMessage.SetActive(false);
            MailBox.instance.StartCoroutine(MailBox.instance.GenerateMail());
        }

        /// <summary>
        /// Hides only the first panel and, unlike OnClickOutside, does not start mail generation.
        /// </summary>
        public void OnClickMeh()
        {
          EventManager.RemoveListener(OnClickOutside);
          goRingoRate.SetActive(false);
        }

        public void OnClickAccept()
        {
            goRingoRate.SetActive(false);
            goRateUs.SetActive(true);
        }

        public void OnClickRateUs()
        { 
            goRateUs.SetActive(false);
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.norroto.meldavan");

            // Once this is set, Start returns early on every later load, so the prompt does not
            // appear again.
            ObscuredPrefs.SetBool("rewarded_rating", true);
            StartCoroutine(OpenMessage());
        }


        /// <summary>
        /// Waits one second of scaled time before showing the message panel.
        /// </summary>
        public IEnumerator OpenMessage()
        {
            yield return new WaitForSeconds(1.0f);
            goMessage.SetActive(true);
        }
    }
}
