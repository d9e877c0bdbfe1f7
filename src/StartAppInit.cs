/*
 * Keeps one AdMob banner and one interstitial alive across scenes and serves them through static
 * request flags that other scripts set and Update consumes. Awake gives the first launch, when the
 * newplay key is first written, two skipped interstitial requests. Start reads the removeads key,
 * creates the banner, which is hidden as soon as its first ad loads, and loads an interstitial.
 * Update shows the banner on isCallBanner, and on isCallInterAds either spends a skip or shows the
 * interstitial and reloads a new one two seconds later. Neither ad is shown while isRemoveAds is
 * set. A copy made on a later scene load releases its own ads and destroys itself, so the first
 * instance stays.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class StartAppInit : MonoBehaviour
{
    private const string MY_BANNERS_AD_UNIT_ID = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

    public static bool isInit = false;
    public static int skipAd;

    public static StartAppInit instance;

    public static bool isRemoveAds;

    private BannerView bannerView;
    private bool isFirstLoad;
    private InterstitialAd interstitial;

    public static bool isCallBanner;
    public static bool isCallInterAds;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("newplay"))
        {
            PlayerPrefs.SetInt("newplay", 0);
            skipAd = 2;
        }
    }

    // Use this for initialization
    void Start()
    {

        if (PlayerPrefs.HasKey("removeads"))
        {
            isRemoveAds = true;
        }

        isInit = true;
        CreateBanner();
        LoadInterAds();
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // This branch runs on a duplicate, which has already built ads in this same Start, so
            // they are released before its object goes.
            bannerView.Destroy();
            interstitial.Destroy();
            Destroy(this.gameObject);
        }
    }

    private void CreateBanner()
    {
        // Create a banner at the top of the screen.
        bannerView = new BannerView(MY_BANNERS_AD_UNIT_ID, AdSize.SmartBanner, AdPosition.Top);
        // Load a banner ad.
        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
        bannerView.AdLoaded += HandleAdLoaded;
        isFirstLoad = true;
    }

    void LoadInterAds()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(MY_INTERSTISIALS_AD_UNIT_ID);

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void HandleAdLoaded(object sender, System.EventArgs args)
    {
        // Only the first load hides the banner, so it stays out of sight until isCallBanner asks
        // Update to show it.
        if (isFirstLoad)
        {
            isFirstLoad = false;
            bannerView.Hide();
        }
    }

    void Update()
    {
        if (isCallBanner)
        {
            isCallBanner = false;
            if (!isRemoveAds)
            {
                bannerView.Show();
            }
        }

        if (isCallInterAds)
        {
            isCallInterAds = false;

            // With skipAd at 2, the first two requests only count down to 0, and the third request
            // shows an ad.
            if (skipAd > 0)
            {
                skipAd--;
            }
            else
            {
                if (!isRemoveAds)
                {

                    interstitial.Show();

                    // The two-second delay comes before LoadInterAds disposes the shown ad and
                    // requests a new one.
                    Invoke("LoadInterAds", 2f);
                }
            }

        }
    }



    public void HideBanner()
    {
        bannerView.Hide();
    }
}
