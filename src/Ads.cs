/*
 * Shows a standard-size banner ad at the bottom of the screen while this object exists, requesting
 * it once at startup and releasing it when the object is destroyed.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class Ads : MonoBehaviour
{
    public string adUnitId;
    private BannerView bannerView;

    // Use this for initialization
    void Start()
    {
        RequestBanner();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void RequestBanner()
    {
        bannerView = new BannerView(
            adUnitId,
            AdSize.Banner,
            AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    void OnDestroy()
    {
        bannerView.Destroy();
    }
}
