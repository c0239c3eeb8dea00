// Stand-in for the Google Analytics plug-in: a logged screen is printed, not sent.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics instance;

    void Awake()
    {
        instance = this;
    }

    public void LogScreen(string title)
    {
        System.Console.WriteLine("Analytics screen: " + title);
    }
}
