/*
 * Runs one play session: it tracks distance and score, spawns obstacles, coins and pickups above
 * the camera, and scores or clears what the player destroys. Awake sets up the singleton and
 * resets the static level and speed. Restart starts the Level coroutine, which spawns objects at a
 * rate set by speed, inserts a ZoneBonus coin stretch after every third level, and then raises the
 * level and the speed. Update adds to distance and score while the player is alive and waitting is
 * false. Spawned hazards are kept in listEnemy so DestroyObject and DestroyAll can remove them
 * with effects, sounds, bonus score and PlayerPrefs counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;


public class Gamecontroller : MonoBehaviour {
	public static Gamecontroller instance;
	public GameObject canvas;
	/// <summary>
	/// Shared spawn and scroll speed; Awake resets it to 0, and Level adds 0.24 after each level.
	/// </summary>
	public static float speed;
	public GameObject[] enemy;
	public GameObject[] objCoin;
	public GameObject magnet;
	public GameObject shield;
	public GameObject boost;
	public GameObject item;

	public Sprite[] spriteItem;

	/// <summary>
	/// Current stage number, starting at 1; RandomEnemy uses it to hold back some enemy indices and
	/// ZoneBonus uses it to pick the background effect.
	/// </summary>
	public static int level=1;
	/// <summary>
	/// Hazards that are still alive and can be cleared by DestroyAll; CreateEnemy adds them and
	/// DestroyObject removes them.
	/// </summary>
	public List<GameObject> listEnemy;
	public float distance;
	public float score;
	public int coin;
	public float defaultSpeed=5;
	public GameObject effVenomDie;
	public GameObject effRocket;
	public GameObject effElectroDie;
	public GameObject effGoblinDie;
	public GameObject effExplsion1;
	public GameObject effExplsion2;
	public GameObject effBulletExplsion;
	public GameObject effCoin1;
	public GameObject effCoin2;
	public GameObject effCoin3;
	public GameObject effMagnet;
	public GameObject effShield;
	public GameObject effBoost;
	public GameObject effOb3;
	public GameObject effOb4;
	public GameObject effScore;
	public GameObject effItem;

	public GameObject effbg1;
	public GameObject effbg2;
	public GameObject effbg3;
	public GameObject effbg4;

	/// <summary>
	/// Stored progress folded into 0..49999, so the challenge starts once it plus the run distance
	/// passes 50000.
	/// </summary>
	private float countmet;
	public bool collectGif=false;
	public bool challenges=false;

	public string itemChallenges;


	/// <summary>
	/// Distance after which the single gift item appears; set in Awake to an integer from 4000 to
	/// 7999.
	/// </summary>
	public int countGif;
	private bool gif=false;
	private static Dictionary<string, int> lm;
	/// <summary>
	/// Never read by Level, which declares its own local with the same name.
	/// </summary>
	private float rateEnemy = 1;
	// Use this for initialization

	void Awake(){
		// The integer Random.Range excludes its upper bound, so this yields 4000..7999.
		countGif = UnityEngine.Random.Range (4000, 8000);
		if (instance == null) {
			instance = this;
		} else {
			// Destroy is deferred, so the rest of Awake still runs on this duplicate, including
			// the resets of the static level and speed.
			Destroy (gameObject);
		}
		if (LoadingController.emuGameplayEnd == false) {
			// Creates one copy of every enemy prefab and turns off the camera's AudioListener, but
			// only when emuGameplayEnd is false.
			for (int i = 0; i < enemy.Length; i++) {
				Instantiate (enemy [i]);
			}
			Camera.main.GetComponent<AudioListener> ().enabled = false;
		}
		level = 1;
		speed = 0;
		listEnemy =new List<GameObject>();
		// Example: a stored value of 123000 gives 23000, so the challenge starts at a run distance
		// just over 27000.
		countmet = Data.GetValue("countmet")% 50000;
	}




	/// <summary>
	/// Maps an item name to a sprite index: each prefix has a block of twelve, suffixes 20..25 then
	/// 30..35, so "luffy30" gives 12 + 6 = 18. Unknown names fall back to 0, the same index as
	/// "spider20".
	/// </summary>
	public int ItemIndex(string s){
		switch (s) {
		case "spider20":
			return 0;
		case "spider21":
			return 1;
		case "spider22":
			return 2;
		case "spider23":
			return 3;
		case "spider24":
			return 4;
		case "spider25":
			return 5;
		case "spider30":
			return 6;
		case "spider31":
			return 7;
		case "spider32":
			return 8;
		case "spider33":
			return 9;
		case "spider34":
			return 10;
		case "spider35":
			return 11;
		case "luffy20":
			return 12;
		case "luffy21":
			return 13;
		case "luffy22":
			return 14;
		case "luffy23":
			return 15;
		case "luffy24":
			return 16;
		case "luffy25":
			return 17;
		case "luffy30":
			return 18;
		case "luffy31":
			return 19;
		case "luffy32":
			return 20;
		case "luffy33":
			return 21;
		case "luffy34":
			return 22;
		case "luffy35":
			return 23;
		case "songoku20":
			return 24;
		case "songoku21":
			return 25;
		case "songoku22":
			return 26;
		case "songoku23":
			return 27;
		case "songoku24":
			return 28;
		case "songoku25":
			return 29;
		case "songoku30":
			return 30;
		case "songoku31":
			return 31;
		case "songoku32":
			return 32;
		case "songoku33":
			return 33;
		case "songoku34":
			return 34;
		case "songoku35":
			return 35;
		default:
			return 0;
		}
	}

	public Mission mission;
	private bool isCompleMission;

	/// <summary>
	/// Asks the hero for a challenge item; an empty result leaves itemChallenges unchanged.
	/// </summary>
	void RandomItem(){
		string s = Player.hero.RandomSeek ();
		if (s == string.Empty)
			return;
		itemChallenges = s;
	}

	void Start () {
		if (LoadingController.emuGameplay) {
			Player.power = false;
			// GoBackMain runs one second later, opens the menu and flips both emuGameplay flags,
			// so the next Awake skips the enemy preload.
			Invoke ("GoBackMain", 1);
		}
		// Seeds isShow so that index 0 exists for the first checkpoint test in Update.
		isShow.Add (false);
	}

	void GoBackMain(){
		FindObjectOfType<UiControler> ().BtnMenu ();
		LoadingController.emuGameplay = false;
		LoadingController.emuGameplayEnd = true;
	}

	/// <summary>
	/// coroutine is only assigned by Restart, so Restart must run before this is called.
	/// </summary>
	public void EndGame(){
		StopCoroutine (coroutine);
	}

	public void Die(){
		// Setting waitting stops Update from adding distance and score, and makes the Level loop
		// wait before its next spawn.
		waitting = true;
	}
	public void Waitting(bool b){
		waitting = b;
	}
	public void Revive(){
		waitting = false;
		Player.instance.Revive ();
	}

	public void Restart()
	{
		coroutine = Level();
		StartCoroutine(coroutine);
	}

	private bool waitting = false;
	void Update () {
		// All progress happens only while the player is alive, playerPos is not 0, and the game is
		// not waitting.
		if (!Player.instance.isDie && Player.instance.playerPos!=0 && !waitting) {
			// Shows the mission message once, and only when the distance popup is hidden, because
			// both share Distance_Obj.
			if (!isCompleMission && mission.PercenMission () == 1 && !Distance_Obj.activeSelf) {
				isCompleMission = true;
				Distance_Obj.transform.GetChild (0).GetComponent<Text> ().text = "Mission Compelete.";
				Distance_Obj.SetActive (true);
			}
			distance += Time.deltaTime * Player.hero.TimeSpeed ();
			// Checkpoints come at 500, 1000, 2000, 3000 and so on. isShow[i] marks each one as
			// shown, and a new false entry is added for the next index.
			if (distance >= checkPoint && !isShow [i]) {
				isShow [i] = true;
				if (checkPoint == 500)
					checkPoint = 1000;
				else
					checkPoint += 1000;
				isShow.Add (false);
				i++;
				int dis = (int)distance;
				Distance_Obj.transform.GetChild (0).GetComponent<Text> ().text = dis + " m";
				Distance_Obj.SetActive (true);
			}
			// Fires once per session, when the stored progress plus this run's distance passes
			// 50000.
			if (challenges==false && countmet + distance > 50000) {
				challenges = true;
				RandomItem ();
			}
				
			// Spawns the gift item once, 7 units above the camera, after distance passes countGif.
			if (gif==false && distance > countGif) {
				gif = true;
				Instantiate (item, MainCamera.posCamera + 7 * Vector3.up, Quaternion.identity);

			}
			// Example: with TimeSpeed 1 and Score 2, this adds 1 × 5 × 2 = 10 points per second.
			score += Time.deltaTime * Player.hero.TimeSpeed () * 5 * Player.hero.Score ();
		}	
	}


	/// <summary>
	/// owEnemy holds the index returned last time, and -1 before the first pick; ow1 records which
	/// side the last coin row ended on.
	/// </summary>
	private int owEnemy = -1;
	private PosCoin ow0 = PosCoin.none;
	private PosCoin ow1 = PosCoin.none;
	/// <summary>
	/// Picks the next enemy index from the previous one. After 2 it rerolls away from 0, 10 and 16
	/// and turns 2 into 3; after 3 it rerolls away from 1, 11 and 17 and turns 3 into 2.
	/// </summary>
	private int RandomEnemy(){
		int k = 0;
		if (owEnemy == -1) {
			k = UnityEngine.Random.Range (0, enemy.Length);
		} else {
			if (owEnemy == 2) {
				do {
					k = UnityEngine.Random.Range (0, enemy.Length);
				} while(k == 0 || k == 10 || k==16);
				if (k == 2)
					k = 3;
			} else {
				if (owEnemy == 3) {
					do {
						k = UnityEngine.Random.Range (0, enemy.Length);
					} while(k == 1 || k == 11 || k == 17);
					if (k == 3)
						k = 2;	
				}
				else{
					

					k = UnityEngine.Random.Range (0, enemy.Length);
					// Folds pairs together: 10 and 11 become 0 and 1, and 12 and 13 become 8 and
					// 9. The previous index is folded the same way so the two can be compared.
					if (k / 2 == 5) {
						k -= 10;
					}
					if (owEnemy / 2 == 5) {
						owEnemy -= 10;
					}

					if (k / 2 == 6) {
						k -= 4;
					}


					if (owEnemy / 2 == 6) {
						owEnemy -= 4;
					}

					// If the new pick equals the folded previous one, it switches to the other
					// member of its pair. Example: previous 11 folds to 1, and a new 1 becomes 0.
					if (k / 2 == owEnemy / 2 && k % 2 == owEnemy % 2) {
						if (k % 2 == 0)
							k++;
						else
							k--;
					}

				}
			}
		}
		// Each blocked index causes a recursive reroll whose result passes the same tests, so 8,
		// 9, 12 and 13 are never returned. Level 1 also blocks 2 and 3, levels up to 3 block
		// 14..17, up to 6 block 20 and 21, and up to 9 block 18 and 19.
		if (level == 1)
			if (k == 2 || k == 3)
				k = RandomEnemy ();	
		if (k == 8 || k == 9 || k == 12 || k == 13)
			k = RandomEnemy ();
		if (level <= 3)
			if (k == 14 || k ==15 || k ==16 || k==17)
				k = RandomEnemy ();	
		if (level <= 6)
			if (k == 20 || k == 21)
				k = RandomEnemy ();
		if (level <= 9)
			if (k == 18 || k == 19)
				k = RandomEnemy ();
		owEnemy = k;
		return k;
	}

	/// <summary>
	/// Spawns a given prefab index 7 units above the camera without tracking it in listEnemy; index
	/// 6 also sets r on the Venom component of child 1.
	/// </summary>
	public void CreateEnemy(int n){
		GameObject newEnemy = Instantiate (enemy[n]) as GameObject;
		newEnemy.transform.position = new Vector3 (newEnemy.transform.position.x, MainCamera.posCamera.y+7);
		newEnemy.transform.parent = transform;
		if (n == 6)
			newEnemy.transform.GetChild (1).GetComponent<Venom> ().r = 1;
	}
	/// <summary>
	/// countObj counts spawn calls. Each power-up counter stores the count at its last spawn, so
	/// the same power-up needs more than 20 spawns in between; a magnet at count 5 is next allowed
	/// at 26.
	/// </summary>
	private int countObj=0;
	private int countShield=0;
	private int countMagnet=0;
	private int countBoost=0;

	public void CreateEnemy(){
		if (Player.instance.isDie)
			return;
		countObj++;
		GameObject newEnemy = null;
		int n;
		n = RandomEnemy ();
		// Indices 14 and 15 get a random x; the range widens from ±1.5 to ±2.2 from level 6 on.
		if (n == 14 || n == 15) {
			if (level < 6)
				newEnemy = Instantiate (enemy [n], new Vector3 (UnityEngine.Random.Range (-1.5f, 1.5f), MainCamera.posCamera.y + 7), Quaternion.identity) as GameObject;
			else
				newEnemy = Instantiate (enemy [n], new Vector3 (UnityEngine.Random.Range (-2.2f, 2.2f), MainCamera.posCamera.y + 7), Quaternion.identity) as GameObject;
			newEnemy.transform.parent = transform;
		}else
		if (n == 8 || n == 9 || n == 12 || n == 13) {
			if (UnityEngine.Random.Range (0, 10) == 0) {
				if (UnityEngine.Random.Range (0, 2) == 0) {
					if (countMagnet + 20 < countObj) {
						newEnemy = Instantiate (magnet) as GameObject;
						countMagnet = countObj;
					}
				} else if (countShield + 20 < countObj) {
					newEnemy = Instantiate (shield) as GameObject;
					countShield = countObj;
				}
			

				if (UnityEngine.Random.Range (0, 2) == 0) {
					newEnemy.transform.position = new Vector3 (-2, MainCamera.posCamera.y + 7);
				} else {
					newEnemy.transform.position = new Vector3 (2, MainCamera.posCamera.y + 7);	
				}
				newEnemy.transform.parent = transform;
			} else {
				newEnemy = Instantiate (enemy[n]) as GameObject;
				newEnemy.transform.position = new Vector3 (newEnemy.transform.position.x, MainCamera.posCamera.y+7);
				newEnemy.transform.parent = transform;
			}
		} else {
			newEnemy = Instantiate (enemy [n]) as GameObject;
			// Indices 18..21 spawn 9 units above the camera instead of 7.
			if (n == 18 || n == 19 || n == 20 || n == 21) {
				newEnemy.transform.position = new Vector3 (newEnemy.transform.position.x, MainCamera.posCamera.y + 9);
			} else {
				newEnemy.transform.position = new Vector3 (newEnemy.transform.position.x, MainCamera.posCamera.y + 7);
			}
			newEnemy.transform.parent = transform;
			// Each coin or pickup roll below succeeds independently with probability ratioCoin.
			// Heights are relative to the camera: 5 + 2 = 7 and 5 + 4.5 = 9.5.
			float r = GameSetting.ratioCoin;
			float heightCoin = 5;
			switch (n) {
			case 4:
			case 5:
				if (UnityEngine.Random.Range (0, 1f) < r) {
				}
				break;
			case 6:
			case 7:
				// Puts both coin rows on the side where the previous coin row ended, as recorded
				// in ow1.
				if (ow1 == PosCoin.left) {
					if (UnityEngine.Random.Range (0, 1f) < r) {
						CreateCoin (Coins.left, heightCoin + 2f);
					}
					if (UnityEngine.Random.Range (0, 1f) < r) {
						CreateCoin (Coins.left, heightCoin + 4.5f);
					}
				} else {
					if (UnityEngine.Random.Range (0, 1f) < r) {
						CreateCoin (Coins.right, heightCoin + 2f);
					}
					if (UnityEngine.Random.Range (0, 1f) < r) {
						CreateCoin (Coins.right, heightCoin + 4.5f);
					}
				}
				break;
			default:
				// Even indices put their side coin or pickup on the right and odd ones on the
				// left. About one successful roll in ten gives a power-up instead of a coin, if
				// its cooldown has passed.
				if (n % 2 == 0) {
					if (UnityEngine.Random.Range (0, 1f) < r) {
						if (UnityEngine.Random.Range (0, 10) == 0) {
							GameObject newI=null;
							switch (UnityEngine.Random.Range (0, 3)) {
							case 0:
								if (countMagnet + 20 < countObj) {
									newI = Instantiate (magnet) as GameObject;
									countMagnet = countObj;
								}
								break;
							case 1:
								if (countShield + 20 < countObj) {
									newI = Instantiate (shield) as GameObject;
									countShield = countObj;
								}
								break;
							default:
								if (countBoost + 20 < countObj) {
									newI = Instantiate (boost) as GameObject;
									countBoost = countObj;
								}
								break;
							}
							if (newI != null) {
								// Right-side pickups sit at x = 2, five units up; left-side ones
								// sit at x = -2, seven units up.
								newI.transform.position = new Vector3 (2, MainCamera.posCamera.y + 5);
								newI.transform.parent = transform;
							}
						}else
						CreateCoin (Coins.right, heightCoin + 2f);
					}
				} else {
					if (UnityEngine.Random.Range (0, 1f) < r) {
						if (UnityEngine.Random.Range (0, 10) == 0) {
							GameObject newI=null;
							switch (UnityEngine.Random.Range (0, 3)) {
							case 0:
								if (countMagnet + 20 < countObj) {
									newI = Instantiate (magnet) as GameObject;
									countMagnet = countObj;
								}
								break;
							case 1:
								if (countShield + 20 < countObj) {
									newI = Instantiate (shield) as GameObject;
									countShield = countObj;
								}
								break;
							default:
								if (countBoost + 20 < countObj) {
									newI = Instantiate (boost) as GameObject;
									countBoost = countObj;
								}
								break;
							}
							if (newI != null) {
								newI.transform.position = new Vector3 (-2, MainCamera.posCamera.y + 7);
								newI.transform.parent = transform;
							}
						}else
						CreateCoin (Coins.left, heightCoin + 2f);
					}
				}

				// Adds a diagonal coin row higher up, running right-to-left for even indices and
				// left-to-right for odd ones.
				if (n % 2 == 0) {
					if (UnityEngine.Random.Range (0, 1f) < r) {
						CreateCoin (Coins.righttoleft, heightCoin + 4.5f);
					}
				}  else {
					if (UnityEngine.Random.Range (0, 1f) < r) {
						CreateCoin (Coins.lefttoright, heightCoin + 4.5f);
					}
				}
				break;
			}

		}
					// Chooses what goes into listEnemy by prefab name: only some children for
					// Venom1, Ob3 and Chain, nothing for coins and pickups, and the whole object
					// otherwise.
					if (newEnemy.name.Contains ("Venom1")) {
						listEnemy.Add (newEnemy.transform.GetChild (1).gameObject);
				}
		else if (newEnemy.name.Contains ("Ob3")) {
			// Side children 0 and 2 each survive if Random.Range(level, mxL) >= 15. At level 5
			// that is a 5-in-15 chance each; from level 20 on the range is empty, returns level,
			// and always keeps them.
			int mxL = Mathf.Max (20, level);
			listEnemy.Add (newEnemy.transform.GetChild (1).gameObject);
			if (UnityEngine.Random.Range (level, mxL) >= 15) {
				listEnemy.Add (newEnemy.transform.GetChild (0).gameObject);
			} else
				Destroy (newEnemy.transform.GetChild (0).gameObject);
			if (UnityEngine.Random.Range (level, mxL) >= 15) {
				listEnemy.Add (newEnemy.transform.GetChild (2).gameObject);
			} else
				Destroy (newEnemy.transform.GetChild (2).gameObject);
		}else
			if (newEnemy.name.Contains ("Chain")) {
				listEnemy.Add (newEnemy.transform.GetChild (0).gameObject);
			} else {
			if (newEnemy.name.Contains ("coin") ||
			    newEnemy.name.Contains ("Shield") ||
			    newEnemy.name.Contains ("Magnet") ||
			    newEnemy.name.Contains ("Coin") ||
			    newEnemy.name.Contains ("Bootsp"))
				return;
			listEnemy.Add (newEnemy);
		}
	}

	/// <summary>
	/// Spawns a coin pattern at height h above the camera and records in ow1 the side it ends on.
	/// Left uses objCoin[1], right uses [2], left-to-right picks from [3], [7] and [8], and
	/// right-to-left picks from [4], [7] and [8].
	/// </summary>
	private void CreateCoin(Coins type ,float h)
	{
		GameObject newCoin = null;
		
		switch (type) {
			case Coins.left:
				newCoin = Instantiate (objCoin [1]) as GameObject;
				newCoin.transform.parent = transform;
				newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
				ow1 = PosCoin.left;
				break;
			case Coins.right:
				newCoin = Instantiate (objCoin [2]) as GameObject;
				newCoin.transform.parent = transform;
				newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
				ow1 = PosCoin.right;
				break;
			case Coins.lefttoright:
				switch (UnityEngine.Random.Range(0,3)) {
				case 0:
					newCoin = Instantiate (objCoin [3]) as GameObject;
					newCoin.transform.parent = transform;
					newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
					break;
				case 1:
					newCoin = Instantiate (objCoin [7]) as GameObject;
					newCoin.transform.parent = transform;
					newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
					break;
				case 2:
					newCoin = Instantiate (objCoin [8]) as GameObject;
					newCoin.transform.parent = transform;
					newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
					break;
				}

				ow1 = PosCoin.right;
				break;
			case Coins.righttoleft:
				switch (UnityEngine.Random.Range(0,3)) {
				case 0:
					newCoin = Instantiate (objCoin [4]) as GameObject;
					newCoin.transform.parent = transform;
					newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
					break;
				case 1:
					newCoin = Instantiate (objCoin [7]) as GameObject;
					newCoin.transform.parent = transform;
					newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
					break;
				case 2:
					newCoin = Instantiate (objCoin [8]) as GameObject;
					newCoin.transform.parent = transform;
					newCoin.transform.position = MainCamera.posCamera + Vector3.up * h;
					break;
				}
				ow1 = PosCoin.left;
				break;
			default:
				return;
			}
		ow0 = PosCoin.none;
	}

	private float checkPoint=500;
	private List<bool> isShow=new List<bool>();

	/// <summary>
	/// Waits until timeScale is 1, plays the bonus panel for two seconds, then spawns eight coin
	/// rows alternating between two prefabs, spaced by delay.
	/// </summary>
	private IEnumerator ZoneBonus(){
		while (true) {
			yield return null;
			if (Time.timeScale == 1)
				break;
		}
		GameObject loading = UiControler.instance.PannelLoadingState;
		Image imgloading = loading.GetComponent<Image> ();
		loading.SetActive(true);
		loading.GetComponent<Animator> ().SetTrigger ("bonus");

		yield return new WaitForSeconds (2);

		loading.SetActive(false);


		// Spacing keeps rows about six units apart at the current speed; at speed 5.72 this is
		// about 1.05 seconds.
		float delay = 6 / speed;




		int coin1 = 5;
		int coin2 = 6;
		// Picks one coin pair for the whole stretch, either objCoin 5 and 6 or 9 and 10.
		if (UnityEngine.Random.Range (0, 2) == 0) {
			coin1 = 9;
			coin2 = 10;
		}

		yield return new WaitForSeconds(delay);

		GameObject newEnemy = Instantiate (objCoin[coin2], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		newEnemy = Instantiate (objCoin[coin1], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		newEnemy = Instantiate (objCoin[coin2], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		newEnemy = Instantiate (objCoin[coin1], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		newEnemy = Instantiate (objCoin[coin2], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		newEnemy = Instantiate (objCoin[coin1], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		newEnemy = Instantiate (objCoin[coin2], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		newEnemy = Instantiate (objCoin[coin1], MainCamera.posCamera + Vector3.up*8, Quaternion.identity) as GameObject;
		newEnemy.transform.parent = transform;
		yield return new WaitForSeconds(delay);

		yield return new WaitForSeconds(2);
		loading.SetActive(true);
		loading.GetComponent<Animator> ().SetTrigger ("next");
		SoundManager.instance.levelup.PlayClip ();
		// Swaps every ChangeStage in the scene while the "next" panel covers the screen.
		ChangeStage[] listobj = FindObjectsOfType<ChangeStage> ();
		foreach (var item in listobj) {
			item.SwapStage ();
		}
		yield return new WaitForSeconds(0.5f);
		effbg1.SetActive (false);
		effbg2.SetActive (false);
		effbg3.SetActive (false);
		effbg4.SetActive (false);

		// This runs only when level is a multiple of 3, before Level increments it, so exactly one
		// effect turns on: 3 → effbg2, 6 → effbg3, 9 → effbg4, 12 → effbg1, and then the cycle
		// repeats.
		if (level % 12 == 0) {
			effbg1.SetActive (true);
		}
		if (level % 12 == 3) {
			effbg2.SetActive (true);
		}
		if (level % 12 == 6) {
			effbg3.SetActive (true);
		}
		if (level % 12 == 9) {
			effbg4.SetActive (true);
		}
		yield return new WaitForSeconds(1.5f);
		loading.SetActive(false);
	}
	private bool bonus;

	public GameObject Distance_Obj;
	/// <summary>
	/// Index into isShow for the next checkpoint; the loop counter in Level is a separate local
	/// with the same name.
	/// </summary>
	private int i = 0;
	private IEnumerator coroutine;
	/// <summary>
	/// Main spawn loop, started by Restart and stopped by EndGame. Each level spawns countEnemy
	/// objects, waits two seconds, runs ZoneBonus to completion every third level, then raises
	/// level and speed.
	/// </summary>
	IEnumerator Level(){
		
		yield return new WaitForSeconds(2);


		while (true) {
			GoogleAnalyticsV4.instance.LogEvent ("Level", "Level", "Day "+Data.GetValue("countDay"), level);
			// Example: at speed 4.8 the interval is 1 second, so a timePerStage of 30 gives 30
			// spawns; higher speed shortens the interval and raises the count.
			float rateEnemy = 4.8f /speed ;
			int countEnemy = (int) (GameSetting.timePerStage / rateEnemy);
			for (int i = 0; i < countEnemy;) {
				// Checks once a second while waitting is set, before each spawn, so dying or
				// pausing holds the stage where it is.
				while (waitting) {
					yield return new WaitForSeconds(1);
				}
				i++;
				CreateEnemy ();
				yield return new WaitForSeconds (rateEnemy);
			}
			yield return new WaitForSeconds (2);
			if (level % 3 == 0) {
				yield return StartCoroutine (ZoneBonus());
			}
			level++;
			speed += 0.24f;
				
		}
	}

	/// <summary>
	/// Adds value to an integer PlayerPrefs key, or creates the key with that value if it is
	/// missing.
	/// </summary>
	void AddValue(string key, int value){
		if (PlayerPrefs.HasKey (key)) {
			PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key) + value);
		} else
			PlayerPrefs.SetInt (key, value);
	}

	/// <summary>
	/// Plays the effect and sound for an object found by name, scores it and counts it. Names are
	/// tested in order and the first match wins, so "silver" is checked before "coin". The "item"
	/// tag applies only when no name matched.
	/// </summary>
	public void DestroyObject(GameObject obj){
		if (obj.name.Contains ("silver")) {
			Instantiate (effCoin1, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
			SoundManager.instance.coin.PlayClip ();
			AddValue ("collectcoin", 1);
		}else
		if (obj.name.Contains ("coin")) {
			Instantiate (effCoin2, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
			SoundManager.instance.coin.PlayClip ();
			AddValue ("collectcoin", 2);
		}else 
			if (obj.name.Contains ("purple")) {
			Instantiate (effCoin3, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
			SoundManager.instance.coin.PlayClip ();
			AddValue ("collectcoin", 3);
		}else 
			if (obj.name.Contains ("Venom")) {
				Instantiate (effVenomDie, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.venom.PlayClip ();
				// Bonus values are multiplied by the hero's Score factor; for example, 200 with a
				// factor of 1.5 gives 300.
				BonusScore (200 * Player.hero.Score(), obj.transform.position);
			AddValue ("venom", 1);
		}else
			if (obj.name.Contains ("Goblin")) {
				Instantiate (effGoblinDie, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.goblin.PlayClip ();
			BonusScore (300 * Player.hero.Score(), obj.transform.position);
			AddValue ("goblin", 1);
		}else
			if (obj.name.Contains ("Electro")) {
				Instantiate (effElectroDie, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.electro.PlayClip ();
			BonusScore (400 * Player.hero.Score(), obj.transform.position);
			AddValue ("electro", 1);
		}else
			if (obj.name.Contains ("Enemy1")) {
				Instantiate (effExplsion1, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.obs1.PlayClip ();
			BonusScore (400 * Player.hero.Score(), obj.transform.position);
			AddValue ("obs", 1);
		}else
			if (obj.name.Contains ("Bullet")) {
				Instantiate (effBulletExplsion, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.electrobullet.PlayClip ();
			BonusScore (200 * Player.hero.Score(), obj.transform.position);
			AddValue ("electro", 1);
		}else
			if (obj.name.Contains ("rocket")) {
				Instantiate (effRocket, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.c_rocket.PlayClip ();
			BonusScore (300 * Player.hero.Score(), obj.transform.position);
			AddValue ("obs", 1);
		}else
			if (obj.name.Contains ("Magnet")) {
				Instantiate (effMagnet, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.item.PlayClip ();
				AddValue ("usemagnet", 1);
		}else
			if (obj.name.Contains ("Shield")) {
				Instantiate (effShield, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.item.PlayClip ();
				AddValue ("useshield", 1);
		}else
			if (obj.name.Contains ("Enemy2")) {
				Instantiate (effExplsion2, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.obs2.PlayClip ();
				BonusScore (400 * Player.hero.Score(), obj.transform.position);
			AddValue ("obs", 1);
		}else
			if (obj.name.Contains ("Bootsp")) {
				Instantiate (effBoost, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
				SoundManager.instance.item.PlayClip ();
				AddValue ("useboost", 1);
			}else
				if (obj.name.Contains ("Ob3")) {
					Instantiate (effOb3, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
					SoundManager.instance.c_obs3.PlayClip ();
					BonusScore (200 * Player.hero.Score(), obj.transform.position);
					AddValue ("obs", 1);
				}else
					if (obj.name.Contains ("CH1")) {
						Instantiate (effOb4, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
						SoundManager.instance.c_obs4.PlayClip ();
						BonusScore (400 * Player.hero.Score(), obj.transform.position);
						AddValue ("obs", 1);
					}else
						if (obj.tag == "item") {
							Instantiate (effItem, obj.transform.position + Vector3.up * 0.5f, Quaternion.identity);
							SoundManager.instance.item.PlayClip ();
						}
		// Destroy is deferred, so the reference is still valid for the list removal that follows.
		Destroy (obj);
		listEnemy.Remove (obj);
	}

	/// <summary>
	/// Each DestroyObject call removes element 0 from listEnemy, so the loop moves forward until
	/// the list is empty.
	/// </summary>
	public void DestroyAll(){
		SoundManager.instance.endBonus.PlayClip ();
		while (listEnemy.Count>0) {
			DestroyObject (listEnemy [0]);
		}
		listEnemy.Clear ();
	}

	/// <summary>
	/// Adds the bonus and shows a floating "+N" with N truncated to an integer. SetParent keeps the
	/// world position, and the scale is reset to one under the canvas.
	/// </summary>
	void BonusScore(float value, Vector3 position){
		score += value;
		GameObject obj = Instantiate (effScore, position, Quaternion.identity) as GameObject;
		obj.GetComponent<Text> ().text = "+" + ((int)value).ToString ();
		obj.transform.SetParent (canvas.transform, true);
		obj.transform.localScale = Vector3.one;
	}
}
