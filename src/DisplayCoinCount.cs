/*
 * Shows the coin count and, once GameManager reports doubled coins, animates the number counting
 * up to twice its value, then shows a stamp and plays sounds. Start copies the count from
 * GameManager. Update starts the Counter coroutine on the first frame that doubleCoins is true,
 * and the coinsAreDoubled flag keeps it from starting twice. After each final value,
 * DetermineCoinCountPosition slides the container sideways by the number of digits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DisplayCoinCount : MonoBehaviour
{
    public TextMeshPro CoinCountText;
    public SpriteRenderer coinIcon;
    public GameObject coinCountContainer;
    public GameObject doubleCoinStamp;
    public AudioClip coinCounterClip;
    public AudioClip doubledStampClip;
    /// <summary>
    /// Local copy of the count that only Counter changes, setting it to the doubled value at its
    /// end.
    /// </summary>
    int currentCoinCount;
    bool coinsAreDoubled = false;

    // Start is called before the first frame update
    void Start()
    {
        currentCoinCount = GameManager.instance.currentCoinCount;
        CoinCountText.text = currentCoinCount.ToString();      
        DetermineCoinCountPosition();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.doubleCoins && !coinsAreDoubled)
        {
            coinsAreDoubled = true;
            StartCoroutine(Counter(currentCoinCount));
        }
    }

    void DetermineCoinCountPosition()
    {
        
        Vector3 sizeVect = coinIcon.bounds.size;
        int iconPosition;
        // Shifts the container by digit count relative to the icon's width. One digit moves it 0.7
        // widths left, three leaves it centred, and five or more moves it 0.7 right. Negative
        // counts fall to the last case.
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
                coinCountContainer.transform.localPosition = new Vector3(-sizeVect.x * 0.7f, 0f, 0f);
                break;
            case 2:
                coinCountContainer.transform.localPosition = new Vector3(-sizeVect.x * 0.35f, 0f, 0f);
                break;
            case 3:
                coinCountContainer.transform.localPosition = new Vector3(0f, 0f, 0f);
                break;
            case 4:
                coinCountContainer.transform.localPosition = new Vector3(sizeVect.x * 0.35f, 0f, 0f);
                break;
            case 5:
                coinCountContainer.transform.localPosition = new Vector3(sizeVect.x * 0.7f, 0f, 0f);
                break;

        }
    }

    /// <summary>
    /// Counts the shown value from the current total towards double, then writes the exact doubled
    /// value and places it for its digit count. Above 100 it steps by 2 per frame, so 150 takes 75
    /// frames to reach 300.
    /// </summary>
    IEnumerator Counter(int coinCount)
    {
        yield return new WaitForSeconds(0.2f);
        SoundManager.instance.PlaySecondaryFX(coinCounterClip);
        int tempCoinCount = currentCoinCount;
        int increment = 1;
        if (tempCoinCount > 100)
        {
            increment = 2;
        }
        // Stops one short of double so the exact value is written after the loop. From 101 with
        // step 2 the shown values run 103, 105 … 201, then 202 is set. From 0 the loop is skipped.
        while (tempCoinCount < ((2*currentCoinCount)-1))
        {
            tempCoinCount += increment;
            CoinCountText.text = tempCoinCount.ToString();
            yield return null;
        }
        tempCoinCount = 2 * currentCoinCount;
        CoinCountText.text = tempCoinCount.ToString();
        currentCoinCount = tempCoinCount;
        // Repositioned because doubling can add a digit, for example 60 becomes 120.
        DetermineCoinCountPosition();
        // Stamp and sound come only after the final value is placed.
        doubleCoinStamp.SetActive(true);
        SoundManager.instance.PlaySingle(doubledStampClip);
    }
}
