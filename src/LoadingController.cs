using UnityEngine;

/// <summary>
/// On the first menu load of an app run, plays the gameplay scene for a warm-up; Gamecontroller
/// sends it back to the menu and marks the warm-up ended.
/// </summary>
public class LoadingController : MonoBehaviour
{
    public static bool emuGameplay;
    public static bool emuGameplayEnd;

    void Start()
    {
        if (!emuGameplay && !emuGameplayEnd)
        {
            emuGameplay = true;
            Application.LoadLevel(1);
        }
    }
}
