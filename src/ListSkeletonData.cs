using UnityEngine;
using Spine.Unity;

/// <summary>
/// The heroes' art, kept across scenes: a skeleton, trail material and portrait per hero in the
/// order spider, luffy, songoku, santa, and 12 outfit piece sprites per hero.
/// </summary>
public class ListSkeletonData : MonoBehaviour
{
    public static ListSkeletonData instance;
    public Hero hero;
    public Sprite[] spriteItem;
    public SkeletonDataAsset[] skeletons;
    public Material[] materials;
    public Sprite[] portraits;
    public SkeletonDataAsset heroAM;
    public Material material;
    public Sprite spriteHero;
    public SkeletonDataAsset bonusGoblin;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        ChangeHero(PlayerPrefs.GetString("hero", Character.spider.key));
        Player.hero = hero;
    }

    public void ChangeHero(string key)
    {
        Hero[] heroes = { Character.spider, Character.luffy, Character.songoku, Character.santa };
        int n = 0;
        for (int i = 0; i < heroes.Length; i++)
        {
            if (heroes[i].key == key)
                n = i;
        }
        hero = heroes[n];
        heroAM = skeletons[n];
        material = materials[n];
        spriteHero = portraits[n];
        ChangeSkinPlayer player = FindObjectOfType<ChangeSkinPlayer>();
        if (player != null)
            player.ChangeSkin(heroAM, material);
    }
}
