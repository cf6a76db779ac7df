/*
 * A draggable ring piece. While it is held, it tracks which grid cells its trigger overlaps and
 * highlights the nearest one. On release it snaps into that cell, returns to its starting slot, or
 * is destroyed over the trash can when enough coins are held. Once placed, it copies the cell's
 * coordinates, locks itself and the cell by disabling colliders, and registers with GameManager as
 * the dropped ring. Neighbor links come from GameManager.ringsOnBoard2D. When GameManager raises
 * OnMatch, a ring flagged isMatched either leaves the board (no inner color) or promotes its inner
 * color to the outer ring.
 */
using System.Collections.Generic;
using UnityEngine;

public class RingObjectController : MonoBehaviour {
    /// <summary>
    /// DetermineDropPlace lowers this during its scan and sets it back to 15 at the end of each
    /// call, so every frame's search starts over; a cell farther than 15 units is never picked.
    /// </summary>
    public float lastDistanceFromCell = 15; //comparisons start from max distance
    public float currentDistanceFromCell;

    /// <summary>
    /// Filled and emptied by OnTriggerEnter2D and OnTriggerExit2D, with no duplicate entries.
    /// </summary>
    public List<GameObject> collidingGridCells;
    /// <summary>
    /// Defaults to the ring's parent, which is its home slot; DropRingObject treats a target equal
    /// to the parent as "go back home" rather than a placement.
    /// </summary>
    public GameObject gridCellToDrop;
    /// <summary>
    /// Compared with gridCellToDrop so the highlighter is swapped only when the nearest cell
    /// changes, not every frame.
    /// </summary>
    public GameObject highlightedCell;

    public GameObject highlighter;
    public Animator highlighterAnimator;

    GameObject trashCan;
    Animator trashAnimator;

    ParticleSystem ringBreakFX;

    public Drag drag;

    /// <summary>
    /// RemoveRingObjectFromBoard walks this list to take this ring out of each neighbor's own list.
    /// </summary>
    public List<RingObjectController> neighbors = new List<RingObjectController>();

    /// <summary>
    /// Both colors are indices into GameManager.colorArray; innerCircleColor 0 means the inner
    /// circle is empty, which Explode treats as the ring being fully cleared.
    /// </summary>
    public int outerRingColor;
    public int innerCircleColor;
    Color transparentColor;

    public bool isMatched;
    public bool isDropped;
    public bool isPickedUp;
    public bool isTrash;

    public int xCoord;
    public int yCoord;

    /// <summary>
    /// Local z for a ring placed in a cell; a ring sent back to its home slot uses twice this, -1.
    /// </summary>
    float posDepth = -0.5f;
    public float animationWaitTime = 0.8f;

    public GridManager gM;
    public CircleCollider2D ringCollider;
    public SpriteRenderer outerRingRend;
    public SpriteRenderer innerCircleRend;

    public AudioClip dropSound;
    public AudioClip sendToTrashSound;

    TutorialHandController tutorial;
    public bool isTutorialRing;

    private void OnEnable()
    {
        // Every enabled ring hears every match broadcast; Explode filters on isMatched.
        GameManager.OnMatch += Explode;
    }

    private void OnDisable()
    {
        GameManager.OnMatch -= Explode;
    }

    private void OnDestroy()
    {
        // Removing a handler that is not subscribed does nothing for a C# event, so repeating
        // OnDisable's unsubscribe here is harmless.
        GameManager.OnMatch -= Explode;
    }

    void Start() {
        // The parent at start is recorded as the home slot that DropRingObject compares against.
        gridCellToDrop = transform.parent.gameObject;
        trashCan = GameObject.FindWithTag("TrashCan");
        trashAnimator = trashCan.GetComponent<Animator>();
        // Passing true includes inactive children, so the break effect is found even if its object
        // starts disabled.
        ringBreakFX = trashCan.GetComponentInChildren<ParticleSystem>(true);
    }

    void Update() {
        // The nearest-cell search runs only while the ring is held and not yet placed; isDropped
        // stops it for good.
        if (isPickedUp && isDropped == false) {
            DetermineDropPlace();
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("GridCell") && collidingGridCells.Contains(other.gameObject) == false) {
            collidingGridCells.Add(other.gameObject);
        }
        else if (other.CompareTag("TrashCan")) {
            // isTrash chooses the trash branch in DropRingObject.
            isTrash = true;
            trashAnimator.SetBool("TrashOpen", true);
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        // Exit matches by list membership, so only cells that were recorded on entry are removed.
        if (collidingGridCells.Contains(other.gameObject)) {
            collidingGridCells.Remove(other.gameObject);
        }
        else if (other.CompareTag("TrashCan")) {
            isTrash = false;
            trashAnimator.SetBool("TrashOpen", false);
        }
    }

    /// <summary>
    /// Finds the nearest overlapping cell by straight-line distance. For example, with cells at 1.2
    /// and 0.7, the scan lowers the minimum to 1.2 and then to 0.7 and keeps the second cell. The
    /// comparison is strict, so on a tie the earlier cell in the list wins.
    /// </summary>
    public void DetermineDropPlace() {
        if (collidingGridCells.Count > 0) {
            for (int i = 0; i < collidingGridCells.Count; i++) {
                currentDistanceFromCell = Vector3.Distance(transform.position, collidingGridCells[i].transform.position);
                if (currentDistanceFromCell < lastDistanceFromCell) {
                    lastDistanceFromCell = currentDistanceFromCell;
                    gridCellToDrop = collidingGridCells[i];
                }
            }
            if (highlightedCell != gridCellToDrop) {
                TurnOffHighlightedCell();
                
                // This local shadows the gM field, so the field, which is assigned only on a real
                // drop, is left unchanged here.
                GridManager gM = gridCellToDrop.GetComponent<GridManager>();
                highlighter = gM.highlighter;
                highlighter.SetActive(true);
                highlightedCell = gridCellToDrop;
            }
            lastDistanceFromCell = 15;
        }
        else {
            // With no overlaps, the highlight is cleared and the target falls back to the home
            // slot.
            TurnOffHighlightedCell();
            highlightedCell = null;
            gridCellToDrop = transform.parent.gameObject;
            lastDistanceFromCell = 15;
        }
    }

    /// <summary>
    /// Uses the highlighter taken from the previously highlighted cell; callers that don't pick a
    /// new cell also set highlightedCell to null themselves.
    /// </summary>
    public void TurnOffHighlightedCell() {
        if (highlightedCell != null) {
            highlighter.SetActive(false);
        }
    }

    /// <summary>
    /// Resolves a release in one of three ways: trash it (if coins allow), place it in the chosen
    /// cell, or snap it back home.
    /// </summary>
    public void DropRingObject() {
        if (isTrash) {
            trashAnimator.SetBool("TrashOpen", false);
            // Trashing needs totalCoinCount of at least trashPrice; otherwise a popup opens and
            // the ring returns home still unplaced.
            if (GameManager.instance.totalCoinCount >= GameManager.instance.trashPrice) {
                // Tints the break effect with the ring's outer color before playing it.
                ringBreakFX.startColor = GameManager.instance.colorArray[outerRingColor];
                ringBreakFX.Play();
                GameManager.instance.UpdateCoinCount();
                SendToTrash();
            }
            else
            {
                MenuController.instance.CallMethod("OpenPopupNotEnoughCoins");
                // The world position is set first, then the local position is overridden, so the
                // ring ends at local (0, 0, -1) inside its home slot.
                transform.position = transform.parent.position;
                transform.localPosition = new Vector3(0, 0, (posDepth * 2));
                isPickedUp = false;
            }
        }
        else {
            SoundManager.instance.PlayRandomized(dropSound);
            if (gridCellToDrop != transform.parent.gameObject) {
                transform.position = gridCellToDrop.transform.position;
                // Reparenting makes the ring part of the new cell's hierarchy; the z value is then
                // set to posDepth.
                transform.parent = gridCellToDrop.transform  ;
                Vector3 newPos = transform.localPosition;
                newPos.z = posDepth;
                transform.localPosition = newPos;
                gM = gridCellToDrop.GetComponent<GridManager>();
                

                xCoord = gM.xCoord;
                yCoord = gM.yCoord;

                isDropped = true;

                TurnOffHighlightedCell();
                // Hands the placed ring to GameManager through these two fields.
                GameManager.instance.objectDropped = true;
                GameManager.instance.droppedRingObject = this;

                // Turning off dragging and both colliders locks the ring in place;
                // RemoveRingObjectFromBoard turns the cell collider back on.
                drag.enabled = false;

                ringCollider.enabled = false;
                gM.collider.enabled = false;

                // tutorial is assigned in PickUpRingObject under the same condition, so a pickup
                // must happen before this drop.
                if (!GameController.instance.tutorialCompleted) {
                    tutorial.tutorialNumber++;
                    tutorial.PlayTutorial(tutorial.tutorialNumber);
                }
            }
            else //if returning to starting position
            {
                transform.position = transform.parent.position;
                transform.localPosition = new Vector3(0, 0, (posDepth * 2));
                isPickedUp = false;

                if (!GameController.instance.tutorialCompleted) 
                {
                    // Replays the current tutorial step without advancing it.
                    tutorial.PlayTutorial(tutorial.tutorialNumber);
                }
            }
        }   
    }

    public void PickUpRingObject() {

        isPickedUp = true;
        if (!GameController.instance.tutorialCompleted)
        {
            // While the tutorial runs, picking up a ring stops the hint hand, resets it to its
            // start position and hides it.
            tutorial = GameManager.instance.tutorial;
            tutorial.playTutorial = false;
            // Stopping a coroutine by string name only affects coroutines that were started with
            // the string overload.
            tutorial.StopCoroutine("MoveHand");
            tutorial.tutorHand.transform.position = tutorial.startPosition;
            GameManager.instance.SetupTutorialColliders(tutorial.tutorialNumber);
            tutorial.tutorHand.SetActive(false);
            
        }
    }

    public void AddNeighbor(RingObjectController r)
    {
        if (neighbors.Contains(r) == false)
        {
            neighbors.Add(r);
        }
    }

    public void RemoveNeighbor(RingObjectController r)
    {
        if (neighbors.Contains(r))
        {
            neighbors.Remove(r);
        }
    }

    /// <summary>
    /// Checks the four orthogonal slots in ringsOnBoard2D, each bounds-checked against gridWidth or
    /// gridHeigth, with xCoord as the first index. For a ring at (0, 2), the "Top" check is skipped
    /// because xCoord - 1 is -1. AddNeighbor keeps repeated calls free of duplicates.
    /// </summary>
    public void CreateNeighborList()
    {
        //Top
        if (xCoord - 1 >= 0)
        {
            if (GameManager.instance.ringsOnBoard2D[xCoord-1, yCoord] != null)
            {
                AddNeighbor(GameManager.instance.ringsOnBoard2D[xCoord - 1, yCoord]);
            }
        }
        //Bottom
        if (xCoord + 1 < GameManager.instance.gridWidth)
        {
            if (GameManager.instance.ringsOnBoard2D[xCoord + 1, yCoord] != null)
            {
                AddNeighbor(GameManager.instance.ringsOnBoard2D[xCoord + 1, yCoord]);
            }
        }
        //Left
        if (yCoord - 1 >= 0)
        {
            if (GameManager.instance.ringsOnBoard2D[xCoord, yCoord - 1] != null)
            {
                AddNeighbor(GameManager.instance.ringsOnBoard2D[xCoord, yCoord - 1]);
            }
        }
        //Right
        if (yCoord + 1 < GameManager.instance.gridHeigth)
        {
            if (GameManager.instance.ringsOnBoard2D[xCoord, yCoord + 1] != null)
            {
                AddNeighbor(GameManager.instance.ringsOnBoard2D[xCoord, yCoord + 1]);
            }
        }
    }

    //Called when a match occured to see if ring touches empty cells or not
    public void Explode()
    {
        if (isMatched)
        {
            // Clearing the flag first means a later OnMatch broadcast won't process this ring
            // again.
            isMatched = false;
            
            PlayOuterAnimation();
            
            //Empty cell check
            if (innerCircleColor == 0) {
                // Unlinking from neighbors, the GameManager arrays and the cell comes before
                // Destroy, which only takes effect at the end of the frame.
                RemoveRingObjectFromBoard();
                DestroyRingObject();
            } else {
                PlayInnerAnimation();
                UpdateRing();
            }
        }        
    }

    public void PlayOuterAnimation() {
        // Plays the cell's match effect in the ring's outer color at 80% alpha; this relies on gM,
        // which is set when the ring was dropped.
        Color color = GameManager.instance.colorArray[outerRingColor];
        color.a = 0.8f;
        gM.matchFX.startColor = color;
        gM.matchFX.Play();
    }

    /// <summary>
    /// Hides the ring's own sprites and shows the cell's animated copy, both tinted with the inner
    /// color.
    /// </summary>
    public void PlayInnerAnimation() {
        innerCircleRend.enabled = false;
        outerRingRend.enabled = false;
        gM.animationIsOn = true;
        gM.innerCircleRenderer.color = GameManager.instance.colorArray[innerCircleColor];
        gM.outerRingRenderer.color = GameManager.instance.colorArray[innerCircleColor];
        gM.innerCircleAnimator.gameObject.SetActive(true);
    }

    /// <summary>
    /// Example: inner 3 and outer 5 become outer 3 and inner 0, so the next match that includes
    /// this ring removes it.
    /// </summary>
    public void UpdateRing() {
        int newOuterRingColor = innerCircleColor;
        outerRingRend.color = GameManager.instance.colorArray[newOuterRingColor];
        outerRingColor = newOuterRingColor;
        innerCircleRend.color = GameManager.instance.colorArray[0];
        innerCircleColor = 0;
    }

    public void RemoveRingObjectFromBoard()
    {
        //Removing from neighbors' neighbor list
        for (int i = 0; i < neighbors.Count; i++)
        {
            RingObjectController neighbor = neighbors[i];
            neighbor.RemoveNeighbor(this);
        }

        //Removing from GameManager arrays
        GameManager.instance.ringsOnBoard.Remove(this);

        GameManager.instance.ringsOnBoard2D[xCoord, yCoord] = null;

        //Removing from Grid Manager
        gM.ringWithin = null;
        // Turns the cell collider back on so other rings can be dropped into that cell again.
        gM.collider.enabled = true;
    }

    public void DestroyRingObject() {
        Destroy(gameObject);
    }

    /// <summary>
    /// Plays the trash sound, asks GameManager to refresh the upcoming rings, then destroys this
    /// object.
    /// </summary>
    public void SendToTrash() {
        SoundManager.instance.PlayRandomized(sendToTrashSound);
        GameManager.instance.UpdateNextRings();
        Destroy(gameObject);
    }
}
