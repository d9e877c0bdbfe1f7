using UnityEngine;

public class AppFlyer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("YOUR_APP_ID");
		AppsFlyer.setIsDebug (false);
		
		AppsFlyer.createValidateInAppListener ("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
		// Results arrive as messages sent to a scene object named AppsFlyerTrackerCallbacks, so
		// that object must exist under exactly that name.
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks","didReceiveConversionData","didReceiveConversionDataWithError");
		// Launch is reported only after the key, app ID and listeners are set.
		AppsFlyer.trackAppLaunch ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//NOTE: this is to get the conversion data (this is OPTIONAL)
	public void didReceiveConversionData(string conversionData) {
		print("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
	}
}
