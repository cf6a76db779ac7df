/*
 * Shows the best score and the coin total as text and shifts each value's container sideways so
 * the icon and number stay balanced as the digit count grows. Start switches to the HD logo when
 * deviceAspectRatio is below 1.5, loads saved player data, then copies maximumScore and
 * totalCoinCount from GameManager and positions and fills both labels. OnEnable repeats that
 * refresh only while a game is in progress, and UpdateCoinCountText refreshes the coins alone. All
 * offsets are scaled by the rendered width of each icon.
 */
using UnityEngine;
using TMPro;

public class UIDisplayController : MonoBehaviour
{
    public GameObject ominoLogo;
    public GameObject ominoLogoHD;
    public TextMeshPro highestScoreValue;
    public TextMeshPro totalCoinsValue;
    public SpriteRenderer highestScoreIcon;
    public SpriteRenderer coinIcon;
    public GameObject highestScoreContainer;
    public GameObject coinCountContainer;
    private int highestScore;
    private int totalCoinCount;
    
    private void Start() 
    {   
        if(GameController.instance.deviceAspectRatio < 1.5f)
        {
            ominoLogo.SetActive(false);
            ominoLogoHD.SetActive(true);
        }

        // Must run before the GameManager values are read, since those are the values it loads.
        SaveLoadManager.GetPlayerInfo();
        highestScore = GameManager.instance.maximumScore;
        totalCoinCount = GameManager.instance.totalCoinCount;
        DetermineHighestScorePosition();
        DetermineCoinCountPosition();
        highestScoreValue.text = highestScore.ToString();
        totalCoinsValue.text = totalCoinCount.ToString();
    }

    private void OnEnable()
    {
        // The null check lets this run safely when it is enabled before a GameController instance
        // exists.
        if(GameController.instance != null && GameController.instance.gameInProgress == true)
        {
            highestScore = GameManager.instance.maximumScore;
            totalCoinCount = GameManager.instance.totalCoinCount;
            DetermineHighestScorePosition();
            DetermineCoinCountPosition();
            highestScoreValue.text = highestScore.ToString();
            totalCoinsValue.text = totalCoinCount.ToString();
        }
    }

    /// <summary>
    /// Maps the digit count to containerNum 1 to 7; anything of seven digits or more, and any
    /// negative score, falls to 7. For example 456 gives 3, so x = -0.35 × icon width.
    /// </summary>
    private void DetermineHighestScorePosition()
    {
        int containerNum; 
        if(highestScore >= 0 && highestScore < 10) 
        {
            containerNum = 1;
        }
        else if(highestScore >= 10 && highestScore < 100) 
        {
            containerNum = 2;
        }
        else if(highestScore >= 100 && highestScore < 1000)
        {
            containerNum = 3;
        }
        else if(highestScore >= 1000 && highestScore < 10000)
        {
            containerNum = 4;
        }
        else if(highestScore >= 10000 && highestScore < 100000)
        {
            containerNum = 5;
        }
        else if(highestScore >= 100000 && highestScore < 1000000)
        {
            containerNum = 6;
        }
        else 
        {
            containerNum = 7;
        }
        // bounds.size is the sprite's size in world space, so the offsets follow the icon's scale;
        // only x is used.
        Vector3 highestScoreIconWidth = highestScoreIcon.bounds.size;
        // Four digits sit at x 0, and each extra digit moves the container right by 0.35 icon
        // widths; below four digits the steps are 0.35 and 0.3, then 0.25.
        switch(containerNum)
        {
            case 1:
            highestScoreContainer.transform.localPosition = new Vector3(-highestScoreIconWidth.x * 0.9f, 3.25f,  -0.5f);
            break;

            case 2:
            highestScoreContainer.transform.localPosition = new Vector3(-highestScoreIconWidth.x * 0.65f, 3.25f,  -0.5f);
            break;

            case 3:
            highestScoreContainer.transform.localPosition = new Vector3(-highestScoreIconWidth.x * 0.35f, 3.25f,  -0.5f);
            break;

            case 4:
            highestScoreContainer.transform.localPosition = new Vector3(0f, 3.25f, -0.5f);
            break;

            case 5:
            highestScoreContainer.transform.localPosition = new Vector3(highestScoreIconWidth.x * 0.35f, 3.25f, -0.5f);
            break;

            case 6:
            highestScoreContainer.transform.localPosition = new Vector3(highestScoreIconWidth.x * 0.7f, 3.25f, -0.5f);
            break;

            case 7:
            highestScoreContainer.transform.localPosition = new Vector3(highestScoreIconWidth.x * 1.05f, 3.25f,  -0.5f);
            break;
        }
    }

    /// <summary>
    /// Same digit mapping as the score, but centered at three digits, with even steps of 0.35 icon
    /// widths and a row at y 2.5 below the score's 3.25; 25 coins gives 2, so x = -0.35 × icon
    /// width.
    /// </summary>
    private void DetermineCoinCountPosition()
    {
        int containerNum; 
        if(totalCoinCount >= 0 && totalCoinCount < 10) 
        {
            containerNum = 1;
        }
        else if(totalCoinCount >= 10 && totalCoinCount < 100) 
        {
            containerNum = 2;
        }
        else if(totalCoinCount >= 100 && totalCoinCount < 1000)
        {
            containerNum = 3;
        }
        else if(totalCoinCount >= 1000 && totalCoinCount < 10000)
        {
            containerNum = 4;
        }
        else if(totalCoinCount >= 10000 && totalCoinCount < 100000)
        {
            containerNum = 5;
        }
        else if(totalCoinCount >= 100000 && totalCoinCount < 1000000)
        {
            containerNum = 6;
        }
        else 
        {
            containerNum = 7;
        }
        Vector3 coinIconWidth = coinIcon.bounds.size;
        switch(containerNum)
        {
            case 1:
            coinCountContainer.transform.localPosition = new Vector3(-coinIconWidth.x * 0.7f,  2.5f,  -0.5f);
            break;

            case 2:
            coinCountContainer.transform.localPosition = new Vector3(-coinIconWidth.x * 0.35f,  2.5f,  -0.5f);
            break;

            case 3:
            coinCountContainer.transform.localPosition = new Vector3(0f,  2.5f,  -0.5f);
            break;

            case 4:
            coinCountContainer.transform.localPosition = new Vector3(coinIconWidth.x * 0.35f, 2.5f, -0.5f);
            break;

            case 5:
            coinCountContainer.transform.localPosition = new Vector3(coinIconWidth.x * 0.7f, 2.5f, -0.5f);
            break;

            case 6:
            coinCountContainer.transform.localPosition = new Vector3(coinIconWidth.x * 1.05f, 2.5f, -0.5f);
            break;

            case 7:
            coinCountContainer.transform.localPosition = new Vector3(coinIconWidth.x * 1.4f, 2.5f,  -0.5f);
            break;
        }
    }

    /// <summary>
    /// Reloads only the coin total from GameManager, repositions its container and rewrites the
    /// text.
    /// </summary>
    public void UpdateCoinCountText()
    {
        totalCoinCount = GameManager.instance.totalCoinCount;
        DetermineCoinCountPosition();
        totalCoinsValue.text = totalCoinCount.ToString();
    }
}
