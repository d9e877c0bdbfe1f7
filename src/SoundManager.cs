using UnityEngine;

/// <summary>One instance kept across scenes; a second one destroys itself.</summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public bool music = true;
    public AudioSource bg, button, start, upgrade, congration, scoreup, newscore, levelup, run, jump, die,
        explosion, coin, item, venom, goblin, electro, electrobullet, obs1, obs2, obs3, c_obs3, c_obs4,
        c_rocket, endBonus, boost, bonusVenom, bonusGoblin, bonusElectro;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
