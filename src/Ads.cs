using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class Ads : MonoBehaviour
{
    public string adUnitId;
    private BannerView bannerV;

    // Use this for initialization
    void Start()
    {
        // The banner is requested once per scene start, docked at the bottom, using the
        // Inspector-set ad unit id.
        RequestBanner();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void RequestBanner()
    {
        bannerV = new BannerView(
            adUnitId,
            AdSize.Banner,
            AdPosition.Bottom);
        AdRequest requestv = new AdRequest.Builder().Build();
        bannerV.LoadAd(requestv);
    }

    void OnDestroy()
    {
        bannerV.Destroy();
    }
}
