/*
 * Saves and loads two binary files under Application.persistentDataPath: playerInfo.sav for
 * lasting progress and purchases, and game.sav for a board in progress. Each snapshot class fills
 * itself in its constructor straight from the GameManager and GameController singletons and their
 * child controllers, so these must exist before any save. Loading copies the fields back onto the
 * same objects. GetPlayerInfo falls back to defaults when no file exists, while LoadGame does
 * nothing without a file and otherwise finishes by calling GameManager.LoadSavedGame.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

public static class SaveLoadManager {
    #region SET AND GET PLAYER INFO
    //Player info is coin count, score, if tutorial has been played, if game played without any ad
    [System.Serializable]
    public class PlayerInfo
    {
        public int totalCoinCount;
        public int maximumScore;
        public bool tutorialCompleted;
        public bool firstGame;
        public bool showAds;
        public bool doubleCoins;
        public bool firstGift;
        public bool secondGift;
        public bool giftUnlockIsFree;
        public bool trashTutorialIsOn;

        /// <summary>
        /// Reads live game state at construction time; BinaryFormatter then writes these public
        /// fields as they are.
        /// </summary>
        public PlayerInfo()
        {
            totalCoinCount = GameManager.instance.totalCoinCount;
            maximumScore = GameManager.instance.maximumScore;
            tutorialCompleted = GameController.instance.tutorialCompleted;
            firstGame = GameController.instance.firstGame;
            showAds = GameManager.instance.showAds;
            doubleCoins = GameManager.instance.doubleCoins;
            firstGift = GameManager.instance.giftBoxController.firstGift;
            secondGift = GameManager.instance.giftBoxController.secondGift;
            giftUnlockIsFree = GameManager.instance.giftBoxController.giftUnlockIsFree;
            trashTutorialIsOn = GameManager.instance.trashController.trashTutorialIsOn;
        }
    }

    public static void SetPlayerInfo()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create overwrites any existing save.
        FileStream file = new FileStream(Application.persistentDataPath + "/playerInfo.sav", FileMode.Create);

        PlayerInfo data = new PlayerInfo();

        bf.Serialize(file, data);
        file.Close();
    }

    public static void GetPlayerInfo()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = new FileStream(Application.persistentDataPath + "/playerInfo.sav", FileMode.Open);
            // The file is read in full before any field is applied, so deserialization happens
            // before the live state is touched.
            PlayerInfo data = bf.Deserialize(file) as PlayerInfo;
            file.Close();

            GameManager.instance.totalCoinCount = data.totalCoinCount;
            GameManager.instance.maximumScore = data.maximumScore;

            GameController.instance.tutorialCompleted = data.tutorialCompleted;
            GameController.instance.firstGame = data.firstGame;

            GameManager.instance.showAds = data.showAds;
            GameManager.instance.doubleCoins = data.doubleCoins;

            GameManager.instance.giftBoxController.firstGift = data.firstGift;
            GameManager.instance.giftBoxController.secondGift = data.secondGift;
            GameManager.instance.giftBoxController.giftUnlockIsFree = data.giftUnlockIsFree;

            GameManager.instance.trashController.trashTutorialIsOn = data.trashTutorialIsOn;

        }
        else //Loads defaults if no saved data
        {
            // First-launch defaults: 500 coins, tutorials pending, ads shown, first gift available
            // and gift unlock free.
            GameManager.instance.totalCoinCount = 500;
            GameManager.instance.maximumScore = 0;

            GameController.instance.tutorialCompleted = false;
            GameController.instance.firstGame = true;

            GameManager.instance.showAds = true;
            GameManager.instance.doubleCoins = false;

            GameManager.instance.giftBoxController.firstGift = true; ;
            GameManager.instance.giftBoxController.secondGift = false;
            GameManager.instance.giftBoxController.giftUnlockIsFree = true;

            GameManager.instance.trashController.trashTutorialIsOn = true;
        }
    }
    #endregion

    #region SET AND GET GAME INFO

    [System.Serializable]
    public class GameData
    {
        public int score;
        public bool thereIsGift;
        public bool giftOpened;
        public int giftIndex;
        public int giftScore;

        public int giftTotal;
        public int unlockGiftPrice;
        public int trashPrice;

        public int numberOfRingsOnBoard;
        /// <summary>
        /// One row per board ring: x, y, inner color, outer color.
        /// </summary>
        public int[,] savedRing;

        /// <summary>
        /// Rows 1 to 3 hold the upcoming rings; row 0 is allocated but never filled.
        /// </summary>
        public int[,] savedUpcomingRing;
        //0: which piece is it (list item 1 to 3), 1: inner circle color, 2: outer ring color

        public GameData()
        {
            score = GameManager.instance.score;
            thereIsGift = GameManager.instance.thereIsGift;
            giftOpened = GameManager.instance.giftOpened;

            giftTotal = GameManager.instance.giftTotal;
            unlockGiftPrice = GameManager.instance.unlockGiftPrice;
            // With a gift present, giftIndex is stored and giftScore is forced to 0; otherwise
            // giftScore is stored and giftIndex keeps its default. LoadGame applies the same
            // split.
            if (thereIsGift)
            {
                giftIndex = GameManager.instance.giftIndex;
                giftScore = 0;
            }
            else
            {
                giftScore = GameManager.instance.giftScore;
            }
            trashPrice = GameManager.instance.trashPrice;

            // The row count is stored separately so LoadGame can size the array before copying.
            numberOfRingsOnBoard = GameManager.instance.ringsOnBoard.Count;

            savedRing = new int[numberOfRingsOnBoard, 4];
            for (int i = 0; i < numberOfRingsOnBoard; i++)
            {
                savedRing[i, 0] = GameManager.instance.ringsOnBoard[i].xCoord;
                savedRing[i, 1] = GameManager.instance.ringsOnBoard[i].yCoord;
                savedRing[i, 2] = GameManager.instance.ringsOnBoard[i].innerCircleColor;
                savedRing[i, 3] = GameManager.instance.ringsOnBoard[i].outerRingColor;
            }

            savedUpcomingRing = new int[4, 3];
            // Reads nextRing[1] to nextRing[3], so nextRing needs at least four entries, each with
            // a RingObjectController.
            for (int j = 1; j < 4; j++)
            {
                RingObjectController ring = GameManager.instance.nextRing[j].GetComponent<RingObjectController>();
                savedUpcomingRing[j, 0] = j; //Which piece is it
                savedUpcomingRing[j, 1] = ring.innerCircleColor;
                savedUpcomingRing[j, 2] = ring.outerRingColor;
            }

            
        }
    }

    public static void SaveGame()
    {
        // Saves only while a game is running and has not ended.
        if (GameController.instance.gameInProgress && GameManager.instance.gameEnded == false)
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The file is opened only after the guard passes, so an ended game leaves any earlier
            // game.sav in place.
            FileStream file = new FileStream(Application.persistentDataPath + "/game.sav", FileMode.Create);

            GameData data = new GameData();

            bf.Serialize(file, data);
            file.Close();
        }
    }

    public static void LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + "/game.sav"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = new FileStream(Application.persistentDataPath + "/game.sav", FileMode.Open);
            GameData data = bf.Deserialize(file) as GameData;
            file.Close();

            GameManager.instance.score = data.score;
            GameManager.instance.thereIsGift = data.thereIsGift;
            GameManager.instance.giftOpened = data.giftOpened;

            GameManager.instance.giftTotal = data.giftTotal;
            GameManager.instance.unlockGiftPrice = data.unlockGiftPrice;
            if (data.thereIsGift)
            {
                GameManager.instance.giftIndex = data.giftIndex;
            }
            else
            {
                GameManager.instance.giftScore = data.giftScore;
            }
            GameManager.instance.trashPrice = data.trashPrice;

            // The arrays are copied into fresh ones on GameManager, not shared with the
            // deserialized object.
            GameManager.instance.savedRing = new int[data.numberOfRingsOnBoard, 4];
            for (int i = 0; i < data.numberOfRingsOnBoard; i++) 
            {
                GameManager.instance.savedRing[i, 0] = data.savedRing[i, 0];
                GameManager.instance.savedRing[i, 1] = data.savedRing[i, 1];
                GameManager.instance.savedRing[i, 2] = data.savedRing[i, 2];
                GameManager.instance.savedRing[i, 3] = data.savedRing[i, 3];
            }

            GameManager.instance.savedUpcomingRing = new int[4, 3];
            // Starts at 1 to match SaveGame, leaving row 0 at zero.
            for (int i = 1; i < 4; i++)
            {
                GameManager.instance.savedUpcomingRing[i, 0] = data.savedUpcomingRing[i, 0]; 
                GameManager.instance.savedUpcomingRing[i, 1] = data.savedUpcomingRing[i, 1]; 
                GameManager.instance.savedUpcomingRing[i, 2] = data.savedUpcomingRing[i, 2]; 
            }

            // Called last, after every field is restored, so it sees the complete saved state.
            GameManager.instance.LoadSavedGame();
        }
    }
    #endregion


    #region CLEAR DATA
    /// <summary>
    /// Deleting the file means a later LoadGame will find nothing and do nothing.
    /// </summary>
    public static void ClearGameData()
    {
        if (File.Exists(Application.persistentDataPath + "/game.sav"))
        {
            File.Delete(Application.persistentDataPath + "/game.sav");
        }
    }

    public static void ClearPlayerData()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.sav"))
        {
            File.Delete(Application.persistentDataPath + "/playerInfo.sav");
        }
    }
    #endregion
}
