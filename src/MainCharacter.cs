/*
 * Keeps the player's stats in statics that other scripts read. Start loads saved purchases,
 * character level and XP from PlayerPrefs and derives combat values through RefreshStats. Each
 * physics step regenerates health and energy and redraws the bars. Each frame toggles the level-up
 * button, levels the character up when XP fills, and ends the run when health runs out or DEAD is
 * set. RefreshStats can also auto-spend unspent points, and it sets GameControl's low-level XP
 * bonus; Death reports the score, saves the run's results and loads the end-of-game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class MainCharacter : MonoBehaviour
{
    /// <summary>
    /// The energy cap; CUREP is filled to it at start and regenerates toward it.
    /// </summary>
    public static float MAXEP = 100.0f;
    public static float StoreCharacterStats;
    /// <summary>
    /// These defaults are replaced in Start by saved values, and a key that was never stored reads
    /// as 0.
    /// </summary>
    public static float StoreExpirenceModifier = 1;
    public static float StoreBiggerWeapons = 1;
    public static float StoreFasterWeapons = 1;
    public static float StoreStrongerWeapons = 1;
    public static float StoreHelperWorm;

    private bool Level99; //Is the player max level. Level 99
    public GameObject Deathworm;

    private float TempHealth;   // Used to update the healthbar.
    private float TempMana;     // Used to update the manabar.
    private float TempXP;
    public GameObject XPBarWhole;

    //Text
    public Image Healthbar;
    public Image Manabar;
    public Image XPbar;
    public Text LevelText;

    //Variables below public
    public static bool Damage;
    public static int TypeOfDamage;

    // Current, Max.
    public static float CURHP;     public static float MAXHP;
    /// <summary>
    /// Read by LevelControl to decide which attack buttons are unmasked.
    /// </summary>
    public static float CUREP;        //At the moment there is no MAXREP
    public static float CURXP;     public static float MAXXP;
    public static bool DEAD;
    /// <summary>
    /// The run's score; LevelControl displays it, and Death compares it with the saved high score.
    /// </summary>
    public static long SCORE;
    /// <summary>
    /// The character level, saved as CharacterLevel; it is separate from LevelControl.CURLEVEL,
    /// which is the stage level.
    /// </summary>
    public static float CLEVEL;

    /// <summary>
    /// Combat multipliers that RefreshStats rebuilds from saved stat points.
    /// </summary>
    public static float CDamage;
    public static float CStamina;
    public static float CArmor;
    public static float CSpeed;
    public static float CCritDamage;
    public static float CCritRate;
    public static float CHRegen;
    public static float CERegen;

    void Start()
    {
        StoreCharacterStats = PlayerPrefs.GetFloat("StoreCharacterStats");
        StoreExpirenceModifier = PlayerPrefs.GetFloat("StoreExpirenceModifier");
        StoreBiggerWeapons = PlayerPrefs.GetFloat("StoreBiggerWeapons");
        StoreFasterWeapons = PlayerPrefs.GetFloat("StoreFasterWeapons");
        StoreStrongerWeapons = PlayerPrefs.GetFloat("StoreStrongerWeapons");
        StoreHelperWorm = PlayerPrefs.GetFloat("StoreHelperWorm");
        CLEVEL = PlayerPrefs.GetFloat("CharacterLevel");
        CURXP = PlayerPrefs.GetFloat("CurrentXP");
        // RefreshStats must run first because MAXHP depends on CStamina; its own health adjustment
        // is then replaced by the full heal below.
        RefreshStats();
        MAXHP = 100 * CStamina;
        // The XP needed grows by 10% per level: at CLEVEL 5, MAXXP is 150.
        MAXXP = ((CLEVEL * 0.1f) + 1) * 100;
        CURHP = MAXHP;
        CUREP = MAXEP;

        // At the cap XP no longer matters, so the XP bar is hidden and AdjustStats is skipped.
        if(CLEVEL>=99)
        {
            Level99 = true;
            XPBarWhole.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate returns the fixed step, so regeneration stays per
        // second.
        EnergyAndHealthRegen();
        PlayerHealthBars();
    }

    void Update()
    {
        //Turn on or off the level up button
        float LevelPointsCheck = GameControl.Instance.UnspentPoints();
        // The button follows GameControl's unspent points and is switched only when its state has
        // to change.
        if (LevelPointsCheck > 0 && !LevelUpButton.activeSelf)
        { LevelUpButton.SetActive(true); }
        else if (LevelPointsCheck <= 0 && LevelUpButton.activeSelf)
        { LevelUpButton.SetActive(false); }

        //Editing maximum HP/exp if the player is not max level
        if (!Level99)
        { AdjustStats(); }

        // Death. When HP is 0 or below end the game
        if (CURHP <= 0 || DEAD)
        {
            // Either health at or below zero or an external DEAD flag ends the run.
            Death();
        }
    }

    private void AdjustStats()
    {
        // Recomputed every frame so it follows changes to CLEVEL.
        MAXXP = ((CLEVEL * 0.1f) + 1) * 100;
        //Level up
        if (CURXP >= MAXXP)
        {
            // Leveling up resets XP to 0 rather than carrying the surplus over, and it saves level
            // and XP straight away.
            if (CLEVEL < 99)
            {
                CURXP = 0;
                CLEVEL++;
                PlayerPrefs.SetFloat("CharacterLevel", CLEVEL);
                PlayerPrefs.SetFloat("CurrentXP", CURXP);
                RefreshStats();
                if(CLEVEL==99)
                {
                    // The achievement is reported only on the level-up that reaches 99.
                    GPServices.Instance.AchievementLVL99();
                }
            }
            else
            {
                // Reached only when XP fills while CLEVEL is already 99; it hides the bar and
                // stops further calls.
                XPBarWhole.SetActive(false);
                Level99 = true;
            }

            //Increase maximum health and heal the player a bit for the increase
            float OldHP = MAXHP;
            MAXHP = 100 * CStamina;
            // Raising max health heals by the same amount: if the maximum goes from 120 to 130
            // with 50 health, health becomes 60.
            CURHP = CURHP + (MAXHP - OldHP);
        }
    }

    /// <summary>
    /// Static, so it works only from PlayerPrefs and statics, and it needs GameControl.Instance to
    /// exist.
    /// </summary>
    public static void RefreshStats()
    {
        if (PlayerPrefs.GetFloat("Autolevel") == 1)
        {
            PlayerPrefs.SetFloat("CharacterLevel", CLEVEL);
            //Autoleveling. First checks if the unspent points is greater than 0, then which value is the lowest and levels that one
            if (GameControl.Instance.UnspentPoints() > 0)
            {
                Debug.Log("Trying to autolevel. Unspent > 0");
                // The loop count is read once from the unspent points. Each pass adds one point to
                // the lowest stat, with ties going in this order: Stamina, HealthRegeneration,
                // EnergyRegeneration, Damage, Armor, Speed, CriticalDamage, CriticalRate. Each
                // branch compares its stat with all seven others, so the minimum always matches
                // one branch. With every stat at 0 and 3 points, Stamina, HealthRegeneration and
                // EnergyRegeneration each get 1.
                for (float j = GameControl.Instance.UnspentPoints(); j > 0; j--)
                {
                    if (PlayerPrefs.GetFloat("Stamina") <= PlayerPrefs.GetFloat("Damage") && PlayerPrefs.GetFloat("Stamina") <= PlayerPrefs.GetFloat("Armor") && PlayerPrefs.GetFloat("Stamina") <= PlayerPrefs.GetFloat("Speed") && PlayerPrefs.GetFloat("Stamina") <= PlayerPrefs.GetFloat("CriticalDamage") && PlayerPrefs.GetFloat("Stamina") <= PlayerPrefs.GetFloat("CriticalRate") && PlayerPrefs.GetFloat("Stamina") <= PlayerPrefs.GetFloat("HealthRegeneration") && PlayerPrefs.GetFloat("Stamina") <= PlayerPrefs.GetFloat("EnergyRegeneration"))
                    { PlayerPrefs.SetFloat("Stamina", PlayerPrefs.GetFloat("Stamina") + 1); }
                    else if (PlayerPrefs.GetFloat("HealthRegeneration") <= PlayerPrefs.GetFloat("Stamina") && PlayerPrefs.GetFloat("HealthRegeneration") <= PlayerPrefs.GetFloat("Armor") && PlayerPrefs.GetFloat("HealthRegeneration") <= PlayerPrefs.GetFloat("Speed") && PlayerPrefs.GetFloat("HealthRegeneration") <= PlayerPrefs.GetFloat("CriticalDamage") && PlayerPrefs.GetFloat("HealthRegeneration") <= PlayerPrefs.GetFloat("CriticalRate") && PlayerPrefs.GetFloat("HealthRegeneration") <= PlayerPrefs.GetFloat("Damage") && PlayerPrefs.GetFloat("HealthRegeneration") <= PlayerPrefs.GetFloat("EnergyRegeneration"))
                    { PlayerPrefs.SetFloat("HealthRegeneration", PlayerPrefs.GetFloat("HealthRegeneration") + 1); }
                    else if (PlayerPrefs.GetFloat("EnergyRegeneration") <= PlayerPrefs.GetFloat("Stamina") && PlayerPrefs.GetFloat("EnergyRegeneration") <= PlayerPrefs.GetFloat("Armor") && PlayerPrefs.GetFloat("EnergyRegeneration") <= PlayerPrefs.GetFloat("Speed") && PlayerPrefs.GetFloat("EnergyRegeneration") <= PlayerPrefs.GetFloat("CriticalDamage") && PlayerPrefs.GetFloat("EnergyRegeneration") <= PlayerPrefs.GetFloat("CriticalRate") && PlayerPrefs.GetFloat("EnergyRegeneration") <= PlayerPrefs.GetFloat("HealthRegeneration") && PlayerPrefs.GetFloat("EnergyRegeneration") <= PlayerPrefs.GetFloat("Damage"))
                    { PlayerPrefs.SetFloat("EnergyRegeneration", PlayerPrefs.GetFloat("EnergyRegeneration") + 1); }
                    else if (PlayerPrefs.GetFloat("Damage") <= PlayerPrefs.GetFloat("Stamina") && PlayerPrefs.GetFloat("Damage") <= PlayerPrefs.GetFloat("Armor") && PlayerPrefs.GetFloat("Damage") <= PlayerPrefs.GetFloat("Speed") && PlayerPrefs.GetFloat("Damage") <= PlayerPrefs.GetFloat("CriticalDamage") && PlayerPrefs.GetFloat("Damage") <= PlayerPrefs.GetFloat("CriticalRate") && PlayerPrefs.GetFloat("Damage") <= PlayerPrefs.GetFloat("HealthRegeneration") && PlayerPrefs.GetFloat("Damage") <= PlayerPrefs.GetFloat("EnergyRegeneration"))
                    { PlayerPrefs.SetFloat("Damage", PlayerPrefs.GetFloat("Damage") + 1); }
                    else if (PlayerPrefs.GetFloat("Armor") <= PlayerPrefs.GetFloat("Stamina") && PlayerPrefs.GetFloat("Armor") <= PlayerPrefs.GetFloat("Damage") && PlayerPrefs.GetFloat("Armor") <= PlayerPrefs.GetFloat("Speed") && PlayerPrefs.GetFloat("Armor") <= PlayerPrefs.GetFloat("CriticalDamage") && PlayerPrefs.GetFloat("Armor") <= PlayerPrefs.GetFloat("CriticalRate") && PlayerPrefs.GetFloat("Armor") <= PlayerPrefs.GetFloat("HealthRegeneration") && PlayerPrefs.GetFloat("Armor") <= PlayerPrefs.GetFloat("EnergyRegeneration"))
                    { PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") + 1); }
                    else if (PlayerPrefs.GetFloat("Speed") <= PlayerPrefs.GetFloat("Stamina") && PlayerPrefs.GetFloat("Speed") <= PlayerPrefs.GetFloat("Armor") && PlayerPrefs.GetFloat("Speed") <= PlayerPrefs.GetFloat("Damage") && PlayerPrefs.GetFloat("Speed") <= PlayerPrefs.GetFloat("CriticalDamage") && PlayerPrefs.GetFloat("Speed") <= PlayerPrefs.GetFloat("CriticalRate") && PlayerPrefs.GetFloat("Speed") <= PlayerPrefs.GetFloat("HealthRegeneration") && PlayerPrefs.GetFloat("Speed") <= PlayerPrefs.GetFloat("EnergyRegeneration"))
                    { PlayerPrefs.SetFloat("Speed", PlayerPrefs.GetFloat("Speed") + 1); }
                    else if (PlayerPrefs.GetFloat("CriticalDamage") <= PlayerPrefs.GetFloat("Stamina") && PlayerPrefs.GetFloat("CriticalDamage") <= PlayerPrefs.GetFloat("Armor") && PlayerPrefs.GetFloat("CriticalDamage") <= PlayerPrefs.GetFloat("Speed") && PlayerPrefs.GetFloat("CriticalDamage") <= PlayerPrefs.GetFloat("Damage") && PlayerPrefs.GetFloat("CriticalDamage") <= PlayerPrefs.GetFloat("CriticalRate") && PlayerPrefs.GetFloat("CriticalDamage") <= PlayerPrefs.GetFloat("HealthRegeneration") && PlayerPrefs.GetFloat("CriticalDamage") <= PlayerPrefs.GetFloat("EnergyRegeneration"))
                    { PlayerPrefs.SetFloat("CriticalDamage", PlayerPrefs.GetFloat("CriticalDamage") + 1); }
                    else if (PlayerPrefs.GetFloat("CriticalRate") <= PlayerPrefs.GetFloat("Stamina") && PlayerPrefs.GetFloat("CriticalRate") <= PlayerPrefs.GetFloat("Armor") && PlayerPrefs.GetFloat("CriticalRate") <= PlayerPrefs.GetFloat("Speed") && PlayerPrefs.GetFloat("CriticalRate") <= PlayerPrefs.GetFloat("CriticalDamage") && PlayerPrefs.GetFloat("CriticalRate") <= PlayerPrefs.GetFloat("Damage") && PlayerPrefs.GetFloat("CriticalRate") <= PlayerPrefs.GetFloat("HealthRegeneration") && PlayerPrefs.GetFloat("CriticalRate") <= PlayerPrefs.GetFloat("EnergyRegeneration"))
                    { PlayerPrefs.SetFloat("CriticalRate", PlayerPrefs.GetFloat("CriticalRate") + 1); }
                }
            }
        }

        // Each saved point adds a fixed step to its multiplier: 5 Damage points give a CDamage of
        // 1.5. CCritRate is the raw point count.
        CDamage = 1 + (0.1f * PlayerPrefs.GetFloat("Damage"));
        CStamina = 1 + (0.1f * PlayerPrefs.GetFloat("Stamina"));
        // Current health moves by the change in max health, so a stat change neither costs health
        // nor refills it. While MAXHP is still 0, the whole new maximum is added.
        float OldHP = MAXHP;
        MAXHP = 100 * CStamina;
        CURHP = CURHP + (MAXHP - OldHP);
        CArmor = 1 + (0.01f * PlayerPrefs.GetFloat("Armor"));
        CSpeed = 1 + (0.05f * PlayerPrefs.GetFloat("Speed"));
        CCritDamage = 2 + (0.1f * PlayerPrefs.GetFloat("CriticalDamage"));
        CCritRate = PlayerPrefs.GetFloat("CriticalRate");
        CHRegen = 1 + (0.1f * PlayerPrefs.GetFloat("HealthRegeneration"));
        CERegen = 1 + (0.5f * PlayerPrefs.GetFloat("EnergyRegeneration"));
        //If lowlevel small xp modifier
        if (CLEVEL <= 10)
        {
            if (CLEVEL == 1)
            { GameControl.Instance.LowLevelXPModifier = 5; }
            else if (CLEVEL == 2)
            { GameControl.Instance.LowLevelXPModifier = 4.75f; }
            else if (CLEVEL == 3)
            { GameControl.Instance.LowLevelXPModifier = 4.5f; }
            else if (CLEVEL == 4)
            { GameControl.Instance.LowLevelXPModifier = 4.25f; }
            else if (CLEVEL == 5)
            { GameControl.Instance.LowLevelXPModifier = 4f; }
            else if (CLEVEL == 6)
            { GameControl.Instance.LowLevelXPModifier = 3.5f; }
            else if (CLEVEL == 7)
            { GameControl.Instance.LowLevelXPModifier = 3f; }
            else if (CLEVEL == 8)
            { GameControl.Instance.LowLevelXPModifier = 2.5f; }
            else if (CLEVEL == 9)
            { GameControl.Instance.LowLevelXPModifier = 2f; }
            else if (CLEVEL == 10)
            { GameControl.Instance.LowLevelXPModifier = 1.5f; }
        }
        else
        { GameControl.Instance.LowLevelXPModifier = 1; }
    }

    /// <summary>
    /// Health and energy rise per second by CHRegen and CERegen while below their maximums. They
    /// are not clamped afterwards, so the last step can end slightly above the maximum.
    /// </summary>
    private void EnergyAndHealthRegen()
    {
        //Health/EnergyRegeneration
        if (CURHP < MAXHP)
        {
            CURHP += CHRegen * Time.deltaTime;
        }
        if (CUREP < MAXEP)
        {
            CUREP += CERegen * Time.deltaTime;
        }
    }

    private void PlayerHealthBars()
    {
        // Calculates the current amount of the healthbar. For example if player has 20 health, and his max is 250, then 20/250 makes it easy to get amount.
        // Same goes for mana. Used for updating the UI above.
        TempHealth = CURHP / MAXHP;
        TempMana = CUREP / MAXEP;
        // For non-negative saved values, MAXHP and MAXXP are both at least 100 and MAXEP is 100,
        // so these divisions never use zero.
        TempXP = CURXP / MAXXP;

        // Healthbar repsenting player health.
        Healthbar.fillAmount = TempHealth;     Manabar.fillAmount = TempMana;

        XPbar.fillAmount = TempXP;

        // Shows the stage level from LevelControl, not the character level.
        LevelText.text = "Level: " + LevelControl.CURLEVEL;
    }

    private void Death()
    {
        //Report score to the leaderboard
        if (Social.localUser.authenticated)
        {
            // BossMode 1 posts to the boss leaderboard and 0 to the normal one, while any other
            // value posts nothing; the callbacks only log.
            if (PlayerPrefs.GetFloat("BossMode") == 1)
            {
                Social.ReportScore(SCORE, GPServices.Instance.LeaderboardBoss, success =>
                {
                        Debug.Log("Reported Score to leaderboard");
                });
            }
            else if (PlayerPrefs.GetFloat("BossMode") == 0)
            {
                Social.ReportScore(SCORE, GPServices.Instance.LeaderboardNormal, success =>
                {
                        Debug.Log("Reported Score to leaderboard");
                });
            }
        }

        // A new high score is saved and also raises the NewHighScore flag.
        if (PlayerPrefs.GetFloat("HighScore") < SCORE)
        { PlayerPrefs.SetFloat("HighScore", SCORE); PlayerPrefs.SetFloat("NewHighScore", 1); }
        PlayerPrefs.SetFloat("CharacterLevel", CLEVEL);
        PlayerPrefs.SetFloat("CurrentXP", CURXP);
        // The run's kills, score and stage level are stored under Temp keys before the end-of-game
        // scene is loaded.
        PlayerPrefs.SetFloat("TempKillCount", LevelControl.KillCount);
        PlayerPrefs.SetFloat("TempScore", SCORE);
        PlayerPrefs.SetFloat("TempLevel", LevelControl.CURLEVEL);
        PlayerPrefs.SetFloat("", 1);
        LoadingScreenManager.LoadScene(3); //Load endofgame screen
    }

    //Level up button
    public GameObject LevelUpButton;
    public void LevelUpButtonMethod()
    {
        // Opens the options screen through GameControl, the same flag that Escape sets in
        // LevelControl.
        GameControl.Instance.OptionsBool = true;
    }
}
