/*
 * Controls the tappable gift box. When GameManager reports a gift is ready, ActivateGiftBox shows
 * the lit box with effects and sound; a tap then picks a random prefab, spawns it inactive as a
 * child and reveals it 0.15 s later. With no gift ready, a tap opens the unlock popup showing
 * either a price or a free label. The first two gifts are forced to fixed prefabs and schedule
 * tutorial popups, with progress saved through SaveLoadManager. RestartGiftCount, called by the
 * spawned gift after use, returns the box to idle; GameManager's thereIsGift and giftOpened flags
 * are the shared state.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using UnityEngine.SceneManagement;
using TMPro;

public class GiftBoxController : MonoBehaviour {


    public GameObject giftBoxOnImage;
    public GameObject giftBoxOffImage;
    public GameObject transparentLayer;
    public GameObject popupHammerGiftTutorial;
    public GameObject popupBrushGiftTutorial;

    // Gift Prefabs, separeted based on the device
    public GameObject[] giftPrefabs;
    /// <summary>
    /// Indexed with the same giftIndex as giftPrefabs, whose Length bounds the random pick, so it
    /// needs at least as many entries in the same order.
    /// </summary>
    public GameObject[] giftPrefabsHD;


    /// <summary>
    /// Most recently spawned gift; RevealGift activates it.
    /// </summary>
    private GameObject gift;

    public CircularProgressBar circularProgressBar;

    public ParticleSystem confettiFX;
    public ParticleSystem confettiRoundFX;
    public ParticleSystem puffFX;

    public AudioClip giftReadySound;
    public AudioClip giftOpenSound;

    public TextMeshPro unlockPriceText;
    public GameObject unlockPrice;
    public GameObject unlockFree;

    private Animator animator;
    private CircleCollider2D giftBoxCollider;

    /// <summary>
    /// While true, the next opened gift is forced and ActivateGiftBox shows the tutorial hand.
    /// </summary>
    public bool firstGift = true;
    public bool giftUnlockIsFree = true;
    /// <summary>
    /// Set when the first gift opens; makes the following gift the forced second one.
    /// </summary>
    public bool secondGift;
    public SpriteRenderer tutorHandImage;
    public GameObject tutorHand;

    /// <summary>
    /// Also shows the tutorial hand on activation; RestartGiftCount clears it and turns the hand
    /// off.
    /// </summary>
    public bool oneLastGift;

    void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void OnDestroy()
    {
        // Removing a handler that is no longer subscribed is harmless for C# events, so
        // unsubscribing here as well as in OnDisable is allowed.
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    public void On_TouchStart(Gesture gesture)
    {
        // Reacts only to touches whose picked object is this box.
        if (gesture.pickObject == gameObject)
        {
            if ( GameManager.instance.thereIsGift )
            {
                // giftOpened stays true until RestartGiftCount, so taps while a gift is out spawn
                // nothing.
                if ( !GameManager.instance.giftOpened )
                {
                    // Integer Random.Range excludes the maximum, so with 8 prefabs the index is 0
                    // to 7.
                    int giftIndex = Random.Range(0, giftPrefabs.Length);
                    GameManager.instance.giftIndex = giftIndex;
                    OpenGiftBox(giftIndex);
                }                
            }
            else
            { 
                if (!giftUnlockIsFree)
                {
                    // Offset and scale are adjusted for the digit count before the text is
                    // written.
                    DetermineUnlockGiftPricePosition();
                    unlockPriceText.text = GameManager.instance.unlockGiftPrice.ToString();
                }
                else
                {
                    unlockPrice.SetActive(false);
                    unlockFree.SetActive(true);
                }                
                MenuController.instance.OpenPopupGift();
            }
        }
    }

    void Awake()
    {
        giftBoxCollider = gameObject.GetComponent<CircleCollider2D>();
        animator = gameObject.GetComponent<Animator>();
    }

    public void ActivateGiftBox()
    {
        // Does nothing unless GameManager has flagged a gift as ready.
        if ( GameManager.instance.thereIsGift )
        {
            circularProgressBar.ResetProgressBar();
            giftBoxOffImage.SetActive(false);
            giftBoxOnImage.SetActive(true);
            confettiFX.Play();
            confettiRoundFX.Play();
            animator.SetBool("isActive", true);
            SoundManager.instance.PlaySingle(giftReadySound);
            if (firstGift || oneLastGift)
            {
                PlayHandAnimation();
            }            
        }        
    }

    public void OpenGiftBox( int giftIndex )
    {
        // Set first so that later taps take no spawn path even before the collider is turned off.
        GameManager.instance.giftOpened = true;
        animator.SetBool("isActive", false);
        giftBoxOffImage.SetActive(false);
        giftBoxOnImage.SetActive(false);
        giftBoxCollider.enabled = false;
        if (firstGift)
        {
            tutorHand.SetActive(false);

            if (firstGift)
            {
                firstGift = false;
                secondGift = true;
                // Saves the changed first and second gift flags.
                SaveLoadManager.SetPlayerInfo();
            }

            giftIndex = 6; // Hammer
            // The tutorial popup opens 0.8 s later, after the gift has been revealed at 0.15 s.
            Invoke("OpenHammerTutorial", 0.8f);
        }
        else if (secondGift)
        {
            secondGift = false;
            SaveLoadManager.SetPlayerInfo();
            giftIndex = 0; // BrushBlue
            Invoke("OpenBrushTutorial", 0.8f);
        }

        // Gift Prefab, separeted based on the device
        GameObject giftPrefab;

        // Narrower screens use the HD set: 4:3 gives 1.33 and takes giftPrefabsHD, 16:9 gives 1.78
        // and takes giftPrefabs.
        if (GameController.instance.deviceAspectRatio < 1.5f)
        {
            giftPrefab = giftPrefabsHD[giftIndex];
        }
        else
        {
            giftPrefab = giftPrefabs[giftIndex];
        }

        // Spawned at the box, parented to it and pushed to z -1.5 in front; kept inactive so the
        // puff plays before the gift appears.
        gift = Instantiate(giftPrefab, transform.position, Quaternion.identity);
        gift.transform.parent = transform;
        gift.transform.localPosition = new Vector3(0.0f, 0.0f, -1.5f);
        gift.SetActive(false);
        puffFX.Play();


        SoundManager.instance.PlaySingle(giftOpenSound);

        Invoke("RevealGift", 0.15f);
    }

    /// <summary>
    /// Called by GiftController once a gift has been used; re-enables the collider that OpenGiftBox
    /// turned off.
    /// </summary>
    public void RestartGiftCount()
    {
        GameManager.instance.thereIsGift = false;
        GameManager.instance.giftOpened = false;
        giftBoxOffImage.SetActive(true);
        giftBoxCollider.enabled = true;
        if ( oneLastGift )
        {
            oneLastGift = false;
            tutorHand.SetActive(false);
            // The hand image may have been disabled by GiftController on pick-up, so it is turned
            // back on here.
            tutorHandImage.enabled = true;
        }
    }

    public void RevealGift()
    {
        gift.SetActive(true);
    }

    public void PlayHandAnimation()
    {
        tutorHand.SetActive(true);
    }

    public void OpenHammerTutorial()
    {
        MenuController.instance.OpenPopupHammerGiftTutorial();
    }

    public void OpenBrushTutorial()
    {
        MenuController.instance.OpenPopupBrushGiftTutorial();
    }

    /// <summary>
    /// Shifts and shrinks the price label by the price's digit count; for example 25000 has five
    /// digits, giving x 0.18 and scale 0.9, while anything below 1000, negatives included, falls in
    /// the three-digit case.
    /// </summary>
    private void DetermineUnlockGiftPricePosition()
    {
        int backgroundLenght;
        int unlockPriceForDigitLength = GameManager.instance.unlockGiftPrice;

        if (unlockPriceForDigitLength < 1000)
            backgroundLenght = 3;
        else if ((unlockPriceForDigitLength >= 1000)
            && (unlockPriceForDigitLength < 10000))
            backgroundLenght = 4;
        else if ((unlockPriceForDigitLength >= 10000)
            && (unlockPriceForDigitLength < 100000))
            backgroundLenght = 5;
        else if ((unlockPriceForDigitLength >= 100000)
            && (unlockPriceForDigitLength < 1000000))
            backgroundLenght = 6;
        else
            backgroundLenght = 7;

        switch (backgroundLenght)
        {
            case 3:
                unlockPrice.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f); // set position for digit length 3
                break;

            case 4:
                unlockPrice.transform.localPosition = new Vector3(0.1f, 0.0f, 0.0f); // set position for digit length 4
                break;

            case 5:
                unlockPrice.transform.localPosition = new Vector3(0.18f, 0.0f, 0.0f); // set position for digit length 5
                unlockPrice.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
                break;

            case 6:
                unlockPrice.transform.localPosition = new Vector3(0.26f, 0.0f, 0.0f); // set position for digit length 6
                unlockPrice.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                break;

            case 7:
                unlockPrice.transform.localPosition = new Vector3(0.29f, 0.0f, 0.0f); // set position for digit length 7
                unlockPrice.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                break;
            default:
                break;
        }
    }
}
