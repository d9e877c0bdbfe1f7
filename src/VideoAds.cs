using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>Shows a rewarded video when asked; the flags say which reward a finished one gives.</summary>
public class VideoAds : MonoBehaviour
{
    public static bool callVideoAds;
    public static bool isCallBonus;
    public static bool isCallEarnGem;
    public static bool isCallEarnCoin;

    void Update()
    {
        if (!callVideoAds)
            return;
        callVideoAds = false;
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (isCallEarnGem)
            {
                Data.AddValue("gem", 2);
                UIStart.instance.CallNotiPanel("You got 2 gems!");
            }
            if (isCallEarnCoin)
            {
                Data.AddValue("coin", 500);
                UIStart.instance.CallNotiPanel("You got 500 coins!");
            }
            if (isCallBonus)
            {
                Data.AddValue("coin", 1000);
                UIStart.instance.CallNotiPanel("You got 1000 coins!");
            }
        }
        isCallBonus = false;
        isCallEarnGem = false;
        isCallEarnCoin = false;
    }
}
