/*
 * Handles EasyTouch taps on the trash can. The first tap shows the trash tutorial popup and saves
 * that it was shown; after that, two taps within 2 seconds reopen it.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class TrashController : MonoBehaviour {
    public GameObject popupTrashTutorial;
    public GameObject transparentLayer;

    public float lastTapTime;
    public float currentTapTime;

    public bool trashTutorialIsOn = true;

    void Start() {
        lastTapTime = 0;
        // Seeds the tap timer with the scene start time, so the first later tap is measured
        // against it.
        currentTapTime = Time.time;
    }

    void OnEnable() {
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void OnDisable() {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void OnDestroy() {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    public void On_TouchStart(Gesture gesture) {
        //If double tapped on trash
        if (gesture.pickObject == gameObject) {
            if (trashTutorialIsOn) {
                OpenTrashTutorialPopup();
                trashTutorialIsOn = false;
                // Saved at once so the automatic popup isn't shown again on later launches.
                SaveLoadManager.SetPlayerInfo();
            }
            else {             
                lastTapTime = currentTapTime;
                currentTapTime = Time.time;
                // Example: taps at 10.0 and 11.5 seconds are 1.5 apart, which is under 2, so the
                // popup opens.
                if ((currentTapTime - lastTapTime) < 2f) {
                    OpenTrashTutorialPopup();
                }
            }
        }   
    }

    public void OpenTrashTutorialPopup()
    {
        MenuController.instance.OpenPopupTrashTutorial();
    }
}
