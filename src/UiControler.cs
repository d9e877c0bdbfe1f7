using UnityEngine;

/// <summary>Gameplay UI: the panels other scripts open, the revive panel and the way back.</summary>
public class UiControler : MonoBehaviour
{
    public static UiControler instance;
    public GameObject PannelLoadingState;
    public GameObject panelChallenges;
    public GameObject panelGif;
    public GameObject panelRevive;

    void Awake()
    {
        instance = this;
    }

    public void Die()
    {
        panelRevive.SetActive(true);
    }

    public void BtnMenu()
    {
        Application.LoadLevel(0);
    }
}
