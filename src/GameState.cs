/*
 * Ends a round through two static flags that other scripts set, shows the matching window once and
 * counts wins and losses in PlayerPrefs. On each scene load it resets the flags, shows how-to-play
 * on the first run, and shows an interstitial on every second load.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
    public static bool isGameWon;
    public static bool isGameLost = false;
    public GameObject lostWindow;
    public GameObject wonWindow;
    public GameObject howToPlayWindow;
    private bool isProcessed;
    public static int gameNumber;

    void Awake()
    {
        isGameLost = false;
        isGameWon = false;
        if (PlayerPrefs.GetInt("FirstGame") == 0)
        {
            showHowToPlay();
            PlayerPrefs.SetInt("FirstGame", 1);
        }
        // gameNumber is static and survives reloads: the first load sees 0 and shows no ad, the
        // second sees 1 and shows one.
        if (gameNumber%2 != 0)
        {
            AdsScript.instance.showInterstitial();
        }
        gameNumber++;
    }

    public void showHowToPlay()
    {
        howToPlayWindow.SetActive(true);
    }

    public void hideHowToPlay()
    {
        howToPlayWindow.SetActive(false);
    }

    void Update()
    {
        // isProcessed makes each result count once per scene; if both flags are set together, only
        // the loss is recorded.
        if (isGameLost && !isProcessed)
        {
            isProcessed = true;
            int value = PlayerPrefs.GetInt("lostGames");
            value = value + 1;
            PlayerPrefs.SetInt("lostGames", value);
            GoogleAnalytics.instance.LogScreen("Game lost");
            lostWindow.SetActive(true);
        }
        if (isGameWon && !isProcessed)
        {
            isProcessed = true;
            int value = PlayerPrefs.GetInt("wonGames");
            value = value + 1;
            PlayerPrefs.SetInt("wonGames", value);
            GoogleAnalytics.instance.LogScreen("Game won");
            wonWindow.SetActive(true);
        }
    }
}
