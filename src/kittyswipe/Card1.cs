/*
 * Sets a card's appearance and its attached cat. ChangeColor swaps every icon slot to a colour
 * set. The two suit-changing methods put a SuitAsset1 sprite into slot 0 while storing the colour
 * in colorValue. PowerUp instantiates the prefab for a CAT value, remembers it and its start
 * position in goCat and catStartPos, and sets the card-back bubble through ChangeThoughtBubble.
 * GoldCard reads intGoldValue from GameManager3._instance, which has to exist at that moment.
 */
using UnityEngine;

namespace kittyswipe
{
    public class Card1 : MonoBehaviour
    {
        public SUIT suitValue;//checks what suit value the card has
        public COLOR colorValue;//checks what color/value the card have
        /// <summary>
        /// Holds whatever GameManager3 reported when GoldCard last ran; nothing else here changes
        /// it.
        /// </summary>
        public int goldValue;

        //revamp
        [SerializeField]
        SpriteRenderer[] iconSprite = new SpriteRenderer[2];//0 - div | 1 - icon

        /// <summary>
        /// Each colour array is read from index 0 up to the number of icon slots, so it must have
        /// at least that many entries.
        /// </summary>
        [SerializeField]
        Sprite[] redSprite = new Sprite[4];

        [SerializeField]
        Sprite[] blackSprite = new Sprite[4];

        [SerializeField]
        Sprite[] yellowSprite = new Sprite[4];

        [SerializeField]
        Sprite[] greenSprite = new Sprite[4];

        /// <summary>
        /// Slot 1 serves CAT.DOG; slot 0 serves every other listed cat type.
        /// </summary>
        [SerializeField]
        Sprite[] sprtThoughtBubble = new Sprite[2];

        [SerializeField]
        SpriteRenderer cardBack;

        /// <summary>
        /// Looked up with (int)powerUp, so the prefab at each index must match the CAT value with
        /// that number.
        /// </summary>
        [SerializeField]
        GameObject[] goPowerUps;

        [SerializeField]
        GameObject goGoldCardSFX;

        public GameObject goCat;
        public CAT type;
        public Vector3 catStartPos;
        public Sprite sprtDoodle;

        /// <summary>
        /// The new cat is placed under the card's grandparent, so it does not follow the card's own
        /// transform. catStartPos is read after parenting, which keeps the world position set by
        /// Instantiate.
        /// </summary>
        public void PowerUp(CAT powerUp)
        {
            GameObject g = Instantiate(goPowerUps[(int)powerUp]);
            g.transform.parent = this.gameObject.transform.parent.gameObject.transform.parent;
            catStartPos = g.transform.position;
            goCat = g;
            type = powerUp;
            ChangeThoughtBubble(powerUp);
        }

        /// <summary>
        /// Only the DOG case moves and stretches the back, adding 0.3 to its local y position and y
        /// scale each time it runs. For example, a back at y 0 with scale 1 ends at y 0.3 and scale
        /// 1.3. Unlisted types keep the current sprite.
        /// </summary>
        public void ChangeThoughtBubble(CAT powerUps)
        {
            switch (powerUps)
            {
                case CAT.GENERIC:
                    cardBack.sprite = sprtThoughtBubble[0];
                    break;
                case CAT.TIME:
                    cardBack.sprite = sprtThoughtBubble[0];
                    break;
                case CAT.BOMB:
                    cardBack.sprite = sprtThoughtBubble[0];
                    break;
                case CAT.ICE:
                    cardBack.sprite = sprtThoughtBubble[0];
                    break;
                case CAT.DOG:
                    this.cardBack.transform.localPosition = new Vector3(this.cardBack.transform.localPosition.x, this.cardBack.transform.localPosition.y + 0.3f, this.cardBack.transform.localPosition.z);
                    this.cardBack.transform.localScale = new Vector3(this.cardBack.transform.localScale.x, this.cardBack.transform.localScale.y + 0.3f, this.cardBack.transform.localScale.z);
                    cardBack.sprite = sprtThoughtBubble[1];
                    break;
                case CAT.EVIL:
                    cardBack.sprite = sprtThoughtBubble[0];
                    break;
            }
        }
        /// <summary>
        /// Only the four listed colours change anything; other values return with the sprites
        /// unchanged.
        /// </summary>
        public void ChangeColor(COLOR colorVal)//changes the sprite acording to the color value
        {
            switch (colorVal)
            {
                case COLOR.BLACK:
                    ChangeSpriteToBlack();
                    break;
                case COLOR.RED:
                    ChangeSpriteToRed();
                    break;
                case COLOR.YELLOW:
                    ChangeSpriteToYellow();
                    break;
                case COLOR.GREEN:
                    ChangeSpriteToGreen();
                    break;
            }
        }
        private void ChangeSpriteToRed()//red card obtained by spade value
        {
            // Slot 0 is the div and slot 1 is the icon; each gets the red sprite with the same
            // index, as the other colours do.
            for (int i = 0; i < iconSprite.Length; i++)
                iconSprite[i].sprite = redSprite[i];//revamp
        }
        private void ChangeSpriteToBlack()//black card obtained by hearts
        {
            for (int i = 0; i < iconSprite.Length; i++)
                iconSprite[i].sprite = blackSprite[i];//revamp
        }
        private void ChangeSpriteToYellow()//yellow card obtained by clubs
        {
            for (int i = 0; i < iconSprite.Length; i++)
                iconSprite[i].sprite = yellowSprite[i];//revamp
        }
        private void ChangeSpriteToGreen()//green card obtained by diamonds
        {
            for (int i = 0; i < iconSprite.Length; i++)
                iconSprite[i].sprite = greenSprite[i];//revamp
        }
        /// <summary>
        /// Both this and ChangeItem write slot 0 only, with no change to colorValue or suitValue.
        /// </summary>
        public void ChangeSprite(Sprite sprite)
        {
            iconSprite[0].sprite = sprite;
        }

        public void ChangeItem(Sprite sprt)
        {
            iconSprite[0].sprite = sprt;
        }

        /// <summary>
        /// Picks a suit index other than intSuitIndex at random and shows it in colorVal. For
        /// intSuitIndex 0 the sprite comes from suit 1, 2 or 3. colorValue is set only when
        /// colorVal matches a case.
        /// </summary>
        public void ChangeToSameSuit(int intSuitIndex, COLOR colorVal)
        {
            int other = IntRandomGenerator(intSuitIndex);
            switch (colorVal)//changes the card to same color suit (true)
            {
                case COLOR.BLACK:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(other, COLOR.BLACK);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.RED:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(other, COLOR.RED);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.YELLOW:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(other, COLOR.YELLOW);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.GREEN:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(other, COLOR.GREEN);//revamp
                    colorValue = colorVal;
                    break;
            }
        }

        /// <summary>
        /// Uses intSuitIndex unchanged with the new colour, so only the colour part of the sprite
        /// differs.
        /// </summary>
        public void ChangeToSuitMatchNotColor(int intSuitIndex, COLOR colorVal)
        {
            switch (colorVal)//changes the card to same suit different color (false)
            {
                case COLOR.BLACK:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.BLACK);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.RED:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.RED);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.YELLOW:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.YELLOW);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.GREEN:
                    iconSprite[0].sprite = SuitAsset1.SpriteStages(intSuitIndex, COLOR.GREEN);//revamp
                    colorValue = colorVal;
                    break;
            }
        }

        /// <summary>
        /// Slot 0's object must carry a DoodleTween, which is enabled after the sprite is set.
        /// </summary>
        public void ChangeToDoodle()
        {
            iconSprite[0].sprite = sprtDoodle;
            iconSprite[0].gameObject.GetComponent<DoodleTween>().enabled = true;
        }

        /// <summary>
        /// Collects the indices 0..3 other than intExclusiveNum into a list and returns a random
        /// member. For 3 the result is 0, 1 or 2, and any value outside 0..3 leaves all four in
        /// play.
        /// </summary>
        int IntRandomGenerator(int intExclusiveNum)
        {
            System.Random random = new System.Random();
            System.Collections.Generic.List<int> listInt = new System.Collections.Generic.List<int>();
            listInt.Clear();
            for (int i = 0, intRange = 4; i < intRange; i++)
            {
                if (intExclusiveNum != i)
                    listInt.Add(i);
            }

            return listInt[random.Next(listInt.Count)];
        }

        public void GoldCard()
        {
            goldValue = GameManager3._instance.intGoldValue;
        }

        /// <summary>
        /// The sum of the chances is the upper bound of the draw; for example, {1, 1, 2} draws from
        /// 0 to 4. The loop then compares the draw against each entry in order.
        /// </summary>
        void RandomBomb(float[] fltBombChances)
        {
            float fltMaxRandomValue = 0.0f;//max value for chance    

            for (int i = 0; i < fltBombChances.Length; i++)
            {
                fltMaxRandomValue += fltBombChances[i];//total the probabilities
            }
            float fltJackpot = Random.Range(0.0f, fltMaxRandomValue);
            float fltCompare = 0.0f;

            for (int i = 0; i < fltBombChances.Length; i++)
            {
                if (fltJackpot >= fltCompare && fltJackpot <= fltBombChances[i])
                {
                    break;
                }
                fltCompare = fltBombChances[i];
            }
        }
    }
}
