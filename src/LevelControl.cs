/*
 * Runs one stage of play. Start places the player worm, spawns purchased helpers and opens a
 * bracket of four levels. Each frame, Update runs the countdown, respawns missing helpers,
 * refreshes score, coins and attack buttons, and calls Level once play has begun. Level spends a
 * timer-gated summon budget through SummonEnemy, advances CURLEVEL when enough kills accumulate,
 * and spawns a boss on the fourth level of a bracket. When another script sets DeadBossBool,
 * DeadBoss opens the next bracket through StartLevelBracket and enables the rewarded-ad coin
 * button; the static fields are how other scripts share this state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LevelControl : MonoBehaviour
{
    public GameObject Deathworm;
    public GameObject HelperM;
    public GameObject HelperS;
    public GameObject HelperR;

    public Color32 AttackButtonColor;           //Colors for attack buttons
    public Color32 AttackUpgradeButtonColor;    //Colors for attack buttons
    public GameObject UIButton1;    public Image UIButton1Border;
    public GameObject UIButton2;    public Image UIButton2Border;      public GameObject UIButton2AlphaMask;
    public GameObject UIButton3;    public Image UIButton3Border;       public GameObject UIButton3AlphaMask;

    /// <summary>
    /// Seconds between summons; SummonTimerTemp counts down from it and starts at 0, so the first
    /// summon can happen on the first frame of play.
    /// </summary>
    private float SummonTimer = 0.1f;
    private float SummonTimerTemp;
    private int EnemiesRemaining;
    private Vector3 bossposition;

    /// <summary>
    /// Enemies still to be summoned in the current bracket of four levels, set by
    /// StartLevelBracket; SummonEnemy stops spawning once it reaches 0.
    /// </summary>
    private int EnemysNeededFor4Levels;
    /// <summary>
    /// Levels gained since the bracket began; the boss spawns only when this is exactly 4, and it
    /// is reset to 0 only when StartLevelBracket runs after the boss dies.
    /// </summary>
    private int LevelsPast;
    /// <summary>
    /// Pre-game countdown in seconds; it runs from 3 down to -1, and the last second shows GO!.
    /// </summary>
    private float CountDownTimer = 3;
    /// <summary>
    /// Whether the rewarded-ad coin button is wanted; Update shows it only while an ad is also
    /// ready.
    /// </summary>
    private bool ShowGetCoinsButton;
    private bool GameInProgress;

    public Transform EnemySpellTransform;
    public Transform EnemyMeleeTransform;
    public Transform EnemyRangedTransform;
    /// <summary>
    /// Set when a boss is spawned and cleared by DeadBoss.
    /// </summary>
    public static bool BossAlive;

    //Current level of the stage
    public static int CURLEVEL = 1;
    /// <summary>
    /// TempKillCount holds kills toward the next level, and Level subtracts CURLEVEL from it on
    /// each level-up; KillCount is saved by MainCharacter when the player dies.
    /// </summary>
    public static float KillCount;
    public static float TempKillCount;

    //Count the amount of summons. 
    public static int Summon;

    //Variables for select text
    public static bool DeadBossBool;

    //UI
    public GameObject GetCoinsButton;
    public Text ScoreText;
    public Text CoinsText;
    public GameObject CountDownUI;
    public Text CountDownText;

    void Start()
    {
        // Puts the player worm at the origin; the helpers are then placed at fixed offsets around
        // it.
        Deathworm.transform.position = new Vector3(0, 1, 0);
        // StoreHelperWorm is cumulative: 1 gives the M helper, 2 adds S, and 3 adds R, each at its
        // own corner offset.
        if (MainCharacter.StoreHelperWorm >= 1)
        { Instantiate(HelperM, new Vector3(5f, 1f, -5f), Quaternion.identity); }
        if (MainCharacter.StoreHelperWorm >= 2)
        { Instantiate(HelperS, new Vector3(-5f, 1f, 5f), Quaternion.identity); }
        if (MainCharacter.StoreHelperWorm == 3)
        { Instantiate(HelperR, new Vector3(5f, 1f, 5f), Quaternion.identity); }
        SetUIAttackButtons();
        // Uses the static CURLEVEL as it stands, and statics keep their value across scene loads.
        StartLevelBracket();
        CountDownUI.SetActive(true);
        GameInProgress = false;

        //Initialise get coins button
        ShowGetCoinsButton = false;
        GetCoinsButton.SetActive(false);
    }

    void Update()
    {
        if (!GameInProgress)
        {
            // The display shows the rounded-up timer, so 2.4 s shows 3; between 0 and -1 it shows
            // GO!, and below -1 play starts and the overlay is hidden.
            CountDownTimer -= Time.deltaTime;
            if (CountDownTimer <= 0 && CountDownTimer > -1)
            { CountDownText.text = "GO!"; }
            else if (CountDownTimer <= -1)
            {
                GameInProgress = true;
                CountDownUI.SetActive(false);
            }
            else
            { CountDownText.text = Mathf.CeilToInt(CountDownTimer).ToString(); }
        }

        // Any purchased helper that can no longer be found by its tag is spawned again, so a
        // destroyed helper comes back on the next frame.
        if (MainCharacter.StoreHelperWorm >= 1)
        {
            if (!GameObject.FindWithTag("HelperM"))
            { Instantiate(HelperM, new Vector3(5f, 1f, -5f), Quaternion.identity); }
        }
        if (MainCharacter.StoreHelperWorm >= 2)
        {
            if (!GameObject.FindWithTag("HelperS"))
            { Instantiate(HelperS, new Vector3(-5f, 1f, 5f), Quaternion.identity); }
        }
        if (MainCharacter.StoreHelperWorm == 3)
        {
            if (!GameObject.FindWithTag("HelperR"))
            { Instantiate(HelperR, new Vector3(5f, 1f, 5f), Quaternion.identity); }
        }

        ScoreText.text = "Score: " + MainCharacter.SCORE;
        // From 100000 coins upward the count is shown in thousands: 123456 becomes 123K.
        if (PlayerPrefs.GetFloat("Coins") >= 100000)
        { CoinsText.text = Mathf.Round(PlayerPrefs.GetFloat("Coins") / 1000) + "K"; }
        else
        { CoinsText.text = PlayerPrefs.GetFloat("Coins").ToString(); }

        // Runs every frame because CUREP changes constantly, and it decides which attack buttons
        // are masked.
        SetUIAttackButtons();

        //Run the level once the countdown is over
        if (GameInProgress)
        { Level(); }

        //Check if options button was pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the options screen through GameControl's flag.
            GameControl.Instance.OptionsBool = true;
        }

        //Turn on and off the button to get more coins 
        if (ShowGetCoinsButton && !GetCoinsButton.activeSelf && Advertisement.IsReady("rewardedVideo"))
        { GetCoinsButton.SetActive(true); }
        else if (!ShowGetCoinsButton && GetCoinsButton.activeSelf)
        { GetCoinsButton.SetActive(false); }
        //Hide button and rewardvalue if button cant be used because ads arent loaded yet
        else if (ShowGetCoinsButton && GetCoinsButton.activeSelf && !Advertisement.IsReady("rewardedVideo"))
        { GetCoinsButton.SetActive(false); }

        //Some bool which is set to true when the boss is killed
        if (DeadBossBool)
        {
            // Clearing the flag before DeadBoss means each boss death is handled once.
            DeadBossBool = false;
            DeadBoss();
        }
    }

    /// <summary>
    /// The border colour shows the base or upgraded tier saved for each attack. On the second and
    /// third buttons, a mask covers the button until CUREP reaches its cost: 10 or 20 for
    /// ElectricBall tiers 1 and 2, and 50 or 75 for Bomb. A saved value of 0 leaves those buttons
    /// untouched.
    /// </summary>
    private void SetUIAttackButtons()
    {
        //Base abilities are always set
        if (PlayerPrefs.GetFloat("FireBall") == 0)
        { UIButton1Border.color = AttackButtonColor; }
        else if (PlayerPrefs.GetFloat("FireBall") == 1)
        { UIButton1Border.color = AttackUpgradeButtonColor; }

        //Check unlock status of the other two attack buttons, and if there is enough rep to unlock them
        if (PlayerPrefs.GetFloat("ElectricBall") == 1)
        {
            UIButton2Border.color = AttackButtonColor;
            if (MainCharacter.CUREP >= 10)
            { UIButton2AlphaMask.SetActive(false); }
            else
            { UIButton2AlphaMask.SetActive(true); }
        }
        else if (PlayerPrefs.GetFloat("ElectricBall") == 2)
        {
            UIButton2Border.color = AttackUpgradeButtonColor;
            if (MainCharacter.CUREP >= 20)
            { UIButton2AlphaMask.SetActive(false); }
            else
            { UIButton2AlphaMask.SetActive(true); }
        }
        if (PlayerPrefs.GetFloat("Bomb") == 1)
        {
            UIButton3Border.color = AttackButtonColor;
            if (MainCharacter.CUREP >= 50)
            { UIButton3AlphaMask.SetActive(false); }
            else
            { UIButton3AlphaMask.SetActive(true); }
        }
        else if (PlayerPrefs.GetFloat("Bomb") == 2)
        {
            UIButton3Border.color = AttackUpgradeButtonColor;
            if (MainCharacter.CUREP >= 75)
            { UIButton3AlphaMask.SetActive(false); }
            else
            { UIButton3AlphaMask.SetActive(true); }
        }
    }

    void Level()
    {
        //Timer and summon enemies
        SummonTimerTemp -= Time.deltaTime;
        // A spawn needs the timer expired, at least one summon left and enemies left in the
        // bracket; if any of these fails, nothing spawns this frame.
        if (SummonTimerTemp <= 0 && Summon >= 1 && EnemysNeededFor4Levels > 0)
        { SummonEnemy(); }

        // Each level costs as many kills as its number. At CURLEVEL 3 with 4 kills, 3 are spent
        // and 1 carries over; CURLEVEL becomes 4, and because 4 is even one more summon is added.
        if (TempKillCount >= CURLEVEL)
        {
            TempKillCount -= CURLEVEL;
            CURLEVEL++;
            if (CURLEVEL % 2 == 0) //Every even level one more spawner.
            { print("Summoning another Enemy, even number level"); Summon++; }
            LevelsPast++;
            if (CURLEVEL > 20)
            { PlayerPrefs.SetFloat("CompletedLevel20", 1); }
            // Unlocks are written to PlayerPrefs so they persist across runs: level 6 unlocks
            // ElectricBall, 11 unlocks Bomb, 21 upgrades FireBall, and 31 and 41 upgrade
            // ElectricBall and Bomb.
            if (CURLEVEL >= 6 && PlayerPrefs.GetFloat("ElectricBall") < 1)
            { PlayerPrefs.SetFloat("ElectricBall", 1); }
            if (CURLEVEL >= 11 && PlayerPrefs.GetFloat("Bomb") < 1)
            { PlayerPrefs.SetFloat("Bomb", 1); }
            if (CURLEVEL >= 21)
            { PlayerPrefs.SetFloat("FireBall", 1); }
            if (CURLEVEL >= 31)
            { PlayerPrefs.SetFloat("ElectricBall", 2); }
            if (CURLEVEL >= 41)
            { PlayerPrefs.SetFloat("Bomb", 2); }

            // The test is for exactly 4, so later level-ups before the boss dies spawn no further
            // bosses.
            if (LevelsPast == 4)
            {
                // Integer Random.Range excludes its maximum, so the side is 1 to 4 and the type 1
                // to 3. The boss appears at one of four corners 30 units out on both axes, using
                // one of the three normal enemy prefabs.
                int SideOfMapBoss = Random.Range(1, 5);     int BossWhichType = Random.Range(1, 4);
                if (SideOfMapBoss == 1)
                { bossposition = new Vector3(30f, 2, 30f); }
                else if (SideOfMapBoss == 2)
                { bossposition = new Vector3(-30f, 2, -30f); }
                else if (SideOfMapBoss == 3)
                { bossposition = new Vector3(30f, 2, -30f); }
                else if (SideOfMapBoss == 4)
                { bossposition = new Vector3(-30f, 2, 30f); }

                if (BossWhichType == 1)
                {
                    BossAlive = true;
                    Instantiate(EnemyMeleeTransform, bossposition, Quaternion.identity);
                }
                else if (BossWhichType == 2)
                {
                    BossAlive = true;
                    Instantiate(EnemySpellTransform, bossposition, Quaternion.identity);
                }
                else if (BossWhichType == 3)
                {
                    BossAlive = true;
                    Instantiate(EnemyRangedTransform, bossposition, Quaternion.identity);
                }
            }
        }
    }

    private void SummonEnemy()
    {
        //Get next position for enemy in circlular pattern around the levelgrid.
        Vector3 SummonPointEnemy = Vector3.ClampMagnitude(new Vector3(Random.Range(-45, 45), 1, Random.Range(-45, 45)), 45);

        //Check if the position is far away from the player
        //If too close, try again next frame
        if (SummonPointEnemy.x < Move.DWPOSITION.x - 10 || SummonPointEnemy.x > Move.DWPOSITION.x + 10
             || SummonPointEnemy.z < Move.DWPOSITION.z - 10 || SummonPointEnemy.z > Move.DWPOSITION.z + 10)
        {
            int RandomEnemy = UnityEngine.Random.Range(1, 4);

            if (RandomEnemy == 1)
            { Instantiate(EnemyMeleeTransform, SummonPointEnemy, Quaternion.identity); }
            if (RandomEnemy == 2)
            { Instantiate(EnemySpellTransform, SummonPointEnemy, Quaternion.identity); }
            if (RandomEnemy == 3)
            { Instantiate(EnemyRangedTransform, SummonPointEnemy, Quaternion.identity); }

            //Reset the EnemyTimer so they keep spawning
            EnemysNeededFor4Levels--;
            Summon--;
            SummonTimerTemp = SummonTimer;
        }
    }

    private void StartLevelBracket()
    {
        // The budget equals the kills needed for the bracket's four levels: at CURLEVEL 1 that is
        // 1+2+3+4 = 10.
        EnemysNeededFor4Levels = (CURLEVEL + (CURLEVEL + 1)) + (CURLEVEL + 2) + (CURLEVEL + 3);

        //Set how many spawners to start with
        if (CURLEVEL <= 5)                          //First 5 levels max 2 spawns at the same time
        { Summon = 2; }
        else if (CURLEVEL >= 60)                    //Summon max 30 at the same time
        { Summon = 30; }
        else                                        //Slow but steady progress. One more spawner every 2 levels
        { Summon = Mathf.FloorToInt(CURLEVEL / 2); }

        // The bracket starts fresh, so any kills left over from before are dropped.
        LevelsPast = 0;
        TempKillCount = 0;
    }

    private void DeadBoss()
    {
        ShowGetCoinsButton = true;
        // The boss kill itself advances one level before the next bracket is computed from the new
        // value.
        CURLEVEL++;
        BossAlive = false;
        StartLevelBracket();
    }

    //Get more coin(rewards from end of game screen)
    public void GetCoins()
    {
        // Shows the rewarded ad through AdManager and lowers the flag so that Update hides the
        // button.
        AdManager.Instance.ShowRewardedAd();
        ShowGetCoinsButton = false;
    }
}
