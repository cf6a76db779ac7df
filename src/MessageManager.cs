/*
 * Sets messageText from GameManager.instance.score when this object starts. Each score band has
 * its own word list, and PickRandomMessage returns a random entry from it.
 */
using UnityEngine;
using TMPro;

public class MessageManager : MonoBehaviour
{
    public TextMeshPro messageText;
  
    // Use this for initialization
    public void Start ()
    {
		// Each band's lower bound is inclusive: a score of 500 is not below 500, so it falls into
		// the third band and gets "Great!", "Good Job!" or "Very Good!".
		if (GameManager.instance.score < 250)
        {
            string[] messageList = { "Nice Try!" };

            messageText.text = PickRandomMessage(messageList);

        } else if (GameManager.instance.score < 500)
        {
            string[] messageList = { "Well Done!" };

            messageText.text = PickRandomMessage(messageList);

        } else if (GameManager.instance.score < 1000)
        {
            string[] messageList = { "Great!", "Good Job!", "Very Good!" };

            messageText.text = PickRandomMessage(messageList);

        } else if (GameManager.instance.score < 2500)
        {
            string[] messageList = { "Awesome!", "Superb!", "Wonderful!" };

            messageText.text = PickRandomMessage(messageList);

        } else if (GameManager.instance.score < 5000)
        {
            string[] messageList = { "Amazing!", "Terrific!", "Outstanding!" };

            messageText.text = PickRandomMessage(messageList);

        } else if (GameManager.instance.score < 10000)
        {
            string[] messageList = { "Excellent!", "Spectacular!", "Glorious!" };

            messageText.text = PickRandomMessage(messageList);

        } else if (GameManager.instance.score < 20000)
        {
            string[] messageList = { "Unbelievable!", "Marvelous!", "Incredible!" };

            messageText.text = PickRandomMessage(messageList);

        } else
        {
           string[] messageList = { "Level GOD" };

            messageText.text = PickRandomMessage(messageList);

        }
    }

    public string PickRandomMessage(string[] messageList)
    {
        // The integer Range excludes its maximum, so index runs from 0 to Length - 1. One-word
        // lists always return that word, and an empty array would throw on the next line.
        int index = UnityEngine.Random.Range(0, messageList.Length);

        return messageList[index];
    }
}
