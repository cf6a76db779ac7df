/*
 * Handles a spawned hammer or brush gift being dragged onto the grid. While it is held, Update
 * picks the nearest grid cell among those its trigger overlaps and highlights that cell. On drop,
 * a chosen cell other than the gift's parent starts a coroutine: the brush recolours that cell
 * ring's outer ring, the hammer removes and destroys the ring, and both then call RestartGiftCount
 * and destroy the gift. A drop with no target snaps the gift back onto the box. Pick-up and drop
 * each toggle every grid cell collider, so they must alternate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftController : MonoBehaviour {

    /// <summary>
    /// Filled and emptied by the trigger callbacks; holds each overlapping grid cell once.
    /// </summary>
    public List<GameObject> collidingGridCells;
    public GiftBoxController giftBoxController;
    public SpriteRenderer giftImage;
    public Animator hammerAnimator;
    public Animator brushAnimator;
    public CircleCollider2D giftCollider;
    /// <summary>
    /// Equal to the parent object when there is no target, which DropGiftObject reads as snap back.
    /// </summary>
    public GameObject gridCellToDrop;
    public GameObject highlightedCell;
    public GameObject highlighter;

    public float currentDistanceFromCell;
    public bool isPickedUp;
    public bool isDropped;

    private BoxCollider2D gridCollider;
    /// <summary>
    /// Starting value for the nearest-cell search; a cell 15 units or more away is never chosen.
    /// </summary>
    public float lastDistanceFromCell = 15.0f;
    private GameObject gridCell;
    private GridManager gM;
    private RingObjectController ringObjectController;
    /// <summary>
    /// Index into GameManager.colorArray; stays 0 if the clone name matches no case.
    /// </summary>
    private int brushColorIndex;

    /// <summary>
    /// Created once and reused by each coroutine yield.
    /// </summary>
    private WaitForSeconds paintAnimationDelay = new WaitForSeconds(0.5f);
    private WaitForSeconds breakAnimationDelay = new WaitForSeconds(0.6f);

    // Use this for initialization
    void Start () {
        giftBoxController = GameObject.FindWithTag("GiftBox").GetComponent<GiftBoxController>();

        // Colour comes from the instantiated clone name, HD or not; for example RedBrush_HD(Clone)
        // gives 3.
        if (gameObject.tag == "BrushGift")
        {
            switch (gameObject.name)
            {
                case "BlueBrush(Clone)":
                case "BlueBrush_HD(Clone)":
                    brushColorIndex = 1;
                    break;

                case "GreenBrush(Clone)":
                case "GreenBrush_HD(Clone)":
                    brushColorIndex = 2;
                    break;

                case "RedBrush(Clone)":
                case "RedBrush_HD(Clone)":
                    brushColorIndex = 3;
                    break;

                case "OrangeBrush(Clone)":
                case "OrangeBrush_HD(Clone)":
                    brushColorIndex = 4;
                    break;

                case "YellowBrush(Clone)":
                case "YellowBrush_HD(Clone)":
                    brushColorIndex = 5;
                    break;
            }
        }

        // get the parent GameObject
        gridCellToDrop = transform.parent.gameObject;

    }
	
	// Update is called once per frame
	void Update () {
        if ( isPickedUp && !isDropped )
        {
            DetermineDropPlace();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only grid cells are tracked, and the Contains check keeps out duplicates.
        if (other.CompareTag("GridCell") && !collidingGridCells.Contains(other.gameObject))
        {
            collidingGridCells.Add(other.gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (collidingGridCells.Contains(other.gameObject))
        {
            collidingGridCells.Remove(other.gameObject);
        }
    }

    #region User Input - Pick up and Drop

    public void PickUpGiftObject( GameObject gift )
    {
        isPickedUp = true;
        // Flips every cell collider; a second call from the drop restores the previous state.
        SwitchActiveColliders();

        if (gift.tag == "HammerGift")
        {
            hammerAnimator.SetBool("HammerIsPicked", true);
        }

        // Only the hand image is hidden; the hand object stays active.
        if ( giftBoxController.tutorHand.activeSelf ) 
        {
            giftBoxController.tutorHandImage.enabled = false;
        }

    }

    public void DropGiftObject( GameObject gift )
    {
        SwitchActiveColliders();
        TurnOffHighlightedCell();       

        // The target differs from the parent only if DetermineDropPlace found a cell during the
        // drag.
        if ( gridCellToDrop != transform.parent.gameObject )
        {
            isDropped = true;
            // Disabling the collider stops further trigger contacts while the animation runs.
            giftCollider.enabled = false;
            gM = gridCellToDrop.GetComponent<GridManager>();
            ringObjectController = gM.ringWithin;

            if (gift.tag == "BrushGift")
            {
                // Hides the gift sprite while the paint animation plays on the cell.
                giftImage.enabled = false;
                StartCoroutine(PaintOuterRing());
            }
            else if (gift.tag == "HammerGift")
            {
                StartCoroutine(HitTheRing());
            }
        }
        else
        {
            // replace the gift to the original position
            transform.position = transform.parent.position;
            // Snaps back onto the box at z -1, in front of it.
            transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            isPickedUp = false;
            if (gift.tag == "HammerGift")
            {
                hammerAnimator.SetBool("HammerIsPicked", false);
            }

        }

    }

    #region SwitchActiveColliders()
    /// <summary>
    /// Toggles rather than sets, so the result depends on how many calls were made before.
    /// </summary>
    public void SwitchActiveColliders()
    {
        for (int i = 0; i < GameManager.instance.gridHeigth; i++)
        {
            for (int j = 0; j < GameManager.instance.gridWidth; j++)
            {
                // grids2D is indexed by column then row, so j runs over width and i over height.
                gridCollider = GameManager.instance.grids2D[j, i].collider;
                if (gridCollider.enabled)
                {
                    gridCollider.enabled = false;
                }
                else
                {
                    gridCollider.enabled = true;
                }
            }
        }
    }
    #endregion

    #region DetermineDropPlace()
    public void DetermineDropPlace()
    {
        if (collidingGridCells.Count > 0)
        {
            // Keeps the closest cell: with distances 0.8 and 0.5 the 0.5 cell becomes the target.
            for (int i = 0; i < collidingGridCells.Count; i++)
            {
                gridCell = collidingGridCells[i];
                currentDistanceFromCell = Vector3.Distance(transform.position, gridCell.transform.position);
                if (currentDistanceFromCell < lastDistanceFromCell)
                {
                    lastDistanceFromCell = currentDistanceFromCell;
                    gridCellToDrop = gridCell;
                }
            }

            // The highlight is switched only when the target changes, turning off the previous
            // cell's highlighter first.
            if (highlightedCell != gridCellToDrop)
            {
                TurnOffHighlightedCell();
                highlighter = gridCellToDrop.GetComponent<GridManager>().highlighter;
                highlighter.SetActive(true);
                highlightedCell = gridCellToDrop;
            }

            // Reset after each scan so the next frame compares afresh; without it only ever closer
            // cells could win.
            lastDistanceFromCell = 15.0f;
        }
        else
        {
            TurnOffHighlightedCell();
            highlightedCell = null;
            // With no contacts the target returns to the parent, so a drop now snaps back.
            gridCellToDrop = transform.parent.gameObject;
            lastDistanceFromCell = 15.0f;
        }

    }
    #endregion

    #region TurnOffHighlightedCell()
    public void TurnOffHighlightedCell()
    {
        if (highlighter != null)
        {
            highlighter.SetActive(false);
        }
    }
    #endregion

    #endregion

    #region BrushGift Animation

    IEnumerator PaintOuterRing()
    {
        gM.paintAnimationRenderer.color = GameManager.instance.colorArray[brushColorIndex];
        // The tinted splat animation plays on the cell before the ring changes colour.
        gM.paintAnimator.gameObject.SetActive(true);
        SoundManager.instance.PlaySingle(gM.paintSplatClip);
        // Waits 0.5 s so the splat is visible before the recolour.
        yield return paintAnimationDelay;
        ringObjectController.outerRingRend.color = GameManager.instance.colorArray[brushColorIndex];
        // The stored colour index is what HitTheRing later reads for the break particle colour.
        ringObjectController.outerRingColor = brushColorIndex;
        GameManager.instance.brushIsUsed = true;
        GameManager.instance.paintedRingObject = ringObjectController;
        gM.paintAnimator.gameObject.SetActive(false);
        giftBoxController.RestartGiftCount();
        Destroy(gameObject);
    }
    #endregion

    #region HammerGift Animation

    IEnumerator HitTheRing()
    {
        hammerAnimator.SetBool("HammerIsHit", true);

        // The ring leaves the board at once; its visuals are destroyed only after the 0.6 s delay.
        ringObjectController.RemoveRingObjectFromBoard();

        yield return breakAnimationDelay;
        SoundManager.instance.PlaySingle(gM.ringBreakClip);
        // Break particles take the ring's outer colour from colorArray.
        gM.breakFX.startColor = GameManager.instance.colorArray[ringObjectController.outerRingColor];
        gM.breakFX.Play();
        ringObjectController.DestroyRingObject();
        giftBoxController.RestartGiftCount();

        Destroy(gameObject);
    }
    #endregion

}
