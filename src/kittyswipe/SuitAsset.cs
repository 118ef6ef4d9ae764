/*
 * Holds sprite arrays per colour and stage for suit icons and exposes them through a static
 * lookup. Awake publishes the component as the static instance, so SpriteStages works only after
 * an instance has awoken.
 */
using UnityEngine;

namespace kittyswipe
{
	public class SuitAsset : MonoBehaviour
	{
		public Sprite[] newsuitSpriteBlackStage1;

		public Sprite[] newsuitSpriteRedStage1;

		public Sprite[] newsuitSpriteYellowStage1;

		public Sprite[] newsuitSpriteGreenStage1;

		public Sprite[] newsuitSpriteBlackStage2;

		public Sprite[] newsuitSpriteRedStage2;

		public Sprite[] newsuitSpriteYellowStage2;

		public Sprite[] newsuitSpriteGreenStage2;

		public Sprite[] newsuitSpriteBlackStage3;

		public Sprite[] newsuitSpriteRedStage3;

		public Sprite[] newsuitSpriteYellowStage3;

		public Sprite[] newsuitSpriteGreenStage3;

		public Sprite goldBg;

		public static SuitAsset instance;

		private void Awake()
		{
			// The last SuitAsset to run Awake replaces any earlier one. SuitAsset1 also reads this
			// instance for its stage-3 sprites.
			instance = this;
		}

		public static Sprite SpriteStages(int intSuitIndex, COLOR newColor)
		{
			// The array is picked first by colour and then by GameManager3.intStage. Stages 0 to 3
			// all read the stage-1 array of that colour, so RED with index 2 returns
			// newsuitSpriteRedStage1[2] at any of those stages.
			switch (newColor)
			{
			case COLOR.RED:
				switch (GameManager3.intStage)
				{
				case 0:
					return instance.newsuitSpriteRedStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteRedStage1[intSuitIndex];
				case 2:
					return instance.newsuitSpriteRedStage1[intSuitIndex];
				case 3:
					return instance.newsuitSpriteRedStage1[intSuitIndex];
				}
				break;
			case COLOR.BLACK:
				switch (GameManager3.intStage)
				{
				case 0:
					return instance.newsuitSpriteBlackStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteBlackStage1[intSuitIndex];
				case 2:
					return instance.newsuitSpriteBlackStage1[intSuitIndex];
				case 3:
					return instance.newsuitSpriteBlackStage1[intSuitIndex];
				}
				break;
			case COLOR.YELLOW:
				switch (GameManager3.intStage)
				{
				case 0:
					return instance.newsuitSpriteYellowStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteYellowStage1[intSuitIndex];
				case 2:
					return instance.newsuitSpriteYellowStage1[intSuitIndex];
				case 3:
					return instance.newsuitSpriteYellowStage1[intSuitIndex];
				}
				break;
			case COLOR.GREEN:
				switch (GameManager3.intStage)
				{
				case 0:
					return instance.newsuitSpriteGreenStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteGreenStage1[intSuitIndex];
				case 2:
					return instance.newsuitSpriteGreenStage1[intSuitIndex];
				case 3:
					return instance.newsuitSpriteGreenStage1[intSuitIndex];
				}
				break;
			}
			// Reached for any stage outside 0 to 3 or any colour not listed, and callers then
			// assign a null sprite.
			return null;
		}
	}
}
