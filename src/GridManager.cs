/*
 * Holds one grid cell's coordinates, collider, effect and sound references and the ring inside it.
 * Setting animationIsOn acts as a one-shot trigger: the next Update clears it and schedules
 * StopRingAnimation 0.6 s later, which hides the inner circle animation and shows the ring's
 * renderers again if a ring is present.
 */
using UnityEngine;

public class GridManager : MonoBehaviour {

    public int xCoord;
    public int yCoord;

    public BoxCollider2D collider;
    public ParticleSystem breakFX;
    public ParticleSystem matchFX;
    public ParticleSystem matchGlowFX;
    public GameObject highlighter;
    public Animator highlighterAnimator;
    public Animator paintAnimator;
    public SpriteRenderer paintAnimationRenderer;
    public Animator innerCircleAnimator;
    public SpriteRenderer innerCircleRenderer;
    public SpriteRenderer outerRingRenderer;
    public bool animationIsOn;

    public AudioClip paintSplatClip;
    public AudioClip ringBreakClip;
    
    public RingObjectController ringWithin;

    public void Awake()
    {

    }

    public void Update()
    {
        if ( animationIsOn )
        {
            // Cleared before scheduling so that each setting of the flag schedules only one stop.
            animationIsOn = false;
            Invoke("StopRingAnimation", 0.6f);
        }
    }

    public void StopRingAnimation()
    {
        innerCircleAnimator.gameObject.SetActive(false);
        // A cell may hold no ring, and then only the animation object is hidden.
        if ( ringWithin != null )
        {
            ringWithin.innerCircleRend.enabled = true;
            ringWithin.outerRingRend.enabled = true;
        }
    }

}
