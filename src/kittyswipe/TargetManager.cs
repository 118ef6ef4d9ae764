/*
 * Shows one target object at a time and animates it away on each swipe raised by SwipeControls. On
 * a change, every target is hidden, moved back to startingPos and made opaque, then a random index
 * other than badtargetIndex is activated. A swipe slides the current target 2 units in the swipe
 * direction and fades it out over 0.15 seconds. The fade's completion calls ChangeTarget, as does
 * SwipeControls.OnChangeTarget.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace kittyswipe{
	public class TargetManager : MonoBehaviour {

		/// <summary>
		/// TargetGenerator only returns indices 0 to 3, so this array is read at those positions.
		/// </summary>
		[SerializeField] private GameObject[]	target;
		[SerializeField] private int			badtargetIndex;
		
		[SerializeField] private Vector3		startingPos;

		[SerializeField] private GameObject[]	suitsParent;
		
		System.Random	_random = new System.Random();
		
		private int		intTargetIndex;

		[SerializeField] private Text			txtScore;
		[SerializeField] private int				intBestScore;
		[SerializeField] private int				intGoodScore;
		[SerializeField] private int				intBadScore;

		List<int> targetList = new List<int>();

		void Awake ()
		{
			// Subscribed here and removed in OnDestroy, so the static events stop calling this
			// manager once it is destroyed.
			SwipeControls.OnSwipe += HandleOnSwipe;
			SwipeControls.OnChangeTarget += ChangeTarget;
		}

		// Use this for initialization
		void Start ()
		{
			ChangeTarget();
		}

		void OnDestroy()
		{
			SwipeControls.OnSwipe -= HandleOnSwipe;
			SwipeControls.OnChangeTarget -= ChangeTarget;
		}

		void Update ()
		{
		
		}

		//CHANGE SUPLADA'S SUITS
		private void ChangeTarget()
		{
			for(int i = 0; i < target.Length; i++)
			{
				target[i].SetActive(false);
				target[i].transform.position = startingPos;
				
				//FADE IN
				iTween.ColorTo(target[i], iTween.Hash("alpha", 1f,"time", 0f));
			}

			intTargetIndex = TargetGenerator(badtargetIndex);

			target[intTargetIndex].SetActive(true);
		}

		//GENERATE TARGET BASED ON BAD TARGET
		private int TargetGenerator(int badTarget)
		{
			_random = new System.Random();
			targetList.Clear();

			// Candidates are 0 to 3 minus badTarget; for example, badTarget 2 leaves {0,1,3}, each
			// equally likely. A badTarget outside 0 to 3 leaves all four.
			int[] tempTargetList = new int[4]{0,1,2,3};
			
			for(int i = 0; i < tempTargetList.Length; i++)
			{
				//IGNORE BAD TARGET
				if(badTarget != tempTargetList[i])
				{
					targetList.Add(tempTargetList[i]);
				}
			}

			return targetList[_random.Next(targetList.Count)];
		}

		//CHECK IF THE SWIPE CORRECT
		private void HandleOnSwipe (DIRECTIONS swipeDir)	
		{
			Debug.Log("SWIPE: " + swipeDir);
			Debug.Log(intTargetIndex);
			
			switch(swipeDir)
			{
			case DIRECTIONS.LEFT:
				iTween.MoveTo(target[intTargetIndex], iTween.Hash("x", -2f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.10f));
				break;
			case DIRECTIONS.RIGHT:
				iTween.MoveTo(target[intTargetIndex], iTween.Hash("x", 2f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.10f));
				break;
			case DIRECTIONS.UP:
				iTween.MoveTo(target[intTargetIndex], iTween.Hash("y", 2f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.10f));
				break;
			case DIRECTIONS.DOWN:
				iTween.MoveTo(target[intTargetIndex], iTween.Hash("y", -2f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.10f));
				break;
			}
			
			// ChangeTarget is private but is reached by name through iTween's oncomplete message
			// sent to this object.
			iTween.FadeTo(target[intTargetIndex], iTween.Hash("alpha", 0f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.15f, "oncomplete", "ChangeTarget", "oncompletetarget", gameObject));
		}
	}
}
