// Stand-in for the Google Mobile Ads SDK (not its code): a banner and an interstitial that load
// (the banner on the next frame) and print when they show.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public class AdSize { public static readonly AdSize SmartBanner = new AdSize(); }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new AdRequest(); }
    }

    public class BannerView
    {
        EventHandler<EventArgs> loaded;
        public bool isLoaded, isShown = true;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        /// <summary>Raised once loaded, also for a handler added after the load.</summary>
        public event EventHandler<EventArgs> AdLoaded
        {
            add { loaded += value; if (isLoaded) value(this, EventArgs.Empty); }
            remove { loaded -= value; }
        }
        /// <summary>The ad arrives on the next frame, as the SDK answers later.</summary>
        public void LoadAd(AdRequest request) => UnityEngine.Host.nextFrame.Add(() => { isLoaded = true; loaded?.Invoke(this, EventArgs.Empty); });
        public void Show() { isShown = true; Console.WriteLine("[ad] banner shown"); }
        public void Hide() => isShown = false;
        public void Destroy() => isLoaded = isShown = false;
    }

    public class InterstitialAd
    {
        public static int shown;
        public bool isLoaded;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => isLoaded = true;
        public void Destroy() => isLoaded = false;
        public void Show()
        {
            if (!isLoaded) return;
            isLoaded = false;
            shown++;
            Console.WriteLine("[ad] interstitial shown");
        }
    }
}
