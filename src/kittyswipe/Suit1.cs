/*
 * Plays the same role as Suit for the game run by GameManager4: it shows a suit sprite, records
 * its colour and SUIT value, and gives a delayed swipe hint. Coloured sprites come from
 * SuitAsset1.SpriteStages, which depends on GameManager4.intStage. Only ReturnToDefaultSprite uses
 * a serialized sprite. CheckIdleTip arms a three-second timer that Update runs down, and
 * OnCheckIdleTip then checks GameManager4 state and the target Card1 before it shows the squeeze
 * and the hand guide.
 */
using UnityEngine;

namespace kittyswipe
{
	public class Suit1 : MonoBehaviour
	{
		[SerializeField] private Sprite redSprite;

		[SerializeField] private Sprite blackSprite;

		[SerializeField] private Sprite yellowSprite;

		[SerializeField] private Sprite greenSprite;

		[SerializeField] public SUIT suitValue;

		[SerializeField] public COLOR colorValue;

		[SerializeField] private SuitAsset1 suitAsset;

		private SUIT originalSuit;

		/// <summary>
		/// True between an arming by CheckIdleTip and the tip firing in Update.
		/// </summary>
		private bool isIdle = false;

		private float fltTime;

		private string strSwipeDir;

		public Sprite suitSprite;

		private void Start()
		{
			originalSuit = suitValue;
		}

		private void Update()
		{
			if (isIdle)
			{
				// Once fltTime reaches 3 seconds, the tip check runs once and the timer is
				// disarmed and zeroed.
				fltTime += Time.deltaTime * 1f;
				if (fltTime >= 3f)
				{
					OnCheckIdleTip(strSwipeDir);
					fltTime = 0f;
					isIdle = false;
				}
			}
			// Kept in step with the renderer each frame, covering sprite changes made outside this
			// class.
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
		}

		public void ChangeToRed(int intSuitIndex)
		{
			// The same index can yield different sprites as GameManager4.intStage changes, because
			// the lookup reads the current stage on every call.
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.RED);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.RED;
		}

		public void ChangeToBlack(int intSuitIndex)
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.BLACK);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.BLACK;
		}

		public void ChangeToYellow(int intSuitIndex)
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.YELLOW);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.YELLOW;
		}

		public void ChangeToGreen(int intSuitIndex)
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.GREEN);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.GREEN;
		}

		public void ChangeColor(int intSuitIndex, COLOR colorVal)
		{
			// A COLOR value outside the four cases does nothing.
			switch (colorVal)
			{
			case COLOR.BLACK:
				ChangeToBlack(intSuitIndex);
				break;
			case COLOR.RED:
				ChangeToRed(intSuitIndex);
				break;
			case COLOR.YELLOW:
				ChangeToYellow(intSuitIndex);
				break;
			case COLOR.GREEN:
				ChangeToGreen(intSuitIndex);
				break;
			}
		}

		public void ChangeToBad()
		{
			suitValue = SUIT.BADSUIT;
		}

		public void ChangeToBest()
		{
			suitValue = SUIT.GOODSUIT;
		}

		public void ChangeToSameSuit(int intSuitIndex, COLOR colorVal)
		{
			switch (colorVal)
			{
			case COLOR.BLACK:
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.BLACK);
				colorValue = colorVal;
				break;
			case COLOR.RED:
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.RED);
				colorValue = colorVal;
				break;
			case COLOR.YELLOW:
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.YELLOW);
				colorValue = colorVal;
				break;
			case COLOR.GREEN:
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.GREEN);
				colorValue = colorVal;
				break;
			}
			// The mirror is updated once here for all cases, including a colour that matched no
			// case.
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
		}

		public void ReturnToDefaultSprite()
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = blackSprite;
			suitSprite = blackSprite;
			colorValue = COLOR.BLACK;
			// Resets the SUIT value as well as the look, so the next CheckIdleTip call will arm
			// the timer.
			suitValue = SUIT.BADSUIT;
		}

		public void ChangeSuitValue(SUIT suitVal)
		{
			suitValue = suitVal;
		}

		public void CheckIdleTip(string strDirection)
		{
			// Arming requires BADSUIT. fltTime is always zeroed, which also restarts a running
			// timer.
			if (suitValue == SUIT.BADSUIT)
			{
				isIdle = true;
				strSwipeDir = strDirection;
			}
			fltTime = 0f;
		}

		private void OnCheckIdleTip(string strDirection)
		{
			// Uses GameManager4 and Card1 state as it is at expiry, so a suit or target that
			// changed during the three seconds cancels the tip.
			if ((GameManager4._instance.intMultiplier < 3) && (GameManager4._instance.targetGO.GetComponent<Card1>().suitValue == SUIT.BADSUIT) && (suitValue == SUIT.BADSUIT))
            {
				// The squeeze plays even when the direction matches none of the four cases below.
				base.gameObject.transform.parent.gameObject.GetComponent<Animator>().Play("squeeze");
				switch (strDirection)
				{
					case "left":
						GameManager4._instance.goHandguide.SetActive(true);
						GameManager4._instance.goHandguide.GetComponentInChildren<Animator>().Play("left");
						break;
					case "right":
						GameManager4._instance.goHandguide.SetActive(true);
						GameManager4._instance.goHandguide.GetComponentInChildren<Animator>().Play("right");
						break;
					case "up":
						GameManager4._instance.goHandguide.SetActive(true);
						GameManager4._instance.goHandguide.GetComponentInChildren<Animator>().Play("up");
						break;
					case "down":
						GameManager4._instance.goHandguide.SetActive(true);
						GameManager4._instance.goHandguide.GetComponentInChildren<Animator>().Play("down");
						break;
				}
			}
		}

		public void HandGuideActivate()
		{
			GameManager4._instance.goHandguide.SetActive(true);
			// The animation name is the grandparent object's tag.
			GameManager4._instance.goHandguide.GetComponentInChildren<Animator>().Play(base.gameObject.transform.parent.gameObject.transform.parent.gameObject.tag);
		}
	}
}
