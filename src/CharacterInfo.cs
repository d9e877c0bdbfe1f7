/*
 * Drives the hero-selection screen: it shows the chosen hero's level, bonuses, next-level perk,
 * price and stat bars, and handles upgrading that hero and choosing, trying, buying and equipping
 * its outfits. LoadCharacter is the central refresh: Start, Upgrade, OnDisable and ChangeHero all
 * pass a Hero into it. It stores that hero both here and in Player.hero, saves its key, then calls
 * LoadSkin, which rebuilds the outfit panels from Player.hero. Coins pay for upgrades and gems pay
 * for outfits, both read and written through Data, and a shortage in either opens the same UIStart
 * notice.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class CharacterInfo : MonoBehaviour {
	

	/// <summary>
	/// Set by LoadCharacter to child 4 of this object. Update reads it, so it depends on Start
	/// having loaded a hero before the first frame.
	/// </summary>
	Transform info;
	Transform outfit;
	/// <summary>
	/// Hero currently on display. It is kept equal to Player.hero by LoadCharacter.
	/// </summary>
	Hero hero;
	public GameObject effUpgrade;
	public SkeletonAnimation animation;

	/// <summary>
	/// bgitem1 is the item slot background for owned outfits and collected items, and bgitem2 is
	/// for items not yet collected.
	/// </summary>
	public Sprite bgitem1,bgitem2;
	void Start () {
		
		LoadCharacter(ListSkeletonData.instance.hero);

	
	}
	
	void Update () {
		// Every frame, all hero buttons are first made interactable, then the button of the hero
		// on display is switched off. A hero that matches none of the four branches leaves every
		// button enabled.
		for (int i = 0; i < info.GetChild(2).childCount; i++) {
			info.GetChild(2).GetChild(i).GetComponent<Button>().interactable = true;
		}

		if (hero == Character.spider) {
			info.GetChild(2).GetChild(0).GetComponent<Button>().interactable = false; //disable button
		}else if (hero == Character.luffy) {
			info.GetChild(2).GetChild(1).GetComponent<Button>().interactable = false;
		}else if (hero == Character.songoku) {
			info.GetChild(2).GetChild(2).GetComponent<Button>().interactable = false;
		}else if (hero == Character.santa) {
			info.GetChild(2).GetChild(3).GetComponent<Button>().interactable = false;
		}

	}

	public void Upgrade(){


		// At max level nothing is bought, but the button sound below still plays.
		if (hero.level < hero.maxLv) {

			if (Data.GetValue("coin") >= hero.GetPriceUpgrade()) {
				Data.AddValue("coin", -hero.GetPriceUpgrade());
				UIStart.instance.CreateEffCoin(-hero.GetPriceUpgrade(),transform.GetChild(3).position);
				hero.Upgrade();
				LoadCharacter(hero);
				Instantiate(effUpgrade,new Vector3(0.65f,1.8f,0),Quaternion.identity);
				// The "Upgrade" animation plays once on track 1 at 2.5x speed.
				animation.state.SetAnimation(1,"Upgrade",false);
				animation.state.TimeScale = 2.5f;
				Data.AddValue("upgradehero",1);
				SoundManager.instance.upgrade.PlayClip();
				// The running "upgradehero" count asks for a rating on every tenth upgrade, for
				// example the 10th and 20th.
				if (Data.GetValue("upgradehero")%10 == 0) {
					FindObjectOfType<UIStart>().CallRating();
				}
				GoogleAnalyticsV4.instance.LogEvent("Upgrade",hero.name,"Day "+Data.GetValue("countDay"),hero.level);
			}else {
				FindObjectOfType<UIStart>().NotEnoughGC();
				
			}

		}

		SoundManager.instance.button.PlayClip();

	}

	void OnDisable(){
		// Outfits that are not owned, for example ones worn through Try, are dropped back to skin
		// 1 for all four heroes when the screen closes.
		if (!Character.spider.GetSkin().CheckActive()) {
			Character.spider.SetSkin(1);
		}
		if (!Character.songoku.GetSkin().CheckActive()) {
			Character.songoku.SetSkin(1);
		}
		if (!Character.santa.GetSkin().CheckActive()) {
			Character.santa.SetSkin(1);
		}
		if (!Character.luffy.GetSkin().CheckActive()) {
			Character.luffy.SetSkin(1);
		}
		LoadCharacter(hero);

		//auto change to hero spider
		if (hero.level == 0) {
			LoadCharacter(Character.spider);
		}

	}

	public void ChangeHero(int character){
		SoundManager.instance.button.PlayClip();

		// Any value outside 1–4 also selects spider.
		switch (character) {
			case 1: LoadCharacter(Character.spider);
			break;
			case 2: LoadCharacter(Character.luffy);
			break;
			case 3: LoadCharacter(Character.songoku);
			break;
			case 4: LoadCharacter(Character.santa);
			break;

			default: LoadCharacter(Character.spider);
			break;


		}
	}

	void LoadCharacter(Hero h){
	
		info = transform.GetChild(4);
		hero = h;
		// This must be set before LoadSkin at the end of this method, because LoadSkin reads
		// Player.hero and not the argument.
		Player.hero = hero;
		if (h.level == 0) {
			transform.GetChild(1).gameObject.SetActive(false);
		} else {
			transform.GetChild(1).gameObject.SetActive(true);
			transform.GetChild(1).GetChild(0).GetComponent<Text>().text = "Level "+h.level;
			// "P0" shows a fraction as a whole percent, so 0.12 shows as 12%.
			transform.GetChild(1).GetChild(1).GetComponent<Text>().text = "Score: +<color=#ffa200>"+ h.BonusScore().ToString("P0") + "</color> ";
			transform.GetChild(1).GetChild(2).GetComponent<Text>().text = "Coin: +<color=#ffa200>" + h.BonusCoin().ToString("P0")+"</color> ";
			transform.GetChild(1).GetChild(3).GetComponent<Text>().text = ("Max level: +<color=#ffa200>"+h.maxLv+"</color> ");
		}

		// Child 2 is the next-level preview. It reads "Max level" at the cap and is hidden while
		// the hero is still locked.
		if (h.level >= h.maxLv) {
			transform.GetChild(2).gameObject.SetActive(true);
			transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Max level";
			transform.GetChild(2).GetChild(1).GetComponent<Text>().text = string.Empty ;
			transform.GetChild(2).GetChild(2).GetComponent<Text>().text = string.Empty ;
			transform.GetChild(2).GetChild(3).GetComponent<Text>().text = string.Empty ;


		}else if (h.level == 0) {
			transform.GetChild(2).gameObject.SetActive(false);
		} else {
			transform.GetChild(2).gameObject.SetActive(true);
			transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Next Level:" ;
			string s = string.Empty;
			// Perks cycle every 8 levels, so the level after the current one raises the stat at
			// index level % 8. For example, level 1 previews Magnet and level 8 previews Health.
			switch (h.level%8) {
				case 0: s = "Health <color=#ffa200>+1</color>";
				break;
				case 1: s = ("Magnet <color=#ffa200>+1</color>");
				break;
				case 2: s = ("Shield <color=#ffa200>+1</color>");
				break;
				case 3: s = ("Speed <color=#ffa200>+1</color>");
				break;
				case 4: s = ("Boost <color=#ffa200>+1</color>");
				break;
				case 5: s = ("Venom Power <color=#ffa200>+1</color>");
				break;
				case 6: s = ("Electro Power <color=#ffa200>+1</color>");
				break;
				case 7: s = ("Goblin Power <color=#ffa200>+1</color>");
				break;
				default: s = "Health <color=#ffa200>+1</color>";
				break;
			}
			transform.GetChild(2).GetChild(1).GetComponent<Text>().text = s;
			// The preview adds 2 percentage points to the score bonus and 1 point to the coin
			// bonus on top of the current values.
			transform.GetChild(2).GetChild(2).GetComponent<Text>().text = "Score: +<color=#ffa200>"+ (h.BonusScore()+0.02f).ToString("P0") + "</color> ";
			transform.GetChild(2).GetChild(3).GetComponent<Text>().text = "Coin: +<color=#ffa200>" + (h.BonusCoin()+0.01f).ToString("P0")+"</color> ";
		}

		if (h.level >= h.maxLv) {
			// Child 3 is the buy button. Its child 0 is the price icon, child 1 the price or
			// "MaxLevel", and child 2 the action label.
			transform.GetChild(3).GetChild(1).GetComponent<Text>().text = "MaxLevel";
			transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
			transform.GetChild(3).GetChild(2).GetComponent<Text>().text = string.Empty;
		}else if (h.level == 0) {
			transform.GetChild(3).GetChild(2).GetComponent<Text>().text = "Unlock";
			transform.GetChild(3).GetChild(1).GetComponent<Text>().text = h.GetPriceUpgrade().ToString();
			transform.GetChild(3).GetChild(0).gameObject.SetActive(true);

		} else {
			transform.GetChild(3).GetChild(1).GetComponent<Text>().text = h.GetPriceUpgrade().ToString();
			transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
			transform.GetChild(3).GetChild(2).GetComponent<Text>().text = "Upgrade";
		}
		info.GetChild(1).GetComponent<Text>().text = h.name;
		// (level+k)/8 is integer division, so each bar moves up one sixth every 8 levels, with a
		// different offset per stat. At level 1, health gives 8/8 = 1, which is 1/6 of the bar,
		// while magnet gives 7/8 = 0. At level 2, magnet also reaches 1/6. This matches the perk
		// order used in the preview above.
		info.GetChild(3).GetChild(2).GetComponent<Image>().fillAmount = (h.level+7)/8/6f;
		info.GetChild(3).GetChild(4).GetComponent<Text>().text = h.GetHealth().ToString();
		info.GetChild(4).GetChild(2).GetComponent<Image>().fillAmount =(h.level+6)/8/6f;
		info.GetChild(4).GetChild(4).GetComponent<Text>().text = h.TimeMagnet().ToString();
		info.GetChild(5).GetChild(2).GetComponent<Image>().fillAmount = (h.level+5)/8/6f;
		info.GetChild(5).GetChild(4).GetComponent<Text>().text = h.TimeShield().ToString();
		info.GetChild(6).GetChild(2).GetComponent<Image>().fillAmount = (h.level+4)/8/6f;
		info.GetChild(6).GetChild(4).GetComponent<Text>().text = h.TimeSpeed().ToString();
		info.GetChild(7).GetChild(2).GetComponent<Image>().fillAmount =(h.level+3)/8/6f;
		info.GetChild(7).GetChild(4).GetComponent<Text>().text = h.TimeBoost().ToString();
		info.GetChild(8).GetChild(2).GetComponent<Image>().fillAmount = (h.level+2)/8/6f;
		info.GetChild(8).GetChild(4).GetComponent<Text>().text = h.TimeVenomPower().ToString();
		info.GetChild(9).GetChild(2).GetComponent<Image>().fillAmount = (h.level+1)/8/6f;
		info.GetChild(9).GetChild(4).GetComponent<Text>().text = h.TimeElectroPower().ToString();
		info.GetChild(10).GetChild(2).GetComponent<Image>().fillAmount = (h.level)/8/6f;
		info.GetChild(10).GetChild(4).GetComponent<Text>().text = h.TimeGoblinPower().ToString();
		// Saves the key of the hero on display under "hero".
		PlayerPrefs.SetString("hero",h.key);
		LoadSkin();

	}

	void LoadSkin(){

		outfit = transform.GetChild(5).GetChild(1).GetChild(0);
		Hero h = Player.hero;
		SkinHero sh = h.GetSkin();
		int x = 0;
		// x picks the hero's block in spriteItem. A hero that matches none of the branches keeps
		// block 0.
		if (h == Character.spider) {
			x=0;
		}else if (h == Character.luffy) {
			x=1;
		}else if (h== Character.songoku) {
			x=2;
		}else if (h == Character.santa) {
			x=3;
		}
		// Panels 0 and 1 show listSkin[1] and listSkin[2]. A panel is hidden when its set has no
		// entry in listSkin.
		for (int j = 1; j <= 2; j++) {
			Transform tr = outfit.GetChild(j-1).GetChild(1);
			if (j>=h.listSkin.Length) {
				outfit.GetChild(j-1).gameObject.SetActive(false);
			}else{
				outfit.GetChild(j-1).gameObject.SetActive(true);
				//Check Is Active Set
				//if Equipped
				if (h.listSkin[j] == sh && h.listSkin[j].CheckActive() == true) {
					outfit.GetChild(j-1).GetChild(2).GetComponent<Text>().text = "Your hero currently equipped this outfit!";
					for (int i = 0; i < 6; i++) { 
						tr.GetChild(i).GetChild(0).GetComponent<Image>().sprite = bgitem1;
						// Each hero has 12 item sprites, 6 per set. For santa (x=3), the second
						// set (j=2) and item 4, the index is 36+4+6 = 46.
						tr.GetChild(i).GetChild(1).GetComponent<Image>().sprite = ListSkeletonData.instance.spriteItem[x*12+i+(j-1)*6];

					}

					outfit.GetChild(j-1).GetChild(4).gameObject.SetActive(false);
					outfit.GetChild(j-1).GetChild(5).gameObject.SetActive(false);
					outfit.GetChild(j-1).GetChild(6).gameObject.SetActive(true);
					outfit.GetChild(j-1).GetChild(6).GetChild(0).GetComponent<Text>().text = "Unequip";
				}else if (h.listSkin[j].CheckActive() == true) {
					outfit.GetChild(j-1).GetChild(2).GetComponent<Text>().text = "Yahoo!!You own this outfit. Equip to your hero by tap Equip button";
					for (int i = 0; i < 6; i++) { 
						tr.GetChild(i).GetChild(0).GetComponent<Image>().sprite = bgitem1;
						tr.GetChild(i).GetChild(1).GetComponent<Image>().sprite = ListSkeletonData.instance.spriteItem[x*12+i+(j-1)*6];
					}

					outfit.GetChild(j-1).GetChild(4).gameObject.SetActive(false);
					outfit.GetChild(j-1).GetChild(5).gameObject.SetActive(false);
					outfit.GetChild(j-1).GetChild(6).gameObject.SetActive(true);
					outfit.GetChild(j-1).GetChild(6).GetChild(0).GetComponent<Text>().text = "Equip";
				}else {
					// The count of missing items is 6 minus the items collected, so 4 collected
					// gives "2 items".
					outfit.GetChild(j-1).GetChild(2).GetComponent<Text>().text = string.Format("You need collect more {0} items to equip to hero. You can collect items free by completing challenges.",(6-h.listSkin[j].ItemCollect()));
					for (int i = 0; i < 6; i++) {
						if (h.listSkin[j].CheckItem(i)==true) {
							tr.GetChild(i).GetChild(0).GetComponent<Image>().sprite = bgitem1;
						}else {
							tr.GetChild(i).GetChild(0).GetComponent<Image>().sprite = bgitem2;
						}
						tr.GetChild(i).GetChild(1).GetComponent<Image>().sprite = ListSkeletonData.instance.spriteItem[x*12+i+(j-1)*6];
					}
					
					outfit.GetChild(j-1).GetChild(4).gameObject.SetActive(true);
					outfit.GetChild(j-1).GetChild(5).gameObject.SetActive(true);
					outfit.GetChild(j-1).GetChild(5).GetChild(2).GetComponent<Text>().text = h.listSkin[j].GetPrice().ToString();
					outfit.GetChild(j-1).GetChild(6).gameObject.SetActive(false);
				}
			}
					
		}

		// Refreshes the displayed model so it shows the current skin.
		ListSkeletonData.instance.ChangeHero(h.key);

	}

	public void Power(){
		//change button
		this.transform.GetChild(7).GetComponent<Button>().interactable = false;
		this.transform.GetChild(8).GetComponent<Button>().interactable = true;
		//close tab
		this.transform.GetChild(5).gameObject.SetActive(false);
		}
	public void Outfit(){
		//change button
		this.transform.GetChild(7).GetComponent<Button>().interactable = true;
		this.transform.GetChild(8).GetComponent<Button>().interactable = false;

		this.transform.GetChild(5).gameObject.SetActive(true);
	}

	public void ChangeSkin(int id){
		// Unlike Equip, the id here goes to SetSkin unchanged, with no ownership check.
		hero.SetSkin(id);
		ListSkeletonData.instance.ChangeHero(Player.hero.key);
		LoadSkin();

	}



	public void Equip(int id){
		Debug.Log("equip");
		// Pressing this again on the set already worn switches back to SetSkin(1). Otherwise id+1
		// is passed to SetSkin.
		if (Player.hero.GetSkin() == Player.hero.listSkin[id]) {
			Player.hero.SetSkin(1); //unequip
		}else {
			Player.hero.SetSkin(id+1);
		}
		LoadSkin();
	}

	public void Try(int id){
		Debug.Log("try");
		// Wears the outfit without ownership. OnDisable resets it if it is still not owned when
		// the screen closes.
		Player.hero.SetSkin(id+1);
		LoadSkin();
	}

	public void BuySet(int id){
		Debug.Log("buy");
		// Outfits cost gems, not coins, and the price comes from listSkin[id] with no offset.
		if (Data.GetValue("gem") >= Player.hero.listSkin[id].GetPrice()) {
			Data.AddValue("gem", - Player.hero.listSkin[id].GetPrice());
			Player.hero.listSkin[id].BuySet();
			LoadSkin();
		}else {
			FindObjectOfType<UIStart>().NotEnoughGC();
		}
	}



}
