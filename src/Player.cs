/*
 * Runs the player in a two-wall runner. The player runs on the wall at x=left or x=right, and a
 * tap or Space sends it across to the other wall along a cosine arc. Awake sets up the singleton
 * and turns one-shot static flags into health and a coin multiplier. Start caches components and
 * child objects, then PlayGame calls ReStart, which puts the player in the intro state that Update
 * animates into place. Each frame, Update applies queued power-ups and ticks the timers in
 * UpdateTime, then calls UpdatePlayer only when the player is alive, not boosting and not in a
 * venom or goblin bonus. Trigger hits collect pickups, count three same-kind enemy hits into a
 * bonus coroutine, or cost health. Bonus and boost coroutines share Time.timeScale, isBonus, bonus
 * and the collider shape, and each restores them and clears enemies when it ends.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour
{

    /// <summary>
    /// left and right are the x positions of the two walls, and h is the running height. speedJump
    /// is multiplied by Gamecontroller.speed and deltaTime to give flight speed. The three AM
    /// values are animation time scales, and speedRotate is the spin in degrees per second while
    /// flying.
    /// </summary>
    public float left = -2.3f, right = 2.3f, h = -2.5f, speedJump = 0.2f, speedRunAM = 2f, speedJumpAM, speedDieAM = 0.5f, speedRotate = 1000f;
    /// <summary>
    /// Skeleton data is swapped per state. Start replaces noneBonus and goblinBonus with the shared
    /// ListSkeletonData assets whenever Time.time is above zero.
    /// </summary>
    public SkeletonDataAsset noneBonus;
    public SkeletonDataAsset venomBonus;
    public SkeletonDataAsset goblinBonus;
    public SkeletonDataAsset electroBonus;
    private SkeletonAnimation animation;
    private TrailRenderer trailRender;
    /// <summary>
    /// Trail duration while running and while jumping. The venom and goblin bonuses set it to 0
    /// while they run.
    /// </summary>
    public float trailRenderTimeRun = 0.6f, trailRenderTimeJump = 0.3f;
    [System.NonSerialized]
    public bool isDie, isGameover, isBonus;
    /// <summary>
    /// Singleton that Awake assigns to the first Player.
    /// </summary>
    public static Player instance;
    [System.NonSerialized]
    public PlayerPos playerPos;
    [System.NonSerialized]
    public Bonus bonus = Bonus.none;
    [System.NonSerialized]
    public int countBonus;
    float timeBonus;
    public GameObject effBonus, effEndBonus, effContactWall;
    public GameObject venomStart;
    public List<BonusElectro> listObjElectro;
    private BoxCollider2D collder2D;
    /// <summary>
    /// Selects which center and size pair ColliderSize copies into the collider. fly reuses boxsize
    /// centered at zero. ColliderSize has no branch for none, so none leaves the collider
    /// unchanged.
    /// </summary>
    public enum CollSize { player, fly, venom, goblin, electro, none }
    public enum Ease { line, lerp }
    public GameObject objWind;
    private GameObject objBonusGoblin;
    public GameObject objBonusElectro, objTutorial;
    private GameObject objMagnet, objShield, objTail;
    public GameObject objSnow;
    /// <summary>
    /// Counted down in UpdateTime with unscaled time, so the doubled timeScale during bonuses and
    /// boost does not shorten them.
    /// </summary>
    public bool isMagnet, isShield, isBoost;
    float timeMagnet, timeShield, timeBoost;
    public bool isTutorial;
    /// <summary>
    /// Static requests that are each consumed once. life and doubleCoin are read in Awake. Update
    /// applies magnet, boost, shield and power once Time.time passes 3.
    /// </summary>
    public static bool doubleCoin, life;
    public static bool magnet, shield, boost, power;
    /// <summary>
    /// True while NewEnemy has frozen time and is waiting for a tap in CheckMouseDown.
    /// </summary>
    bool isWaiting;
    /// <summary>
    /// True while the Tutorial coroutine runs. isTutorial is only the request that Update turns
    /// into that coroutine.
    /// </summary>
    public bool tutorial;
    /// <summary>
    /// MovePlayer treats the target as reached within 0.05 units.
    /// </summary>
    private float epsilon = 0.05f;
    [System.NonSerialized]
    public static Hero hero = Character.spider;
    /// <summary>
    /// Only OnDrawGizmos reads debugColl and color. The box pairs hold the collider shapes: the
    /// unnumbered pair for player and fly, 1 for venom, 2 for goblin and 3 for electro.
    /// </summary>
    [SerializeField] CollSize debugColl;
    [SerializeField] Color color;
    [SerializeField] Vector2 boxcenter, boxsize;
    [SerializeField] Vector2 boxcenter1, boxsize1;
    [SerializeField] Vector2 boxcenter2, boxsize2;
    [SerializeField] Vector2 boxcenter3, boxsize3;
    /// <summary>
    /// Starts at 1. The doubleCoin flag and the "doublecoin" pref each add 1, so with both set a
    /// plain coin gives 2 × 3 = 6.
    /// </summary>
    int multicoin = 1;
    /// <summary>
    /// Overwritten in Awake from hero.GetHealth().
    /// </summary>
    public int health = 2;
    /// <summary>
    /// Set for the 2-second Invisible window, during which PlayerDie ignores hits.
    /// </summary>
    bool isInvisible;

    void Awake()
    {
        // A second Player destroys its own GameObject, and the statements that follow still run
        // for it.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        // Health comes from the hero, plus one if the life flag was set. The flag is cleared so
        // the extra point is granted only once.
        health = hero.GetHealth();
        if (life)
        {
            health++;
            life = false;
        }
        if (doubleCoin)
        {
            doubleCoin = false;
            multicoin++;
        }
        // The persisted key adds a coin step independent of the one-shot flag.
        if (PlayerPrefs.HasKey("doublecoin"))
        {
            multicoin++;
        }
        // When LoadingController.emuGameplayEnd is false, power is queued, and Update then starts
        // a venom bonus once Time.time exceeds 3.
        if (!LoadingController.emuGameplayEnd)
        {
            power = true;
        }
        // No "tutorial" key means the tutorial was never finished. Tutorial writes this key when
        // it completes.
        if (!PlayerPrefs.HasKey("tutorial"))
        {
            isTutorial = true;
            GoogleAnalyticsV4.instance.LogEvent("Tutorial", "Tutorial", "Tutorial", 1);
        }
        // Logs an analytics event with the hero level and the stored day count.
        GoogleAnalyticsV4.instance.LogEvent("PlayGame", "Level " + hero.level, "Day " + Data.GetValue("countDay"), 1);
    }

    void Start()
    {
        animation = GetComponent<SkeletonAnimation>();
        trailRender = transform.GetChild(0).GetComponent<TrailRenderer>();
        // Skipped when Time.time is still zero. Otherwise the inspector assets and the trail
        // material are replaced by the shared ones from ListSkeletonData.
        if (Time.time > 0)
        {
            noneBonus = ListSkeletonData.instance.heroAM;
            goblinBonus = ListSkeletonData.instance.bonusGoblin;
            trailRender.material = ListSkeletonData.instance.material;
        }
        // Reset rebuilds the skeleton so the new data asset and the hero's skin take effect.
        animation.skeletonDataAsset = noneBonus;
        animation.initialSkinName = hero.GetSkin().skinName;
        animation.Reset();
        if (hero == Character.santa)
        {
            objSnow.SetActive(true);
        }
        collder2D = GetComponent<BoxCollider2D>();
        // Child indices are fixed: 0 is the trail, 3 the goblin effect, 4 the magnet, 5 the shield
        // and 6 the tail. Reordering the prefab's children breaks these lookups.
        objBonusGoblin = transform.GetChild(3).gameObject;
        objMagnet = transform.GetChild(4).gameObject;
        objShield = transform.GetChild(5).gameObject;
        objTail = transform.GetChild(6).gameObject;
        GetComponent<SkeletonGhost>().enabled = false;
        StartCoroutine(PlayGame());
    }

    /// <summary>
    /// Plays the venomStart animation, waits 1.5 scaled seconds, then calls ReStart to enter the
    /// intro state.
    /// </summary>
    public IEnumerator PlayGame()
    {
        GetComponent<SkeletonGhost>().enabled = false;
        venomStart.GetComponent<Play>().PlayAM();
        yield return new WaitForSeconds(1.5f);
        ReStart();
    }

    /// <summary>
    /// Spawns enemy type n after 1.5 s. After a further time seconds it freezes the game and shows
    /// the tutorial overlay until a tap clears isWaiting.
    /// </summary>
    IEnumerator NewEnemy(int n, float time)
    {
        yield return new WaitForSeconds(1.5f);
        Gamecontroller.instance.CreateEnemy(n);
        yield return new WaitForSeconds(time);
        Time.timeScale = 0;
        isWaiting = true;
        objTutorial.SetActive(true);
        // Polls with yield return null because, unlike WaitForSeconds, it keeps resuming while
        // Time.timeScale is 0.
        while (true)
        {
            yield return null;
            if (!isWaiting)
                break;
        }
        objTutorial.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Runs five NewEnemy steps in order, each ending in a pause that waits for a tap. The first
    /// overlay child appears before the three type-6 enemies.
    /// </summary>
    IEnumerator Tutorial()
    {
        Gamecontroller.instance.Waitting(true);
        tutorial = true;
        yield return StartCoroutine(NewEnemy(0, 1.5f));
        yield return StartCoroutine(NewEnemy(1, 1.5f));
        objTutorial.transform.GetChild(0).gameObject.SetActive(true);
        yield return StartCoroutine(NewEnemy(6, 1.7f));
        yield return StartCoroutine(NewEnemy(6, 1.7f));
        yield return StartCoroutine(NewEnemy(6, 1.7f));
        tutorial = false;
        Gamecontroller.instance.Waitting(false);
        PlayerPrefs.SetInt("tutorial", 1);
        GoogleAnalyticsV4.instance.LogEvent("Complete tutorial", "Tutorial", "Tutorial", 1);
    }

    void Update()
    {
        // Intro: after 1 second, the player drops toward a point 0.5 below the left wall at 15
        // units per second with JumpDown at half speed. MoveTowards lands exactly on the target,
        // so the equality test succeeds.
        if (playerPos == PlayerPos.intro)
        {
            if (Time.timeSinceLevelLoad < 1)
            {
                return;
            }
            Vector3 nextPoint = new Vector3(left, h, 10) + Vector3.down * 0.5f;
            animation.AnimationName = "JumpDown";
            animation.timeScale = 0.5f;
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, nextPoint, Time.deltaTime * 15);
            if (transform.localPosition == nextPoint)
            {
                animation.AnimationName = "Run";
                animation.timeScale = speedRunAM;
                playerPos = PlayerPos.isLeft;
                if (SoundManager.instance.music)
                    SoundManager.instance.bg.Play();
            }
            // Returning here keeps input, power-ups and timers idle during the intro.
            return;
        }
        if (isTutorial)
        {
            // Cleared at once so the tutorial coroutine starts only once.
            isTutorial = false;
            StartCoroutine(Tutorial());
        }
        // The run loop sounds only while the player is on a wall, alive and unpaused.
        if ((playerPos == PlayerPos.isLeft || playerPos == PlayerPos.isRight) && health >= 1 && Time.timeScale != 0)
        {
            if (!SoundManager.instance.run.isPlaying)
                SoundManager.instance.run.PlayClip();
        }
        else
        {
            if (SoundManager.instance.run.isPlaying)
                SoundManager.instance.run.Stop();
        }
        // Queued power-ups wait until Time.time exceeds 3 and health is above 0. Magnet applies on
        // its own. Boost wins over power, and shield waits for any boost or bonus to end. A
        // blocked flag stays set and is retried each frame.
        if (Time.time > 3 && health > 0)
        {
            if (magnet)
            {
                isMagnet = true;
                timeMagnet = hero.TimeMagnet();
                magnet = false;
                Data.AddValue("usemagnet", 1);
            }
            if (boost)
            {
                boost = false;
                isBoost = true;
                StartCoroutine(Boost());
                trailRender.transform.localScale = new Vector3(1, 1, 1);
                Data.AddValue("useboost", 1);
            }
            else if (!isBoost && power)
            {
                power = false;
                animation.skeletonDataAsset = venomBonus;
                animation.initialSkinName = "default";
                animation.AnimationName = "Jump";
                animation.timeScale = 0.4f;
                animation.loop = true;
                countBonus = 3;
                bonus = Bonus.venom;
                ColliderSize(CollSize.venom);
                // BonusVenom multiplies its duration by this value, which is read after timeScale
                // is set to 2.
                Time.timeScale = 2;
                StartCoroutine(BonusVenom());
                isBonus = true;
                animation.Reset();
                GameObject eff = Instantiate(effBonus, transform.position + Vector3.up * 0.5f, Quaternion.identity) as GameObject;
                eff.transform.parent = transform;
                Data.AddValue("venompower", 1);
            }
            else if (shield && !isBoost && !isBonus)
            {
                shield = false;
                isShield = true;
                timeShield = hero.TimeShield();
                Data.AddValue("useshield", 1);
            }
        }
        if (isDie)
        {
            return;
        }
        // Timers keep ticking during bonuses and boost. Electro is the one bonus that keeps normal
        // movement.
        UpdateTime();
        if (isBonus && bonus != Bonus.electro)
        {
            return;
        }
        if (isBoost)
        {
            return;
        }
        UpdatePlayer();
    }

    /// <summary>
    /// Phase one carries the player 0.1 past a wall. Phase two repeatedly leaps it to the mirrored
    /// x at height 1 and drops it back to h with a camera shake. Phase three restores the normal
    /// state.
    /// </summary>
    IEnumerator BonusVenom()
    {
        // The budget is counted in scaled seconds. For example, a 10 s power at timeScale 2 gives
        // 20. After the 2 s wait 18 remains, and the loop deducts 4.5 per leap, taking 18 → 13.5 →
        // 9 → 4.5, so it makes three leaps. The deduction is fixed, however long the moves take.
        float time = hero.TimeVenomPower() * Time.timeScale;
        // These locals widen the bounds by 0.1, and MoveTowards heads to exactly that x, so the
        // loop ends when the player reaches it.
        float left = this.left - 0.1f;
        float right = this.right + 0.1f;
        GetComponent<SkeletonGhost>().enabled = true;
        transform.localRotation = Quaternion.identity;
        trailRender.time = 0;
        // The player keeps its current direction, heading toward its own wall when it is running,
        // and faces the way it moves.
        while (transform.localPosition.x > left && transform.localPosition.x < right)
        {
            if (playerPos == PlayerPos.flyLeft || playerPos == PlayerPos.isLeft)
            {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(left, h, 10), Time.deltaTime * speedJump * Gamecontroller.speed);
            }
            else if (playerPos == PlayerPos.flyRight || playerPos == PlayerPos.isRight)
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y);
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(right, h, 10), Time.deltaTime * speedJump * Gamecontroller.speed);
            }
            yield return null;
        }
        animation.state.TimeScale = 1.5f;
        yield return new WaitForSeconds(2);
        time -= 2;
        Vector3 newPoint = new Vector3(-transform.localPosition.x, 1, 10);
        Vector3 newVector = newPoint - transform.localPosition;
        while (time >= 5)
        {
            SoundManager.instance.bonusVenom.PlayClip();
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y);
            animation.state.TimeScale = 0.4f;
            animation.state.SetAnimation(1, "Jump", false);
            newPoint = new Vector3(-transform.localPosition.x, 1, 10);
            // Uses the lerp ease for the rise across, then the linear ease at speed 1 for the
            // straight drop.
            yield return StartCoroutine(MovePlayer(transform.localPosition, newPoint, 2, Ease.lerp));
            animation.AnimationName = "Jump";
            StartCoroutine(CameraExplosion());
            animation.state.TimeScale = 1.5f;
            newPoint = new Vector3(transform.localPosition.x, h, 10);
            yield return StartCoroutine(MovePlayer(transform.localPosition, newPoint, 1, Ease.line));
            time -= 4.5f;
        }
        yield return new WaitForSeconds(2);
        ColliderSize(CollSize.player);
        GetComponent<SkeletonGhost>().enabled = false;
        isBonus = false;
        bonus = Bonus.none;
        Time.timeScale = 1;
        animation.skeletonDataAsset = noneBonus;
        animation.initialSkinName = hero.GetSkin().skinName;
        animation.Reset();
        animation.AnimationName = "Run";
        animation.state.TimeScale = 1;
        animation.timeScale = speedRunAM;
        trailRender.time = trailRenderTimeRun;
        Instantiate(effEndBonus, transform.position + Vector3.up * 0.5f, Quaternion.identity);
        // The player is already past the wall on its side, so flying toward that wall makes
        // UpdatePlayer land it there on the next frame.
        if (transform.position.x > 0)
        {
            playerPos = PlayerPos.flyRight;
        }
        else
        {
            playerPos = PlayerPos.flyLeft;
        }
        yield return new WaitForSeconds(0.1f);
        // Enemies are cleared after a short delay once normal play resumes.
        Gamecontroller.instance.DestroyAll();
        Time.timeScale = 1;
        SoundManager.instance.bonusVenom.StopClip();
    }

    /// <summary>
    /// Starts a camera shake, which spawns a wall-contact effect itself, and then spawns another
    /// one directly.
    /// </summary>
    public void _EffCamrera()
    {
        StartCoroutine(CameraExplosion());
        _EffectContactWall();
    }

    IEnumerator BonusGoblin()
    {
        SoundManager.instance.bonusGoblin.PlayClip();
        transform.localRotation = Quaternion.identity;
        trailRender.time = 0;
        objBonusGoblin.SetActive(true);
        // Waits in scaled time while timeScale is 2, so a 10 s power lasts about 5 real seconds.
        // During the wait, the Animator drives the motion.
        yield return new WaitForSeconds(hero.TimeGoblinPower());
        // Clears the Animator bool and waits one frame before disabling the Animator, so the
        // script can move the transform itself.
        GetComponent<Animator>().SetBool("BonusGoblin", false);
        yield return null;
        GetComponent<Animator>().enabled = false;
        // The player flies to a point 0.3 past the opposite wall, tilted 10 degrees. The fly state
        // then lets UpdatePlayer land it.
        if (transform.position.x > 0)
        {
            Vector3 target = new Vector3(-2.6f, h, 10);
            transform.localScale = new Vector3(-1f, 1f, 1f);
            transform.Rotate(new Vector3(0, 0, 10));
            while (transform.localPosition != target)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, Time.deltaTime * 5);
                yield return null;
            }
            playerPos = PlayerPos.flyLeft;
        }
        else
        {
            Vector3 target = new Vector3(2.6f, h, 10);
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.Rotate(new Vector3(0, 0, -10));
            while (transform.localPosition != target)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, Time.deltaTime * 5);
                yield return null;
            }
            playerPos = PlayerPos.flyRight;
        }
        isBonus = false;
        bonus = Bonus.none;
        Time.timeScale = 1;
        animation.skeletonDataAsset = noneBonus;
        animation.initialSkinName = hero.GetSkin().skinName;
        animation.Reset();
        animation.AnimationName = "Run";
        animation.timeScale = speedRunAM;
        trailRender.time = trailRenderTimeRun;
        GameObject eff = Instantiate(effEndBonus, transform.position + Vector3.up * 0.5f, Quaternion.identity) as GameObject;
        eff.transform.parent = transform;
        objBonusGoblin.SetActive(false);
        Gamecontroller.instance.DestroyAll();
        Time.timeScale = 1;
        ColliderSize(CollSize.player);
        SoundManager.instance.bonusGoblin.StopClip();
    }

    /// <summary>
    /// Electro leaves control to UpdatePlayer. While objBonusElectro is active, UpdateTime assigns
    /// targets to the electro slots.
    /// </summary>
    IEnumerator BonusElectro()
    {
        SoundManager.instance.bonusElectro.PlayClip();
        transform.localRotation = Quaternion.identity;
        objBonusElectro.SetActive(true);
        yield return new WaitForSeconds(hero.TimeElectroPower());

        isBonus = false;
        bonus = Bonus.none;
        Time.timeScale = 1;
        trailRender.time = trailRenderTimeRun;
        GameObject eff = Instantiate(effEndBonus, transform.position + Vector3.up * 0.5f, Quaternion.identity) as GameObject;
        eff.transform.parent = transform;
        objBonusElectro.SetActive(false);
        // Makes sure the skeleton mesh renders again when the bonus ends.
        GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        Gamecontroller.instance.DestroyAll();
        Time.timeScale = 1;
        ColliderSize(CollSize.player);
        SoundManager.instance.bonusElectro.StopClip();
    }

    /// <summary>
    /// Steps toward nextPoint each frame until within epsilon. The lerp ease first covers deltaTime
    /// × speed of the remaining distance and then moves that same amount again in a straight line,
    /// so it slows near the end yet cannot stall. For example, with speed 2 and 0.016 s frames, it
    /// covers 3.2% of the gap plus 0.032 units.
    /// </summary>
    IEnumerator MovePlayer(Vector3 curPoint, Vector3 nextPoint, float speed, Ease ease)
    {
        float time = Time.time;
        while (Vector3.Distance(transform.localPosition, nextPoint) > epsilon)
        {
            if (ease == Ease.lerp)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, nextPoint, Time.deltaTime * speed);
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, nextPoint, Time.deltaTime * speed);
            }
            else if (ease == Ease.line)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, nextPoint, Time.deltaTime * speed);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Random-walks the camera for 0.5 scaled seconds, then resets x to 0 and z to -10 while
    /// keeping y.
    /// </summary>
    IEnumerator CameraExplosion()
    {
        _EffectContactWall();
        float time = .5f;
        while (time > 0)
        {
            Camera.main.transform.position += Random.insideUnitSphere * Time.deltaTime * 3;
            time -= Time.deltaTime;
            yield return null;
        }
        Camera.main.transform.position = new Vector3(0, Camera.main.transform.position.y, -10);
    }

    void UpdateTime()
    {
        // Timers keep running below zero. A pickup or power-up reactivates an effect simply by
        // raising its timer.
        timeMagnet -= Time.unscaledDeltaTime;
        if (timeMagnet <= 0)
        {
            isMagnet = false;
            objMagnet.SetActive(false);
        }
        else
        {
            objMagnet.SetActive(true);
            // On a wall, the effect sits 0.3 up and offset against the facing sign of
            // localScale.x. The branches below then set its local position by form, checked in
            // order.
            if (playerPos == PlayerPos.flyLeft || playerPos == PlayerPos.flyRight)
            {
                objMagnet.transform.position = transform.position;
            }
            else
            {
                objMagnet.transform.position = transform.position + new Vector3(-0.3f * transform.localScale.x, 0.3f, 0);
            }
        }
        if (objMagnet.activeSelf)
        {
            if (bonus == Bonus.none && countBonus == 3)
            {
                objMagnet.transform.localPosition = new Vector3(-0.5f, 1f, 0);
                objMagnet.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 3.5f;
            }
            else if (bonus == Bonus.goblin && countBonus == 3)
            {
                objMagnet.transform.localPosition = new Vector3(0, 0.4f, 0);
                objMagnet.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 2.5f;
            }
            else if (playerPos == PlayerPos.flyLeft || playerPos == PlayerPos.flyRight)
            {
                objMagnet.transform.localPosition = transform.position;
                objMagnet.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 2f;
                objMagnet.transform.localPosition = new Vector3(-0.3f, 0.3f, 0);
            }
            else
            {
                if (isBoost)
                {
                    objMagnet.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 3f;
                }
                else
                {
                    objMagnet.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 2;
                }
                objMagnet.transform.localPosition = new Vector3(-0.3f, 0.3f, 0);
            }
        }

        timeShield -= Time.unscaledDeltaTime;
        if (timeShield <= 0)
        {
            isShield = false;
            objShield.SetActive(false);
        }
        else
        {
            objShield.SetActive(true);
        }
        if (objShield.activeSelf)
        {
            if (bonus == Bonus.none && countBonus == 3)
            {
                objShield.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 4;
                objShield.transform.localPosition = new Vector3(-0.5f, 1, 0);
            }
            else if (bonus == Bonus.goblin && countBonus == 3)
            {
                objShield.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 2.2f;
                objShield.transform.localPosition = new Vector3(0, 0.4f, 0);
            }
            else if (playerPos == PlayerPos.flyLeft || playerPos == PlayerPos.flyRight)
            {
                objShield.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 1.8f;
                objShield.transform.position = transform.position;
            }
            else
            {
                if (isBoost)
                {
                    objShield.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 2.2f;
                }
                else
                {
                    objShield.transform.GetChild(0).GetComponent<ParticleSystem>().startSize = 1.8f;
                }
                objShield.transform.localPosition = new Vector3(-0.3f, 0.3f, 0);
            }
        }

        // Each of the three electro slots that is active and has no enemy takes the first enemy in
        // listEnemy that no slot already holds and that lies within 9 units of all three slots. A
        // failing slot breaks the k loop early, so k reaches 2 and assigns only after the first
        // two slots pass and the third passes too. listObjElectro needs at least three entries.
        if (objBonusElectro.activeSelf)
        {
            for (int i = 0; i < 3; i++)
            {
                if (listObjElectro[i].isActive && listObjElectro[i].enemy == null)
                {
                    for (int j = 0; j < Gamecontroller.instance.listEnemy.Count && listObjElectro[i].enemy == null; j++)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            if (listObjElectro[k].enemy == Gamecontroller.instance.listEnemy[j] || Vector3.Distance(listObjElectro[k].transform.position, Gamecontroller.instance.listEnemy[j].transform.position) > 9)
                            {
                                break;
                            }
                            if (k == 2)
                            {
                                listObjElectro[i].enemy = Gamecontroller.instance.listEnemy[j];
                                break;
                            }
                        }
                    }
                }
            }
        }
    }


    void UpdatePlayer()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Space))
        {
            CheckMouseDown();
        }
        if (playerPos == PlayerPos.flyLeft)
        {
            ColliderSize(CollSize.fly);
            transform.position += Vector3.left * speedJump * Gamecontroller.speed * Time.deltaTime;
            // The height follows the cosine of x. For example, at x=0 the player is at h+0.33, and
            // at x=±2.3, where cos is about -0.67, it drops to about h-0.22.
            transform.localPosition = new Vector3(transform.localPosition.x, h + Mathf.Cos(transform.localPosition.x) / 3, 10);
            // The player spins only when no venom or goblin bonus is running. The electro sphere
            // is kept upright while it spins.
            if(bonus == Bonus.none || !isBonus || bonus == Bonus.electro)
            {
                transform.Rotate(new Vector3(0, 0, speedRotate * Time.deltaTime));
                objBonusElectro.transform.rotation = Quaternion.identity;
            }
            // On landing, x is clamped to the wall, and the player gets back its run collider,
            // animation, trail and upright rotation.
            if (transform.position.x <= left)
            {
                ColliderSize(CollSize.player);
                transform.position = new Vector3(left, transform.position.y);
                playerPos = PlayerPos.isLeft;
                animation.AnimationName = "Run";
                animation.timeScale = speedRunAM;
                trailRender.time = trailRenderTimeRun;
                transform.localRotation = Quaternion.identity;
            }
        }
        else if (playerPos == PlayerPos.flyRight)
        {
            ColliderSize(CollSize.fly);
            transform.position += Vector3.right * speedJump * Gamecontroller.speed * Time.deltaTime;
            transform.localPosition = new Vector3(transform.localPosition.x, h + Mathf.Cos(transform.localPosition.x) / 3, 10);
            if (bonus == Bonus.none || !isBonus || bonus == Bonus.electro)
            {
                transform.Rotate(-new Vector3(0, 0, speedRotate * Time.deltaTime));
                objBonusElectro.transform.rotation = Quaternion.identity;
            }
            if (transform.position.x >= right)
            {
                ColliderSize(CollSize.player);
                transform.position = new Vector3(right, transform.position.y);
                playerPos = PlayerPos.isRight;
                animation.AnimationName = "Run";
                animation.timeScale = speedRunAM;
                trailRender.time = trailRenderTimeRun;
                transform.localRotation = Quaternion.identity;
            }
        }
    }

    void CheckMouseDown()
    {
        // During the tutorial, only the tap that ends a pause passes. That same tap also performs
        // the jump, and every other tap is dropped.
        if (tutorial)
        {
            if (isWaiting)
            {
                Debug.Log("jump");
                isWaiting = false;
            }
            else
            {
                Debug.Log("skip jump");
                return;
            }
        }

        // The && binds first, so taps are ignored over UI, or while paused outside the tutorial.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() || Time.timeScale == 0 && !tutorial)
        {
            return;
        }
        if (isBoost)
        {
            return;
        }
        trailRender.transform.localScale = new Vector3(1, 1, 1);
        // Only a player standing on a wall can jump. A tap in mid-air does nothing. The facing
        // flips to the direction of travel.
        if (playerPos == PlayerPos.isLeft)
        {
            SoundManager.instance.jump.PlayClip();
            playerPos = PlayerPos.flyRight;
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y);
            animation.state.SetAnimation(1, "Jump", false);
            animation.timeScale = speedJumpAM;
            trailRender.time = trailRenderTimeJump;
        }
        else if (playerPos == PlayerPos.isRight)
        {
            SoundManager.instance.jump.PlayClip();
            playerPos = PlayerPos.flyLeft;
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y);
            animation.state.SetAnimation(1, "Jump", false);
            animation.timeScale = speedJumpAM;
            trailRender.time = trailRenderTimeJump;
        }
    }

    /// <summary>
    /// Snaps the player to its nearer wall, doubles the game speed, grows the player to scale 2
    /// while rising, holds, then shrinks and sinks back.
    /// </summary>
    IEnumerator Boost()
    {
        SoundManager.instance.boost.PlayClip();
        transform.rotation = Quaternion.identity;
        animation.AnimationName = "Run";
        animation.timeScale = speedRunAM;
        if (transform.localPosition.x > 0)
        {
            transform.localPosition = new Vector3(right, transform.localPosition.y, 10);
            transform.localScale = new Vector3(1, 1, 1);
            playerPos = PlayerPos.isRight;
        }
        else
        {
            transform.localPosition = new Vector3(left, transform.localPosition.y, 10);
            transform.localScale = new Vector3(-1, 1, 1);
            playerPos = PlayerPos.isLeft;
        }
        Vector3 scaleX = transform.localScale;
        GetComponent<SkeletonGhost>().enabled = true;
        Time.timeScale = 2;
        // Dividing by timeScale keeps the run animation at its normal visible speed while game
        // time is doubled.
        animation.timeScale = speedRunAM / Time.timeScale;
        objWind.SetActive(true);
        float moveY = 0, scaleY = 2, moveSpeed = 4;
        // With the defaults, this is 4 / ((0 − (−2.5)) / 1) = 1.6 per second. The scale goes from
        // 1 to 2 in 0.625 s, in which time the player rises 2.5 units.
        float scaleSpeed = moveSpeed / ((moveY - h) / (scaleY - 1));
        while (true)
        {
            transform.localScale += scaleX * Time.deltaTime * scaleSpeed;
            transform.localPosition += Vector3.up * Time.deltaTime * moveSpeed;
            trailRender.time = 0.3f * transform.localScale.y;
            yield return null;
            if (transform.localScale.y >= scaleY)
                break;
        }
        transform.localScale = new Vector3(scaleX.x * scaleY, scaleY);
        // The hold lasts hero.TimeBoost() minus 1 second, waited in scaled time.
        float timeBoost = hero.TimeBoost();
        timeBoost -= 0.5f;
        timeBoost -= 0.5f;
        yield return new WaitForSeconds(timeBoost);
        while (true)
        {
            transform.localScale -= scaleX * Time.deltaTime * scaleSpeed;
            transform.localPosition += Vector3.down * Time.deltaTime * moveSpeed;
            trailRender.time = 0.3f * transform.localScale.y;
            yield return null;
            if (transform.localScale.y <= 1f)
                break;
        }
        // Snaps to the exact base scale, because the shrink loop can overshoot below 1.
        transform.localScale = new Vector3(scaleX.x * 1, 1);
        yield return null;
        Instantiate(effEndBonus, transform.position + Vector3.up * 0.5f, Quaternion.identity);
        Gamecontroller.instance.DestroyAll();
        GetComponent<SkeletonGhost>().enabled = false;
        Time.timeScale = 1;
        isBoost = false;
        objWind.SetActive(false);
        animation.timeScale = speedRunAM / Time.timeScale;
        SoundManager.instance.boost.StopClip();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Pickups come first, so they are collected even during a bonus or boost. For example,
        // with multicoin 2, a "purple" coin adds 6.
        if (coll.tag == "coin")
        {
            Gamecontroller.instance.DestroyObject(coll.gameObject);
            if (coll.name == "coin")
            {
                Gamecontroller.instance.coin += 2 * multicoin;
            }
            else if (coll.name == "purple")
            {
                Gamecontroller.instance.coin += 3 * multicoin;
            }
            else
            {
                Gamecontroller.instance.coin += 1 * multicoin;
            }
        }
        else if (coll.tag == "item")
        {
            Gamecontroller.instance.DestroyObject(coll.gameObject);
            Gamecontroller.instance.collectGif = true;
        }
        else if (coll.tag == "magnet")
        {
            isMagnet = true;
            timeMagnet = hero.TimeMagnet();
            Gamecontroller.instance.DestroyObject(coll.gameObject);
        }
        else if (coll.tag == "shield")
        {
            isShield = true;
            timeShield = hero.TimeShield();
            Gamecontroller.instance.DestroyObject(coll.gameObject);
        }
        else if (coll.tag == "boost" && !isBonus)
        {
            StartCoroutine(Boost());
            isBoost = true;
            Gamecontroller.instance.DestroyObject(coll.gameObject);
        }
        else if (isBonus || isBoost)
        {
            Gamecontroller.instance.DestroyObject(coll.gameObject);
            return;
        }
        else if ((coll.tag == "E1" && (playerPos == PlayerPos.flyLeft || playerPos == PlayerPos.flyRight)) || isShield)
        {
            if (coll.name.Contains("Venom"))
            {
                if (bonus == Bonus.venom)
                {
                    countBonus++;
                }
                else
                {
                    countBonus = 1;
                    bonus = Bonus.venom;
                }
            }
            else if (coll.name.Contains("Goblin"))
            {
                if (bonus == Bonus.goblin)
                {
                    countBonus++;
                }
                else
                {
                    countBonus = 1;
                    bonus = Bonus.goblin;
                }
            }
            else if (coll.name.Contains("Bullet1"))
            {
                if (bonus == Bonus.electro)
                {
                    countBonus++;
                }
                else
                {
                    countBonus = 1;
                    bonus = Bonus.electro;
                }
            }
            else
            {
                Gamecontroller.instance.DestroyObject(coll.gameObject);
                return;
            }
            // A hit of a different kind resets the count to 1. For example, Venom, Venom, Goblin
            // leaves goblin at 1. The third same-kind hit activates the bonus.
            if (countBonus == 3)
            {
                ActiveBonus();
            }
            Gamecontroller.instance.DestroyObject(coll.gameObject);
        }
        else
        {
            PlayerDie();
            Gamecontroller.instance.DestroyObject(coll.gameObject);
        }
    }

    /// <summary>
    /// With more than 1 health, a hit costs one point and grants 2 seconds of immunity. At 1, the
    /// hit kills: the collider is disabled, the controller is notified, and the death fall starts.
    /// </summary>
    void PlayerDie()
    {
        if (isInvisible)
        {
            return;
        }
        if (health > 1)
        {
            health--;
            StartCoroutine(Invisible());
        }
        else
        {
            health--;
            isDie = true;
            GetComponent<BoxCollider2D>().enabled = false;
            Gamecontroller.instance.Die();
            StartCoroutine(DieAM());
            SoundManager.instance.die.PlayClip();
        }
    }
    /// <summary>
    /// Restores one health and re-enables the collider. The player then launches toward the
    /// opposite wall from whichever half it is in.
    /// </summary>
    public void Revive()
    {
        health++;
        isDie = false;
        GetComponent<BoxCollider2D>().enabled = true;
        if (transform.position.x > 0)
        {
            playerPos = PlayerPos.flyLeft;
            transform.localScale = new Vector3(-1f, 1f);
        }
        else
        {
            playerPos = PlayerPos.flyRight;
            transform.localScale = new Vector3(1f, 1f);
        }
        animation.AnimationName = "Run";
        animation.timeScale = speedRunAM;
        trailRender.gameObject.SetActive(true);
        Data.AddValue("revivehero", 1);
    }

    /// <summary>
    /// The player shows half transparency for 2 scaled seconds, which is the same window in which
    /// PlayerDie returns early.
    /// </summary>
    IEnumerator Invisible()
    {
        isInvisible = true;
        animation.skeleton.SetColor(new Color(1, 1, 1, 0.5f));
        yield return new WaitForSeconds(2);
        animation.skeleton.SetColor(new Color(1, 1, 1, 1));
        isInvisible = false;
    }

    /// <summary>
    /// The player falls at 5 units per second until y ≤ -10, then after 2 seconds the UI death
    /// screen is shown.
    /// </summary>
    IEnumerator DieAM()
    {
        trailRender.gameObject.SetActive(false);
        animation.AnimationName = "Die";
        animation.timeScale = speedDieAM;
        while (true)
        {
            transform.localPosition += Vector3.down * Time.deltaTime * 5;
            yield return null;
            if (transform.localPosition.y <= -10)
                break;

        }
        yield return new WaitForSeconds(2);
        UiControler.instance.Die();
    }

    /// <summary>
    /// Resets the controller's speed, distance and level along with the player's flags. The player
    /// faces left in the intro state, which Update plays next.
    /// </summary>
    void ReStart()
    {
        Gamecontroller.speed = Gamecontroller.instance.defaultSpeed;
        GetComponent<BoxCollider2D>().enabled = true;
        Gamecontroller.instance.distance = 0;
        Gamecontroller.level = 1;
        trailRender.gameObject.SetActive(true);
        animation.AnimationName = "Run";
        animation.timeScale = speedRunAM;
        isDie = false;
        isBonus = false;
        transform.localScale = new Vector3(-1, 1, 1);
        playerPos = PlayerPos.intro;
        transform.localRotation = Quaternion.identity;
        bonus = Bonus.none;
        Gamecontroller.instance.Restart();
        animation.state.TimeScale = 1;
    }

    /// <summary>
    /// Venom and goblin swap in their own skeletons and double timeScale. Electro keeps the current
    /// skeleton at timeScale 1. Every kind then sets isBonus and resets the skeleton so the changes
    /// apply.
    /// </summary>
    void ActiveBonus()
    {
        if (bonus == Bonus.venom)
        {
            animation.skeletonDataAsset = venomBonus;
            animation.initialSkinName = "default";
            animation.AnimationName = "Jump";
            animation.timeScale = 0.4f;
            animation.loop = true;
            ColliderSize(CollSize.venom);
            Time.timeScale = 2;
            StartCoroutine(BonusVenom());
            Data.AddValue("venompower", 1);
        }
        else if (bonus == Bonus.goblin)
        {
            animation.skeletonDataAsset = goblinBonus;
            animation.initialSkinName = hero.GetSkin().skinBonusGoblin;
            animation.AnimationName = "Jump";
            animation.timeScale = 0.4f;
            animation.loop = true;
            ColliderSize(CollSize.goblin);
            // The Animator is enabled only for the goblin bonus. BonusGoblin disables it again
            // when the bonus ends.
            GetComponent<Animator>().SetBool("BonusGoblin", true);
            GetComponent<Animator>().enabled = true;
            StartCoroutine(BonusGoblin());
            Time.timeScale = 2;
            Data.AddValue("goblinpower", 1);
        }
        else if (bonus == Bonus.electro)
        {
            animation.timeScale = 0.4f;
            animation.loop = true;
            StartCoroutine(BonusElectro());
            Time.timeScale = 1;
            Data.AddValue("electropower", 1);
        }
        isBonus = true;
        timeBonus = 10;
        animation.Reset();
        GameObject eff = Instantiate(effBonus, transform.position + Vector3.up * 0.5f, Quaternion.identity) as GameObject;
        eff.transform.parent = transform;
    }

    /// <summary>
    /// Editor preview of the chosen box, drawn with the center's x mirrored.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = color;
        if (debugColl == CollSize.player)
        {
            Gizmos.DrawCube(new Vector2(transform.position.x, transform.position.y) + new Vector2(-boxcenter.x, boxcenter.y), boxsize);
        }
        else if (debugColl == CollSize.venom)
        {
            Gizmos.DrawCube(new Vector2(transform.position.x, transform.position.y) + new Vector2(-boxcenter1.x, boxcenter1.y), boxsize1);
        }
        else if (debugColl == CollSize.goblin)
        {
            Gizmos.DrawCube(new Vector2(transform.position.x, transform.position.y) + new Vector2(-boxcenter2.x, boxcenter2.y), boxsize2);
        }
        else if (debugColl == CollSize.electro)
        {
            Gizmos.DrawCube(new Vector2(transform.position.x, transform.position.y) + new Vector2(-boxcenter3.x, boxcenter3.y), boxsize3);
        }
    }

    void ColliderSize(CollSize _coll)
    {
        if (_coll == CollSize.player)
        {
            collder2D.center = boxcenter;
            collder2D.size = boxsize;
        }
        // fly keeps the player size but centers the box on the pivot.
        if (_coll == CollSize.fly)
        {
            collder2D.center = Vector3.zero;
            collder2D.size = boxsize;
        }
        else if (_coll == CollSize.venom)
        {
            collder2D.center = boxcenter1;
            collder2D.size = boxsize1;
        }
        else if (_coll == CollSize.goblin)
        {
            collder2D.center = boxcenter2;
            collder2D.size = boxsize2;
        }
        else if (_coll == CollSize.electro)
        {
            collder2D.center = boxcenter3;
            collder2D.size = boxsize3;
        }
    }

    void _EffectContactWall()
    {
        SoundManager.instance.explosion.PlayClip();
        GameObject eff = null;
        // On the right half, particle child 3 is turned by π radians so its particles point the
        // other way.
        if (transform.position.x < 0)
        {
            eff = (GameObject)Instantiate(effContactWall, transform.position, Quaternion.identity);
        }
        else
        {
            eff = (GameObject)Instantiate(effContactWall, transform.position, Quaternion.identity);
            eff.transform.GetChild(3).GetComponent<ParticleSystem>().startRotation = Mathf.PI;
        }
    }
}
