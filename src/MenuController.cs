/*
 * Drives the game's popup menus. UI buttons pass a method name to CallMethod, which plays a click
 * and invokes that private method by name 0.1 seconds later. Open methods show a popup, usually
 * turn on transparentLayer, switch off input (board colliders through GameManager, or the home
 * buttons) and set GameController.gameIsPaused; the matching close methods undo these steps.
 * currentPopup names the popup on screen, while activePopup and activePopupTwo remember a popup
 * hidden by a nested one (store, not-enough-coins, or wait/success/failure around a purchase) so
 * that closing can bring it back. Music and sound effect choices are stored in PlayerPrefs and
 * shown on both the settings and pause popups.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;


public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake; other scripts reach this controller through it.
    /// </summary>
    public static MenuController instance = null;

    public TutorialHandController tutorial;
    public GameObject popupPause;
    public GameObject popupUnlockGift;
    public GameObject unlockPrice;
    public GameObject unlockFree;
    public GameObject popupDoubleCoins;
    public GameObject popupGameOver;
    public GameObject popupNotEnoughCoins;
    public GameObject popupSettings_Android;
    public GameObject popupSettings_IOS;
    public GameObject popupFailure;
    public GameObject popupSuccess;
    public GameObject popupWait;
    public GameObject popupStore;
    public GameObject popupHammerGiftTutorial;
    public GameObject popupBrushGiftTutorial;
    public GameObject popupTrashTutorial;
    public GameObject transparentLayer;
    public GameObject home;
    public GameObject popupSettings;
    public GameObject musicOnImage_Settings;
    public GameObject musicOffImage_Settings;
    public GameObject musicOnSign_Settings;
    public GameObject musicOffSign_Settings;
    public GameObject soundFXOnImage_Settings;
    public GameObject soundFXOffImage_Settings;
    public GameObject soundFXOnSign_Settings;
    public GameObject soundFXOffSign_Settings;
    public GameObject musicOnImage_Pause;
    public GameObject musicOffImage_Pause;
    public GameObject musicOnSign_Pause;
    public GameObject musicOffSign_Pause;
    public GameObject soundFXOnImage_Pause;
    public GameObject soundFXOffImage_Pause;
    public GameObject soundFXOnSign_Pause;
    public GameObject soundFXOffSign_Pause;
    /// <summary>
    /// Filled in Awake with every CircleCollider2D under home and later iterated as
    /// CircleCollider2D. Home screen input is switched on and off through this array, not through
    /// GameManager's TurnOnColliders/TurnOffColliders.
    /// </summary>
    public Component[] homeButtons;
    /// <summary>
    /// Popup hidden by the store or not-enough-coins flow ("Pause", "GameOver", "Home" or
    /// "UnlockGift"); close methods read it to restore that popup and then reset it to null.
    /// </summary>
    public string activePopup;
    /// <summary>
    /// Popup hidden when a purchase starts ("Store" or "NotEnoughCoins"); ClosePopupSuccess and
    /// ClosePopupFailure reopen it and reset this to null.
    /// </summary>
    public string activePopupTwo;
    /// <summary>
    /// Name of the popup on screen: "Home" on the home menu and null during play.
    /// </summary>
    public string currentPopup;
    public AudioClip clickSound;
    public CircularProgressBar circularProgressBarOnPopup;


    // Use this for initialization
    public void Awake()
    {
        // The first instance becomes the singleton; a later duplicate destroys its own GameObject
        // so the scene keeps one controller.
        if (instance == null) {

            instance = this;
        } else if (instance != this) {

            Destroy(gameObject);
        }

        // Needs home assigned in the Inspector; every home button with a CircleCollider2D is
        // gathered once here.
        homeButtons = home.GetComponentsInChildren<CircleCollider2D>();
    }
	
	public void Start () {
        // A missing key leaves the icons as set in the scene, and only stored values 1 and 0
        // change them; each choice updates the settings and the pause icons together.
        if (PlayerPrefs.HasKey("MusicOn"))
        {
            int musicOn = PlayerPrefs.GetInt("MusicOn");
            if (musicOn == 1)
            {
                SetSettingsMusicButton(true);
                SetPauseMusicButton(true);
            } else if (musicOn == 0)
            {
                SetSettingsMusicButton(false);
                SetPauseMusicButton(false);
            }
        }

        if (PlayerPrefs.HasKey("SoundFXOn"))
        {
            int soundFXOn = PlayerPrefs.GetInt("SoundFXOn");
            if (soundFXOn == 1)
            {
                SetSettingsSoundFXButton(true);
                SetPauseSoundFXButton(true);
            }
            else if (soundFXOn == 0)
            {
                SetSettingsSoundFXButton(false);
                SetPauseSoundFXButton(false);
            }
        }

        // Settings open, close, RestorePurchase and ShowTutorials all act on popupSettings, so
        // this assignment decides which panel they use.
        popupSettings = popupSettings_Android;
    }

    /// <summary>
    /// The name must match a method of this class exactly, since Invoke finds it at run time.
    /// ClosePopupTutorials is the one call made without the click sound, and every target runs 0.1
    /// seconds later instead of in the same frame.
    /// </summary>
    public void CallMethod(string methodName)
    {
        if (methodName != "ClosePopupTutorials")
        {
            SoundManager.instance.PlaySingle(clickSound);
        }

        Invoke(methodName, 0.1f);
    }

    /// <summary>
    /// Leaves the pause popup for home. Board colliders stay off because the home buttons take
    /// input there. On any game but the first, with ads on, the banner is hidden and a loaded
    /// interstitial is shown.
    /// </summary>
    void OpenPopupHome()
    {
        home.SetActive(true);
        popupPause.SetActive(false);
        transparentLayer.SetActive(false);
        GameManager.instance.TurnOffColliders();
        GameController.instance.gameIsPaused = false;
        currentPopup = "Home";

        if (!GameController.instance.firstGame)
        {
            if (GameManager.instance.showAds)
            {
                AdManager.instance.bannerView.Hide();

                if (AdManager.instance.interstitial.IsLoaded())
                {
                    AdManager.instance.interstitial.Show();
                }
            }
        }
    }

    public void OpenPopupFailure()
    {
        // Hides the wait popup opened when a purchase started, so that only the result popup is on
        // screen.
        if (popupWait.activeSelf)
        {
            popupWait.SetActive(false);
        }

        popupFailure.SetActive(true);

        transparentLayer.SetActive(true);

        GameManager.instance.TurnOffColliders();

        GameController.instance.gameIsPaused = true;

        currentPopup = "Failure";
    }
    /// <summary>
    /// If the purchase began in the store or the not-enough-coins popup, that popup reopens with
    /// the overlay kept and the game still paused; in any other case the game returns to play.
    /// </summary>
    void ClosePopupFailure()
    {
        if (activePopupTwo == "Store")
        {
            popupFailure.SetActive(false);
            popupStore.SetActive(true);
            activePopupTwo = null;
            GameController.instance.gameIsPaused = true;
            currentPopup = "Store";
        }
        else if (activePopupTwo == "NotEnoughCoins")
        {
            popupFailure.SetActive(false);
            popupNotEnoughCoins.SetActive(true);
            activePopupTwo = null;
            GameController.instance.gameIsPaused = true;
            currentPopup = "NotEnoughCoins";
        }
        else
        {
            popupFailure.SetActive(false);

            GameManager.instance.TurnOnColliders();

            transparentLayer.SetActive(false);

            GameController.instance.gameIsPaused = false;

            currentPopup = null;
        }
    }

    /// <summary>
    /// The progress bar is reset before it is updated, so the popup shows fresh progress each time
    /// it opens.
    /// </summary>
    public void OpenPopupGift()
    {
        transparentLayer.SetActive(true);

        popupUnlockGift.SetActive(true);

        GameManager.instance.TurnOffColliders();

        circularProgressBarOnPopup.ResetProgressBar();

        circularProgressBarOnPopup.UpdateProgressBar();

        GameController.instance.gameIsPaused = true;

        currentPopup = "UnlockGift";
    }
    void ClosePopupGift()
    {
        GameManager.instance.TurnOnColliders();

        popupUnlockGift.SetActive(false);

        transparentLayer.SetActive(false);

        GameController.instance.gameIsPaused = false;

        currentPopup = null;
    }

    void OpenPopupNotEnoughCoins()
    {
        GameManager.instance.TurnOffColliders();

        popupNotEnoughCoins.SetActive(true);

        transparentLayer.SetActive(true);

        GameController.instance.gameIsPaused = true;

        currentPopup = "NotEnoughCoins";
    }
    void ClosePopupNotEnoughCoins()
    {
        GameManager.instance.TurnOnColliders();

        popupNotEnoughCoins.SetActive(false);

        transparentLayer.SetActive(false);

        // Clears the marker set by BuyCoinToUnlockGift, so a later ClosePopupSuccess will not
        // reopen the gift popup.
        if (activePopup == "UnlockGift")
        {
            activePopup = null;
        }

        GameController.instance.gameIsPaused = false;

        currentPopup = null;
    }

    void OpenPopupPause()
    {
        popupPause.SetActive(true);

        transparentLayer.SetActive(true);

        GameManager.instance.TurnOffColliders();

        GameController.instance.gameIsPaused = true;

        currentPopup = "Pause";
    }
    void ClosePopupPause()
    {
        GameManager.instance.TurnOnColliders();

        popupPause.SetActive(false);

        transparentLayer.SetActive(false);

        GameController.instance.gameIsPaused = false;

        currentPopup = null;
    }

    /// <summary>
    /// Settings opens over home, so the home buttons are disabled instead of the board colliders;
    /// closing puts currentPopup back to "Home".
    /// </summary>
    void OpenPopupSettings()
    {
        foreach (CircleCollider2D btn in homeButtons)
        {
            btn.enabled = false;
        }

        popupSettings.SetActive(true);

        transparentLayer.SetActive(true);

        GameController.instance.gameIsPaused = true;

        currentPopup = "Settings";
    }
    void ClosePopupSettings()
    {
        foreach (CircleCollider2D btn in homeButtons)
        {
            btn.enabled = true;
        }

        popupSettings.SetActive(false);

        transparentLayer.SetActive(false);

        GameController.instance.gameIsPaused = false;

        currentPopup = "Home";
    }

    /// <summary>
    /// Records which screen the store covers, checked in the order Pause, GameOver, Home. Pause and
    /// game over already have the overlay on, so only the home case turns it on and disables the
    /// home buttons.
    /// </summary>
    void OpenPopupStore()
    {
        if (popupPause.activeSelf)
        {
            activePopup = "Pause";

            popupPause.SetActive(false);
        } else if (popupGameOver.activeSelf)
        {
            activePopup = "GameOver";

            popupGameOver.SetActive(false);
        } else if (home.activeSelf)
        {
            foreach (CircleCollider2D btn in homeButtons)
            {
                btn.enabled = false;
            }
            transparentLayer.SetActive(true);

            activePopup = "Home";
        }

        popupStore.SetActive(true);

        GameController.instance.gameIsPaused = true;

        currentPopup = "Store";
    }
    /// <summary>
    /// Restores the screen recorded by OpenPopupStore. Pause and game over stay paused, while home
    /// gets its buttons back and unpauses. With activePopup null, no branch runs and nothing
    /// changes.
    /// </summary>
    void ClosePopupStore()
    {
        if (activePopup == "Pause")
        {
            popupStore.SetActive(false);

            popupPause.SetActive(true);

            activePopup = null;

            GameController.instance.gameIsPaused = true;

            currentPopup = "Pause";
        }
        else if (activePopup == "GameOver")
        {
            popupStore.SetActive(false);

            popupGameOver.SetActive(true);

            activePopup = null;

            GameController.instance.gameIsPaused = true;

            currentPopup = "GameOver";
        } else if (activePopup == "Home")
        {
            popupStore.SetActive(false);

            transparentLayer.SetActive(false);

            foreach (CircleCollider2D btn in homeButtons) 
			{
				btn.enabled = true;
			}
            

            activePopup = null;

            GameController.instance.gameIsPaused = false;

            currentPopup = "Home";
        }
    }

    public void OpenPopupSuccess()
    {
        if (popupWait.activeSelf)
        {
            popupWait.SetActive(false);
        }

        popupSuccess.SetActive(true);

        transparentLayer.SetActive(true);

        GameManager.instance.TurnOffColliders();

        GameController.instance.gameIsPaused = true;

        currentPopup = "Success";
    }
    /// <summary>
    /// Example: a gift unlock with too few coins sets activePopup to "UnlockGift" and opens
    /// not-enough-coins. Buying a pack there sets activePopupTwo to "NotEnoughCoins" and opens the
    /// wait popup. When the success popup closes, the gift popup returns still paused, so the
    /// player can try the unlock again.
    /// </summary>
    void ClosePopupSuccess()
    {
        if (activePopupTwo == "Store")
        {
            popupSuccess.SetActive(false);

            popupStore.SetActive(true);

            activePopupTwo = null;

            GameController.instance.gameIsPaused = true;

            currentPopup = "Store";
        } else if (activePopupTwo == "NotEnoughCoins")
        {
            popupSuccess.SetActive(false);

            activePopupTwo = null;

            if (activePopup == "UnlockGift")
            {
                popupUnlockGift.SetActive(true);

                activePopup = null;

                GameController.instance.gameIsPaused = true;

                currentPopup = "UnlockGift";
            } else
            {
                GameManager.instance.TurnOnColliders();

                transparentLayer.SetActive(false);

                GameController.instance.gameIsPaused = false;

                currentPopup = null;
            }
        }
        else
        {
            popupSuccess.SetActive(false);

            GameManager.instance.TurnOnColliders();

            transparentLayer.SetActive(false);

            GameController.instance.gameIsPaused = false;

            currentPopup = null;
        }
    }

    /// <summary>
    /// The overlay is left as it is, since this popup opens over one that already turned it on.
    /// </summary>
    public void OpenPopupWait()
    {
        popupWait.SetActive(true);

        GameController.instance.gameIsPaused = true;

        currentPopup = "Success";
    }
    /// <summary>
    /// Picks which input to restore: the home buttons if home is showing, otherwise the board
    /// colliders.
    /// </summary>
    void ClosePopupWait()
    {
        popupWait.SetActive(false);

        transparentLayer.SetActive(false);

        GameController.instance.gameIsPaused = false;

        if (home.activeSelf)
        {
            foreach (CircleCollider2D btn in homeButtons)
            {
                btn.enabled = true;
            }
            currentPopup = "Home";
        } else
        {
            GameManager.instance.TurnOnColliders();

            currentPopup = null;

        }
    }

    public void OpenPopupBrushGiftTutorial()
    {
        GameManager.instance.TurnOffColliders();

        transparentLayer.SetActive(true);

        popupBrushGiftTutorial.SetActive(true);

        GameController.instance.gameIsPaused = true;

        currentPopup = "BrushTutorial";
    }
    void ClosePopupBrushGiftTutorial()
    {
        GameManager.instance.TurnOnColliders();

        popupBrushGiftTutorial.SetActive(false);

        transparentLayer.SetActive(false);

        GameController.instance.gameIsPaused = false;

        currentPopup = null;
    }

    public void OpenPopupHammerGiftTutorial()
    {
        GameManager.instance.TurnOffColliders();

        transparentLayer.SetActive(true);

        popupHammerGiftTutorial.SetActive(true);

        GameController.instance.gameIsPaused = true;

        currentPopup = "HammerTutorial";
    }
    void ClosePopupHammerGiftTutorial()
    {
        GameManager.instance.TurnOnColliders();

        popupHammerGiftTutorial.SetActive(false);

        transparentLayer.SetActive(false);

        GameController.instance.gameIsPaused = false;

        currentPopup = null;
    }

    public void OpenPopupTrashTutorial()
    {
        transparentLayer.SetActive(true);

        popupTrashTutorial.SetActive(true);

        GameManager.instance.TurnOffColliders();

        GameController.instance.gameIsPaused = true;

        currentPopup = "TrashTutorial";
    }
    void ClosePopupTrashTutorial()
    {
        GameManager.instance.TurnOnColliders();

        popupTrashTutorial.SetActive(false);

        transparentLayer.SetActive(false);

        GameController.instance.gameIsPaused = false;

        currentPopup = null;
    }

    /// <summary>
    /// Has three outcomes. A free unlock is used once and switches the popup to show the price. A
    /// paid unlock deducts the price and doubles it: for example, 250 coins and a price of 100
    /// leave 150 coins and a next price of 200, then the progress is saved. With too few coins,
    /// not-enough-coins opens.
    /// </summary>
    void BuyCoinToUnlockGift()
    {
        if (GameManager.instance.giftBoxController.giftUnlockIsFree)
        {
            unlockPrice.SetActive(true);

            unlockFree.SetActive(false);

            GameManager.instance.giftBoxController.giftUnlockIsFree = false;

            SaveLoadManager.SetPlayerInfo();

            GameManager.instance.PrepareGift();

            ClosePopupGift();
        } else if (GameManager.instance.totalCoinCount >= GameManager.instance.unlockGiftPrice)
        {
            GameManager.instance.totalCoinCount -= GameManager.instance.unlockGiftPrice;

            GameManager.instance.unlockGiftPrice *= 2;

            SaveLoadManager.SetPlayerInfo();

            SaveLoadManager.SaveGame();

            GameManager.instance.UpdateCoinCountText();

            GameManager.instance.PrepareGift();

            ClosePopupGift();
        } else
        {
            // The gift popup closes first and OpenPopupNotEnoughCoins then turns colliders off,
            // overlay on and pause on again. activePopup tells the later close methods that the
            // flow started from the gift popup.
            ClosePopupGift();

            activePopup = "UnlockGift";

            OpenPopupNotEnoughCoins();
        }
    }

    /// <summary>
    /// The store is hidden and the wait popup shown before IAPManager is called. activePopupTwo
    /// lets ClosePopupSuccess or ClosePopupFailure bring the store back.
    /// </summary>
    void BuyNoAds()
    {
        activePopupTwo = "Store";

        popupStore.SetActive(false);

        OpenPopupWait();

        IAPManager.instance.BuyNoAds();
    }
    void BuyDoubleCoin()
    {
        activePopupTwo = "Store";

        popupStore.SetActive(false);

        OpenPopupWait();

        IAPManager.instance.BuyDoubleCoins();
    }
    /// <summary>
    /// Coin packs can be bought from either the store or the not-enough-coins popup. Whichever is
    /// showing is hidden and remembered in activePopupTwo, with the store checked first.
    /// </summary>
    void BuyCoinSmallPack()
    {
        if (popupStore.activeSelf)
        {
            activePopupTwo = "Store";

            popupStore.SetActive(false);
        }
        else if (popupNotEnoughCoins.activeSelf)
        {
            activePopupTwo = "NotEnoughCoins";

            popupNotEnoughCoins.SetActive(false);
        }

        OpenPopupWait();

        IAPManager.instance.BuySmallCoinPack();
    }
    void BuyCoinLargePack()
    {
        if (popupStore.activeSelf)
        {
            activePopupTwo = "Store";

            popupStore.SetActive(false);
        }
        else if (popupNotEnoughCoins.activeSelf)
        {
            activePopupTwo = "NotEnoughCoins";

            popupNotEnoughCoins.SetActive(false);
        }

        OpenPopupWait();

        IAPManager.instance.BuyLargeCoinPack();
    }

    /// <summary>
    /// Closes settings and restores home input and currentPopup, in the same way as
    /// ClosePopupSettings.
    /// </summary>
    void RestorePurchase()
    {
        transparentLayer.SetActive(false);

        popupSettings.SetActive(false);

        foreach (CircleCollider2D btn in homeButtons)
        {
            btn.enabled = true;
        }
        GameController.instance.gameIsPaused = false;

        currentPopup = "Home";
    }

    void RateGame()
    {
        // Opens the game's store page through the market URL scheme.
        Application.OpenURL("market://details?id=com.TaldaLia.Omino");
    }

    void ConnectToLeaderBoards()
    {
        GameServicesManager.instance.ShowLeaderboards();
    }

    void ConnectToAchievements()
    {
        GameServicesManager.instance.ShowAchievements();
    }

    /// <summary>
    /// Hides settings without touching the home buttons, overlay or pause flag; ClosePopupTutorials
    /// later re-enables the buttons and unpauses. The flag tells the tutorial controller that it
    /// was started from the settings menu.
    /// </summary>
    void ShowTutorials()
    {
        popupSettings.SetActive(false);

        tutorial.playTutorialsFromSettingMenu = true;

        tutorial.ShowTutorials();
    }
    /// <summary>
    /// Public, and skipped by CallMethod's click sound; it restores the home state left by
    /// ShowTutorials.
    /// </summary>
    public void ClosePopupTutorials()
    {
        foreach (CircleCollider2D btn in homeButtons)
        {
            btn.enabled = true;
        }
        GameController.instance.gameIsPaused = false;

        currentPopup = "Home";
    }

    /// <summary>
    /// Coins are doubled by the rewarded ad's callback, once the ad has been watched to the end.
    /// </summary>
    void DoubleCoinsYes()
    {
        AdManager.instance.ShowRewardedAd();

        // Both answers restart the music, close the double-coins popup and bring back the game
        // over popup.
        SoundManager.instance.musicSource.Play();

        popupDoubleCoins.SetActive(false);

        popupGameOver.SetActive(true);

        currentPopup = "GameOver";
    }

    void DoubleCoinsNo()
    {
        SoundManager.instance.musicSource.Play();

        popupDoubleCoins.SetActive(false);

        popupGameOver.SetActive(true);

        currentPopup = "GameOver";
    }

    /// <summary>
    /// A new game builds the board, or the tutorial board plus the tutorial if it hasn't been
    /// completed, then changes gameIsNew into gameInProgress. A game already in progress only hides
    /// home and re-enables the board. With neither flag set, nothing happens.
    /// </summary>
    void Play()
    {
        if (GameController.instance.gameIsNew)
        {
            if (GameController.instance.tutorialCompleted)
            {
                GameManager.instance.SetupBoard();
            } else
            {
                GameManager.instance.SetupTutorialBoard();

                tutorial.StartTutorial();
            }
            
            home.SetActive(false);

            GameController.instance.gameIsNew = false;

            GameController.instance.gameInProgress = true;
        } else if (GameController.instance.gameInProgress)
        {
            home.SetActive(false);

            currentPopup = null;

            GameManager.instance.TurnOnColliders();

            // Show the banner ad while the game is on progress
            if (!GameController.instance.firstGame)
            {
                if (GameManager.instance.showAds)
                {
                    AdManager.instance.bannerView.Show();
                }
            }

        }
    }

    /// <summary>
    /// Reloads MainScene after clearing saved game data and setting gameIsRestarted. On the first
    /// game, ads are skipped and firstGame is cleared and saved, so ads apply from the next game
    /// onward.
    /// </summary>
    void Replay()
    {
        if (GameController.instance.firstGame)
        {
            GameController.instance.firstGame = false;

            SaveLoadManager.SetPlayerInfo();
        }
        else
        {
            if (GameManager.instance.showAds)
            {
                if (AdManager.instance.bannerView != null)
                {
                    AdManager.instance.bannerView.Destroy();
                }

                if (AdManager.instance.interstitial.IsLoaded())
                {
                    AdManager.instance.interstitial.Show();
                }
            }
        }

        GameController.instance.gameInProgress = false;
        GameController.instance.gameIsRestarted = true;
        GameController.instance.gameIsPaused = false;

        // Saved game data is cleared before the scene load begins.
        SaveLoadManager.ClearGameData();

        LoadScene("MainScene");
    }

    /// <summary>
    /// Like Replay, but it sets gameIsNew and leaves the saved game data as it is.
    /// </summary>
    void Restart()
    {
        if (GameController.instance.firstGame)
        {
            GameController.instance.firstGame = false;

            SaveLoadManager.SetPlayerInfo();
        } else if (GameManager.instance.showAds)
        {
            AdManager.instance.bannerView.Destroy();

            if (AdManager.instance.interstitial.IsLoaded())
            {
                AdManager.instance.interstitial.Show();
            }
        }

        GameController.instance.gameInProgress = false;
        GameController.instance.gameIsNew = true;
        GameController.instance.gameIsPaused = false;

        LoadScene("MainScene");
    }

    /// <summary>
    /// Flips the stored flag only when the key exists with value 1 or 0. All four effect sources
    /// are muted or unmuted together, both icon sets follow, and PlayerPrefs.Save writes the change
    /// at once.
    /// </summary>
    void ToggleSoundEffects()
    {
        if (PlayerPrefs.HasKey("SoundFXOn"))
        {
            int soundFXOn = PlayerPrefs.GetInt("SoundFXOn");

            if (soundFXOn == 1)
            {
                PlayerPrefs.SetInt("SoundFXOn", 0);

                SoundManager.instance.efxSource.mute = true;
                SoundManager.instance.efxSource2.mute = true;
                SoundManager.instance.matchSoundSource.mute = true;
                SoundManager.instance.bonusSoundSource.mute = true;

                SetSettingsSoundFXButton(false);
                SetPauseSoundFXButton(false);

            } else if (soundFXOn == 0)
            {
                PlayerPrefs.SetInt("SoundFXOn", 1);

                SoundManager.instance.efxSource.mute = false;
                SoundManager.instance.efxSource2.mute = false;
                SoundManager.instance.matchSoundSource.mute = false;
                SoundManager.instance.bonusSoundSource.mute = false;

                SetSettingsSoundFXButton(true);
                SetPauseSoundFXButton(true);
            }

            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same flow as ToggleSoundEffects, but for the single music source.
    /// </summary>
    void ToggleMusic()
    {
        if (PlayerPrefs.HasKey("MusicOn"))
        {
            int musicOn = PlayerPrefs.GetInt("MusicOn");

            if (musicOn == 1)
            {
                PlayerPrefs.SetInt("MusicOn", 0);

                SoundManager.instance.musicSource.mute = true;

                SetSettingsMusicButton(false);
                SetPauseMusicButton(false);

            } else if (musicOn == 0)
            {
                PlayerPrefs.SetInt("MusicOn", 1);

                SoundManager.instance.musicSource.mute = false;

                SetSettingsMusicButton(true);
                SetPauseMusicButton(true);
            }

            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Shows the On image and sign when on and the Off pair when off, so just one pair is visible;
    /// the other three setters follow the same pattern.
    /// </summary>
    void SetSettingsSoundFXButton(bool on)
    {
        soundFXOnImage_Settings.SetActive(on);
        soundFXOnSign_Settings.SetActive(on);
        soundFXOffImage_Settings.SetActive(!on);
        soundFXOffSign_Settings.SetActive(!on);
    }
    void SetSettingsMusicButton(bool on)
    {
        musicOnImage_Settings.SetActive(on);
        musicOnSign_Settings.SetActive(on);
        musicOffImage_Settings.SetActive(!on);
        musicOffSign_Settings.SetActive(!on);
    }

    void SetPauseSoundFXButton(bool on)
    {
        soundFXOnImage_Pause.SetActive(on);
        soundFXOnSign_Pause.SetActive(on);
        soundFXOffImage_Pause.SetActive(!on);
        soundFXOffSign_Pause.SetActive(!on);
    }
    void SetPauseMusicButton(bool on)
    {
        musicOnImage_Pause.SetActive(on);
        musicOnSign_Pause.SetActive(on);
        musicOffImage_Pause.SetActive(!on);
        musicOffSign_Pause.SetActive(!on);
    }

    /// <summary>
    /// Loads the named scene in single mode, replacing the current one.
    /// </summary>
    void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
