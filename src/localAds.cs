/*
 * A cross-promotion panel: three buttons open store listings in the browser and play the button
 * sound, and Play simply hides the panel.
 */
using UnityEngine;

public class localAds : MonoBehaviour {

    public static bool showAds;

    public void FatHero () {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.pellerex.fatherosmash");
        SoundManager.instance.button.PlayClip();
    }

    public void SheepEvo()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.pellerex.sheepevolution");
        SoundManager.instance.button.PlayClip();
    }

    public void TomCat()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.pellerex.hybridpets");
        SoundManager.instance.button.PlayClip();
    }

    public void Play()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The static showAds flag lets the panel stay on the first menu load after the warm-up ends
    /// and hides it on every later load. During the warm-up it is left as placed.
    /// </summary>
    void Start () {
        if(!showAds && LoadingController.emuGameplayEnd )
        {
            showAds = true;
        }else if(LoadingController.emuGameplayEnd)
        {
            gameObject.SetActive(false);
        }
	}
}
