/*
 * Lets the player drag the object this is attached to with EasyTouch gestures, subscribing to drag
 * start, move and end while enabled. A drag start on a ring or gift object tells its controller it
 * was picked up, a drag end tells it it was dropped, and in between the object follows the touch.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class Drag : MonoBehaviour
{

	private Vector3 deltaPosition;
	public RingObjectController ringObject; // if this gameobject is the ringobject, we need the reference to the controller for it for the dragging gestures.
	public GiftController giftObject;

	/// <summary>
	/// Applied in On_Drag only, so the object jumps 1.35 units up on the first move and stays that
	/// far above the touch point.
	/// </summary>
	Vector3 offset = new Vector3 (0, 1.35f, 0);

	private void OnEnable()
	{
		// Unsubscribed again in both OnDisable and OnDestroy, so a disabled object stops reacting.
		EasyTouch.On_Drag += On_Drag; ;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
	}
	
	// Disable / Unsubsctibe fo events
	private void OnDisable()
	{
		UnsubscribeEvent();
	}
	
	private void OnDestroy()
	{
		UnsubscribeEvent();
	}
	
	void UnsubscribeEvent()
	{
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
	}
	

	void On_DragStart( Gesture gesture )
	{
		// Every enabled Drag receives each gesture, so this check limits handling to the touched
		// object.
		if (gesture.pickObject == gameObject) {
			if (gesture.pickObject.tag == "RingObject") {
				ringObject.PickUpRingObject ();
			} else if (gesture.pickObject.tag == "BrushGift" || gesture.pickObject.tag == "HammerGift") {
				giftObject.PickUpGiftObject (gesture.pickObject);
			}
			Vector3 tPosition = gesture.GetTouchToWordlPoint (5);
			// Keeps the grab offset so the object's centre does not snap to the touch point.
			deltaPosition = tPosition - transform.position;
		}
	}

	void On_Drag( Gesture gesture )
	{
		if (gesture.pickObject == gameObject) {
			Vector3 tPosition = gesture.GetTouchToWordlPoint (5);
			transform.position = tPosition - deltaPosition + offset;
		}
	}

	void On_DragEnd( Gesture gesture )
	{
		if (gesture.pickObject == gameObject) {
			if (gesture.pickObject.tag == "RingObject") {
				ringObject.DropRingObject ();
			} else if (gesture.pickObject.tag == "BrushGift" || gesture.pickObject.tag == "HammerGift") {
				giftObject.DropGiftObject (gesture.pickObject);
			}
		}
	}
}
