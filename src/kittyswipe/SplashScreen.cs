/*
 * Plays a chain of fade-in and fade-out tweens on splash objects, then loads the next scene behind
 * a progress slider. Each step hands over to the next through LeanTween's completion callback,
 * with a 0.3 second wait between fading in and fading out. Loading goes to a cutscene on the first
 * run and to the title page afterwards. It holds activation while the slider fills to 0.9, checks
 * for a network connection, then moves the slider to 1 before letting the scene switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Diagnostics;
using utilities;
using Debug = UnityEngine.Debug;

using GameAnalyticsSDK.Wrapper;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Setup;

namespace kittyswipe
{
    public class SplashScreen : MonoBehaviour
    {
        /// <summary>
        /// When ticked in the inspector, every ObscuredPrefs and PlayerPrefs key is deleted at
        /// start, which also makes the next load count as a first play.
        /// </summary>
        public bool resetData; // used for easy data checker and deleter

        public GameObject goVeldeto, goTape, goLantevia, goGamedev;
        public float fltTime;

        public Slider goSlider;

        public GameObject goLoading;

        private AsyncOperation async;

        // Use this for initialization
        void Start()
        {

            if (resetData)
            {
                ObscuredPrefs.DeleteAll();
                PlayerPrefs.DeleteAll();
            }

            // The chain starts at Tape and runs Tape then Lantevia then loading; the VeldeTo and
            // GameDev fades are never started from Start.
            FadeInTape();

            // Android Google Analytics tracking starts alongside the first fade, with advertising
            // ID collection turned on.
            SA_Singleton<AndroidGoogleAnalytics>.instance.StartTracking();
            SA_Singleton<AndroidGoogleAnalytics>.instance.EnableAdvertisingIdCollection(true);
        }

        //Veldeto fade in and out------------------------------------------
        void FadeInVeldeTo()
        {
            LeanTween.alpha(goVeldeto, 1f, fltTime).setOnComplete(FadeOutVeldeTo).setEase(LeanTweenType.linear);
        }

        void FadeOutVeldeTo()
        {
            StartCoroutine(OnFadeOutVeldeTo());
        }

        IEnumerator OnFadeOutVeldeTo()
        {
            yield return new WaitForSeconds(0.3f);
            LeanTween.alpha(goVeldeto, 0f, fltTime).setOnComplete(FadeInTape).setEase(LeanTweenType.linear);
        }
        //-------------------------------------------------------------------


        //Fenrinia fade in and out------------------------------------------
        void FadeInTape()
        {
            // Each step lasts fltTime to fade in, 0.3 s of waiting, then fltTime to fade out; with
            // fltTime 1 that is 2.3 s per object, so the FadeInTape and FadeInLantevia steps take
            // 4.6 s before loading starts.
            LeanTween.alpha(goTape, 1f, fltTime).setOnComplete(FadeOutTape).setEase(LeanTweenType.linear);
        }

        void FadeOutTape()
        {
            StartCoroutine(OnFadeOutTape());
        }

        IEnumerator OnFadeOutTape()
        {
            yield return new WaitForSeconds(0.3f);
            LeanTween.alpha(goTape, 0f, fltTime).setOnComplete(FadeInLantevia).setEase(LeanTweenType.linear);
        }
        //-------------------------------------------------------------------


        //Lantevia fade in and out---------------------------------------------
        void FadeInLantevia()
        {
            LeanTween.alpha(goLantevia, 1f, fltTime).setOnComplete(FadeOutLantevia).setEase(LeanTweenType.linear);
        }

        void FadeOutLantevia()
        {
            StartCoroutine(OnFadeOutLantevia());
        }

        IEnumerator OnFadeOutLantevia()
        {
            yield return new WaitForSeconds(0.3f);
            LeanTween.alpha(goLantevia, 0f, fltTime).setOnComplete(GoToTitlePage).setEase(LeanTweenType.linear);
        }
        //-------------------------------------------------------------------


        //GameDev fade in and out--------------------------------------------
        void FadeInGameDev()
        {
            // This chain also ends in GoToTitlePage, like the FadeOutLantevia step.
            LeanTween.alpha(goGamedev, 1f, fltTime).setOnComplete(FadeOutGameDev).setEase(LeanTweenType.linear);
        }

        void FadeOutGameDev()
        {
            StartCoroutine(OnFadeOutGameDev());
        }

        IEnumerator OnFadeOutGameDev()
        {
            yield return new WaitForSeconds(0.3f);
            LeanTween.alpha(goGamedev, 0f, fltTime).setOnComplete(GoToTitlePage).setEase(LeanTweenType.linear);
        }

        void GoToTitlePage()
        {
            this.goLoading.SetActive(true);
            StartCoroutine(LoadScene());
        }

        IEnumerator LoadScene()
        {
            yield return new WaitForSeconds(0.01f);

            // GetInt returns 0 for a missing key, so a fresh install or wiped data counts as first
            // play; the flag is set before the cutscene loads, so it plays only once.
            if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("isFirstPlay") == 0)
            {
                CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("isFirstPlay", 1);
                this.async = Application.LoadLevelAsync("cutscene");
            }
            else
            {
                this.async = Application.LoadLevelAsync("titlepage");
            }

            // With activation held, Unity stops the operation's progress at 0.9 until
            // allowSceneActivation is set true, which is why the slider loop below ends at 0.9.
            async.allowSceneActivation = false;

            while (this.goSlider.value < 0.9f)
            {
                // Progress is rounded to two places, e.g. 0.876 shows as 0.88.
                this.goSlider.value = Mathf.Round(async.progress*100.0f)/100.0f;
                yield return null;
            }

            Debug.Log("Checking for internet connection...1");
            // The check runs on the plugin's own MonoBehaviour, while the callback starts the
            // continuation on this object; either continuation sets allowSceneActivation.
            yield return LANRITORPlugin.LANRITORPluginMonobehaviourInstance.StartCoroutine(LANRITORPlugin.CheckInternetConnection(this, (bool status)=>
            {
                Debug.Log("Checking for internet connection...");
                if (status)
                {
                    this.StartCoroutine(this.ContinueLoadingWithNetwork());
                }
                else
                {
                    this.StartCoroutine(this.ContinueLoadingWithoutNetwork());
                }
            }));


            // Waits for the scene load to finish, which can only happen once a continuation allows
            // activation.
            yield return async;
        }

        IEnumerator ContinueLoadingWithNetwork()
        {
            Debug.Log("starting online mode...");
            // Both branches step the slider the same way, so isLoadingFinished does not change the
            // timing: 0.001 a frame from 0.9 to 1.0 is about 100 frames, near 1.7 s at 60 frames
            // per second.
            while (this.goSlider.value >= 0.9f)
            {
                if (KS_GameSparksAccountUIProxy.instance.isLoadingFinished == true)
                {
                    this.goSlider.value += 0.001f;
                    if (this.goSlider.value >= 1.0f)
                    {
                        break;
                    }
                }
                else
                {
                    this.goSlider.value += 0.001f;
                    if (this.goSlider.value >= 1.0f)
                    {
                        break;
                    }
                    
                }

                yield return null;
            }

            this.async.allowSceneActivation = true;
            yield return null;
        }

        IEnumerator ContinueLoadingWithoutNetwork()
        {
            Debug.Log("starting offline mode...");
            // Same fill as the online path, without the loading flag check.
            while (this.goSlider.value >= 0.9f)
            {
                this.goSlider.value += 0.001f;
                if (this.goSlider.value >= 1.0f)
                {
                    break;
                }
            
                yield return null;
            }

            this.async.allowSceneActivation = true;
            yield return null;
        }
    }
}
