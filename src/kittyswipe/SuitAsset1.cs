/*
 * Holds per-colour, per-stage sprite arrays and returns one through a static lookup driven by
 * GameManager4.intStage. Awake publishes the component as the static instance. The lookup also
 * reads SuitAsset.instance, so both components must have awoken before it is called.
 */
using UnityEngine;

namespace kittyswipe
{
	public class SuitAsset1 : MonoBehaviour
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

		public static SuitAsset1 instance;

		private void Awake()
		{
			// The last SuitAsset1 to run Awake becomes the one the static lookup reads.
			instance = this;
		}

		public static Sprite SpriteStages(int intSuitIndex, COLOR newColor)
		{
			// Stages 0, 1 and 2 map to this component's Stage1, Stage2 and Stage3 arrays. For
			// example, GREEN at stage 2 with index 4 returns newsuitSpriteGreenStage3[4]. An index
			// outside the array throws.
			switch (newColor)
			{
			case COLOR.RED:
				switch (GameManager4.intStage)
				{
				case 0:
					return instance.newsuitSpriteRedStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteRedStage2[intSuitIndex];
				case 2:
					return instance.newsuitSpriteRedStage3[intSuitIndex];
				case 3:
					// At stage 3 the sprite comes from SuitAsset's stage-1 arrays, so a SuitAsset
					// instance must exist in the scene.
					return SuitAsset.instance.newsuitSpriteRedStage1[intSuitIndex];
				}
				break;
			case COLOR.BLACK:
				switch (GameManager4.intStage)
				{
				case 0:
					return instance.newsuitSpriteBlackStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteBlackStage2[intSuitIndex];
				case 2:
					return instance.newsuitSpriteBlackStage3[intSuitIndex];
				case 3:
					return SuitAsset.instance.newsuitSpriteBlackStage1[intSuitIndex];
				}
				break;
			case COLOR.YELLOW:
				switch (GameManager4.intStage)
				{
				case 0:
					return instance.newsuitSpriteYellowStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteYellowStage2[intSuitIndex];
				case 2:
					return instance.newsuitSpriteYellowStage3[intSuitIndex];
				case 3:
					return SuitAsset.instance.newsuitSpriteYellowStage1[intSuitIndex];
				}
				break;
			case COLOR.GREEN:
				switch (GameManager4.intStage)
				{
				case 0:
					return instance.newsuitSpriteGreenStage1[intSuitIndex];
				case 1:
					return instance.newsuitSpriteGreenStage2[intSuitIndex];
				case 2:
					return instance.newsuitSpriteGreenStage3[intSuitIndex];
				case 3:
					return SuitAsset.instance.newsuitSpriteGreenStage1[intSuitIndex];
				}
				break;
			}
			// Any other stage or colour yields null.
			return null;
		}
	}
}
