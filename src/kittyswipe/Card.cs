/*
 * Controls how one card looks and what cat it carries. ChangeColor fills both icon slots from one
 * of four colour sets. ChangeToSameSuit and ChangeToSuitMatchNotColor replace only slot 0 with a
 * sprite from SuitAsset.SpriteStages and record the new colorValue. PowerUp spawns a cat prefab
 * for a CAT value, keeps it in goCat with its start position, and picks the thought-bubble art on
 * the card back. GoldCard copies the current gold value from the GameManager3 singleton, so that
 * manager must exist when it is called.
 */
using UnityEngine;

namespace kittyswipe
{
    public class Card : MonoBehaviour {

        public SUIT suitValue;//checks what suit value the card has
        public COLOR colorValue;//checks what color/value the card have
        public int goldValue;//checks the number appearance of a card according to the gold card value

        //revamp
        [SerializeField]
        SpriteRenderer[] iconSprite = new SpriteRenderer[2];//0 - div | 1 - icon

        /// <summary>
        /// Colour sets are read by slot index, so each one needs at least as many entries as
        /// iconSprite has slots.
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
        /// Index 0 is the bubble for most cat types; index 1 is used for CAT.DOG.
        /// </summary>
        [SerializeField]
        Sprite[] sprtThoughtBubble = new Sprite[2];

        [SerializeField]
        SpriteRenderer cardBack;

        /// <summary>
        /// Indexed by the integer value of CAT in PowerUp, so the prefab order must follow the enum
        /// order.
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
        /// The spawned cat is parented to the card's grandparent, so it sits beside the card's
        /// container rather than moving with the card. Setting transform.parent keeps the world
        /// position, so catStartPos is where Instantiate placed the prefab.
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
        /// Types not listed leave the card back unchanged. The DOG case raises the back by 0.3 and
        /// adds 0.3 to its y scale on top of the current values, so calling it twice on one card
        /// stacks to 0.6.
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
        /// A COLOR value outside the four cases leaves the sprites as they are.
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
            // iconSprite has two slots: 0 is the div and 1 is the icon. Each takes the red sprite
            // with the same index, as the other colours do.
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
        /// ChangeSprite and ChangeItem both replace only slot 0 and leave slot 1 and colorValue
        /// untouched.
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
        /// The suit passed to SpriteStages is never intSuitIndex itself but a random other index
        /// from 0..3, with the colour kept as colorVal. For example, intSuitIndex 2 yields 0, 1 or
        /// 3. Only slot 0 changes.
        /// </summary>
        public void ChangeToSameSuit(int intSuitIndex, COLOR colorVal)
        {
            int other = IntRandomGenerator(intSuitIndex);        
            switch (colorVal)//changes the card to same color suit (true)
            {
                case COLOR.BLACK:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(other, COLOR.BLACK);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.RED:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(other, COLOR.RED);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.YELLOW:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(other, COLOR.YELLOW);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.GREEN:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(other, COLOR.GREEN);//revamp
                    colorValue = colorVal;
                    break;
            }           
        }

        /// <summary>
        /// Keeps intSuitIndex and applies colorVal, so the card shows the given suit in the new
        /// colour. A colour outside the four cases changes nothing.
        /// </summary>
        public void ChangeToSuitMatchNotColor(int intSuitIndex, COLOR colorVal)
        {
            switch (colorVal)//changes the card to same suit different color (false)
            {
                case COLOR.BLACK:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.BLACK);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.RED:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.RED);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.YELLOW:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.YELLOW);//revamp
                    colorValue = colorVal;
                    break;
                case COLOR.GREEN:
                    iconSprite[0].sprite = SuitAsset.SpriteStages(intSuitIndex, COLOR.GREEN);//revamp
                    colorValue = colorVal;
                    break;
            }
        }
                
        /// <summary>
        /// Requires a DoodleTween component on slot 0's object, which is switched on here.
        /// </summary>
        public void ChangeToDoodle()
        {
            iconSprite[0].sprite = sprtDoodle;
            iconSprite[0].gameObject.GetComponent<DoodleTween>().enabled = true;
        }

        /// <summary>
        /// Builds the list 0..3 without intExclusiveNum and returns one entry at random. With
        /// intExclusiveNum 1 the choices are 0, 2 and 3. An argument outside 0..3 excludes nothing.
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
        /// The draw range is the sum of all chances: {0.2, 0.3, 0.5} gives Random.Range(0, 1.0). An
        /// empty array gives a range of 0 to 0.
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
