/*
 * Turns arrow keys and a one-finger drag into DIRECTIONS values raised through the static OnSwipe
 * event, for the game run by GameManager3._instance. A touch must start in a central zone to pick
 * up the cat, which then follows the finger. On release, the end point's viewport position decides
 * the direction or sends the cat back through BackToStartPos. hasSwiped and canBeSwiped carry
 * state across frames from one touch phase to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using utilities;


namespace kittyswipe
{
	public class SwipeControls : MonoBehaviour
	{
		public delegate void SwipeDirection(DIRECTIONS direction);
		public static event SwipeDirection OnSwipe;

		public static SwipeControls instance;

		/// <summary>
		/// Set once the cat has been dragged; the Ended phase classifies a direction only when it
		/// is true.
		/// </summary>
		private bool hasSwiped;

		/// <summary>
		/// True only when the touch began in the pick-up zone, which allows the Moved phase to drag
		/// the cat.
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
			// With single touch, touches[0] is always the one finger being followed.
			Input.multiTouchEnabled = false;
		}

		private void Update()
		{
			if (GameManager3._instance.isGameStart && GameManager3._instance.isSwipeEnabled)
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
			// Touch handling only needs swiping enabled, but each phase below acts only while the
			// game has started.
			if ((!GameManager3._instance.isSwipeEnabled) || Input.touchCount <= 0)
			{
				return;
			}
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				startPos = touch.position;
				viewportPos = cam.ScreenToViewportPoint(startPos);
				if (GameManager3._instance.isGameStart)
                {
					isDragEnabled = true;
					// Pick-up zone is viewport x 0.4 to 0.7 and y 0.35 to 0.6, so a touch at (0.5,
					// 0.5) picks up the cat.
					if (viewportPos.x >= 0.4f && viewportPos.x <= 0.7f)
					{
						if ((viewportPos.y >= 0.35f) && (viewportPos.y <= 0.6f))
						{
							if (!GameManager3._instance.isToad)
								{
									// A depth of 10 places the converted screen point that far in
									// front of the camera.
									GameManager3._instance.goCat.transform.position = cam.ScreenToWorldPoint(new Vector3(startPos.x, startPos.y, 10f));

									Utilities.ChangeLayerRecursively(GameManager3._instance.goCat, "Drag");

									canBeSwiped = true;
								}
								else
								{
									canBeSwiped = false;
									// When isToad is set, a touch in the zone raises LEFT at once,
									// without any drag.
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
					GameManager3._instance.goCat.transform.position = cam.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 10f));
				}
				
				break;

			case TouchPhase.Ended:
				if (GameManager3._instance.isGameStart)
				{
					if (hasSwiped)
					{				
						viewportPos = cam.ScreenToViewportPoint(new Vector3(touch.position.x, touch.position.y, 10f));
						// The branches are tested in order, so an earlier one wins. A release at
						// (0.75, 0.5) takes the y >= 0.5 branch and raises UP, not RIGHT. A
						// release at (0.2, 0.6) enters the first branch, fails its y band and
						// sends the cat back.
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
								// Only this branch puts the cat back on the Game layer before
								// raising the event.
								Utilities.ChangeLayerRecursively(GameManager3._instance.goCat, "Game");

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
			// Puts the cat at GameManager3._instance.catStartPos and back on the Game layer, then
			// clears both drag flags so the next touch starts fresh.
			GameManager3._instance.goCat.transform.position = GameManager3._instance.catStartPos;

			Utilities.ChangeLayerRecursively(GameManager3._instance.goCat, "Game");

			canBeSwiped = false;
			hasSwiped = false;
		}
	}

}
