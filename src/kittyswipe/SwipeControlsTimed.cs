/*
 * Turns arrow keys and a one-finger drag into DIRECTIONS values raised through its own static
 * OnSwipe event, for the game run by GameManager4._instance. A touch that begins in a central zone
 * puts the cat under the finger on the Cats layer, and Moved keeps it there. Ended maps the
 * release point to a direction, or returns the cat through BackToStartPos. hasSwiped and
 * canBeSwiped link the touch phases across frames.
 */
using UnityEngine;
using UnityEngine.UI;
using utilities;


namespace kittyswipe
{
	public class SwipeControlsTimed : MonoBehaviour
	{
		public delegate void SwipeDirection(DIRECTIONS direction);
		public static event SwipeDirection OnSwipe;

		public static SwipeControlsTimed instance;

		/// <summary>
		/// True after at least one Moved frame with the cat picked up; it gates direction detection
		/// on release.
		/// </summary>
		private bool hasSwiped;

		/// <summary>
		/// Granted only by a touch that starts in the pick-up zone while isToad is false.
		/// </summary>
		private bool canBeSwiped;

		public float minSwipeDistY;

		public float minSwipeDistX;

		private Vector2 startPos;

		public DIRECTIONS swipeDir;

		public Text txtLog1;

		public Text txtLog2;

		public Camera cam;

		private bool isDragEnabled;

		private Vector3 viewportPos;

		public delegate void TargetChange();
		public static event TargetChange OnChangeTarget;

		private void Awake()
		{
			instance = this;
			// Restricting input to one touch keeps touches[0] as the finger that moves the cat.
			Input.multiTouchEnabled = false;
		}

		private void Update()
		{
			if (GameManager4._instance.isGameStart && GameManager4._instance.isSwipeEnabled)
			{
				if (Input.GetKeyDown("left"))
				{
					swipeDir = DIRECTIONS.LEFT;
					OnSwipe(swipeDir);
				}
				if (Input.GetKeyDown("right"))
				{
					swipeDir = DIRECTIONS.RIGHT;
					OnSwipe(swipeDir);
				}
				if (Input.GetKeyDown("up"))
				{
					swipeDir = DIRECTIONS.UP;
					OnSwipe(swipeDir);
				}
				if (Input.GetKeyDown("down"))
				{
					swipeDir = DIRECTIONS.DOWN;
					OnSwipe(swipeDir);
				}
			}
			// Touches are ignored while swiping is disabled, and the phases below also require
			// isGameStart.
			if ((!GameManager4._instance.isSwipeEnabled) || Input.touchCount <= 0)
			{
				return;
			}
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPos = touch.position;
				viewportPos = cam.ScreenToViewportPoint(startPos);
				if (GameManager4._instance.isGameStart)
				{
					isDragEnabled = true;
					// Pick-up zone is viewport x 0.4 to 0.7 and y 0.35 to 0.6; a start at (0.8,
					// 0.5) returns the cat instead.
					if (viewportPos.x >= 0.4f && viewportPos.x <= 0.7f)
					{
						if ((viewportPos.y >= 0.35f) && (viewportPos.y <= 0.6f))
						{
							if (!GameManager4._instance.isToad)
							{
								GameManager4._instance.goCat.transform.position = cam.ScreenToWorldPoint(new Vector3(startPos.x, startPos.y, 10f));

								// Unlike SwipeControls, the dragged cat goes to the Cats layer.
								Utilities.ChangeLayerRecursively(GameManager4._instance.goCat, "Cats");

								canBeSwiped = true;
							}
							else
							{
								canBeSwiped = false;
								// When isToad is set, a touch in the zone raises LEFT immediately.
								OnSwipe(DIRECTIONS.LEFT); //force left
							}
						}
						else
						{
							canBeSwiped = false;
						}
					}
					else
					{
						BackToStartPos();

						hasSwiped = false;
						canBeSwiped = false;
					}
				}

				break;

			case TouchPhase.Moved:
				if (canBeSwiped)
				{
					hasSwiped = true;
					GameManager4._instance.goCat.transform.position = cam.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 10f));
				}

				break;

			case TouchPhase.Ended:
				if (GameManager4._instance.isGameStart)
				{
					if (hasSwiped)
					{
						viewportPos = cam.ScreenToViewportPoint(new Vector3(touch.position.x, touch.position.y, 10f));
						// Order decides overlapping zones. A release at (0.75, 0.55) raises UP,
						// because the y >= 0.5 test comes before the x >= 0.7 test. A release at
						// (0.5, 0.4) matches no zone and returns the cat.
						if (viewportPos.x <= 0.3f)
						{
							if ((viewportPos.y <= 0.5f) && (viewportPos.y >= 0.3f))
							{
								swipeDir = DIRECTIONS.LEFT;
								OnSwipe(swipeDir);
							}
							else
							{
								BackToStartPos();
							}
						}
						else if (viewportPos.y >= 0.5f)
						{
							if ((viewportPos.x <= 0.8f) && (viewportPos.x >= 0.3f))
							{
								swipeDir = DIRECTIONS.UP;
								OnSwipe(swipeDir);
							}
							else
							{
								BackToStartPos();
							}
						}
						else if (viewportPos.x >= 0.7f)
						{
							if ((viewportPos.y <= 0.5f) && (viewportPos.y >= 0.3f))
							{
								// Only the RIGHT result restores the Game layer before raising the
								// event.
								Utilities.ChangeLayerRecursively(GameManager4._instance.goCat, "Game");

								swipeDir = DIRECTIONS.RIGHT;
								OnSwipe(swipeDir);
							}
							else
							{
								BackToStartPos();
							}
						}
						else if (viewportPos.y <= 0.3f)
						{
							if ((viewportPos.x <= 0.7f) && (viewportPos.x >= 0.3f))
							{
								swipeDir = DIRECTIONS.DOWN;
								OnSwipe(swipeDir);
							}
							else
							{
								BackToStartPos();
							}
						}
						else
						{
							BackToStartPos();
						}

						Debug.Log(viewportPos);

						hasSwiped = false;
					}
					else
					{
						BackToStartPos();
					}
				}
				break;
			}
		}

		public void BackToStartPos()
		{
			// Puts the cat at GameManager4._instance.catStartPos and on the Game layer, and clears
			// both flags so a later touch must pick the cat up again.
			GameManager4._instance.goCat.transform.position = GameManager4._instance.catStartPos;

			Utilities.ChangeLayerRecursively(GameManager4._instance.goCat, "Game");

			canBeSwiped = false;
			hasSwiped = false;
		}
	}
}
