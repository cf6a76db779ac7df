using HedgehogTeam.EasyTouch;
using UnityEngine;

/// <summary>
/// A button of the scene. A touch that picks its own object calls the MenuController method it is
/// named after, or, on a tutorial popup, PlayPopupTutorial(popupNumber) or CloseTutorials.
/// </summary>
public class Button : MonoBehaviour
{
    public TutorialHandController tutorial;
    public int popupNumber;

    void OnEnable() => EasyTouch.On_TouchStart += On_TouchStart;
    void OnDisable() => EasyTouch.On_TouchStart -= On_TouchStart;

    void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickObject != gameObject) return;
        if (tutorial == null) MenuController.instance.CallMethod(gameObject.name);
        else if (popupNumber > 0) tutorial.PlayPopupTutorial(popupNumber);
        else tutorial.CloseTutorials();
    }
}
