/*
 * Keeps a single interstitial ad holder alive across scene loads and keeps an ad loading, so other
 * scripts reach it through instance and call showInterstitial.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsScript : MonoBehaviour
{
    public InterstitialAd interstitial;
    public static AdsScript instance;

    public string adUnitId;
    void Awake()
    {
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            RequestInterstitial();
        }
    }
    public void showInterstitial()
    {
        // If the ad has not finished loading, nothing is shown and no new request is made.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
}
