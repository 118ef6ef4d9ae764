/*
 * Reacts on behalf of a cat whose root is this object's parent. It sets or plays the good or bad
 * Animator state, tweens the parent, spawns ice, explosion and other effects under it, removes
 * timed effects with coroutines, and plays sounds through the Audio singleton. Particle effects go
 * to GameManager3 when that singleton exists and to GameManagerTutorial otherwise. LolaWalking
 * moves a character between five Recruitment locations, and the tween's completion calls
 * LolaReachDestination to commit the move. hasShouted, reset by PrepareLolaShout, lets
 * OnLolaNidoraShout shake the door once per cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using utilities;

namespace kittyswipe
{
public class CatAnimationEvents : MonoBehaviour {
    /// <summary>
    /// Each Awake overwrites it, so with several instances only the last one to wake is reachable.
    /// </summary>
    public static CatAnimationEvents _instance;
    /// <summary>
    /// 0 picks the good reaction in both GoodBadEvent methods; any other value picks bad.
    /// </summary>
    public int intCatState;
    public int intCatDir;
    /// <summary>
    /// Chooses the tween in TweenCatPosition (0 to 3) and, when 1, the layer of the ice effect;
    /// other values skip both.
    /// </summary>
    public int intCatDirection;
    public GameObject goIceFx;
    public GameObject goExplosion;
    public GameObject goHoboEffect;
    public GameObject goSuperheroBubble;

    public int intLolaLocation;
    public int intNextLolaLocation;
    /// <summary>
    /// Candidates for LolaWalking. Each is an index into Recruitment._instance.transLocations,
    /// which needs at least five entries.
    /// </summary>
    int[] intLolaIndex = new int[5] { 0, 1, 2, 3, 4 };
    public bool hasShouted;
    List<int> listLolaIndex = new List<int>();

    void Awake()
    {
        _instance = this;
    }
    // Use this for initialization
    void Start()
    {
        intLolaLocation = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnLolaNidoraShout()
    {
        if (!hasShouted)
        {
            hasShouted = true;
            Recruitment._instance.ShakeDoor();
        }        
    }

    public void CatDestroy()
    {
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    /// <summary>
    /// GetComponentInParent checks this object first and then its ancestors, and the trigger lets
    /// the Animator's transitions decide. GoodBadEvent2 instead calls Play on this object's own
    /// Animator, which jumps to the state at once. Both then start the tween.
    /// </summary>
    public void GoodBadEvent()//cat go to board after clicking a category button, just+
    {
        if (this.intCatState == 0)
            this.gameObject.GetComponentInParent<Animator>().SetTrigger("good");
        else
            this.gameObject.GetComponentInParent<Animator>().SetTrigger("bad");
        TweenCatPosition();
    }

    public void GoodBadEvent2()//cat go to board after clicking a category button, just+
    {
        if (this.intCatState == 0)
            this.gameObject.GetComponent<Animator>().Play("good");
        else
            this.gameObject.GetComponent<Animator>().Play("bad");
        TweenCatPosition();
    }

    public void CatOutro()//for goodbye transition
    {
    }


    /// <summary>
    /// The effect sits one unit above the cat root. For direction 1, it and all its children move
    /// to the "Game" layer.
    /// </summary>
    public void IceCatFx()
    {
        GameObject goFx = Instantiate(goIceFx);
        goFx.transform.parent = this.gameObject.transform.parent;
        goFx.transform.localPosition = new Vector3(0, 1, 0);
        switch (intCatDirection)
        {
            case 0:
                break;
            case 1:
                Utilities.ChangeLayerRecursively(goFx, "Game");
                break;
        }
        
    }

    IEnumerator DestroyGOWithTime(GameObject GO, float time)
    {
        yield return new WaitForSeconds(time);
        if(GO != null)
            Destroy(GO);
    }

    /// <summary>
    /// All cases move the parent in local space over 0.5 s with easeOutExpo. Directions 0 and 1
    /// lift it 1.5 above its current y and direction 2 lifts it by 1, so y 2 ends at 3.5 or 3.
    /// Direction 3 sets x to 1.5 outright rather than adding to it.
    /// </summary>
    void TweenCatPosition()
    {
        switch (intCatDirection)
        {
            case 0:
                iTween.MoveTo(this.gameObject.transform.parent.gameObject, iTween.Hash("islocal", true, "y", this.gameObject.transform.parent.gameObject.transform.localPosition.y + 1.5f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
                break;
            case 1:
                iTween.MoveTo(this.gameObject.transform.parent.gameObject, iTween.Hash("islocal", true, "y", this.gameObject.transform.parent.gameObject.transform.localPosition.y + 1.5f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
                break;
            case 2:
                iTween.MoveTo(this.gameObject.transform.parent.gameObject, iTween.Hash("islocal", true, "y", this.gameObject.transform.parent.gameObject.transform.localPosition.y + 1f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
                break;
            case 3:
                iTween.MoveTo(this.gameObject.transform.parent.gameObject, iTween.Hash("islocal",true, "x", 1.5f, "easetype", iTween.EaseType.easeOutExpo, "time", 0.5f));
                break;
        }

    }

    /// <summary>
    /// The coroutine belongs to this component, so it stops if this object is destroyed or
    /// deactivated first.
    /// </summary>
    void ParticleEffect()
    {
        if (GameManager3._instance != null)
        {
            StartCoroutine(GameManager3._instance.ParticleEffect(this.gameObject.transform.parent.gameObject));
            Audio.audioControlInstance.PlaySFX("correctswipe");
        }
        else
        {
            StartCoroutine(GameManagerTutorial._instance.ParticleEffect(this.gameObject.transform.parent.gameObject));
            Audio.audioControlInstance.PlaySFX("correctswipe");
        }
        
    }
    /// <summary>
    /// With GameManager3 present, the bad effect and "wrongswipe" run; without it, the tutorial's
    /// ParticleEffect and "correctswipe" run.
    /// </summary>
    void BadParticleEffect()
    {
        if(GameManager3._instance != null)
        {
            StartCoroutine(GameManager3._instance.BadParticleEffect(this.gameObject.transform.parent.gameObject));
            Audio.audioControlInstance.PlaySFX("wrongswipe");
        }
        else
        {
            StartCoroutine(GameManagerTutorial._instance.ParticleEffect(this.gameObject.transform.parent.gameObject));
            Audio.audioControlInstance.PlaySFX("correctswipe");
        }
        
    }
    void ParticleEffectSFX()
    {
        if (GameManager3._instance != null)      
            Audio.audioControlInstance.PlaySFX("correctswipe");
        
        else     
            Audio.audioControlInstance.PlaySFX("correctswipe");        
    }
    void BadParticleEffectSFX()
    {
        if (GameManager3._instance != null)       
            Audio.audioControlInstance.PlaySFX("wrongswipe");
        
        else       
            Audio.audioControlInstance.PlaySFX("correctswipe");
        
    }

    void ActivateTapButton(CAT cat)
    {
        LobbyCatAnimations.instance.TapButtonActivation(true, LobbyCatAnimations.instance.SearchForLocationIndex(cat));       
    }

    /// <summary>
    /// Placed half a unit right and 3.5 up at half scale, then moved to the "Location5" layer with
    /// sort order 200. BombExplosionDuration removes it after 0.8 s and also returns the cat to
    /// idle.
    /// </summary>
    void BombExplosion()
    {
        GameObject go = Instantiate(goExplosion);
        go.GetComponentInChildren<Animator>().Play("Explosion2");
        go.transform.parent = this.gameObject.transform.parent;
        go.transform.localPosition = new Vector3(0.5f, 3.5f, 0);
        go.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        Utilities.ChangeLayerRecursively(go, "Location5");
        LobbyCatAnimations.ChangeOrderLayer(go, 200);
        StartCoroutine(BombExplosionDuration(go));
    }

    IEnumerator BombExplosionDuration(GameObject go)
    {
        yield return new WaitForSeconds(0.8f);
        Destroy(go);
        LobbyCatAnimations.instance.ToIdle(this.gameObject.transform.parent.gameObject);
    }

    public void BackToIdle()
    {
        LobbyCatAnimations.instance.ToIdle(this.gameObject.transform.parent.gameObject);
    }

    public void HoboEffect()
    {
        GameObject go = Instantiate(goHoboEffect);
        go.transform.parent = this.gameObject.transform.parent;
        go.transform.localPosition = new Vector3(0, 0.6f, 0);
        go.transform.localScale = new Vector3(2f, 2f, 2f);
        StartCoroutine(HoboEffectDuration(go));
    }
    IEnumerator HoboEffectDuration(GameObject go)
    {
        yield return new WaitForSeconds(1f);
        Destroy(go);
    }

    /// <summary>
    /// Negating the parent's x scale mirrors the whole cat, and a second call restores it.
    /// FitnessInstructorFlip does the same for this object only.
    /// </summary>
    public void IdleReverse()
    {
        base.transform.parent.localScale = new Vector3(base.transform.parent.localScale.x * -1, base.transform.parent.localScale.y, base.transform.parent.localScale.z);
    }

    public void SuperheroCatBubble()
    {
        goSuperheroBubble.GetComponent<Animator>().Play("bubbles");
    }

    public void FitnessInstructorFlip()
    {
        this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x * -1, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
    }

    public void PrepareLolaShout()
    {
        hasShouted = false;
    }

    public void GetNextLocation()
    {
    }

    /// <summary>
    /// The list is rebuilt each call from the five indices minus the current spot, so the next spot
    /// always differs; at location 2 the choices are 0, 1, 3 and 4. walkIndex is 3 for a lower
    /// target and 2 for a higher one. At equal height it is 1 for a target to the right and 0
    /// otherwise.
    /// </summary>
    public void LolaWalking()
    {
        listLolaIndex.Clear();
        listLolaIndex.AddRange(intLolaIndex);
        listLolaIndex.Remove(intLolaLocation);
        intNextLolaLocation = listLolaIndex[Random.Range(0, listLolaIndex.Count)];
        //a/impi pag same layer : animate x, first impi ============================other layers : animate y
        if (Recruitment._instance.transLocations[intLolaLocation].localPosition.y > Recruitment._instance.transLocations[intNextLolaLocation].localPosition.y)
        {
            this.gameObject.GetComponent<Animator>().SetInteger("walkIndex", 3);
        }
        else if (Recruitment._instance.transLocations[intLolaLocation].localPosition.y < Recruitment._instance.transLocations[intNextLolaLocation].localPosition.y)
        {
            this.gameObject.GetComponent<Animator>().SetInteger("walkIndex", 2);
        }
        else
        {
            if (Recruitment._instance.transLocations[intLolaLocation].localPosition.x < Recruitment._instance.transLocations[intNextLolaLocation].localPosition.x)
                this.gameObject.GetComponent<Animator>().SetInteger("walkIndex", 1);
            else
                this.gameObject.GetComponent<Animator>().SetInteger("walkIndex", 0);
        }
        // When isStopTween is set, no tween runs, LolaReachDestination is not called and
        // intLolaLocation keeps the old spot. The "lolawalk" tween lasts 2 s at linear speed and
        // calls back on this object.
        if (!Recruitment._instance.isStopTween)
        {
            iTween.MoveTo(Recruitment._instance.goLolaNidora, iTween.Hash("islocal", true, "position", Recruitment._instance.transLocations[intNextLolaLocation].localPosition, "oncompletetarget", this.gameObject, "oncomplete", "LolaReachDestination", "time", 2f, "easetype", iTween.EaseType.linear, "name", "lolawalk"));
        }        
    }

    /// <summary>
    /// The location is committed only on arrival, so the next LolaWalking starts from the reached
    /// spot.
    /// </summary>
    public void LolaReachDestination()
    {
        intLolaLocation = intNextLolaLocation;
        Recruitment._instance.GetRandomNidoraIdleAnim();
    }
}
}
