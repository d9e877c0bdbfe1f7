// Stand-in for the Google Analytics v4 plugin (not its code): one instance kept across scenes,
// printing the session and the events it is given.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        if (instance == null) { instance = this; DontDestroyOnLoad(gameObject); }
        else Destroy(gameObject);
    }

    public void StartSession() => Debug.Log("[analytics] session started");

    public void LogEvent(string category, string action, string label, long value) =>
        Debug.Log($"[analytics] {category} / {action} / {label} / {value}");
}
