using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Singleton scene controller for board setup, ring drops, match rounds, scoring, gifts, coins and
/// saving. Update drives the per-drop flow, and ExplodeMatches runs the match rounds as a
/// coroutine.
/// </summary>
public class GameManager : MonoBehaviour {


  // for singleton
  public static GameManager instance = null;

  // environment
  public GameObject home;
  [HideInInspector] public GameObject upcomingRing;

  // Score variables
  public int score = 0;
  [HideInInspector] public int giftScore = 0;

  // innerCircle and outerRing variables
  int innerCircleAppearingRate;
  int innerCircleColorIndex;
  int outerRingColorIndex;  

  // gift variables
  [HideInInspector] public bool thereIsGift = false;
  [HideInInspector] public GiftBoxController giftBoxController;
  [HideInInspector] public int giftIndex;
  [HideInInspector] public bool giftOpened = false;

  // world and screen size variables
  Vector2 worldSize;
  double deviceAspectRatio;
  float scaleFactor;

  [Header("Environment Variables")]
  public GameObject topBand;
  public SpriteRenderer topBandImage;
  public GameObject topBandWithAds;
  public SpriteRenderer topBandWithAdsImage;
  public GameObject bottomLeftCorner;
  public SpriteRenderer bottomLeftCornerImage;
  public GameObject bottomRightCorner;
  public SpriteRenderer bottomRightCornerImage;

  // board variables
  public GridManager[,] grids2D;
  public GameObject gridPrefab;
  public GameObject ringPrefab, ringPrefabHD;
  GameObject gridCell;
  public Transform grid;

  GameObject ringObject;
  public Color[] colorArray;

  public int gridWidth = 5;
  public int gridHeigth = 5;
  public float spaceBetweenRows = 0.1f;
  public float spaceBetweenColumns = 0.1f;

  // related to match and drop
  [HideInInspector] public bool paused = false;
  [HideInInspector] public bool gameEnded = false;
  [HideInInspector] public bool objectDropped = false;
  [HideInInspector] public RingObjectController droppedRingObject;
  [HideInInspector] public bool brushIsUsed = false;
  [HideInInspector] public RingObjectController paintedRingObject;
  [HideInInspector] public bool lookingForMatches = false;
  [HideInInspector] public bool animationIsPlaying = false;
  [HideInInspector] public bool isMatched = false;
  /// <summary>
  /// Every ring placed on the board is appended here, both by InstantiateRingObject and by a drop
  /// in Update. A full board is detected when the count reaches gridWidth * gridHeigth.
  /// </summary>
  [HideInInspector] public List<RingObjectController> ringsOnBoard;
  /// <summary>
  /// Indexed [x, y]. It mirrors ringsOnBoard and GridManager.ringWithin for the same cell.
  /// </summary>
  [HideInInspector] public RingObjectController[,] ringsOnBoard2D;
  /// <summary>
  /// Starts at 1 for each drop and grows by one per matching pass in ExplodeMatches. It is reset to
  /// 1 when the passes end.
  /// </summary>
  int matchRound = 1;
  int fixedIncrement = 3;
  int matchMultiplier = 5;
  int bonusMultiplier = 5;
  int roundMultiplier = 2;
  public AudioClip matchMadeSound;
  public AudioClip gameOverSound;
  public AudioClip bonusSound;
  public AudioClip bonusAddSound;

  [Header("Text")]
  public TextMeshPro scoreText;
  public TextMeshPro trashPriceText;
  public TextMeshPro coinCountText;
  public TextMeshPro maximumScoreText;
  public TextMeshPro currentCoinText;

  public UIDisplayController homeDisplay;
  public GameObject bonusScore;
  public Animator bonusScoreAnimator;
  public Animator scoreAnimator;
  public TextMeshPro bonusScoreText;

  [Header("Circular Progress Bar")]
  public CircularProgressBar circularProgressBar;

  [Header("Trash")]
  public TrashController trashController;

  // bonus control
  int[] bonusList = {0,0,25,100,250,500,1000,1500,2000,2500,3000,3500,4000,4500,5000};

  // color control
  int highScoreThreshold = 2000;
  int scoreLevelOne = 200;
  int scoreLevelTwo = 400;
  int scoreLevelThree = 600;
  int scoreLevelFour = 1000;
  /// <summary>
  /// Each row is {inner colour index, outer colour index}. Which table is used depends on the rate
  /// from DetermineRandomnessRate: 3 uses this one, 4 uses controlledColorPairs and 5 uses
  /// lastControlledColorPairs.
  /// </summary>
  int[,] initialControlledColorPairs = { { 2, 1 }, { 2, 3 }, { 2, 4 }, { 2, 5 } };
  int[,] controlledColorPairs = { { 4, 1 }, { 4, 2 }, { 4, 3 }, { 4, 5 }, { 5, 1 }, { 5, 2 }, { 5, 3 }, { 5, 4 } };
  int[,] lastControlledColorPairs = { { 2, 1 }, { 2, 3 }, { 2, 4 }, { 2, 5 }, { 3, 1 }, { 3, 2 }, { 3, 4 }, { 3, 5 }, { 1, 2 }, { 1, 3 }, { 1, 4 }, { 1, 5 } };
  int[] ringObjectColors = new int[2];

  // collider control
  public CircleCollider2D[] collidersToTurnoff = new CircleCollider2D[4];

  // gift control
  [HideInInspector] public int currentCoinCount;
  [HideInInspector] public int totalCoinCount;
  public int giftTotal = 300;
  public int unlockGiftPrice = 500;
  public int trashPrice = 250;

  // maximum Score control
  [HideInInspector] public int maximumScore;
  [HideInInspector] public bool highScoreAchieved = false;

  // for update function
  int lastScoreBeforeSaving;
  int deltaScoreForSaving = 250;

  // next rings
  float posDepth = -1.0f;
  public int numberOfFilledInCells = 3;
  /// <summary>
  /// Only slots 1 to 3 are used; slot 1 is the draggable ring. Slot 0 stays empty so the index
  /// matches the "NextRing_" number.
  /// </summary>
  public GameObject[] nextRing = new GameObject[4];
  public Transform[] nextRingTransform = new Transform[4];

  // delegate
  public delegate void MatchAction ();
  public static event MatchAction OnMatch;

  // popups and ads
  public GameObject popupDoubleCoins;
  public GameObject popupGameOver;
  public GameObject transparentLayer;
  public GameObject doubleCoinText;
  public GameObject doubleCoinAgainText;
  public bool doubleCoins = false;
  public GameObject pauseButton;
  public SpriteRenderer pauseButtonSprite;
  public GameObject scoreContainer;
  public GameObject maximumScoreContainer;
  public GameObject coinCountContainer;

  // play control
  public int minMatch = 3;
  WaitForSeconds delayBeforeExplodingMatches = new WaitForSeconds(0.1f);
  WaitForSeconds delayBetweenMatches = new WaitForSeconds(0.5f);
  WaitForSeconds delayBetweenBonusUpdates = new WaitForSeconds(0.5f);

  // tutorial
  [HideInInspector] public bool showAds = true;
  /// <summary>
  /// Each row is {x, y, inner colour, outer colour}.
  /// </summary>
  public int[,] tutorialRing = { { 1, 4, 0, 2 }, { 2, 4, 4, 2 }, { 3, 4, 0, 4 }, { 4, 4, 0, 4 }, { 1, 1, 0, 1 }, { 3, 1, 0, 1 } };
  /// <summary>
  /// Each row is {slot number, inner colour, outer colour}.
  /// </summary>
  public int[,] tutorialUpcomingRing = { { 1, 0, 1 }, { 2, 5, 2 }, { 3, 2, 5 } };
  public TutorialHandController tutorial;
  public bool exitingTutorial = false;
  /// <summary>
  /// Each row is the {x, y} of the one cell left open for tutorial step 0 and step 1.
  /// </summary>
  public int[,] targetCoordinates = new int[,] { { 2, 1 }, { 0, 4 } };

  // saving 
  public int[,] savedRing;
  public int[,] savedUpcomingRing;

  // chains
  int chainLength = 0;
  [HideInInspector] public bool achievementDoubleChainUnlocked = false;
  [HideInInspector] public bool achievementTripleChainUnlocked = false;
  [HideInInspector] public bool achievementQuadChainUnlocked = false;
  [HideInInspector] public bool achievementPentaChainUnlocked = false;
  [HideInInspector] public bool achievementChainMasterUnlocked = false;
  [HideInInspector] public bool achievementRookieUnlocked = false;
  [HideInInspector] public bool achievementStrategistUnlocked = false;
  [HideInInspector] public bool achievementRingMasterUnlocked = false;



  void Awake()
  {
    // creating singleton
    if (instance == null)
      instance = this;
    else if (instance != this)
      Destroy(gameObject);
  }

  // Use this for initialization
  void Start () {

    // declare previous player reports
    SaveLoadManager.GetPlayerInfo();

    worldSize = GameController.instance.worldSize;
    deviceAspectRatio = GameController.instance.deviceAspectRatio;

    // Devices with a narrower aspect ratio use the HD ring prefab and half-scale upcoming rings.
    if (GameController.instance.deviceAspectRatio < 1.5)
    {
      scaleFactor = 0.5f;
    }
    else
    {
      scaleFactor = 1.0f;
    }

    // environmental changings regarding the ad
    if (GameController.instance.tutorialCompleted == false || showAds == false)
    {
      SetupTopBand();
    }
    else
    {
      SetupTopBandWithAds();
    }
    SetupBottomLeftCorner();
    SetupBottomRightCorner();
    SetupUI();

    // turning off colliders until the call of start game or start tutorial function
    for (int i = 0; i < collidersToTurnoff.Length-1; i++)
    {
      collidersToTurnoff[i].enabled = false;
    }

    // UI elements
    coinCountText.text = totalCoinCount.ToString();
    maximumScoreText.text = maximumScore.ToString();
    scoreText.text = score.ToString();
    trashPriceText.text = trashPrice.ToString();
    // These arrays must exist before SetupBoard or SetupTutorialBoard calls CreateGridCells.
    grids2D = new GridManager[gridWidth, gridHeigth];
    ringsOnBoard2D = new RingObjectController[gridWidth, gridHeigth];

  }
	
	// Update is called once per frame
	void Update ()
  {
    if (GameController.instance.gameInProgress && !gameEnded)
    {
      // every change directly attached with user input is detected here
      if (objectDropped)
      {
        objectDropped = false;
        // Each drop earns a flat 3 points before any match points are added.
        UpdateScore(fixedIncrement);
        UpdateNextRings();
        // after user drops a ring and it gets blocked at a cell, combinlist has to be found, and also, the appropriate grid cell turns off its collider
        int xCoord = droppedRingObject.xCoord;
        int yCoord = droppedRingObject.yCoord;
        ringsOnBoard2D[xCoord, yCoord] = droppedRingObject;
        ringsOnBoard.Add(droppedRingObject);
        grids2D[xCoord, yCoord].ringWithin = droppedRingObject;
        droppedRingObject.CreateNeighborList();
        for (int i = 0; i < droppedRingObject.neighbors.Count; i++)
        {
          RingObjectController tempOC = droppedRingObject.neighbors[i];
          // Neighbour links go both ways. The new ring lists the rings around it, and each of
          // those rings adds the new ring back.
          tempOC.AddNeighbor(droppedRingObject);
        }
        // check for out of tutorial
        if (exitingTutorial)
        {
          ExitTutorial();
        }
        CheckMatch(droppedRingObject);
        // This blocks the end-of-game and save checks below until ExplodeMatches clears the flag
        // after its last round.
        lookingForMatches = true;
        StartCoroutine(ExplodeMatches());
      }
      else if (brushIsUsed)
      {
        brushIsUsed = false;
        CheckMatch(paintedRingObject);
        lookingForMatches = true;
        StartCoroutine(ExplodeMatches());
      }

      // even if the player gets no match, game will check if the user wants to exit from tutorial
      if (!lookingForMatches)
      {
        if (exitingTutorial)
        {
          SaveLoadManager.SetPlayerInfo();
          SaveLoadManager.SaveGame();
          exitingTutorial = false;
        }

        // check chains
        if (!achievementChainMasterUnlocked)
          CheckChainLength();

        // check game end
        if (ringsOnBoard.Count == gridHeigth * gridWidth)
        {
          // A full board does not end the game while a gift is pending or can be unlocked for
          // free. The player is offered one last gift once, and oneLastGift stops the hint from
          // being shown again.
          if (thereIsGift || giftBoxController.giftUnlockIsFree)
          {
            if (!giftBoxController.oneLastGift)
            {
              giftBoxController.oneLastGift = true;
              giftBoxController.tutorHand.SetActive(true);
            }
           
          }
          else
          {
            gameEnded = true;
            GameController.instance.gameInProgress = false;
            TurnOffColliders();
            // The delay lets the last drop's sound and animation play before the game-over popup
            // appears.
            Invoke("EndGame", 0.5f);
          }     
        }

        // save game periodically
        if (score - lastScoreBeforeSaving > deltaScoreForSaving)
        {
          lastScoreBeforeSaving = score;
          SaveLoadManager.SetPlayerInfo();
          SaveLoadManager.SaveGame();
        }

        

      }// end of !lookingForMatches clause
      



    }
    
	}// end of update

  public void SetupTopBand()
  {
    topBand.SetActive(true);
    topBandWithAds.SetActive(false);

    Vector3 topBandSize = topBandImage.bounds.size;
    // The band is anchored to the top edge of the world: its centre sits half its height below
    // worldSize.y / 2.
    topBand.transform.position = new Vector3(0f, worldSize.y * 0.5f - topBandSize.y * 0.5f, 0f);
  }

  public void SetupTopBandWithAds()
  {
    topBand.SetActive(false);
    topBandWithAds.SetActive(true);

    Vector3 topBandSize = topBandWithAdsImage.bounds.size;
    topBandWithAds.transform.position = new Vector3(0f, worldSize.y * 0.5f - topBandSize.y * 0.5f, 0f);
  }

  public void SetupUI()
  {
    // used for relative positioning
    Vector3 topBandSize = topBandImage.bounds.size;
    Vector3 pauseButtonSize = pauseButtonSprite.bounds.size;

    // something common
    float lengthFromTop = topBandSize.y + pauseButtonSize.y * 0.4f;
    float lengthFromSides = pauseButtonSize.x * 0.4f;

    // positioning pause button element
    pauseButton.transform.position = new Vector3(-worldSize.x * 0.5f + lengthFromSides + pauseButtonSize.x * 0.5f, worldSize.y * 0.5f - lengthFromTop - pauseButtonSize.y * 0.5f, -0.5f);

    // positioning right top elements
    coinCountContainer.transform.position = new Vector3(worldSize.x * 0.5f - lengthFromSides - pauseButtonSize.x * 1.3f, worldSize.y * 0.5f - lengthFromTop - pauseButtonSize.y * 0.4f, -0.5f);
    maximumScoreContainer.transform.position = new Vector3(worldSize.x * 0.5f - lengthFromSides - pauseButtonSize.x * 1.3f, worldSize.y * 0.5f - lengthFromTop - pauseButtonSize.y * 1.35f, -0.5f);

    // positioning score container
    scoreContainer.transform.position = new Vector3(0f, worldSize.y * 0.5f - lengthFromTop - pauseButtonSize.y * 0.75f, -0.5f);
  }

  public void SetupBottomLeftCorner()
  {
    Vector3 bLSize = bottomLeftCornerImage.bounds.size;
    bottomLeftCorner.transform.position = new Vector3(-worldSize.x * 0.5f + bLSize.x * 0.5f, -worldSize.y * 0.5f + bLSize.y * 0.5f, 0f);
  }

  public void SetupBottomRightCorner()
  {
    Vector3 bRSize = bottomRightCornerImage.bounds.size;
    bottomRightCorner.transform.position = new Vector3(worldSize.x * 0.5f - bRSize.x * 0.5f, -worldSize.y * 0.5f + bRSize.y * 0.5f, 0f);
  }



  // setups the board for tutorial
  public void SetupTutorialBoard()
  {
    // initialize board with empty
    CreateGridCells();
    
    // creating ringObjectControllers for inspector
    int numRings = tutorialRing.GetLength(0);
    for (int i = 0; i < numRings; i++)
    {
      int xPos = tutorialRing[i, 0];
      int yPos = tutorialRing[i, 1];
      int innerCircleColorIndex = tutorialRing[i, 2];
      int outerRingColorIndex = tutorialRing[i, 3];
      InstantiateRingObject(xPos, yPos, innerCircleColorIndex, outerRingColorIndex);
    }
    // instantiating next three ringObjects
    for (int i = 0; i < 3; i++)
    {
      InstantiateNextRing(tutorialUpcomingRing[i,0], tutorialUpcomingRing[i,1], tutorialUpcomingRing[i,2]);
    }

    // All input stays off until the tutorial enables the single target cell.
    TurnOffColliders();
    tutorial.StartTutorial();
  }

  // only called when game is started
  public void SetupBoard()
  {
    // request banner at the start of un-tutorialized game
    if (showAds)
    {
      AdManager.instance.RequestBanner();
    }

    // initialize board with empty cells
    CreateGridCells();


    // if tutorial is done and saved file exist, continue the game
    if (File.Exists(Application.persistentDataPath + "/game.sav"))
    {
      // update ringsOnBoard list based on save data
      SaveLoadManager.GetPlayerInfo();
      SaveLoadManager.LoadGame();
    }
    else// empty file or no file at all
    {
      // randomly creates numberOfFilledInCells number of ringObjectControllers
      CreateRandomlyFilledInCells(numberOfFilledInCells);
      // create the next rings
      for (int ringNumber = 1; ringNumber <= 3; ringNumber++)
      {
        ringObjectColors = DetermineRingObjectColors(score, maximumScore, highScoreThreshold);
        innerCircleColorIndex = ringObjectColors[0];
        outerRingColorIndex = ringObjectColors[1];
        InstantiateNextRing(ringNumber, innerCircleColorIndex, outerRingColorIndex);
      }
    }

    TurnOnColliders();
  }




  // puts the grid cells and their adjecents to lists
  private void CreateGridCells()
  {
    Vector3 originPos = new Vector3(-2.2f, -2.2f, 0f);

    // this double for loop instantiates the gridCells with their predetermined coordinates and grid
    // also it calculates the separate distance between two cell for each, which enables some gap between them
    for (int y = 0; y < gridHeigth; y++)
    {
      float newZ = originPos.z;
      for (int x = 0; x < gridWidth; x++)
      {
        float newX = originPos.x + x + (spaceBetweenRows * x);
        float newY = originPos.y + y + (spaceBetweenColumns * y);
        // gridCell = instance of type GameObject
        gridCell = Instantiate(gridPrefab, new Vector3(newX, newY, newZ), Quaternion.identity);
        gridCell.name = "Grid_" + x + "_" + y;
        gridCell.transform.parent = grid;        
        var tempGridManager = gridCell.GetComponent<GridManager>();
        tempGridManager.xCoord = x;
        tempGridManager.yCoord = y;
        grids2D[x, y] = tempGridManager;
      }
    }
    // lasty place the grid system someplace up
    grid.transform.position = new Vector3(0, worldSize.y * 0.035f, 0);
  }


  // randomly creates n number of ringObjectControllers
  private void CreateRandomlyFilledInCells(int numberOfFilledInCells)
  {
    List<Vector2> availableGridCells = new List<Vector2>();
    // Populate as many cells are there, later these cells will be removed from this list
    for (int j = 0; j < gridHeigth; j++)
    {
      for (int i = 0; i < gridWidth; i++)
      {
        availableGridCells.Add(new Vector2(i, j));
      }
    }

    Vector2 tempCell;
    // useful for neighborhood informations
    List<Vector2> tempCellNeighbors = new List<Vector2>();
    List<Vector2> finalFilledCellsList = new List<Vector2>();

    // create n number of random numbers
    for (int i = 0; i < numberOfFilledInCells; i++)
    {
      // create a random number between zero and remaining cells
      int randomIndex = UnityEngine.Random.Range(0, availableGridCells.Count);
      // choose a cell according to that random index
      tempCell = availableGridCells[randomIndex];
      int x = (int)tempCell.x;
      int y = (int)tempCell.y;
      // put that cell to an appropriate list
      finalFilledCellsList.Add(tempCell);
      // remove chosen cell from the available cells list
      availableGridCells.Remove(tempCell);

      // create a temporary list that holds the neigbors of currently selected cell
      tempCellNeighbors.Clear();
      // if the neighbor cell is inside the grid according to x or y direction, add that cell to neigbor's list
      if (x - 1 >= 0)
      {
        tempCellNeighbors.Add(new Vector2(x - 1, y));
      }
      if (x + 1 < gridWidth)
      {
        tempCellNeighbors.Add(new Vector2(x + 1, y));
      }
      if (y - 1 >= 0)
      {
        tempCellNeighbors.Add(new Vector2(x, y - 1));
      }
      if (y + 1 < gridHeigth)
      {
        tempCellNeighbors.Add(new Vector2(x, y + 1));
      }

      // eliminate every neigbor cell from the list of available cells
      for (int j = 0; j < tempCellNeighbors.Count; j++)
      {
        if (availableGridCells.Contains(tempCellNeighbors[j]))
        {
          availableGridCells.Remove(tempCellNeighbors[j]);
        }
      }

    }
    // now the finalFillCellsList includes all the indices that we need to locate our randomly created gameObjects
    for (int i = 0; i < finalFilledCellsList.Count; i++)
    {
      int xPos = (int)finalFilledCellsList[i].x;
      int yPos = (int)finalFilledCellsList[i].y;

      // create a ring object with prespecified innerCircle and outerRing colors
      ringObjectColors = DetermineRingObjectColors(score, maximumScore, highScoreThreshold);
      innerCircleColorIndex = ringObjectColors[0];
      outerRingColorIndex = ringObjectColors[1];

      InstantiateRingObject(xPos, yPos, innerCircleColorIndex, outerRingColorIndex);
    }
  }


  // return an array that holds the determined innerCircle and outerRing colors respectively
  public int[] DetermineRingObjectColors(int score, int maximumScore, int highScoreThreshold)
  {


    int randomnessRate = DetermineRandomnessRate(score, maximumScore, highScoreThreshold);
    // n is 0 to 9, so the rate acts as a chance out of ten. For example, a rate of 3 makes 30% of
    // rings controlled.
    int n = UnityEngine.Random.Range(0, 10);
    bool isControlled;
    if (n < randomnessRate)
    {
      isControlled = true;
    }
    else
    {
      isControlled = false;
    }
    int innerCircleColorIndex;
    int outerRingColorIndex;
    int numOfInitialPair = initialControlledColorPairs.GetLength(0);
    int numOfControlledPair = controlledColorPairs.GetLength(0);
    int numOfLast = lastControlledColorPairs.GetLength(0);

    if (randomnessRate == 3)
    {
      if (isControlled)
      {
        int n2 = UnityEngine.Random.Range(0, numOfInitialPair);
        innerCircleColorIndex = initialControlledColorPairs[n2, 0];
        outerRingColorIndex = initialControlledColorPairs[n2, 1];
      }
      else
      {
        innerCircleColorIndex = 0;
        outerRingColorIndex = OuterRingRandomColorIndex();
      }
    }
    else if (randomnessRate == 4)
    {
      if (isControlled)
      {
        int n2 = UnityEngine.Random.Range(0, numOfControlledPair);
        innerCircleColorIndex = controlledColorPairs[n2, 0];
        outerRingColorIndex = controlledColorPairs[n2, 1];
      }
      else
      {
        innerCircleColorIndex = 0;
        outerRingColorIndex = OuterRingRandomColorIndex();
      }
    }
    else if (randomnessRate == 5)
    {
      if (isControlled)
      {
        int n2 = UnityEngine.Random.Range(0, numOfLast);
        innerCircleColorIndex = lastControlledColorPairs[n2, 0];
        outerRingColorIndex = lastControlledColorPairs[n2, 1];
      }
      else
      {
        innerCircleColorIndex = 0;
        outerRingColorIndex = OuterRingRandomColorIndex();
      }
    }
    else if (isControlled)
    {
      innerCircleColorIndex = OuterRingRandomColorIndex();
      outerRingColorIndex = OuterRingRandomColorIndex();
    }
    else
    {
      innerCircleColorIndex = 0;
      outerRingColorIndex = OuterRingRandomColorIndex();
    }

    int[] colorIndexArray = new int[2];
    colorIndexArray[0] = innerCircleColorIndex;
    colorIndexArray[1] = outerRingColorIndex;
    return colorIndexArray;

  }

  /// <summary>
  /// Returns a rate from 3 to 8 that rises with the score. Once the best score has reached the
  /// threshold (2000), the rate jumps straight from 5 to 8 at a score of 200.
  /// </summary>
  public int DetermineRandomnessRate(int score, int highScore, int highScoreThreshold)
  {
    // this is the lowParameter regime
    if (highScore < highScoreThreshold)
    {
      if (score < scoreLevelOne)
      {
        innerCircleAppearingRate = 3;
      }
      else if (score < scoreLevelTwo)
      {
        innerCircleAppearingRate = 4;
      }
      else if (score < scoreLevelThree)
      {
        innerCircleAppearingRate = 5;
      }
      else if (score < scoreLevelFour)
      {
        innerCircleAppearingRate = 6;
      }
      else
      {
        innerCircleAppearingRate = 7;
      }

    }
    else // highScoreThreshold regime
    {
      if (score < scoreLevelOne)
      {
        innerCircleAppearingRate = 5;
      }
      else
      {
        innerCircleAppearingRate = 8;
      }
    }
    return innerCircleAppearingRate;
  }

  // create gameObject ringObject and populate corresponding lists adn variable
  public void InstantiateRingObject(int xPos, int yPos, int innerCircleColorIndex, int outerRingColorIndex)
  {

    // The cell's collider is turned off because it is now occupied, so no ring can be dropped on
    // it.
    GridManager tempGridManager = grids2D[xPos,yPos];
    Vector3 tempGridPos = tempGridManager.transform.position;
    if (deviceAspectRatio < 1.5f)
    {
      ringObject = Instantiate(ringPrefabHD, tempGridPos, Quaternion.identity);
    }
    else
    {
      ringObject = Instantiate(ringPrefab, tempGridPos, Quaternion.identity);
    }
    ringObject.transform.parent = tempGridManager.transform;
    ringObject.transform.localPosition = new Vector3(0, 0, -0.5f);

    // Rings placed on the board cannot be picked up or dragged.
    ringObject.GetComponent<CircleCollider2D>().enabled = false;
    RingObjectController tempOC = ringObject.GetComponent<RingObjectController>();
    Drag tempDrag = ringObject.GetComponent<Drag>();
    tempOC.enabled = true;
    tempDrag.enabled = false;

    // This marks the ring as sitting on the board rather than waiting in the upcoming queue.
    tempOC.isDropped = true;
    // give the ring object 2 dimensional coordinates that indicate its position on the grid system
    tempOC.xCoord = xPos;
    tempOC.yCoord = yPos;
    // the grid it is attached to declared in order to inform that this grid knows there is something on them
    tempOC.gM = tempGridManager;

    // sets the 2D array of ringObject
    ringsOnBoard2D[xPos, yPos] = tempOC;
    // add it to the ringObjects on board list
    ringsOnBoard.Add(tempOC);

    // declares the cell that it is on
    tempGridManager.collider.enabled = false;
    tempGridManager.ringWithin = tempOC;

    // set the colors
    tempOC.outerRingRend.color = colorArray[outerRingColorIndex];
    tempOC.outerRingColor = outerRingColorIndex;
    tempOC.innerCircleRend.color = colorArray[innerCircleColorIndex];
    tempOC.innerCircleColor = innerCircleColorIndex;

    // declares its neigbors by using their coordinates
    tempOC.CreateNeighborList();
    for (int i = 0; i < tempOC.neighbors.Count; i++)
    {
      RingObjectController tempOC2 = tempOC.neighbors[i];
      tempOC2.AddNeighbor(tempOC);
    }

  }

  // this function is called by DetermineRingObjectColors: returns a random color index other than the first one
  public int OuterRingRandomColorIndex()
  {
    int randomColorIndex = UnityEngine.Random.Range(1, colorArray.Length);
    return randomColorIndex;
  }

  // returns a random color index among all colors, the first one included
  public int InnerCircleRandomColorIndex()
  {
    int randomColorIndex = UnityEngine.Random.Range(0, colorArray.Length);
    return randomColorIndex;
  }

  // instantiate a ringObject and put it to an appropriate positions according to its order number
  public void InstantiateNextRing(int indexNo, int innerCircleColorIndex, int outerRingColorIndex)
  {
    if (deviceAspectRatio < 1.5f)
    {
      ringObject = Instantiate(ringPrefabHD, Vector3.zero, Quaternion.identity);
    }
    else
    {
      ringObject = Instantiate(ringPrefab, Vector3.zero, Quaternion.identity);
    }
   

    ringObject.name = "NextRing_" + indexNo;
    ringObject.transform.parent = nextRingTransform[indexNo];
    // the next ring is to be placed in a position backward to the playing field, but next to the player
    // this hierarchy is important for executing the intended coroutine
    ringObject.transform.localPosition = new Vector3(0, 0, posDepth);
    // It is better that it is invisible at first
    ringObject.transform.localScale = Vector3.zero;

    RingObjectController tempOC = ringObject.GetComponent<RingObjectController>();
    Drag tempDrag = ringObject.GetComponent<Drag>();
    tempOC.enabled = true;
    if (indexNo == 1)
    {
      // the first of nextRings has to be draggable
      tempDrag.enabled = true;
    }

    // set the colors
    tempOC.outerRingRend.color = colorArray[outerRingColorIndex];
    tempOC.outerRingColor = outerRingColorIndex;
    tempOC.innerCircleRend.color = colorArray[innerCircleColorIndex];
    tempOC.innerCircleColor = innerCircleColorIndex;
    // Rings waiting in slots 2 and 3 are shown at half the size of the draggable ring in slot 1.
    Vector3 newScale = scaleFactor * 0.5f * Vector3.one;

    // adjust the scale of rings
    if (indexNo == 1)
    {
      newScale = scaleFactor * Vector3.one;
    }

    // smooth transition effect
    StartCoroutine(ShowNextRing(ringObject, newScale, 0.2f));

    // update the array elements
    nextRing[indexNo] = ringObject;


  }

  // updates and orders the nextRings
  public void UpdateNextRings()
  {
    // put the second of the next rings to where the first ring is and updates variable
    nextRing[1] = nextRing[2];
    nextRing[1].GetComponent<Drag>().enabled = true;
    nextRing[1].transform.parent = nextRingTransform[1];
    StartCoroutine(ShowNextRing(nextRing[1], scaleFactor * Vector3.one, 0.1f));
    StartCoroutine(MoveNextRing(nextRing[1], nextRingTransform[1].position, 0.1f));

    // put the third of the next rings to where the second ring is and updates variable
    nextRing[2] = nextRing[3];
    nextRing[2].transform.parent = nextRingTransform[2];
    StartCoroutine(MoveNextRing(nextRing[2], nextRingTransform[2].position, 0.1f));

    // create new ringObject for the third position and update variable
    ringObjectColors = DetermineRingObjectColors(score, maximumScore, highScoreThreshold);
    innerCircleColorIndex = ringObjectColors[0];
    outerRingColorIndex = ringObjectColors[1];
    InstantiateNextRing(3, innerCircleColorIndex, outerRingColorIndex);


  }

  // a coroutine for animation purposes: emerging of the next rings
  IEnumerator ShowNextRing(GameObject ring, Vector3 newScale, float time)
  {
    float elapsedTime = 0f;
    Vector3 startingScale = ring.transform.localScale;
    while (elapsedTime < time)
    {
      ring.transform.localScale = Vector3.Lerp(startingScale, newScale, (elapsedTime / time));
      elapsedTime += Time.deltaTime;
      yield return null;
    }
    // The final value is set exactly because the last frame's lerp fraction is below 1.
    ring.transform.localScale = newScale;
  }

  // a coroutine for animation purposes: moving and placing the next rings
  IEnumerator MoveNextRing(GameObject ring, Vector3 newPosition, float time)
  {
    float elapsedTime = 0f;
    Vector3 startingPos = ring.transform.position;
    while (elapsedTime < time)
    {
      ring.transform.position = Vector3.Lerp(startingPos, newPosition, (elapsedTime / time));
      elapsedTime += Time.deltaTime;
      yield return null;
    }
    // after moving is completed, it will have the eaxct local position wanted
    ring.transform.localPosition = new Vector3(0f, 0f, posDepth);
  }

  // this function is called when a ringObject is dropped on the board
  public void CheckMatch(RingObjectController r)
  {
    // for resetting this list, everytime, this function calls
    List<RingObjectController> tempList = new List<RingObjectController>();
    ConstructMatchList(r.outerRingColor, r, r.xCoord, r.yCoord, ref tempList);
    FixMatchList(r, tempList);
  }

  // this function is called inside Check match
  // creates a list of ringObjectControllers containing the ring of intereset's color, and also ring's row and column mates that has the same color
  public void ConstructMatchList(int color, RingObjectController ringObject, int xCoord, int yCoord, ref List<RingObjectController> matchedList)
  {
    // base cases
    if (ringObject == null) // if there is no ringObject
      return;
    if (ringObject.outerRingColor != color) // if the ringObject is not of the specific color of interest
      return;
    if (matchedList.Contains(ringObject)) // if the ringObject is already included in the matchlist
      return;

    // create theMatchList
    if (ringObject.xCoord == xCoord || ringObject.yCoord == yCoord)
    {
      matchedList.Add(ringObject);
      for (int i = 0; i < ringObject.neighbors.Count; i++)
      {
        ConstructMatchList(color, ringObject.neighbors[i], xCoord, yCoord, ref matchedList);
      }// end of for loop
    }// end of if 
  }// end of construct match list

  // this function is called inside check match after a matchList is created
  // aim is to check if there is a match and eliminate the cells that is not in order
  // in order to check it is to check if there is a 3 or more consecutive cells on the same row/column
  public void FixMatchList(RingObjectController ringObject, List<RingObjectController> listToFix)
  {
    List<RingObjectController> tempListColumn = new List<RingObjectController>();
    List<RingObjectController> tempListRow = new List<RingObjectController>();
    for (int i = 0; i < listToFix.Count; i++)
    {
      if (listToFix[i].xCoord == ringObject.xCoord)
      {
        tempListRow.Add(listToFix[i]);
      }
      if (listToFix[i].yCoord == ringObject.yCoord)
      {
        tempListColumn.Add(listToFix[i]);
      }
    }
    // determine the matches check them to explode
    if (tempListColumn.Count >= minMatch)
    {
      isMatched = true;
      for (int i = 0; i < tempListColumn.Count; i++)
      {
        tempListColumn[i].isMatched = true;
      }
    }
    if (tempListRow.Count >= minMatch)
    {
      isMatched = true;
      for (int i = 0; i < tempListRow.Count; i++)
      {
        tempListRow[i].isMatched = true;
      }
    }
  }

  // coroutine that explodes the matched ringObjects
  IEnumerator ExplodeMatches()
  {
    // bonus number for displaying
    int bonusAmount = 0;
    // loop for repetitive matchings (also called rounds)
    while (isMatched)
    {
      // breath for all animations end
      isMatched = false;
      yield return delayBeforeExplodingMatches;


      // calculate scoreIncrement with regards to matchRound and matchedRings count
      SoundManager.instance.PlayMatchSound(matchMadeSound);
      int scoreIncrement = CalculateScoreIncrement();
      UpdateScore(scoreIncrement);

      // external subscription
      if (OnMatch != null)
      {
        OnMatch();
      }

      // determine bonus amount, turn on the bonus label and play bonus sound
      int bonusCount = bonusList.Length;
      // Bonuses start at round 2. The shown bonus is replaced each round, not summed, and only the
      // last value is added to the score after the loop.
      if (matchRound > 1 && matchRound < bonusCount)
      {
        bonusAmount = bonusList[matchRound];
        bonusScoreText.text = "+ " + bonusAmount.ToString();
        bonusScoreAnimator.Play("BonusPointsBounce");
        SoundManager.instance.PlayBonusSound(bonusSound);
      }
      else if (matchRound > bonusCount)
      {
        bonusAmount = bonusList[bonusCount - 1];
        bonusScoreText.text = "+ " + bonusAmount.ToString();
        bonusScoreAnimator.Play("BonusPointsBounce");
        SoundManager.instance.PlayBonusSound(bonusSound);
      }



      // increment round till the next pass through the while loop
      matchRound++;
      // update the matches and find another round of matchings
      for (int i = 0; i < ringsOnBoard.Count; i++)
      {
        CheckMatch(ringsOnBoard[i]);
      }


      // breath for time to check for the new matches
      yield return delayBetweenMatches;
    }




    // bonus move as finishing point: transfer bonus amount to the whole score
    if (matchRound > 2)
    {
      yield return delayBetweenBonusUpdates;
      SoundManager.instance.PlayBonusSound(bonusAddSound);
      bonusScoreAnimator.Play("BonusPointsOut");
      UpdateScore(bonusAmount);
      scoreAnimator.Play("ScoreBounce");
    }

    // calculate chain for achievement purposes
    chainLength = matchRound - 1;

    // reset round count
    matchRound = 1;

    // the last step: for multipleMatch analysis
    lookingForMatches = false;



  }

  void CheckChainLength()
  {
    if (!achievementDoubleChainUnlocked && chainLength >= 2)
    {
      achievementDoubleChainUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_DOUBLE_CHAIN_ACHIEVEMENT_ID");
    }
    if (!achievementTripleChainUnlocked && chainLength >= 3)
    {
      achievementTripleChainUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_TRIPLE_CHAIN_ACHIEVEMENT_ID");
    }
    if (!achievementQuadChainUnlocked && chainLength >= 4)
    {
      achievementQuadChainUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_QUAD_CHAIN_ACHIEVEMENT_ID");
    }
    if (!achievementPentaChainUnlocked && chainLength >= 5)
    {
      achievementPentaChainUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_PENTA_CHAIN_ACHIEVEMENT_ID");
    }
    if (!achievementChainMasterUnlocked && chainLength >= 6)
    {
      achievementChainMasterUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_CHAIN_MASTER_ACHIEVEMENT_ID");
    }
    // Cleared so the same chain is not judged again on later frames.
    chainLength = 0;

  }

  // calculates based on matchRound and FindMatchCount public functions
  public int CalculateScoreIncrement()
  {
    int matchCount = FindMatchCount();
    int scoreIncrement = (matchMultiplier * (matchCount) + (bonusMultiplier * (int)Mathf.Pow((matchCount - minMatch), 2))) * (int)Mathf.Pow(roundMultiplier, (matchRound - 1));
    return scoreIncrement;
  }

  // find the number of matched rings in a single matching procedure
  public int FindMatchCount()
  {
    int count = 0;
    for (int i = 0; i < ringsOnBoard.Count; i++)
    {
      if (ringsOnBoard[i].isMatched)
      {
        count++;
      }
    }
    return count;
  }

  // updating the total score
  public void UpdateScore(int increment)
  {
    score = score + increment;
    scoreText.text = score.ToString();
    UpdateGiftPercentage(increment);

    // check score achievements
    if (!achievementRookieUnlocked && score >= 1000)
    {
      achievementRookieUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_ROOKIE_ACHIEVEMENT_ID");
    }
    if (!achievementStrategistUnlocked && score >= 2500)
    {
      achievementStrategistUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_STRATEGIST_ACHIEVEMENT_ID");
    }
    if (!achievementRingMasterUnlocked && score >= 5000)
    {
      achievementRingMasterUnlocked = true;
      GameServicesManager.instance.UnlockAchievement("YOUR_RING_MASTER_ACHIEVEMENT_ID");
    }
  }

  public void UpdateGiftPercentage(int increment)
  {
    // The meter stops filling while a gift is waiting. When the meter fills, PrepareGift empties
    // it and any overflow is lost.
    if (thereIsGift == false)
    {
      giftScore = giftScore + increment;
      if (giftScore < giftTotal)
      {
        circularProgressBar.UpdateProgressBar();
      }
      else
      {
        PrepareGift();
      }
    }
  }

  public void PrepareGift()
  {
    circularProgressBar.CompleteProgress();
    thereIsGift = true;
    giftScore = 0;
    giftBoxController.ActivateGiftBox();
  }

  /// <summary>
  /// Pays for one trash use. The price doubles after each payment, for example 250, then 500, then
  /// 1000.
  /// </summary>
  public void UpdateCoinCount()
  {
    totalCoinCount = totalCoinCount - trashPrice;
    SaveLoadManager.SetPlayerInfo();
    SaveLoadManager.SaveGame();
    UpdateCoinCountText();

    trashPrice = trashPrice * 2;
    UpdateTrashPriceText();
  }

  public void UpdateCoinCountText()
  {
    coinCountText.text = totalCoinCount.ToString();
  }

  public void UpdateTrashPriceText()
  {
    trashPriceText.text = trashPrice.ToString();
  }

  public void CalculateCoins()
  {
    // Coins are 9% of the score, rounded down. For example, a score of 500 gives 45 coins.
    currentCoinCount = (int)Mathf.Floor(score * 0.09f);
    if (doubleCoins)
    {
      totalCoinCount = totalCoinCount + (2 * currentCoinCount);
    }
    else
    {
      totalCoinCount = totalCoinCount + currentCoinCount;
    }
  }

  /// <summary>
  /// Adds the game's coins once more on top of what CalculateCoins already added. The coin count
  /// shown is then doubled for display.
  /// </summary>
  public void DoubleCoins()
  {
    if (doubleCoins)
    {
      totalCoinCount = totalCoinCount + (2 * currentCoinCount);
    }
    else
    {
      totalCoinCount = totalCoinCount + currentCoinCount;
    }

    currentCoinCount = 2 * currentCoinCount;
    SaveLoadManager.SetPlayerInfo();
    SaveLoadManager.SaveGame();
  }

  public void CalculateMaximumScore()
  {
    if (score > maximumScore)
    {
      maximumScore = score;
      highScoreAchieved = true;
      // post the new max score to the leaderboard

      GameServicesManager.instance.PostScoreToLeaderBoard(score);

    }
  }

  /// <summary>
  /// The coins and best score are calculated before the player info is stored. The saved board is
  /// then cleared, so a finished game is not resumed.
  /// </summary>
  public void EndGame()
  {

    SoundManager.instance.musicSource.Stop();
    SoundManager.instance.PlayMatchSound(gameOverSound);
    CalculateCoins();
    CalculateMaximumScore();
    SaveLoadManager.SetPlayerInfo();
    // set saved file empty
    SaveLoadManager.ClearGameData();

    if (doubleCoins)
    {
      doubleCoinText.SetActive(false);
      doubleCoinAgainText.SetActive(true);
    }

    // start ad and an opportunity to get a bonus
    // if ad is not valid, return to home
    if (Advertisement.IsReady("rewardedVideo"))
    {
      transparentLayer.SetActive(true);
      popupDoubleCoins.SetActive(true);
      GameController.instance.gameIsPaused = true;
      MenuController.instance.currentPopup = "DoubleCoins";
    }
    else
    {
      transparentLayer.SetActive(true);
      popupGameOver.SetActive(true);
      GameController.instance.gameIsPaused = true;
      MenuController.instance.currentPopup = "GameOver";
      SoundManager.instance.musicSource.Play();
    }

    // deactivate draggable component
    nextRing[1].GetComponent<Drag>().enabled = false;

    TurnOffColliders();
  }



  /// <summary>
  /// The game is saved whenever the app is sent to the background.
  /// </summary>
  void OnApplicationPause (bool pauseState)
  {
    paused = pauseState;
    if (paused)
    {
      SaveLoadManager.SetPlayerInfo();
      SaveLoadManager.SaveGame();
    }
  }



  void OnApplicationQuit()
  {
    // save player state when app is killed while player is playing
    if (GameController.instance.gameInProgress)
    {
      SaveLoadManager.SetPlayerInfo();
      SaveLoadManager.SaveGame();

      // Destroy ads
      if (AdManager.instance.bannerView != null)
      {
        AdManager.instance.bannerView.Destroy();
      }
      if (AdManager.instance.interstitial != null)
      {
        AdManager.instance.interstitial.Destroy();
      }
    }

  }

  /// <summary>
  /// Saved rings are placed before the queue, UI and gift state are restored.
  /// </summary>
  public void LoadSavedGame()
  {
    LoadSavedRings();
    LoadUpcomingRings();
    LoadUIElements();
    LoadGift();
  }


  public void LoadSavedRings()
  {
    int numRings = savedRing.GetLength(0);
    for (int i = 0; i < numRings; i++)
    {
      int xPos = savedRing[i, 0];
      int yPos = savedRing[i, 1];
      int innerCircColorIndex = savedRing[i, 2];
      int outerRingColorIndex = savedRing[i, 3];
      InstantiateRingObject(xPos, yPos, innerCircColorIndex, outerRingColorIndex);
    }


    // Saved boards are checked for lines right away. Any that are already complete are cleared
    // through the normal match rounds, with scoring.
    for (int i = 0; i < ringsOnBoard.Count; i++)
    {
      CheckMatch(ringsOnBoard[i]);
    }

    StartCoroutine(ExplodeMatches());
  }


  public void LoadUpcomingRings()
  {
    // Rows 1 to 3 are read, so savedUpcomingRing must hold at least four rows, with row 0 unused.
    for (int i = 1; i < 4; i++)
    {
      InstantiateNextRing(savedUpcomingRing[i, 0], savedUpcomingRing[i, 1], savedUpcomingRing[i, 2]);
    }
  }

  public void LoadUIElements()
  {
    scoreText.text = score.ToString();
    trashPriceText.text = trashPrice.ToString();
  }

  /// <summary>
  /// There are three states: the meter is still filling, a gift is ready but unopened, or the gift
  /// has been opened and is shown with its index.
  /// </summary>
  public void LoadGift()
  {
    if (!thereIsGift)
    {
      circularProgressBar.UpdateProgressBar();
    }
    else if (!giftOpened)
    {
      giftBoxController.ActivateGiftBox();
    }
    else
    {
      circularProgressBar.ResetProgressBar();
      giftBoxController.OpenGiftBox(giftIndex);
    }
  }



  // turns on all the grid cell colliders
  public void TurnOnColliders()
  {
    for (int i = 0; i < collidersToTurnoff.Length-1; i++)
    {
      collidersToTurnoff[i].enabled = true;
    }
    // The upcoming ring's collider is looked up again each time because the ring in that slot
    // changes after every drop. It may be missing.
    var tempR = upcomingRing.GetComponentInChildren<CircleCollider2D>();
    collidersToTurnoff[3] = tempR;
    if (tempR != null)
    {
      tempR.enabled = true;
    }
  }

  // turns off all the grid cell colliders
  public void TurnOffColliders()
  {
    for (int i = 0; i < collidersToTurnoff.Length-1; i++)
    {
      collidersToTurnoff[i].enabled = false;
    }
    var tempR = upcomingRing.GetComponentInChildren<CircleCollider2D>();
    collidersToTurnoff[3] = tempR;
    if (tempR != null)
    {
      tempR.enabled = false;
    }
  }

  // this function is called whenever the tutorial level is increased
  // turns off grid cells other than there should be one dropped , for concentration purposes
  public void SetupTutorialColliders(int tutorialNumber)
  {
    int gridX = targetCoordinates[tutorialNumber, 0];
    int gridY = targetCoordinates[tutorialNumber, 1];
    for (int r = 0; r < gridHeigth; r++)
    {
      for (int c = 0; c < gridWidth; c++)
      {
        if (c == gridX && r == gridY)
        {
          grids2D[c, r].collider.enabled = true;
        }
        else
        {
          grids2D[c, r].collider.enabled = false;
        }
      }
    }
  }

  // this function is called on the first ring drop after tutorial completed: has turned off all grid colldiers and they are opened one by one here
  public void ExitTutorial()
  {
    for (int r = 0; r < gridHeigth; r++)
    {
      for (int c = 0; c < gridWidth; c++)
      {
        // After the tutorial, only empty cells accept drops again.
        if (grids2D[c, r].ringWithin == null)
        {
          grids2D[c, r].collider.enabled = true;
        }
        else
        {
          grids2D[c, r].collider.enabled = false;
        }
      }
    }
    for (int i = 0; i < collidersToTurnoff.Length-1; i++)
    { 
      collidersToTurnoff[i].enabled = true;
    }
    GameController.instance.gameIsPaused = false;
  }

  public void LoadSmallCoinPack()
  {
    // These amounts are saved at once so a purchase is not lost if the app closes.
    totalCoinCount += 5000;
    UpdateCoinCountText();
    homeDisplay.UpdateCoinCountText();
    SaveLoadManager.SetPlayerInfo();
    SaveLoadManager.SaveGame();
  }

  public void LoadLargeCoinPack()
  {
    totalCoinCount += 35000;
    UpdateCoinCountText();
    homeDisplay.UpdateCoinCountText();
    SaveLoadManager.SetPlayerInfo();
    SaveLoadManager.SaveGame();
  }


}
