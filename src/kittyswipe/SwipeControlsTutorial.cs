/*
 * Turns arrow keys and a single-finger drag of the cat into swipe directions for the tutorial,
 * raising the static OnSwipe event. A touch arms a drag only when it begins inside a central
 * viewport box. Moving an armed touch drags the cat in world space. Releasing in an edge zone
 * fires the matching direction, while any other release returns the cat to GameManagerTutorial's
 * start position. Everything is gated on isSwipeEnabled, and touch handling additionally on
 * isGameStart.
 */
using UnityEngine;
using utilities;

namespace kittyswipe{
	public class SwipeControlsTutorial : MonoBehaviour {

		public static SwipeControlsTutorial instance;

		public delegate void SwipeDirection(DIRECTIONS direction);
		/// <summary>
		/// Raised once per recognized swipe, with the same direction also kept in swipeDir.
		/// </summary>
		public static event SwipeDirection OnSwipe;
		
		/// <summary>
		/// canBeSwiped is set when a touch begins in the central box and hasSwiped when that armed
		/// touch moves; BackToStartPos clears both.
		/// </summary>
		bool hasSwiped;
		bool canBeSwiped;

		public float minSwipeDistY;
		public float minSwipeDistX;
		
		private Vector2 startPos;

		public DIRECTIONS swipeDir;

		Vector3 viewportPos;

		public Camera cam;
		
		/// <summary>
		/// Only the first armed touch plays SqueezeAnimation; later touches skip it.
		/// </summary>
		bool isFirstTap = true;

		void Awake()
		{
			instance = this;

			// With multi-touch off, Input.touches[0] is the only finger the drag logic follows.
			Input.multiTouchEnabled = false;

		}
		
		void Update ()
		{
			if(GameManagerTutorial._instance.isSwipeEnabled)
			{
				if(Input.GetKeyDown("left"))
				{
					swipeDir = DIRECTIONS.LEFT;
					OnSwipe(swipeDir);
				}
				if(Input.GetKeyDown("right"))
				{
					swipeDir = DIRECTIONS.RIGHT;
					OnSwipe(swipeDir);
				}
				if(Input.GetKeyDown("up"))
				{
					swipeDir = DIRECTIONS.UP;
					OnSwipe(swipeDir);
				}
				if(Input.GetKeyDown("down"))
				{
					swipeDir = DIRECTIONS.DOWN;
					OnSwipe(swipeDir);
				}
			}
			
			if (GameManagerTutorial._instance.isSwipeEnabled && Input.touchCount > 0)
			{
				Touch touch = Input.touches[0];
				switch (touch.phase)
				{
				case TouchPhase.Began:
					startPos = touch.position;
					// Viewport coordinates run from 0 to 1 across the camera, so the zones below
					// do not depend on screen size; for example, a tap at 500 px on a 1000 px-wide
					// screen gives x = 0.5.
					viewportPos = cam.ScreenToViewportPoint(startPos);

					if(GameManagerTutorial._instance.isGameStart)
					{
						//SENSITIVE ZONE
						if(viewportPos.x >= 0.40f && viewportPos.x <= 0.70f)
						{
							// A touch inside the x band but outside the y band is only disarmed,
							// and the cat is not moved back.
							if(viewportPos.y >= 0.35f && viewportPos.y <= 0.6f)
							{
								// A z of 10 sets how far in front of the camera the tap is
								// converted to a world point.
								GameManagerTutorial._instance.goCat.transform.position = cam.ScreenToWorldPoint(new Vector3(startPos.x,startPos.y, 10));
								Utilities.ChangeLayerRecursively(GameManagerTutorial._instance.goCat, "Cats");

								if(isFirstTap)
								{
									GameManagerTutorial._instance.SqueezeAnimation();
									
									isFirstTap = false;
								}
								
								canBeSwiped = true;
							}
							else
							{
								canBeSwiped = false;
							}
						}
						else
						{
							// A touch beginning outside the x band resets the cat and both flags.
							BackToStartPos();
							
							hasSwiped = false;
							canBeSwiped = false;
						}
						
					}
					break;

				case TouchPhase.Moved:
					if(canBeSwiped)
					{
						hasSwiped = true;
						GameManagerTutorial._instance.goCat.transform.position = cam.ScreenToWorldPoint(new Vector3(touch.position.x,touch.position.y, 10));
					}
					break;

				case TouchPhase.Ended:
					if(GameManagerTutorial._instance.isGameStart)
					{
						if(hasSwiped)
						{
							viewportPos = cam.ScreenToViewportPoint(new Vector3(touch.position.x,touch.position.y, 10));
							
							// Release zones are checked in order: left x<=0.3, right x>=0.7, up
							// y>=0.5, then down y<=0.3, each also needing the other axis inside a
							// middle band; for example, (0.2, 0.4) is LEFT, while (0.2, 0.8)
							// resets.
							if(viewportPos.x <= 0.3f)
							{
								//SWIPE LEFT
								if(viewportPos.y <= 0.5f && viewportPos.y >= 0.3f)
								{
									swipeDir = DIRECTIONS.LEFT;
									OnSwipe(swipeDir);
								}
								else
								{
									BackToStartPos();
								}
							}
							else if(viewportPos.x >= 0.7f)
							{
								//SWIPE RIGHT
								if(viewportPos.y <= 0.5f && viewportPos.y >= 0.3f)
								{
									// Only the right swipe puts the cat back on the "Game" layer
									// before raising the event; the other directions leave it on
									// "Cats".
									Utilities.ChangeLayerRecursively(GameManagerTutorial._instance.goCat, "Game");

									swipeDir = DIRECTIONS.RIGHT;
									OnSwipe(swipeDir);
								}
								else
								{
									BackToStartPos();
								}
							}
							else if(viewportPos.y >= 0.5f)
							{
								//SWIPE UP
								if(viewportPos.x <= 0.7f && viewportPos.x >= 0.3f)
								{
									swipeDir = DIRECTIONS.UP;
									OnSwipe(swipeDir);
								}
								else
								{
									BackToStartPos();
								}
							}
							else if(viewportPos.y <= 0.3f)
							{
								//SWIPE DOWN
								if(viewportPos.x <= 0.7f && viewportPos.x >= 0.3f)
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
							// A release without any movement just resets the cat.
							BackToStartPos();
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Restores the cat to catStartPos and the "Game" layer, and disarms the drag; it is public
		/// so other code can reset the cat.
		/// </summary>
		public void BackToStartPos()
		{
			GameManagerTutorial._instance.goCat.transform.position = GameManagerTutorial._instance.catStartPos;
			
			Utilities.ChangeLayerRecursively(GameManagerTutorial._instance.goCat, "Game");

			canBeSwiped = false;
			hasSwiped = false;
		}
	}
}
