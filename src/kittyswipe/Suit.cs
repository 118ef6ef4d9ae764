/*
 * Shows one suit icon on a card and tracks its colour and SUIT value, plus a delayed hint that
 * guides the player's swipe. Sprites come from two sources. The four methods ending in 2 and
 * ReturnToDefaultSprite use serialized sprites, and the other colour methods use the static
 * SuitAsset.SpriteStages lookup, keyed by index and colour. Each change writes the SpriteRenderer
 * first, then copies its sprite into suitSprite and sets colorValue. CheckIdleTip arms a timer
 * that Update runs down, and after three seconds OnCheckIdleTip may play a squeeze and the hand
 * guide through GameManager3._instance.
 */
using UnityEngine;

namespace kittyswipe
{
	public class Suit : MonoBehaviour
	{
		[SerializeField] private Sprite redSprite;

		[SerializeField] private Sprite blackSprite;

		[SerializeField] private Sprite yellowSprite;

		[SerializeField] private Sprite greenSprite;

		[SerializeField] public SUIT suitValue;

		[SerializeField] public COLOR colorValue;

		[SerializeField] private SuitAsset suitAsset;

		private SUIT originalSuit;

		/// <summary>
		/// Set by CheckIdleTip and cleared by Update once the tip fires, so each arming produces at
		/// most one tip.
		/// </summary>
		private bool isIdle = false;

		/// <summary>
		/// Seconds since the tip was armed; set back to 0 by CheckIdleTip and after each tip.
		/// </summary>
		private float fltTime;

		/// <summary>
		/// Direction stored by CheckIdleTip and handed to OnCheckIdleTip, where it names the
		/// hand-guide animation.
		/// </summary>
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
				// The tip fires on the first frame at or past three seconds, for example after
				// about 180 frames at 60 fps.
				fltTime += Time.deltaTime * 1f;
				if (fltTime >= 3f)
				{
					OnCheckIdleTip(strSwipeDir);
					fltTime = 0f;
					isIdle = false;
				}
			}
			// Re-reading every frame keeps suitSprite in step even when other code sets the
			// renderer's sprite directly.
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
		}

		/// <summary>
		/// Uses the fixed serialized sprite rather than the stage lookup, and leaves suitValue
		/// untouched.
		/// </summary>
		public void ChangeToRed2()
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = redSprite;
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.RED;
		}

		public void ChangeToBlack2()
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = blackSprite;
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.BLACK;
		}

		public void ChangeToYellow2()
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = yellowSprite;
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.YELLOW;
		}

		public void ChangeToGreen2()
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = greenSprite;
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.GREEN;
		}

		public void ChangeToRed(int intSuitIndex)
		{
			// The sprite comes from SuitAsset.SpriteStages; intSuitIndex must lie inside the
			// selected array or the lookup throws.
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.RED);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.RED;
		}

		public void ChangeToBlack(int intSuitIndex)
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.BLACK);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.BLACK;
		}

		public void ChangeToYellow(int intSuitIndex)
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.YELLOW);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.YELLOW;
		}

		public void ChangeToGreen(int intSuitIndex)
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.GREEN);
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
			colorValue = COLOR.GREEN;
		}

		public void ChangeColor(int intSuitIndex, COLOR colorVal)
		{
			// A COLOR value not listed here leaves the sprite, suitSprite and colorValue
			// unchanged.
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
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.BLACK);
				colorValue = colorVal;
				break;
			case COLOR.RED:
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.RED);
				colorValue = colorVal;
				break;
			case COLOR.YELLOW:
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.YELLOW);
				colorValue = colorVal;
				break;
			case COLOR.GREEN:
				base.gameObject.GetComponent<SpriteRenderer>().sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.GREEN);
				colorValue = colorVal;
				break;
			}
			// The mirror is refreshed after the switch, so an unlisted colour still re-reads the
			// current sprite without changing it.
			suitSprite = base.gameObject.GetComponent<SpriteRenderer>().sprite;
		}

		/// <summary>
		/// Whatever the earlier state, this resets the icon to the serialized black sprite, BLACK
		/// and BADSUIT in one call.
		/// </summary>
		public void ReturnToDefaultSprite()
		{
			base.gameObject.GetComponent<SpriteRenderer>().sprite = blackSprite;
			suitSprite = blackSprite;
			colorValue = COLOR.BLACK;
			suitValue = SUIT.BADSUIT;
		}

		public void ChangeSuitValue(SUIT suitVal)
		{
			suitValue = suitVal;
		}

		public void CheckIdleTip(string strDirection)
		{
			// Only a BADSUIT arms the timer. fltTime is reset either way, so a call on a GOODSUIT
			// restarts an already armed timer with its earlier direction.
			if (suitValue == SUIT.BADSUIT)
			{
				isIdle = true;
				strSwipeDir = strDirection;
			}
			fltTime = 0f;
		}

		private void OnCheckIdleTip(string strDirection)
		{
			// All three checks are made when the timer expires. If any fails, the tip is dropped,
			// because Update disarms it after this call.
			if ((GameManager3._instance.intMultiplier < 3) && (GameManager3._instance.targetGO.GetComponent<Card>().suitValue == SUIT.BADSUIT) && (suitValue == SUIT.BADSUIT))
            {
				// The squeeze plays for any direction, but an unrecognised direction string shows
				// no hand guide.
				base.gameObject.transform.parent.gameObject.GetComponent<Animator>().Play("squeeze");
				switch (strDirection)
				{
					case "left":
						GameManager3._instance.goHandguide.SetActive(true);
						GameManager3._instance.goHandguide.GetComponentInChildren<Animator>().Play("left");
						break;
					case "right":
						GameManager3._instance.goHandguide.SetActive(true);
						GameManager3._instance.goHandguide.GetComponentInChildren<Animator>().Play("right");
						break;
					case "up":
						GameManager3._instance.goHandguide.SetActive(true);
						GameManager3._instance.goHandguide.GetComponentInChildren<Animator>().Play("up");
						break;
					case "down":
						GameManager3._instance.goHandguide.SetActive(true);
						GameManager3._instance.goHandguide.GetComponentInChildren<Animator>().Play("down");
						break;
				}
			}
        }

		public void HandGuideActivate()
		{
			GameManager3._instance.goHandguide.SetActive(true);
			// The animation state is named by the tag of this object's grandparent, so that tag
			// must match a state on the guide's Animator.
			GameManager3._instance.goHandguide.GetComponentInChildren<Animator>().Play(base.gameObject.transform.parent.gameObject.transform.parent.gameObject.tag);
		}
	}
}
