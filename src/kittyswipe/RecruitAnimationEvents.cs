/*
 * Public hooks with no logic of their own that pass calls on to the Recruitment._instance
 * singleton and to Audio, for another component to call at set moments. StarParticleReward is the
 * only one with timing: it shows the star particles, waits one second, applies LuredCatAttributes
 * to Recruitment's catPublic and hides the particles again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace kittyswipe
{
    public class RecruitAnimationEvents : MonoBehaviour
    {

        public int intLolaLocation;
        public int intNextLolaLocation;
        int[] intLolaIndex = new int[] { 0, 1, 2, 3, 4 };
        List<int> listLolaIndex = new List<int>();
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void EnableTapButton()
        {
            Recruitment._instance.btnTap.enabled = true;
            Recruitment._instance.goTapToOpen.SetActive(true);
        }

        public void ResetLure()
        {
            Recruitment._instance.ResetEverything();
        }

        public void StarParticleReward()
        {
            Recruitment._instance.starParticleReward.SetActive(true);
            StartCoroutine(StarParticleRewardDur());
        }

        public void WhiteFlash()
        {
            Recruitment._instance.OpenDoor();
        }

        /// <summary>
        /// strSoundName is passed straight to PlaySFX, so it must match a name that Audio knows.
        /// </summary>
        public void LureSoundEffects(string strSoundName)
        {
            Audio.audioControlInstance.PlaySFX(strSoundName);
        }

        public void FadeInVolume()
        {
            Recruitment._instance.OnFadeInVolume();
        }

        IEnumerator StarParticleRewardDur()
        {
            yield return new WaitForSeconds(1f);
            Recruitment._instance.LuredCatAttributes(Recruitment._instance.catPublic);
            Recruitment._instance.starParticleReward.SetActive(false);
        }
    }
}
