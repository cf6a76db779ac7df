using UnityEngine;

/// <summary>
/// Singleton that outlives scene loads and holds the game's state flags and the camera's view in
/// world units. A scene loaded by Replay starts a new game by itself once its MenuController is up.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance = null;

    // world and screen size
    [HideInInspector] public Vector2 worldSize;
    [HideInInspector] public float deviceAspectRatio;

    // game state
    [HideInInspector] public bool tutorialCompleted = false;
    [HideInInspector] public bool firstGame = true;
    [HideInInspector] public bool gameInProgress = false;
    [HideInInspector] public bool gameIsPaused = false;
    [HideInInspector] public bool gameIsNew = true;
    [HideInInspector] public bool gameIsRestarted = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Replay sets its flags before the scene reloads, so this must outlive the load.
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        float height = 2f * Camera.main.orthographicSize;
        worldSize = new Vector2(height * Screen.width / Screen.height, height);
        deviceAspectRatio = (float)Screen.height / Screen.width;
    }

    void Update()
    {
        // After Replay the new scene starts play at once instead of showing the home screen.
        if (gameIsRestarted && MenuController.instance != null)
        {
            gameIsRestarted = false;
            gameIsNew = true;
            MenuController.instance.CallMethod("Play");
        }
    }
}
