/*
 * Shows gift progress as a ring made of two halves, rotating the rightRingOff and leftRingOff
 * objects as GameManager's giftScore climbs toward giftTotal. UpdateProgressBar reads both values
 * on each call, while CompleteProgress hides both objects and ResetProgressBar shows them again,
 * each zeroing their rotation.
 */
using UnityEngine;

public class CircularProgressBar : MonoBehaviour
{
    public GameObject leftRingOff;
    public GameObject leftRingOn;
    public GameObject rightRingOff;
    public GameObject rightRingOn;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void UpdateProgressBar()
    {
        // Degrees per point: with giftTotal 10 each point is 36, so a score of 3 turns the right
        // ring to -108.
        float onePart = 360f / GameManager.instance.giftTotal;
        if (GameManager.instance.giftScore < 0.5f * GameManager.instance.giftTotal)
        {
            float tempRightRingRotationAngle = GameManager.instance.giftScore * onePart;
            Quaternion targetRotation = Quaternion.Euler(new Vector3(0, 0, -tempRightRingRotationAngle));
            rightRingOff.transform.rotation = targetRotation;

        } else if (GameManager.instance.giftScore < GameManager.instance.giftTotal)
        {
            // Past half, the right object is hidden and the left one turns by the remainder: a
            // score of 7 of 10 gives (7 - 5) * 36 = 72, applied as -72.
            rightRingOff.SetActive(false);
            float tempLeftRingRotationAngle = (GameManager.instance.giftScore - 0.5f * GameManager.instance.giftTotal) * onePart;
            Quaternion targetRotation = Quaternion.Euler(new Vector3(0, 0, -tempLeftRingRotationAngle));
            leftRingOff.transform.rotation = targetRotation;
        } 
        else  // once we reach giftScore == giftTotal
        {
            // Reached when giftScore is at or above giftTotal, so both objects are hidden.
            rightRingOff.SetActive(false);
            leftRingOff.SetActive(false);
        }
    }

    public void CompleteProgress()
    {
        leftRingOff.SetActive(false);
        rightRingOff.SetActive(false);
        rightRingOff.transform.rotation = Quaternion.identity;
        leftRingOff.transform.rotation = Quaternion.identity;
    }

    public void ResetProgressBar()
    {
        rightRingOff.SetActive(true);
        leftRingOff.SetActive(true);
        rightRingOff.transform.rotation = Quaternion.identity;
        leftRingOff.transform.rotation = Quaternion.identity;
    }
}
