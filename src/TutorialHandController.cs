/*
 * Runs an in-game tutorial made of a dimming overlay, a chain of six popups and then looping hand
 * animations that point at grid cells. StartTutorial fills the color and position arrays from
 * GameManager for each row of targetCoordinates, fades the overlay in, slides the first popup in
 * and then enables the animator. PlayPopupTutorial steps through the popups; after the last one it
 * either returns to the menu, when launched from settings, or starts hand step 0. PlayTutorial
 * tints the rings and runs MoveHand for one step, and an index past the last target marks the
 * tutorial completed. StartTutorial must run before PlayTutorial, which reads the arrays it fills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialHandController : MonoBehaviour
{
    public Animator gameTutorialAnimator1;
    public GameObject[] popupGameTutorial = new GameObject[6];
    public GameObject transparentLayer;
    public SpriteRenderer transparentLayerRend;
    public GameObject tutorHand;
    public Transform nextRingTransform;
    public SpriteRenderer outerRingRend;
    public SpriteRenderer innerCircleRend;
    /// <summary>
    /// Each row is a {row, column} pair into GameManager.grids2D, and the row count (2 here) sets
    /// how many hand steps exist; the color arrays share the same step index.
    /// </summary>
    public int[,] targetCoordinates = {{2,1},{0,4}};
    public Vector3[] targetPositions;
    /// <summary>
    /// Indices into GameManager.colorArray, one per step.
    /// </summary>
    public int[] innerCircleColors;
    public int[] outerRingColors;
    public float speed = 1.0F;
    public bool playTutorialsFromSettingMenu;
    private float startTime;   
    private float journeyLength;
    public Vector3 startPosition;
    private Vector3 endPosition;
    public bool playTutorial;
    public int tutorialNumber;
    /// <summary>
    /// Cached so each yield reuses one wait object instead of making a new one.
    /// </summary>
    private WaitForSeconds waitTimeBetweenAnimations = new WaitForSeconds(0.5f);
    private WaitForSeconds delay = new WaitForSeconds(0.3f);

    private void Start()
    {
        // The hand goes back to this point after every move; z is forced to -3, the same z
        // MoveHand gives the target, so the hand moves only in x and y.
        startPosition = nextRingTransform.position;
        startPosition.z = -3;
        tutorialNumber = 0;
    }

    public void StartTutorial()
    {
        innerCircleColors = DetermineInnerCircleColors();
        outerRingColors = DetermineOuterRingColors();
        targetPositions = DetermineMovementTargets();
        // Alpha is zeroed before the overlay is shown so the fade in ShowTutorialPopups starts
        // from fully transparent.
        Color transparentColor = transparentLayerRend.color;
        transparentColor.a = 0;
        transparentLayerRend.color = transparentColor;
        transparentLayer.SetActive(true);
        StartCoroutine(ShowTutorialPopups(0.4f));
        GameController.instance.gameIsPaused = true;
    }

    private IEnumerator ShowTutorialPopups(float time)
    {
        yield return delay;
        transparentLayer.SetActive(true);
        Color startingColor = transparentLayerRend.color;
        Color newColor = startingColor;
        newColor.a = 0.65f; 
        float elapsedTime = 0f;
        // Lerp factor is elapsed/time; with time 0.4 and a start alpha of 0, at 0.2 seconds the
        // alpha is 0.325.
        while (elapsedTime < time)
        {
            transparentLayerRend.color = Color.Lerp(startingColor, newColor, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        yield return delay;
        GameObject popup = popupGameTutorial[0];
        popup.SetActive(true);
        Vector3 startingPosition = popup.transform.localPosition;
        Vector3 newPosition = new Vector3(0f,0f,-1f);
        elapsedTime = 0f;
        while (elapsedTime < time)
        {
            popup.transform.localPosition = Vector3.Lerp(startingPosition, newPosition, (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The loop exits with a factor still below 1, so the popup is snapped onto the exact
        // target.
        popup.transform.localPosition = newPosition;
        yield return delay;
        gameTutorialAnimator1.enabled = true;
    }

    /// <summary>
    /// popupNumber is the 1-based number of the popup just finished: 3 hides element 2 and shows
    /// element 3. Values 1 to 5 advance, 6 or more closes the chain, and the value must be at least
    /// 1.
    /// </summary>
    public void PlayPopupTutorial(int popupNumber)
    {
        if(popupNumber < 6)
        {
            GameObject currentPopup = popupGameTutorial[popupNumber - 1];
            GameObject nextPopup = popupGameTutorial[popupNumber];
            currentPopup.SetActive(false);
            nextPopup.SetActive(true);
        }
        else
        {
            GameObject finalPopup = popupGameTutorial[5];
            finalPopup.SetActive(false);
            transparentLayer.SetActive(false);
            if(playTutorialsFromSettingMenu)
            {
                playTutorialsFromSettingMenu = false;
                MenuController.instance.CallMethod("ClosePopupTutorials");
            }
            else
            {
                PlayTutorial(0);
                // Turns the last collider in GameManager.collidersToTurnoff back on once the
                // popups are over.
                GameManager.instance.collidersToTurnoff[GameManager.instance.collidersToTurnoff.Length - 1].enabled = true;
            }
        }
    }

    /// <summary>
    /// The parameter hides the field of the same name, so the field is not changed here.
    /// </summary>
    public void PlayTutorial(int tutorialNumber)
    {
        if(tutorialNumber < targetCoordinates.GetLength(0))
        {
            tutorHand.SetActive(true);
            playTutorial = true;
            Color innerCircleColor = GameManager.instance.colorArray[innerCircleColors[tutorialNumber]];
            // Color index 0 keeps its own alpha, while any other inner color is drawn half
            // transparent; the outer ring is always half transparent.
            if(innerCircleColors[tutorialNumber] != 0)
            {
                innerCircleColor.a = 0.5f;
            }
            innerCircleRend.color = innerCircleColor;
            Color outerRingColor = GameManager.instance.colorArray[outerRingColors[tutorialNumber]];
            outerRingColor.a = 0.5f;
            outerRingRend.color = outerRingColor;
            StartCoroutine("MoveHand",targetPositions[tutorialNumber]);
        }
        else
        {
            GameController.instance.tutorialCompleted = true;
            GameManager.instance.exitingTutorial = true;
        }
    }

    /// <summary>
    /// Also stores the result in targetPositions; for example row {2,1} yields the world position
    /// of grids2D[2,1].
    /// </summary>
    public Vector3[] DetermineMovementTargets()
    {
        int tutorialCount = targetCoordinates.GetLength(0);
        targetPositions = new Vector3[tutorialCount];
        for(int i = 0; i < tutorialCount; i++)
        {
            int r = targetCoordinates[i,0];
            int c = targetCoordinates[i,1];
            targetPositions[i] = GameManager.instance.grids2D[r,c].gameObject.transform.position;
        }
        return targetPositions;
    }

    public int[] DetermineInnerCircleColors()
    {
        int tutorialCount = targetCoordinates.GetLength(0);
        innerCircleColors = new int[tutorialCount];
        for(int i = 0; i < tutorialCount; i++)
        {
            // Column 1 of tutorialUpcomingRing holds the inner circle color index;
            // DetermineOuterRingColors reads column 2.
            innerCircleColors[i] = GameManager.instance.tutorialUpcomingRing[i,1];    
        }
        return innerCircleColors;
    }

    public int[] DetermineOuterRingColors()
    {
        int tutorialCount = targetCoordinates.GetLength(0);
        outerRingColors = new int[tutorialCount];
        for(int i = 0; i < tutorialCount; i++)
        {
            outerRingColors[i] = GameManager.instance.tutorialUpcomingRing[i,2];
        }
        return outerRingColors;
    } 

    /// <summary>
    /// Each pass waits 0.5 s, then moves the hand toward the target with a factor of elapsed time ×
    /// speed / journeyLength. The lerp starts from the current position, so the motion slows as it
    /// nears the end: with journeyLength 4 and speed 1, after one second the factor is 0.25. It
    /// stops within 0.01, waits, then jumps back to startPosition. playTutorial is checked only
    /// after a whole pass, so at least one pass always runs.
    /// </summary>
    IEnumerator MoveHand(Vector3 target)
    {   
        do
        {
            yield return waitTimeBetweenAnimations;
            startTime = Time.time;
            endPosition = target;
            endPosition.z = -3;
            journeyLength = Vector3.Distance(startPosition, endPosition);
            while(Vector3.Distance(tutorHand.transform.position, endPosition) > 0.01f)
            {
                float distCovered = (Time.time - startTime) * speed;
                float fracJourney = distCovered / journeyLength;
                tutorHand.transform.position = Vector3.Lerp(tutorHand.transform.position, endPosition, fracJourney);
                yield return null;
            }
            yield return waitTimeBetweenAnimations;
            tutorHand.transform.position = startPosition;
        }while(playTutorial == true);
        tutorHand.transform.position = startPosition;
        tutorHand.SetActive(false);
    }

    /// <summary>
    /// Replays the popups from the settings menu without the fade or slide: popup 0 is placed
    /// directly, the game is paused and the menu records which popup is open.
    /// </summary>
    public void ShowTutorials()
    {
        gameTutorialAnimator1.enabled = true;
        popupGameTutorial[0].transform.localPosition = new Vector3(0f,0f,-1f);
        popupGameTutorial[0].SetActive(true);
        GameController.instance.gameIsPaused = true;
        MenuController.instance.currentPopup = "SettingTutorials";
    }

    /// <summary>
    /// Hides the overlay and every popup, clears the settings flag and asks MenuController to close
    /// the tutorial popup.
    /// </summary>
    public void CloseTutorials()
    {
        transparentLayer.SetActive(false);
        for(int i = 0; i < popupGameTutorial.Length; i++)
        {
            popupGameTutorial[i].SetActive(false);
        }
        playTutorialsFromSettingMenu = false;
        MenuController.instance.CallMethod("ClosePopupTutorials");
    }
}
