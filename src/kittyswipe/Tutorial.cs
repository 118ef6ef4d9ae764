/*
 * Runs the tutorial as 13 numbered parts, each a short sequence of steps selected by intProgress.
 * ShowTutorialPart stores the part in the static intPart, resets progress to 0 and runs that
 * part's coroutine. OnClickContinue increments progress and reruns the same coroutine, which then
 * executes the next step. Most parts have two steps. Step 0 disables swiping, waits, slows time
 * almost to a stop and shows the NPC line. Step 1 hides the NPC, restores time, and then either
 * re-enables swiping with a hand-guide animation or asks GameManagerTutorial for a new target.
 * Part 13 adds two extra dialogue steps and then loads "landing_screen2".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace kittyswipe{
	public class Tutorial : MonoBehaviour {
		[SerializeField] private GameObject 	goNPC;
		[SerializeField] private Text			txtTutorial;
		
		[SerializeField] private GameObject		goHandGuide;
		
		[SerializeField] private Sprite			sprtSuplada;
		[SerializeField] private Sprite			sprtEvilSmile;
		[SerializeField] private Sprite			sprtSatisfied;

		[SerializeField] private Image			imgNPC;

		/// <summary>
		/// Static, so other code can read it without the instance; OnClickContinue dispatches on
		/// it.
		/// </summary>
		public static int intPart;
		/// <summary>
		/// The step within the current part; a value past a part's last case matches nothing, and
		/// the coroutine only yields.
		/// </summary>
		private int intProgress;

		public static Tutorial instance;

		void Awake ()
		{
			// The last Tutorial to wake becomes the shared instance.
			instance = this;
		}

		void Start () {
			ShowTutorialPart(1);
		}

		void Update () {
		}

		/// <summary>
		/// Start runs part 1 and this method is public for the rest; a part outside 1 to 13 only
		/// resets the counters and starts nothing.
		/// </summary>
		public void ShowTutorialPart(int part)
		{
			intPart = part;
			intProgress = 0;

			switch(part)
			{
			case 1:
				StartCoroutine(Part1());
				break;
			case 2:
				StartCoroutine(Part2());
				break;
			case 3:
				StartCoroutine(Part3());
				break;
			case 4:
				StartCoroutine(Part4());
				break;
			case 5:
				StartCoroutine(Part5());
				break;
			case 6:
				StartCoroutine(Part6());
				break;
			case 7:
				StartCoroutine(Part7());
				break;
			case 8:
				StartCoroutine(Part8());
				break;
			case 9:
				StartCoroutine(Part9());
				break;
			case 10:
				StartCoroutine(Part10());
				break;
			case 11:
				StartCoroutine(Part11());
				break;
			case 12:
				StartCoroutine(Part12());
				break;
			case 13:
				StartCoroutine(Part13());
				break;
			}
		}

		IEnumerator Part1()
		{
			switch(intProgress)
			{
			case 0:
				txtTutorial.text = "117. Yan ang numero mo. Pang-117 ka sa listahan ng mga nanligaw sa akin. Naturally, marami kang kailangang patunayan.";
				imgNPC.sprite = sprtSuplada;
				goNPC.SetActive(true);
				break;
				
			case 1:
				goNPC.SetActive(false);
				// Continuing past the first line hands control to GameManagerTutorial's countdown
				// without touching swipe or time settings.
				GameManagerTutorial._instance.OnCountdown();
				break;
			}
			
			yield return null;
		}

		IEnumerator Part2()
		{
			switch(intProgress)
			{
			case 0:
				GameManagerTutorial._instance.isSwipeEnabled = false;
				// This wait runs at normal speed because the slow-down comes after it.
				yield return new WaitForSeconds(1f);
				// A timeScale of 0.0001 makes one game second last about 10,000 real seconds,
				// which effectively freezes gameplay while the dialogue is up.
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Bueno, tingnan natin kung gaano ka kagaling. Dalhin mo ako sa red mineral water ko. Ngayon din!";
				imgNPC.sprite = sprtEvilSmile;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = true;
				Time.timeScale = 1f;

				goHandGuide.SetActive(true);
				// The child Animator plays the state named for the expected swipe: left here, down
				// in parts 4, 10 and 12, up in part 6, and right in part 8.
				goHandGuide.GetComponentInChildren<Animator>().Play("left");
				break;
			}
			
			yield return null;
		}

		IEnumerator Part3()
		{
			switch(intProgress)
			{
			case 0:
				// Hides the guide that the previous part's step 1 left showing.
				goHandGuide.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Mainam! Pero nagsisimula pa lang tayo.";
				imgNPC.sprite = sprtSatisfied;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				// Odd parts from 3 to 11 pass 2, 3, 4, 6 and 6 to ChangeTarget, in that order.
				GameManagerTutorial._instance.ChangeTarget(2);
				Time.timeScale = 1f;
				break;
			}

			yield return null;
		}


		IEnumerator Part4()
		{
			switch(intProgress)
			{
			case 0:
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Ngayon naman kelangan ko ang aking blue diary.";
				imgNPC.sprite = sprtSuplada;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = true;
				Time.timeScale = 1f;

				goHandGuide.SetActive(true);
				goHandGuide.GetComponentInChildren<Animator>().Play("down");
				break;
			}
			
			yield return null;
		}

		IEnumerator Part5()
		{
			switch(intProgress)
			{
			case 0:
				goHandGuide.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Good... Dagdag pogi points sayo yan.";
				imgNPC.sprite = sprtSatisfied;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.ChangeTarget(3);
				Time.timeScale = 1f;
				break;
			}
			
			yield return null;
		}


		IEnumerator Part6()
		{
			switch(intProgress)
			{
			case 0:
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Duhrizz!? Anong ginagawa mo dito? Basta kung ano man ang gusto nyang ingratang yan, wag mong ibigay!";
				imgNPC.sprite = sprtSuplada;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = true;
				Time.timeScale = 1f;

				goHandGuide.SetActive(true);
				goHandGuide.GetComponentInChildren<Animator>().Play("up");
				break;
			}
			
			yield return null;
		}

		IEnumerator Part7()
		{
			switch(intProgress)
			{
			case 0:
				goHandGuide.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = false;
				// Parts 7, 11 and 13 wait 1.5 seconds here instead of 1.
				yield return new WaitForSeconds(1.5f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Hindi ko mapapatawad ang pagmamalditang ginawa mo, Duhrizz!";
				imgNPC.sprite = sprtEvilSmile;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.ChangeTarget(4);
				Time.timeScale = 1f;
				break;
			}
			
			yield return null;
		}


		IEnumerator Part8()
		{
			switch(intProgress)
			{
			case 0:
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Gusto ko naman ng blue fan ko. Kaso wala ata dito. Kung ganun, kahit anong kakulay na lang nya.";
				imgNPC.sprite = sprtSuplada;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = true;
				Time.timeScale = 1f;


				goHandGuide.SetActive(true);
				goHandGuide.GetComponentInChildren<Animator>().Play("right");
				break;
			}
			
			yield return null;
		}

		IEnumerator Part9()
		{
			switch(intProgress)
			{
			case 0:
				goHandGuide.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Pagtitiyagaan ko na ito. Kakulay pa rin ito ng dugo ko.";
				imgNPC.sprite = sprtSatisfied;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.ChangeTarget(6);
				Time.timeScale = 1f;
				break;
			}
			
			yield return null;
		}

		IEnumerator Part10()
		{
			switch(intProgress)
			{
			case 0:
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Ang red diary ko. Ngayon din! Kung wala ang hinahanap ko, kahit ibang kulay basta kauring bagay, pwede na rin.";
				imgNPC.sprite = sprtSuplada;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = true;
				Time.timeScale = 1f;


				goHandGuide.SetActive(true);
				goHandGuide.GetComponentInChildren<Animator>().Play("down");
				break;
			}
			
			yield return null;
		}

		IEnumerator Part11()
		{
			switch(intProgress)
			{
			case 0:
				goHandGuide.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1.5f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Mas mabuti na rin itong blue diary. Diary ni Mara nga pala yung pula.";
				imgNPC.sprite = sprtSatisfied;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.ChangeTarget(6);
				Time.timeScale = 1f;
				break;
			}
			
			yield return null;
		}

		IEnumerator Part12()
		{
			switch(intProgress)
			{
			case 0:
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "It's Master Ringo again. Uh oh... He wants a red mouse but we don't have one. Swipe to the blue mouse. Maybe he's colorblind!";
				imgNPC.sprite = sprtSuplada;
				goNPC.SetActive(true);
				break;
			case 1:
				goNPC.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = true;
				Time.timeScale = 1f;


				goHandGuide.SetActive(true);
				goHandGuide.GetComponentInChildren<Animator>().Play("down");
				break;
			}
			
			yield return null;
		}

		IEnumerator Part13()
		{
			switch(intProgress)
			{
			case 0:
				goHandGuide.SetActive(false);
				GameManagerTutorial._instance.isSwipeEnabled = false;
				yield return new WaitForSeconds(1.5f);
				Time.timeScale = 0.0001f;
				
				txtTutorial.text = "Mas mabuti na rin itong blue diary. Diary ni Mara nga pala yung pula.";
				imgNPC.sprite = sprtSatisfied;
				goNPC.SetActive(true);
				break;
			case 1:
				// Steps 1 and 2 only swap the text and sprite, so the NPC stays visible and time
				// stays slowed.
				txtTutorial.text = "Magaling! Magaling! Ito ang Day 1 ng iyong panliligaw. Subalit kailangan mong mapatunayan ang iyong pagpupursigi sa mga susunod pang araw.";
				imgNPC.sprite = sprtEvilSmile;
				break;
			case 2:
				txtTutorial.text = "Malay mo, sagutin din kita.... sa tamang panahon.";
				imgNPC.sprite = sprtSuplada;
				break;
			case 3:
				goNPC.SetActive(false);
				// timeScale is global and survives a scene load, so it is restored before leaving
				// or the next scene would start nearly frozen.
				Time.timeScale = 1f;
				Application.LoadLevel("landing_screen2");
				break;
			}
			
			yield return null;
		}

		public void OnClickContinue()
		{
			// Incrementing before dispatch makes each click run the next step; in most parts, a
			// click during step 1 moves to step 2, which matches no case and does nothing.
			intProgress+=1;

			switch(intPart)
			{
			case 1:
				StartCoroutine(Part1());
				break;
			case 2:
				StartCoroutine(Part2());
				break;
			case 3:
				StartCoroutine(Part3());
				break;
			case 4:
				StartCoroutine(Part4());
				break;
			case 5:
				StartCoroutine(Part5());
				break;
			case 6:
				StartCoroutine(Part6());
				break;
			case 7:
				StartCoroutine(Part7());
				break;
			case 8:
				StartCoroutine(Part8());
				break;
			case 9:
				StartCoroutine(Part9());
				break;
			case 10:
				StartCoroutine(Part10());
				break;
			case 11:
				StartCoroutine(Part11());
				break;
			case 12:
				StartCoroutine(Part12());
				break;
			case 13:
				StartCoroutine(Part13());
				break;
			}

			//----AUDIO [NEW]----//
			Audio.audioControlInstance.PlaySFX("button");
		}

		public void OnClickSkip()
		{
			// Skipping can happen while time is slowed to 0.0001, so normal speed is restored
			// before loading "landing_screen2".
			Time.timeScale = 1f;
			Application.LoadLevel("landing_screen2");
		}
	}
}
