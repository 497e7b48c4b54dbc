/*
 * Drives the end-of-level screen shown after a win or a loss, and does its work each time the
 * object is enabled. OnEnable silences enemies, starts a chain of LeanTween animations, and
 * computes the medal and score from the enemy counters in Constants before zeroing them. It then
 * calls setValues, which picks the win or fail layout and adds the earned coins and cash to the
 * saved totals. The button handlers leave the screen: retry and home load other scenes, level
 * selection swaps panels, and next raises the static OnContinuePressed event so a subscriber such
 * as LevelSwitchHandler resumes play.
 */
using UnityEngine;

public class LevelCompleteFailScript : MonoBehaviour {

    /// <summary>
    /// Being static, this event outlives any one subscriber, so subscribers must remove their
    /// handler when disabled; OnNext raises it only when at least one handler is attached.
    /// </summary>
    public static event System.Action OnContinuePressed;

    public RateUsScript rateUs;
    public HudScript hud;
    public PlayerScript player;
    public AudioSource failSound;
    public AudioSource completeSound;
    private EnemySpawnManager spawnManager;
    private bool IslevelFail = true;

    public TextMesh CashText;
    public TextMesh CoinsText;
    public TextMesh PlayerHealthText;
    public TextMesh Plane1KillCount;
    public TextMesh Plane2KillCount;
    public TextMesh Plane3KillCount;
    public TextMesh Plane4KillCount;
    public TextMesh Plane5KillCount;
    public TextMesh Plane6KillCount;
    public GameObject WinText;
    public GameObject FailText;
    public GameObject btnRetry;
    public GameObject btnContinue;
    public GameObject MedalsRoot;
    public GameObject GoldMedal;
    public GameObject SilverMedal;
    public GameObject BrawnsMedal;

    /// <summary>
    /// Set in OnEnable before setValues runs, because setValues reads it to decide which medal
    /// object to show.
    /// </summary>
    private Constants.Medals MEDAL;

    private int Cash = 200;
    private int Coins = 3;
    private int PlayerHealth = 100;
    /// <summary>
    /// Reset to 0 on each enable; animDone uses it as one shared index into both DestroyText and
    /// DestroySections and advances it per call, so both arrays need an entry for every call made.
    /// </summary>
    private int counter = 0;

    private int EnemyScore = 20;
    private int TankScore = 3;
    private int HelicopterScore = 2;

    public tk2dCamera CameraLevelWinFail;
    public GameObject medalParent;
    public float tweenTime = 0.5f;
    public GameObject LevelSelectionPanel;
    public GameObject OtherRoot;

    private TopBarScript bar;

    public GameObject[] DestroySections;
    public GameObject[] DestroyText;

    public GameObject Home_Btn;
    public GameObject Continue_Btn;
    public GameObject Retry_Button;
    public GameObject MissionCount;
    public GameObject HeadshotCount;
    public GameObject ScoreCount;
    public GameObject CoinImage;
    public GameObject CashImage;
    public GameObject CoinValueText;
    public GameObject CashValueText;
    public GameObject StatsPanel;
    public GameObject RewardsPanel;
    public TextMesh txtLevel;
    public TextMesh txtHeadshots;
    public TextMesh txtScore;

    public float CountsAnimDuration = 0.2f;
    public float ObjectsAnimDuration = 0.2f;

    // Use this for initialization
    void Start () {
	}


    void OnEnable()
    {
        hud.gameObject.SetActive(false);
        Constants.Current_Scene = Constants.Android_Scene.LEVELFAILCOMPLETE;
        // Stops every enemy sound still playing so it does not carry over the result screen.
        stopAllEnemySounds();
        counter = 0;

        // Only the first step of the chain is started here; the stats panel tween's completion
        // triggers MissionCountAnim, and each later step starts the next.
        animateStats();
        
        // The stopped timer supplies the level time; this must run before Constants.totalEnemies
        // is zeroed below, because calculateMedals derives its thresholds from that counter.
        MEDAL = calculateMedals(player.timer.stopTime());
        // The kill count passed is total minus remaining, for example 12 enemies with 2 left gives
        // 10.
        STATCONSTANTS.calculateAndSaveXp(Constants.totalEnemies - LMC.g_enemyUnitsRemaining, 0);//update the player xp and level corresponding to player enemy kill
        STATCONSTANTS.updateXpLevel();

        // Found by name on each enable and kept in bar, so onLevelSelection can show it again; it
        // is refreshed first and then hidden while this screen is up.
        bar = GameObject.Find("TopBar").GetComponent<TopBarScript>();
        bar.updateBars();
        bar.gameObject.SetActive(false);

        // LevelSwitchHandler.OnLevelComplete advances the stored level number on completion, so
        // after a win subtracting one shows the level just played.
        txtLevel.text = (PreferenceManager.getLevelNumber() - 1).ToString();
        txtScore.text = getScore().ToString();
        // Headshots are always displayed as 0.
        txtHeadshots.text = 0.ToString();

        // Zeroing here gives the next level fresh counts; the medal and the score above had to be
        // read before this point.
        Constants.totalEnemies = 0;
        Constants.totalSpawn = 0;

        // Finishing without being hit adds 1 to the saved untouchable count; the Retry, Home and
        // Next handlers clear isGotHit again.
        if (!Constants.isGotHit)
        {
            PreferenceManager.upgradeUntouchable(1);
            int untouchable = PreferenceManager.getUntouchable();
            Debug.Log("===================Untouchable=================" + untouchable);
        }

        // This runs before the win or fail split, so the level-complete placement is requested
        // after a failed level too.
        AdManager.ShowPHContent(AdManager.PH_LEVELCOMPLETE);
        setValues();
        Debug.Log("Has rated us: " + PreferenceManager.HasRatedUs);
        // Until the player has rated, a static counter rises on each enable and the prompt opens
        // whenever it is a multiple of SHOW_RATEUS_VALUE; with a value of 3 it opens on the 3rd,
        // 6th, 9th screen and so on.
        if (PreferenceManager.HasRatedUs == false)
        {
            Constants.RATEUS_COUNTER++;
            if ((Constants.RATEUS_COUNTER % Constants.SHOW_RATEUS_VALUE) == 0)
            {
                rateUs.gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// The thresholds scale with the enemy count: if totalEnemies times TIME_PER_KILL is 25, gold
    /// needs levelTime of at most ceil(12.5) = 13 and silver at most 20, and anything slower is
    /// bronze. With totalEnemies at 0 both thresholds are 0, so only a zero time earns gold and any
    /// positive time earns bronze.
    /// </summary>
    private Constants.Medals calculateMedals(float levelTime)
    {
        float totalMinTime = (Constants.totalEnemies * Constants.TIME_PER_KILL);
        float goldMedalTime = Mathf.Ceil(totalMinTime * 0.5f);
        float silverMedalTime = Mathf.Ceil(totalMinTime * 0.8f);

        if (levelTime <= goldMedalTime)
        {
            return Constants.Medals.GOLD;
        }
        else if (levelTime <= silverMedalTime)
        {
            return Constants.Medals.SILVER;
        }
        else
        {
            return Constants.Medals.BRONZE;
        }
    }

    /// <summary>
    /// Gives 50 points per destroyed enemy, counted as total minus remaining; 12 total and 2
    /// remaining gives 500. It reads Constants.totalEnemies, so it is only meaningful before
    /// OnEnable zeroes that counter.
    /// </summary>
    private int getScore()
    {
        Debug.Log("Total : " + Constants.totalEnemies);
        Debug.Log("Remaining : " + LMC.g_enemyUnitsRemaining);
        return (Constants.totalEnemies - LMC.g_enemyUnitsRemaining) * 50;
    }

    /// <summary>
    /// Slides the stats panel and the three buttons into place over 0.5 s with an overshoot ease;
    /// setUseEstimatedTime(true) makes LeanTween advance on real time, so these tweens play even
    /// while the time scale is 0.
    /// </summary>
    private void animateStats()
    {
        LeanTween.moveLocalY(StatsPanel, -470, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true).setOnComplete(MissionCountAnim);
        LeanTween.moveLocalX(Continue_Btn, 45, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        LeanTween.moveLocalX(Retry_Button, 45, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        LeanTween.moveLocalX(Home_Btn, -130, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
    }

    /// <summary>
    /// Each count step scales its object to twice its size and back, taking CountsAnimDuration for
    /// each half, then starts the next step: mission, headshot, score, then CoinAnim. With the
    /// default 0.2 s each step lasts 0.4 s, so the three counts finish 1.2 s after the panel lands.
    /// </summary>
    private void MissionCountAnim()
    {
        LeanTween.scale(MissionCount, Vector3.one * 2, CountsAnimDuration).setUseEstimatedTime(true).setOnComplete(() => {
            LeanTween.scale(MissionCount, Vector3.one, CountsAnimDuration).setUseEstimatedTime(true).setOnComplete(HeadshotCountAnim);
        });
    }
    private void HeadshotCountAnim()
    {
        LeanTween.scale(HeadshotCount, Vector3.one * 2, CountsAnimDuration).setUseEstimatedTime(true).setOnComplete(() => {
            LeanTween.scale(HeadshotCount, Vector3.one, CountsAnimDuration).setUseEstimatedTime(true).setOnComplete(ScoreCountAnim);
        });
    }

    private void ScoreCountAnim()
    {
        LeanTween.scale(ScoreCount, Vector3.one * 2, CountsAnimDuration).setUseEstimatedTime(true).setOnComplete(() => {
            LeanTween.scale(ScoreCount, Vector3.one, CountsAnimDuration).setUseEstimatedTime(true).setOnComplete(CoinAnim);
        });
    }

    private void CashAnim() {
        LeanTween.scale(CashImage, Vector3.one * 2, ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(() => {
            LeanTween.scale(CashImage, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true);
        });
        LeanTween.scale(CashValueText, Vector3.one * 2, ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(() => {
            LeanTween.scale(CashValueText, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true);
        });
    }

    /// <summary>
    /// The coin image and the coin value pop together, but only the image's completion continues to
    /// CashAnim, which ends the chain with the cash image and value.
    /// </summary>
    private void CoinAnim()
    {
        LeanTween.scale(CoinImage, Vector3.one * 2, ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(() => {
            LeanTween.scale(CoinImage, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(CashAnim);
        });
        LeanTween.scale(CoinValueText, Vector3.one * 2, ObjectsAnimDuration).setUseEstimatedTime(true).setOnComplete(() => {
            LeanTween.scale(CoinValueText, Vector3.one, ObjectsAnimDuration).setUseEstimatedTime(true);
        });
    }

    void animDone()
    {
        DestroyText[counter].SetActive(true);
        LeanTween.scale(DestroySections[counter].gameObject, new Vector3(1, 1, 1), 0.1f).setUseEstimatedTime(true);

        counter++;
    }

    void ShowMopub()
    {
        Debug.Log("****************Mopub");
        AdManager.ShowMopubInterstitial();
    }

    /// <summary>
    /// Cash is credited on a loss too, as killBonus alone without the stage completion cash, while
    /// coins are forced to 0 and CoinsText is rewritten to show that.
    /// </summary>
    void setValues()
    {
        float PlayerHealth = player.getHealth();
        // The spawn manager is looked up by tag on every call, and its level manager computes both
        // rewards.
        spawnManager = GameObject.FindGameObjectWithTag("SpawnManager").GetComponent<EnemySpawnManager>();
        int cashValue = Constants.killBonus + (Constants.isGameOver ? 0 : spawnManager.getLevelManager().calculateStageCompletionCash());
        int coinsValue = spawnManager.getLevelManager().calculateStagebonus(PlayerHealth);
        CashText.text = cashValue.ToString();
        CoinsText.text = coinsValue.ToString();

        if (PlayerHealth < 0) {
            PlayerHealth = 0;
        }

        if (Constants.isGameOver) {
            // The analytics event name uses the stored level number minus one; a stored 8 gives
            // "Level7:Failure".
            GA.API.Design.NewEvent("Level" + (PreferenceManager.getLevelNumber() - 1).ToString() + ":Failure");
            coinsValue = 0;
            WinText.gameObject.SetActive(false);
            btnRetry.SetActive(true);
            btnContinue.gameObject.SetActive(false);
            FailText.gameObject.SetActive(true);
            WinText.gameObject.SetActive(false);
            CoinsText.text = coinsValue.ToString();
        }
        else {
            // A weapon on try-out is swapped back to the gun saved in Constants.PrevWeaponId and
            // the try-out count goes up, but only on a win.
            if (Constants.isWeaponTryOut) {
                Constants.isWeaponTryOut = false;
                PreferenceManager.setSelectedGun(Constants.PrevWeaponId);
                PreferenceManager.CurrentWeaponTryout++;
            }

            GA.API.Design.NewEvent("Level" + (PreferenceManager.getLevelNumber() - 1).ToString() + ":Success");
            // Submits the stored level number itself, without the minus one, as the leaderboard
            // score.
            PlayServicesManager.SubmitScore(PreferenceManager.getLevelNumber(), "YOUR_LEADERBOARD_ID");
            WinText.gameObject.SetActive(true);
            FailText.gameObject.SetActive(false);
            btnRetry.SetActive(false);
            btnContinue.gameObject.SetActive(true);
            MedalsRoot.gameObject.SetActive(true);
            // Exactly one medal object is activated, matching the MEDAL computed in OnEnable.
            if (MEDAL == Constants.Medals.BRONZE) {
                BrawnsMedal.gameObject.SetActive(true);
                GoldMedal.gameObject.SetActive(false);
                SilverMedal.gameObject.SetActive(false);
            }
            else if (MEDAL == Constants.Medals.GOLD) {
                GoldMedal.gameObject.SetActive(true);
                BrawnsMedal.gameObject.SetActive(false);
                SilverMedal.gameObject.SetActive(false);
            }
            else if (MEDAL == Constants.Medals.SILVER) {
                SilverMedal.gameObject.SetActive(true);
                GoldMedal.gameObject.SetActive(false);
                BrawnsMedal.gameObject.SetActive(false);
            }
        }

        // Runs for both outcomes and adds to the saved totals, so each enable of this screen
        // credits its rewards once.
        PreferenceManager.incrementPlayerCoins(coinsValue);
        PreferenceManager.incrementPlayerCash(cashValue);
    }

    /// <summary>
    /// Shows a ready interstitial or starts one loading, spends energy for the replay, then resets
    /// the shared Constants state and resumes the game before LoadingScene is loaded, so the new
    /// scene starts from cleared state.
    /// </summary>
    public void OnRetry() {
        AdManager.ShowAdmobInterstitial();
        EnergyHandler.Instance.consumeEnergyForLevel();
        LeanTween.moveLocalX(Continue_Btn, 525, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        LeanTween.moveLocalX(Retry_Button, 525, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        LeanTween.moveLocalX(Home_Btn, -570, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        LeanTween.moveY(medalParent, 240, 0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
        Constants.isGotHit = false;
        Constants.reset();
        Methods.resumeGame();
        Constants.Current_Scene = Constants.Android_Scene.LOADING;
        AdManager.LoadMopubInterstitial();

        Application.LoadLevel("LoadingScene");
    }

    /// <summary>
    /// Follows the same reset path as OnRetry but spends no energy and goes to the Menus scene.
    /// </summary>
    public void OnHome() {
        AdManager.ShowAdmobInterstitial();
        LeanTween.moveY(medalParent, 240, 0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
        Constants.isGotHit = false;
        Constants.reset();
        Methods.resumeGame();
        Constants.Current_Scene = Constants.Android_Scene.MENU;
        Application.LoadLevel("Menus");
    }

    /// <summary>
    /// Stays in this scene: it shows the top bar that OnEnable hid, slides the buttons off and
    /// swaps OtherRoot for the level selection panel; clearing LevelSwitchFromMenu tells
    /// LevelSelection it was opened from here.
    /// </summary>
    public void onLevelSelection() {
        AdManager.ShowAdmobInterstitial();
        bar.gameObject.SetActive(true);
        LeanTween.moveLocalX(Continue_Btn, 525, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        LeanTween.moveLocalX(Retry_Button, 525, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        LeanTween.moveLocalX(Home_Btn, -570, 0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true);
        Constants.LevelSwitchFromMenu = false;
        Methods.resumeGame();
        LevelSelectionPanel.SetActive(true);
        OtherRoot.SetActive(false);
    }

    /// <summary>
    /// The scene is set to GAMEPLAY only when a handler is subscribed; with none the screen still
    /// closes but nothing resumes play. Deactivating the object lets OnEnable run again at the next
    /// level end.
    /// </summary>
    public void OnNext() {
        LeanTween.moveY(medalParent, 240, 0.1f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setUseEstimatedTime(true);
        Constants.isGotHit = false;
        if (OnContinuePressed != null)
        {
            Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
            OnContinuePressed();
        }

        Methods.stopSound(completeSound);
        this.gameObject.SetActive(false);
    }

    void animateText(TextMesh txt,float val)
    {
        // Counts the text from 0 up to val over 2 s after a 1 s delay, passing txt to valueChanged
        // on every update.
        LeanTween.value(this.gameObject,valueChanged, 0.0f, val, 2.0f).setUseEstimatedTime(true).setOnUpdateParam(txt).setDelay(1);
    }

    void valueChanged(float val,object obj)
    {
        // The cast assumes the update parameter is a TextMesh, as animateText passes; the float is
        // truncated, so 49.9 shows as 49.
        TextMesh text = (TextMesh)obj;
        text.text = ((int)val).ToString();
    }

    void stopAllEnemySounds()
    {
        // With no object tagged "enemy" the array is empty and nothing is stopped.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
        for (int i = 0; i < enemies.Length; i++) {
            AudioSource[] audios = enemies[i].GetComponents<AudioSource>();
            for (int j = 0; j < audios.Length; j++) {
                Methods.stopSound(audios[j]);
            }
        }
    }
}
