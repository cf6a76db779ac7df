/*
 * Builds the main scene's whole object tree in code when the scene loads, then hands each script
 * the objects, components and prefabs it would otherwise get from the editor. Make is the base of
 * every helper: Sprite, Text, Button and Popup each add one component or child to it, and Set
 * assigns public fields whose names are put together at run time, by reflection. The static spot
 * counter is shared by every Button call and gives each button its own world position. Objects are
 * made before the fields that point at them, so later steps can reuse them. A final pass gives
 * each MonoBehaviour's still-empty AudioClip fields a clip named after the field.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds MainScene's objects and prefabs in code, as the Unity editor's scene would hold them, with
/// every public field, tag and lookup of the scripts wired. Sprites are blank placeholders with sizes.
/// Every button stands at its own spot, so no two colliders of the scene overlap as built.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Number of buttons placed since Build began; Button turns it into a column (spot % 10) and a
    /// row (spot / 10) and then increments it.
    /// </summary>
    static int spot;

    public static void Build()
    {
        // Reset on each build, so a scene built again puts every button back at the same
        // positions; without it the count would carry on and move every button.
        spot = 0;
        // Made first and tagged MainCamera because GameController, added next, reads
        // Camera.main.orthographicSize in Awake: with size 5 the world is 2 × 5 = 10 units high
        // and, on a 1080×1920 screen, 10 × 1080 / 1920 = 5.625 wide.
        Make("Main Camera", null, 0, 0, -10, tag: "MainCamera").AddComponent<Camera>().orthographicSize = 5;
        Make("GameController").AddComponent<GameController>();
        var gm = Make("GameManager").AddComponent<GameManager>();
        var menu = Make("MenuController").AddComponent<MenuController>();
        var soundObject = Make("SoundManager");
        var sound = soundObject.AddComponent<SoundManager>();
        // Each named SoundManager field gets its own AudioSource, five in all, on the same object;
        // Set is needed because the field names are strings here.
        foreach (var source in new[] { "efxSource", "efxSource2", "musicSource", "matchSoundSource", "bonusSoundSource" })
            Set(sound, source, soundObject.AddComponent<AudioSource>());
        Make("AdManager").AddComponent<AdManager>();
        Make("IAPManager").AddComponent<IAPManager>();
        Make("GameServicesManager").AddComponent<GameServicesManager>();
        // Indices 1 to 5 are blue, green, red, orange and yellow, and index 0 is transparent
        // white. Session.Letter reads colours back through this order as "-BGROY", and the brush
        // prefabs in Gifts follow it, so BlueBrush goes with index 1.
        gm.colorArray = new[] { new Color(1, 1, 1, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 0, 0), new Color(1, 0.5f, 0), new Color(1, 1, 0) };

        // home screen
        var home = Make("Home", null, 0, 0, -2);
        // Both the plain and the HD logo exist, with only the plain one active; Session reports
        // whichever is active.
        var ui = home.AddComponent<UIDisplayController>();
        ui.ominoLogo = Sprite("Logo", home, 4, 1.5f, 0, 1.5f).gameObject;
        ui.ominoLogoHD = Sprite("LogoHD", home, 5, 2, 0, 1.5f, active: false).gameObject;
        ui.highestScoreContainer = Make("BestScoreContainer", home);
        ui.highestScoreIcon = Sprite("BestScoreIcon", ui.highestScoreContainer, 0.5f, 0.5f);
        ui.highestScoreValue = Text("BestScore", ui.highestScoreContainer, "0");
        ui.coinCountContainer = Make("CoinCountContainer", home);
        ui.coinIcon = Sprite("CoinIcon", ui.coinCountContainer, 0.5f, 0.5f);
        ui.totalCoinsValue = Text("Coins", ui.coinCountContainer, "0");
        // Each home button is named after the MenuController method it calls, since Button passes
        // its own object name to MenuController.CallMethod; renaming one changes its action.
        Button("Play", home);
        Button("OpenPopupSettings", home);
        Button("OpenPopupStore", home);
        // GameManager and MenuController share this one home object, so hiding it through either
        // hides it for both.
        gm.home = menu.home = home;
        gm.homeDisplay = ui;

        // game screen
        var topBand = Sprite("TopBand", null, 12, 0.8f);
        var topBandWithAds = Sprite("TopBandWithAds", null, 12, 1.2f);
        var bottomLeft = Sprite("BottomLeftCorner", null, 1.6f, 1.6f);
        var bottomRight = Sprite("BottomRightCorner", null, 1.6f, 1.6f);
        (gm.topBand, gm.topBandImage, gm.topBandWithAds, gm.topBandWithAdsImage) = (topBand.gameObject, topBand, topBandWithAds.gameObject, topBandWithAds);
        (gm.bottomLeftCorner, gm.bottomLeftCornerImage, gm.bottomRightCorner, gm.bottomRightCornerImage) = (bottomLeft.gameObject, bottomLeft, bottomRight.gameObject, bottomRight);
        // Not parented, so it stands at its spot in world space; its CircleCollider2D of radius
        // 0.3 is the one listed in collidersToTurnoff below.
        gm.pauseButton = Button("OpenPopupPause", null, 0.3f);
        // The SpriteRenderer is added after Button has put on its collider and script; its 0.6×0.6
        // size matches the collider's diameter, 2 × 0.3.
        gm.pauseButtonSprite = gm.pauseButton.AddComponent<SpriteRenderer>();
        gm.pauseButtonSprite.size = new Vector2(0.6f, 0.6f);
        gm.scoreContainer = Make("ScoreContainer");
        gm.scoreText = Text("Score", gm.scoreContainer, "0");
        gm.scoreAnimator = gm.scoreContainer.AddComponent<Animator>();
        gm.maximumScoreContainer = Make("BestContainer");
        gm.maximumScoreText = Text("Best", gm.maximumScoreContainer, "0");
        gm.coinCountContainer = Make("GameCoinContainer");
        gm.coinCountText = Text("GameCoins", gm.coinCountContainer, "0");
        gm.currentCoinText = Text("CurrentCoins", gm.coinCountContainer, "0");
        // At y 4, near the top of a 10-unit-high view centred on 0.
        gm.bonusScore = Make("BonusScore", null, 0, 4);
        gm.bonusScoreAnimator = gm.bonusScore.AddComponent<Animator>();
        gm.bonusScoreText = Text("BonusScoreText", gm.bonusScore, "");
        gm.grid = Make("Grid").transform;
        // Row 0 is unused so that row i holds slot i: slot 1 at (0, -3.6) and slots 2 and 3 side
        // by side at (-0.8, -4.5) and (0.8, -4.5); nextRingTransform[0] is left as it is.
        float[,] slots = { { 0, 0, 0 }, { 0, -3.6f, 0 }, { -0.8f, -4.5f, 0 }, { 0.8f, -4.5f, 0 } };
        for (int i = 1; i <= 3; i++) gm.nextRingTransform[i] = Make("NextRingSlot_" + i, null, slots[i, 0], slots[i, 1]).transform;
        // Slot 1's object, which the tutorial also takes as its nextRingTransform.
        gm.upcomingRing = gm.nextRingTransform[1].gameObject;

        // popups, in front of the game
        var popups = Make("Popups", null, 0, 0, -5);
        // A 20×20 black layer at 65% opacity, inactive until shown; its local z of 1 puts it at
        // world z -4, one unit behind the popups at -5.
        var layer = Sprite("TransparentLayer", popups, 20, 20, 0, 0, 1, active: false);
        layer.color = new Color(0, 0, 0, 0.65f);
        // This one layer also goes to TrashController, GiftBoxController and
        // TutorialHandController below.
        gm.transparentLayer = menu.transparentLayer = layer.gameObject;

        // Popup gives each listed name a button that calls the MenuController method of that name,
        // and the popup starts inactive.
        var pause = menu.popupPause = Popup("Pause", popups, "ClosePopupPause", "OpenPopupHome", "Replay", "ToggleMusic", "ToggleSoundEffects", "OpenPopupStore");
        // Fills the pause popup's music and sound images and signs, the fields ending in "_Pause".
        Toggles(menu, pause, "_Pause");
        // The settings popup goes into the popupSettings_Android field and gets its own toggles,
        // with the "_Settings" suffix.
        var settings = menu.popupSettings_Android = Popup("Settings", popups, "ClosePopupSettings", "ToggleMusic", "ToggleSoundEffects", "RateGame",
            "ConnectToLeaderBoards", "ConnectToAchievements", "ShowTutorials", "RestorePurchase");
        Toggles(menu, settings, "_Settings");

        var store = menu.popupStore = Popup("Popup_Store", popups, "ClosePopupStore");
        var storeDisplay = store.AddComponent<StorePopupDisplayController>();
        // Each store item fills seven StorePopupDisplayController fields named from its prefix,
        // such as noAdsButtonCollider, noAdsButtonGreen and noAdsPriceText; box: true gives the
        // button the BoxCollider2D that the ...ButtonCollider field takes.
        foreach (var (button, field) in new[] { ("BuyNoAds", "noAds"), ("BuyDoubleCoin", "doubleCoin") })
        {
            var buy = Button(button, store, box: true);
            Set(storeDisplay, field + "ButtonCollider", buy.GetComponent<BoxCollider2D>());
            Set(storeDisplay, field + "ButtonGreen", Sprite(field + "Green", buy, 1, 0.6f).gameObject);
            Set(storeDisplay, field + "ButtonGrey", Sprite(field + "Grey", buy, 1, 0.6f, active: false).gameObject);
            var price = Text(field + "Price", buy, "");
            Set(storeDisplay, field + "PriceText", price);
            // The same price text fills two fields: its TextMeshPro and its GameObject.
            Set(storeDisplay, field + "Price", price.gameObject);
            // The "Acquired" label and the grey button image start hidden, the green one shown.
            Set(storeDisplay, field + "AcquiredText", Text(field + "Acquired", buy, "Acquired", active: false).gameObject);
        }
        CoinPacks(store, storeDisplay);
        var notEnough = menu.popupNotEnoughCoins = Popup("NotEnoughCoins", popups, "ClosePopupNotEnoughCoins");
        Text("Message", notEnough, "Not enough coins");
        // NotEnoughCoins gets its own StorePopupDisplayController, with only the coin pack prices
        // set, and its own pair of coin pack buttons.
        CoinPacks(notEnough, notEnough.AddComponent<StorePopupDisplayController>());

        var unlock = menu.popupUnlockGift = Popup("UnlockGift", popups, "BuyCoinToUnlockGift", "ClosePopupGift");
        // Shows 500 at first; the TextMeshPro itself is also handed to GiftBoxController below,
        // along with both unlock objects.
        var unlockPriceText = Text("UnlockPrice", unlock, "500");
        menu.unlockPrice = unlockPriceText.gameObject;
        menu.unlockFree = Text("UnlockFree", unlock, "Free", active: false).gameObject;
        // The unlock popup's own progress bar, separate from the one on the gift box.
        menu.circularProgressBarOnPopup = ProgressBar(unlock);

        // One DoubleCoins popup shared by GameManager and MenuController; its two buttons call
        // DoubleCoinsYes and DoubleCoinsNo.
        var doubleCoins = gm.popupDoubleCoins = menu.popupDoubleCoins = Popup("DoubleCoins", popups, "DoubleCoinsYes", "DoubleCoinsNo");
        var coinCount = doubleCoins.AddComponent<DisplayCoinCount>();
        coinCount.coinCountContainer = Make("CoinsEarnedContainer", doubleCoins);
        coinCount.coinIcon = Sprite("CoinIcon", coinCount.coinCountContainer, 0.5f, 0.5f);
        coinCount.CoinCountText = Text("CoinsEarned", coinCount.coinCountContainer, "0");
        // The "x2" stamp and the "again" question start hidden, with the first question shown.
        coinCount.doubleCoinStamp = Text("DoubledStamp", doubleCoins, "x2", active: false).gameObject;
        gm.doubleCoinText = Text("DoubleCoinText", doubleCoins, "Watch a video to double your coins?").gameObject;
        gm.doubleCoinAgainText = Text("DoubleCoinAgainText", doubleCoins, "Watch a video to double them again?", active: false).gameObject;

        var gameOver = gm.popupGameOver = menu.popupGameOver = Popup("GameOver", popups, "Restart", "OpenPopupStore");
        var score = gameOver.AddComponent<DisplayScore>();
        score.currentScoreValue = Text("FinalScore", gameOver, "0");
        score.coinCountContainer = Make("CoinsContainer", gameOver);
        score.coinIcon = Sprite("CoinIcon", score.coinCountContainer, 0.5f, 0.5f);
        score.currentCoinsValue = Text("CoinsEarned", score.coinCountContainer, "0");
        score.highScoreBadge = Text("HighScoreBadge", gameOver, "New best score!", active: false).gameObject;
        // MessageManager gets the game over popup's Message text, empty at first.
        gameOver.AddComponent<MessageManager>().messageText = Text("Message", gameOver, "");

        // Each of these popups is stored in its MenuController field inline, and a Message text is
        // then added to it.
        Text("Message", menu.popupWait = Popup("Wait", popups, "ClosePopupWait"), "Please wait");
        Text("Message", menu.popupSuccess = Popup("Success", popups, "ClosePopupSuccess"), "Purchase complete");
        Text("Message", menu.popupFailure = Popup("Failure", popups, "ClosePopupFailure"), "Purchase failed");
        Text("Message", menu.popupHammerGiftTutorial = Popup("HammerTutorial", popups, "ClosePopupHammerGiftTutorial"), "Drag the hammer onto a ring to break it");
        Text("Message", menu.popupBrushGiftTutorial = Popup("BrushTutorial", popups, "ClosePopupBrushGiftTutorial"), "Drag the brush onto a ring to paint it");
        Text("Message", menu.popupTrashTutorial = Popup("TrashTutorial", popups, "ClosePopupTrashTutorial"), "Drop a ring here to throw it away for coins");

        // trash can and gift box, in the bottom corners
        var trash = Make("TrashCan", bottomLeft.gameObject, 0, 0, -0.5f, tag: "TrashCan");
        var trashController = gm.trashController = trash.AddComponent<TrashController>();
        trash.AddComponent<Animator>();
        var trashCollider = trash.AddComponent<CircleCollider2D>();
        Make("RingBreakFX", trash).AddComponent<ParticleSystem>();
        // Starts showing a trash price of 250.
        gm.trashPriceText = Text("TrashPrice", trash, "250");
        // TrashController gets the trash tutorial popup made above, which is why the popups are
        // built before the corners' contents.
        trashController.popupTrashTutorial = menu.popupTrashTutorial;
        trashController.transparentLayer = layer.gameObject;

        var box = Make("GiftBox", bottomRight.gameObject, 0, 0, -0.5f, tag: "GiftBox");
        var gifts = gm.giftBoxController = box.AddComponent<GiftBoxController>();
        box.AddComponent<Animator>();
        var boxCollider = box.AddComponent<CircleCollider2D>();
        // Of the two box images only GiftBoxOff starts active.
        gifts.giftBoxOnImage = Sprite("GiftBoxOn", box, 1, 1, active: false).gameObject;
        gifts.giftBoxOffImage = Sprite("GiftBoxOff", box, 1, 1).gameObject;
        // GiftBoxController and GameManager share this one progress bar.
        gifts.circularProgressBar = gm.circularProgressBar = ProgressBar(box);
        gifts.confettiFX = Make("ConfettiFX", box).AddComponent<ParticleSystem>();
        gifts.confettiRoundFX = Make("ConfettiRoundFX", box).AddComponent<ParticleSystem>();
        gifts.puffFX = Make("PuffFX", box).AddComponent<ParticleSystem>();
        // The hint hand floats 0.8 above the box, one unit in front, hidden at first.
        gifts.tutorHandImage = Sprite("GiftHand", box, 0.6f, 0.6f, 0, 0.8f, -1, active: false);
        gifts.tutorHand = gifts.tutorHandImage.gameObject;
        (gifts.unlockPrice, gifts.unlockFree, gifts.unlockPriceText) = (menu.unlockPrice, menu.unlockFree, unlockPriceText);
        (gifts.transparentLayer, gifts.popupHammerGiftTutorial, gifts.popupBrushGiftTutorial) = (layer.gameObject, menu.popupHammerGiftTutorial, menu.popupBrushGiftTutorial);
        // The pause button's collider is a CircleCollider2D because Button was called for it
        // without box.
        gm.collidersToTurnoff = new[] { gm.pauseButton.GetComponent<CircleCollider2D>(), trashCollider, boxCollider, null };

        // the tutorial
        var tutorialObject = Make("Tutorial");
        // One TutorialHandController shared by GameManager and MenuController, on an object whose
        // Animator starts disabled.
        var tutorial = gm.tutorial = menu.tutorial = tutorialObject.AddComponent<TutorialHandController>();
        tutorial.gameTutorialAnimator1 = tutorialObject.AddComponent<Animator>();
        tutorial.gameTutorialAnimator1.enabled = false;
        // Six tutorial popups, Tutorial_1 to Tutorial_6, each with a message, a Next button and a
        // CloseTutorials button and no MenuController buttons.
        for (int i = 0; i < 6; i++)
        {
            var popup = tutorial.popupGameTutorial[i] = Popup("Tutorial_" + (i + 1), popups);
            Text("Message", popup, $"How to play, {i + 1} of 6");
            var next = Button("Next", popup).GetComponent<Button>();
            (next.tutorial, next.popupNumber) = (tutorial, i + 1);
            // With popupNumber left at 0, this button calls tutorial.CloseTutorials.
            Button("CloseTutorials", popup).GetComponent<Button>().tutorial = tutorial;
        }
        (tutorial.transparentLayer, tutorial.transparentLayerRend) = (layer.gameObject, layer);
        // Not parented, at z -3 and hidden, carrying ghost ring sprites of a normal ring's sizes,
        // 0.9 and 0.45 across.
        tutorial.tutorHand = Make("TutorHand", null, 0, 0, -3, active: false);
        tutorial.outerRingRend = Sprite("GhostOuterRing", tutorial.tutorHand, 0.9f, 0.9f);
        tutorial.innerCircleRend = Sprite("GhostInnerCircle", tutorial.tutorHand, 0.45f, 0.45f);
        tutorial.nextRingTransform = gm.nextRingTransform[1];

        // prefabs, under an inactive root so that they never run themselves
        var prefabs = Make("Prefabs", active: false);
        // One grid cell prefab and two ring prefabs, the HD ring twice the size of the plain one.
        gm.gridPrefab = Cell(prefabs);
        gm.ringPrefab = Ring("Ring", prefabs, 0.45f);
        gm.ringPrefabHD = Ring("Ring_HD", prefabs, 0.9f);
        // A plain and an HD set of gifts, each built by Gifts with its own name suffix.
        gifts.giftPrefabs = Gifts(prefabs, "");
        gifts.giftPrefabsHD = Gifts(prefabs, "_HD");

        // every sound is a clip named after its field
        foreach (var behaviour in Engine.Objects.SelectMany(g => g.GetComponents<MonoBehaviour>()))
            foreach (var field in behaviour.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip) && f.GetValue(behaviour) == null))
                field.SetValue(behaviour, new AudioClip(field.Name));
    }

    /// <summary>
    /// Objects take the given tag, Untagged by default; the parent is set before the local position
    /// so x, y and z are relative to it, and SetActive comes last, once the object is placed.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A blank SpriteRenderer whose size sets the width and height in units, on a new child at (x,
    /// y, z).
    /// </summary>
    static SpriteRenderer Sprite(string name, GameObject parent, float width, float height, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var sprite = Make(name, parent, x, y, z, active).AddComponent<SpriteRenderer>();
        sprite.size = new Vector2(width, height);
        return sprite;
    }

    /// <summary>
    /// A TextMeshPro holding the given text, on a new child at the parent's origin.
    /// </summary>
    static TextMeshPro Text(string name, GameObject parent, string text, bool active = true)
    {
        var tmp = Make(name, parent, active: active).AddComponent<TextMeshPro>();
        tmp.text = text;
        return tmp;
    }

    // A button at its own spot, away from the board, the queue and every other button.
    static GameObject Button(string name, GameObject parent, float radius = 0.4f, bool box = false)
    {
        // Set in world space, so the parent's place counts only for z: x = 10 + spot % 10 and y =
        // -5 + spot / 10, so spot 13 gives (13, -4). z is one less than the object's world z, so
        // the first button, Play under Home at z -2, lands at (10, -5, -3).
        var button = Make(name, parent);
        button.transform.position = new Vector3(10 + spot % 10, -5 + spot / 10, button.transform.position.z - 1);
        spot++;
        // A box button gets a 0.8×0.8 BoxCollider2D, any other a CircleCollider2D of the given
        // radius, 0.4 by default.
        if (box) button.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        else button.AddComponent<CircleCollider2D>().radius = radius;
        // The Button script acts on the object's name, so the name passed in decides what a tap
        // does.
        button.AddComponent<Button>();
        return button;
    }

    static GameObject Popup(string name, GameObject popups, params string[] buttons)
    {
        // Each name becomes a button inside the popup, in the order given, each taking the next
        // spot.
        var popup = Make(name, popups, active: false);
        foreach (var button in buttons) Button(button, popup);
        return popup;
    }

    /// <summary>
    /// Assigns a public field by name; a name that is not a public field makes GetField return null
    /// and the call throw, so Build stops at once.
    /// </summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field).SetValue(target, value);

    // The music and sound on/off images and signs of the settings or pause popup.
    static void Toggles(MenuController menu, GameObject popup, string suffix)
    {
        // With suffix "_Pause" this sets eight fields, musicOnImage_Pause and musicOnSign_Pause
        // through soundFXOffSign_Pause; the On image and sign start active and the Off ones
        // hidden, signs reading such as "Music ON" or "Sound OFF".
        foreach (var what in new[] { "music", "soundFX" })
            foreach (var state in new[] { "On", "Off" })
            {
                Set(menu, what + state + "Image" + suffix, Sprite(what + state + "Image", popup, 0.5f, 0.5f, active: state == "On").gameObject);
                Set(menu, what + state + "Sign" + suffix, Text(what + state + "Sign", popup, (what == "music" ? "Music " : "Sound ") + state.ToUpper(), active: state == "On").gameObject);
            }
    }

    static void CoinPacks(GameObject popup, StorePopupDisplayController display)
    {
        // Each pack's price text sits inside its button, which calls BuyCoinSmallPack or
        // BuyCoinLargePack.
        display.smallCoinPackPriceText = Text("SmallPackPrice", Button("BuyCoinSmallPack", popup), "");
        display.largeCoinPackPriceText = Text("LargePackPrice", Button("BuyCoinLargePack", popup), "");
    }

    static CircularProgressBar ProgressBar(GameObject parent)
    {
        // Four 0.6×1.2 half-ring sprites, an on and an off image for each side, go into the fields
        // of the same names.
        var bar = Make("ProgressBar", parent).AddComponent<CircularProgressBar>();
        foreach (var half in new[] { "leftRingOn", "leftRingOff", "rightRingOn", "rightRingOff" })
            Set(bar, half, Sprite(half, bar.gameObject, 0.6f, 1.2f).gameObject);
        return bar;
    }

    static GameObject Cell(GameObject prefabs)
    {
        // Tagged GridCell, with its BoxCollider2D, three particle effects and a hidden
        // highlighter.
        var cell = Make("GridCell", prefabs, tag: "GridCell");
        var grid = cell.AddComponent<GridManager>();
        grid.collider = cell.AddComponent<BoxCollider2D>();
        grid.breakFX = Make("BreakFX", cell).AddComponent<ParticleSystem>();
        grid.matchFX = Make("MatchFX", cell).AddComponent<ParticleSystem>();
        grid.matchGlowFX = Make("MatchGlowFX", cell).AddComponent<ParticleSystem>();
        grid.highlighter = Sprite("Highlighter", cell, 1, 1, active: false).gameObject;
        grid.highlighterAnimator = grid.highlighter.AddComponent<Animator>();
        var paint = Make("PaintAnimation", cell, active: false);
        grid.paintAnimator = paint.AddComponent<Animator>();
        grid.paintAnimationRenderer = paint.AddComponent<SpriteRenderer>();
        // Holds the inner circle and outer ring sprites at a normal ring's sizes; it and the paint
        // animation start hidden.
        var inner = Make("InnerCircleAnimation", cell, active: false);
        grid.innerCircleAnimator = inner.AddComponent<Animator>();
        grid.innerCircleRenderer = Sprite("InnerCircle", inner, 0.45f, 0.45f);
        grid.outerRingRenderer = Sprite("OuterRing", inner, 0.9f, 0.9f);
        return cell;
    }

    static GameObject Ring(string name, GameObject prefabs, float radius)
    {
        // Tagged RingObject; the outer sprite is twice the radius across and the inner one the
        // radius, so 0.9 and 0.45 for the plain ring, 1.8 and 0.9 for the HD one.
        var ring = Make(name, prefabs, tag: "RingObject");
        var controller = ring.AddComponent<RingObjectController>();
        controller.ringCollider = ring.AddComponent<CircleCollider2D>();
        controller.ringCollider.radius = radius;
        // Drag and controller point at each other, and Drag starts disabled.
        controller.drag = ring.AddComponent<Drag>();
        controller.drag.ringObject = controller;
        controller.drag.enabled = false;
        controller.outerRingRend = Sprite("OuterRing", ring, radius * 2, radius * 2);
        controller.innerCircleRend = Sprite("InnerCircle", ring, radius, radius);
        return ring;
    }

    // Seven entries: 0-4 the brushes in colour order, 5 and 6 hammers.
    static GameObject[] Gifts(GameObject prefabs, string suffix)
    {
        // Each gift is tagged HammerGift or BrushGift, one Animator serves as both hammerAnimator
        // and brushAnimator, and its Drag points back at its GiftController.
        var made = new[] { "BlueBrush", "GreenBrush", "RedBrush", "OrangeBrush", "YellowBrush", "Hammer" }.Select(name =>
        {
            var gift = Make(name + suffix, prefabs, tag: name == "Hammer" ? "HammerGift" : "BrushGift");
            var controller = gift.AddComponent<GiftController>();
            controller.giftImage = gift.AddComponent<SpriteRenderer>();
            controller.hammerAnimator = controller.brushAnimator = gift.AddComponent<Animator>();
            controller.giftCollider = gift.AddComponent<CircleCollider2D>();
            controller.giftCollider.radius = 0.45f;
            gift.AddComponent<Drag>().giftObject = controller;
            return gift;
        }).ToList();
        // ToList has already built the six objects, so this puts the same Hammer object at both
        // index 5 and index 6 rather than making a new one.
        made.Add(made[5]);
        return made.ToArray();
    }
}
