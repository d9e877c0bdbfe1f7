/*
 * Keeps a hero's upgrade level and chosen skin in PlayerPrefs and derives the upgrade price,
 * effect durations and score and coin multipliers from the level. A SkinHero tracks six slots as
 * PlayerPrefs keys made of its key plus a slot number, and a non-default skin is owned once all
 * six exist. Hero reads those keys through Status and RandomSeek, and SetSkin saves the chosen
 * skin's name for the constructor to restore.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
public class Hero
{
    public string name;
    public string key;
    public int level;
    public int maxLv;
    public int price;
    public SkinHero[] listSkin;

    private SkinHero skin;

    private string lastSkin;

    public Hero(string _name, string _key, int _maxlevel, int _price, params SkinHero[] skins)
    {
        name = _name;
        key = _key;
        maxLv = _maxlevel;
        // GetLevel reads PlayerPrefs under key, so key must be assigned first.
        level = GetLevel();
        price = _price;
        listSkin = new SkinHero[skins.Length];
        for (int i = 0; i < skins.Length; i++)
        {
            listSkin[i] = skins[i];
        }
        lastSkin = key + "last";
        // FindSkin falls back to the first skin for an unknown name; either way at least one skin
        // must be passed.
        if (!PlayerPrefs.HasKey(lastSkin))
        {
            
            this.skin = skins[0];
        }
        else
        {
            this.skin = FindSkin(PlayerPrefs.GetString(lastSkin));
        }
        }

    /// <summary>
    /// Skips the first skin and gathers each unowned slot key of the rest: if spider2 owns slots 0
    /// and 1 and spider3 none, one of 10 keys such as spider23 is picked.
    /// </summary>
    public string RandomSeek()
    {
            List<string> lsItemSeek = new List<string>();
            if (listSkin.Length <= 1)
            {
                return string.Empty;
            }
            for (int i = 1; i < listSkin.Length; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    if (listSkin[i].GetItemRandomSeek(j) != string.Empty)
                    {
                        lsItemSeek.Add(listSkin[i].GetItemRandomSeek(j));
                    }
                }

            }
            if (lsItemSeek.Count == 0)
            {
                return string.Empty;
            }
            int rd = UnityEngine.Random.Range(0, lsItemSeek.Count);
            return lsItemSeek[rd];
    }

    /// <summary>
    /// id is 1-based: 0 past the last skin, 1 not owned, 3 the current skin, 2 owned but not
    /// current.
    /// </summary>
    public int Status(int id)
    {
        if (id > listSkin.Length)
        {
            return 0;
        }
        // Chua Mua
        if (!listSkin[id - 1].CheckActive())
        {
            return 1;
        }
        if (listSkin[id - 1] == this.skin)
        {
            return 3;
        }
        return 2;
    }
    public void SetSkin(int id)
    {
        // Ids past the end select the last skin; the saved name is matched by FindSkin, so names
        // must differ within a hero.
        if (id > listSkin.Length)
        {
            id = listSkin.Length;
        }
        this.skin = listSkin[id - 1];
        PlayerPrefs.SetString(lastSkin, this.skin.skinName);
    }

    public SkinHero GetSkin()
    {
        return this.skin;
    }

    public int GetLevel()
    {
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, 0);
            return 0;
        }
        return PlayerPrefs.GetInt(key);
    }

    public SkinHero FindSkin(string s)
    {
        for (int i = 0; i < listSkin.Length; i++)
        {
            if (s == listSkin[i].skinName)
            {
                return listSkin[i];
            }
        }
        return listSkin[0];
    }

    /// <summary>
    /// Later levels cost 500 × 1.15^(level - 1), truncated: level 1 costs 500, level 5 costs 874.
    /// </summary>
    public int GetPriceUpgrade()
    {
        if (level == 0)
        {
            return price;
        }
        return (int)(500 * Mathf.Pow(1.15f, level - 1));
    }

    public void Upgrade()
    {
        level++;
        PlayerPrefs.SetInt(key, level);
    }

    #region --Get variable--

    public float TimeVenomPower()
    {
        // Integer division happens first, so values step by 1 every 8 levels, staggered by the
        // offsets: venom reaches 7 at level 6, electro at 7, goblin at 8.
        return (level + 2) / 8 + 6;
    }

    public float TimeElectroPower()
    {
        return (level + 1) / 8 + 6;
    }

    public float TimeGoblinPower()
    {
        return (level + 0) / 8 + 6;
    }

    public float TimeMagnet()
    {
        return (level + 6) / 8 + 5;
    }

    public float TimeSpeed()
    {
        return (level + 4) / 8 * 5 + 50;
    }

    public float TimeShield()
    {
        return (level + 5) / 8 + 5;
    }

    public float TimeBoost()
    {
        return (level + 3) / 8 + 5;
    }

    public int GetHealth()
    {
        return (level + 7) / 8 + 1;
    }

    public float BonusScore()
    {
        return level*0.02f;
    }

    public float BonusCoin()
    {
        return level*0.01f;
    }

    /// <summary>
    /// Equals 1 + BonusScore; GameOver divides the run score by it to split off the level bonus.
    /// </summary>
    public float Score()
    {
        return level*0.02f + 1;
    }
    #endregion
}

public class Item
{
    private string key;
    
    public Item()
    {}

    public bool CheckActive()
    {
        return PlayerPrefs.HasKey(key);
    }
}

public class SkinHero
{
    private string key;
    private bool skinDefault;
    public string skinName;
    public string skinBonusGoblin;
    public Item[] item;

    public SkinHero(string key, string skinName, string skinBonus, bool skinDefault)
    {
        this.skinName = skinName;
        this.key = key;
        skinBonusGoblin = skinBonus;
        item = new Item[6];
        this.skinDefault = skinDefault;
    }

    // Hàm trả về SkinHero có phải mặc định hay không
    public bool Default()
    {
        return this.skinDefault;
    }

    // Trả về trạng thái đã load đủ item hay chưa
    public bool CheckActive()
    {
        if (skinDefault)
        {
            return true;
        }
        for (int i = 0; i < 6; i++)
        {
            if (!CheckItem(i))
            {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Hàm thống kê item đã thu thập được trong trang
    /// </summary>
    public int ItemCollect()
    {
        int count = 0;
        if (skinDefault)
        {
            // So a default skin's GetPrice is the full 120.
            return 0;
            
        }
        for (int i = 0; i < 6; i++)
        {
            if (CheckItem(i))
            {
                count++;
            }
        }
        return count;
    }

    public void BuySet()
    {
        for (int i = 0; i < 6; i++)
        {
            // Checks use HasKey only, so the value 1 does not matter.
            PlayerPrefs.SetInt(key + i, 1);
        }
    }

    public int GetPrice()
    {
        // 20 per missing slot: 4 collected costs 40.
        int price = 6 - ItemCollect();
        price *= 20;
        return price;
    }

    public bool CheckItem(int id)
    {
        return PlayerPrefs.HasKey(key + id);
    }

    public string GetItemRandomSeek(int id)
    {
        if (PlayerPrefs.HasKey(key+id))
        {
            return string.Empty;
        }
        return key + id;
    }
}
