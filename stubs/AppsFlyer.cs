// Stand-in for the AppsFlyer attribution SDK (not its code): keeps the key and app id, counts
// launches and sends that count as conversion data to the named scene object.
using System;
using UnityEngine;

public static class AppsFlyer
{
    public static string devKey, appId;
    public static bool isDebug;
    static string conversionObject, conversionMethod;

    public static void setAppsFlyerKey(string key) => devKey = key;
    public static void setAppID(string id) => appId = id;
    public static void setIsDebug(bool debug) => isDebug = debug;
    public static void createValidateInAppListener(string objectName, string success, string failure) { }
    public static void loadConversionData(string objectName, string callback, string errorCallback)
    {
        conversionObject = objectName;
        conversionMethod = callback;
    }
    public static void trackAppLaunch()
    {
        PlayerPrefs.SetInt("appsflyer_launches", PlayerPrefs.GetInt("appsflyer_launches") + 1);
        GameObject.Find(conversionObject)?.SendMessage(conversionMethod, "{\"launches\":" + PlayerPrefs.GetInt("appsflyer_launches") + "}");
    }
    /// <summary>An id made once per install.</summary>
    public static string getAppsFlyerId()
    {
        if (!PlayerPrefs.HasKey("appsflyer_id")) PlayerPrefs.SetString("appsflyer_id", Guid.NewGuid().ToString("N"));
        return PlayerPrefs.GetString("appsflyer_id");
    }
}
