using UnityEngine;

/// <summary>
/// Persistent menu controller. Buttons only raise its flags; each frame it shows every panel
/// exactly while its flag is set, starts a new game and quits.
/// </summary>
public class GameControl : MonoBehaviour
{
    public static GameControl Instance { get; set; }

    public bool StartNewGameBool;
    public bool OptionsBool;
    public bool StoreBool;
    public bool PurchaseCoinsBool;
    public bool QuitBool;

    // Set by MainCharacter.RefreshStats from the character level; kills multiply their XP by it.
    public float LowLevelXPModifier = 1;

    public GameObject OptionsMenu;
    public GameObject StoreMenu;
    public GameObject PurchaseCoinsMenu;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // A new game closes the panels and resets the run's statics before the arena loads.
        if (StartNewGameBool)
        {
            StartNewGameBool = false;
            OptionsBool = false;
            StoreBool = false;
            PurchaseCoinsBool = false;
            LevelControl.CURLEVEL = 1;
            LevelControl.KillCount = 0;
            LevelControl.TempKillCount = 0;
            LevelControl.BossAlive = false;
            LevelControl.DeadBossBool = false;
            MainCharacter.SCORE = 0;
            MainCharacter.DEAD = false;
            LoadingScreenManager.LoadScene(2);
        }

        if (OptionsMenu.activeSelf != OptionsBool)
        { OptionsMenu.SetActive(OptionsBool); }
        if (StoreMenu.activeSelf != StoreBool)
        { StoreMenu.SetActive(StoreBool); }
        if (PurchaseCoinsMenu.activeSelf != PurchaseCoinsBool)
        { PurchaseCoinsMenu.SetActive(PurchaseCoinsBool); }

        if (QuitBool)
        {
            QuitBool = false;
            Application.Quit();
        }
    }

    /// <summary>
    /// One point per character level above 1 plus the points bought in the store, less the points
    /// already spent on the eight stats.
    /// </summary>
    public float UnspentPoints()
    {
        float spent = PlayerPrefs.GetFloat("Damage") + PlayerPrefs.GetFloat("Stamina") + PlayerPrefs.GetFloat("Armor")
            + PlayerPrefs.GetFloat("Speed") + PlayerPrefs.GetFloat("CriticalDamage") + PlayerPrefs.GetFloat("CriticalRate")
            + PlayerPrefs.GetFloat("HealthRegeneration") + PlayerPrefs.GetFloat("EnergyRegeneration");
        return PlayerPrefs.GetFloat("CharacterLevel") - 1 + PlayerPrefs.GetFloat("StoreCharacterStats") - spent;
    }
}
