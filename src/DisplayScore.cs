/*
 * Fills in the score display from GameManager: the score and the coin count, already doubled if
 * doubleCoins is set. When a high score was achieved, a badge with a sound appears half a second
 * after Start. The coin container is shifted by the number of digits. Every case except three
 * digits also moves it to z -0.5.
 */
using UnityEngine;
using TMPro;

public class DisplayScore: MonoBehaviour
{
    public TextMeshPro currentScoreValue;
    public TextMeshPro currentCoinsValue;
    public SpriteRenderer coinIcon;
    public GameObject coinCountContainer;
    int currentCoinCount;
    public AudioClip highScoreBadgeSound;
    public GameObject highScoreBadge;

    // Start is called before the first frame update
    void Start()
    {
        currentCoinCount = GameManager.instance.currentCoinCount;
        // Doubled here in one step rather than counted up, so 40 coins show as 80 at once.
        if (GameManager.instance.doubleCoins) { currentCoinCount *= 2; }
        currentCoinsValue.text = currentCoinCount.ToString();      
        DetermineCoinCountPosition();
        currentScoreValue.text = GameManager.instance.score.ToString();

        if (GameManager.instance.highScoreAchieved) {
            // Called by name through Invoke, so renaming ActivateHighScoreBadge would stop the
            // badge from showing.
            Invoke("ActivateHighScoreBadge", 0.5f);
                }
    }

    void DetermineCoinCountPosition()
    {
        Vector3 sizeVect = coinIcon.bounds.size;
        int iconPosition;
        // One digit puts it 0.7 icon widths left, two digits 0.35 left, three centred at z 0, four
        // 0.35 right and five or more 0.7 right. Negative counts use the last case.
        if (currentCoinCount >= 0 && currentCoinCount < 10)
        {
            iconPosition = 1;
        } else if (currentCoinCount >= 10 && currentCoinCount < 100)
        {
            iconPosition = 2;
        } else if (currentCoinCount >= 100 && currentCoinCount < 1000)
        {
            iconPosition = 3;
        } else if (currentCoinCount >= 1000 && currentCoinCount < 10000)
        {
            iconPosition = 4;
        } else
        {
            iconPosition = 5;
        }

        switch (iconPosition)
        {
            case 1:
                coinCountContainer.transform.localPosition = new Vector3(-sizeVect.x * 0.7f, 0f, -0.5f);
                break;
            case 2:
                coinCountContainer.transform.localPosition = new Vector3(-sizeVect.x * 0.35f, 0f, -0.5f);
                break;
            case 3:
                coinCountContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
                break;
            case 4:
                coinCountContainer.transform.localPosition = new Vector3(sizeVect.x * 0.35f, 0f, -0.5f);
                break;
            case 5:
                coinCountContainer.transform.localPosition = new Vector3(sizeVect.x * 0.7f, 0f, -0.5f);
                break;

        }
    }

    void ActivateHighScoreBadge()
    {
        highScoreBadge.SetActive(true);
        SoundManager.instance.PlaySingle(highScoreBadgeSound);
    }

}
