/*
 * Runs the options and character screen. Start and OnEnable copy stored preferences into the
 * toggle labels, volume sliders and check marks, and Update calls Refresh every frame to redraw
 * the stat values and unspent point count. Button handlers flip settings, store slider values,
 * move stat points and raise GameControl flags. Settings and stats live in PlayerPrefs, so other
 * readers such as MusicControl pick up each change on their next read.
 */
using UnityEngine; 
using UnityEngine.UI; 
using UnityEngine.SceneManagement; 
 
public class Options : MonoBehaviour 
{ 
    /// <summary>
    /// Boss mode button, shown only when the stored CharacterLevel is 99 or more.
    /// </summary>
    public GameObject BMB1; 
    public Text BossModeButton1; 
    public Text HBButton; 
    public Text ALButton; 
    public Text CharacterLevel; 
    public Text Damage; 
    public Text Stamina; 
    public Text Armor; 
    public Text Speed; 
    public Text CriticalDamage; 
    public Text CriticalRate; 
    public Text HealthRegeneration; 
    public Text EnergyRegeneration; 
    public Text Unspent; 
    public GameObject UnspentPoints; 
    /// <summary>
    /// Sound panel, hidden whenever the screen starts or is re-enabled, and toggled by SoundButton.
    /// </summary>
    public GameObject SoundButtonObject; 
    public Slider MusicSlider; 
    public Slider EffectsSlider; 
    public GameObject MusicCheck; 
    public GameObject EffectsCheck; 
    // Use this for initialization 
    void Start () 
    { 
        // A missing key reads as 0, so a fresh install shows every toggle off and hides the boss
        // mode button.
        if (PlayerPrefs.GetFloat("CharacterLevel") < 99.0f) 
        { 
            BMB1.SetActive(false); 
        } 
        else 
        { 
            BMB1.SetActive(true); 
        } 
        // Toggle settings are floats, and only exactly 1 shows as on.
        if (PlayerPrefs.GetFloat("BossMode") == 1.0f) 
        { 
            BossModeButton1.text = "Boss Mode On"; 
        } 
        else 
        { 
            BossModeButton1.text = "Boss Mode Off"; 
        } 
        if (PlayerPrefs.GetFloat("HealthBars") == 1.0f) 
        { 
            HBButton.text = "Enemy Healthbars On"; 
        } 
        else 
        { 
            HBButton.text = "Enemy Healthbars Off"; 
        } 
        if (PlayerPrefs.GetFloat("Autolevel") == 1.0f) 
        { 
            ALButton.text = "Autoleveling On"; 
        } 
        else 
        { 
            ALButton.text = "Autoleveling Off"; 
        } 
        // Sliders start at the stored volumes.
        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume");
        EffectsSlider.value = PlayerPrefs.GetFloat("EffectsVolume");
        // Music and Effects are stored as ints, unlike the float toggles above; 0 hides the check
        // mark.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            MusicCheck.SetActive(false);
        }
        else
        {
            MusicCheck.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Effects") == 0)
        {
            EffectsCheck.SetActive(false);
        }
        else
        {
            EffectsCheck.SetActive(true);
        }
        SoundButtonObject.SetActive(false);
    }
    /// <summary>
    /// Runs every time the object is activated, before Start on the first activation. Repeating
    /// Start's sync here refreshes the labels each time the screen is shown again.
    /// </summary>
    void OnEnable()
    {
        if (PlayerPrefs.GetFloat("CharacterLevel") < 99.0f)
        {
            BMB1.SetActive(false);
        }
        else
        {
            BMB1.SetActive(true);
        }
        if (PlayerPrefs.GetFloat("BossMode") == 1.0f)
        {
            BossModeButton1.text = "Boss Mode On";
        }
        else
        {
            BossModeButton1.text = "Boss Mode Off";
        }
        if (PlayerPrefs.GetFloat("HealthBars") == 1.0f)
        {
            HBButton.text = "Enemy Healthbars On";
        }
        else
        {
            HBButton.text = "Enemy Healthbars Off";
        }
        if (PlayerPrefs.GetFloat("Autolevel") == 1.0f)
        {
            ALButton.text = "Autoleveling On";
        }
        else
        {
            ALButton.text = "Autoleveling Off";
        }
        MusicSlider.value = PlayerPrefs.GetFloat("MusicVolume");
        EffectsSlider.value = PlayerPrefs.GetFloat("EffectsVolume");
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            MusicCheck.SetActive(false);
        }
        else
        {
            MusicCheck.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Effects") == 0)
        {
            EffectsCheck.SetActive(false);
        }
        else
        {
            EffectsCheck.SetActive(true);
        }
        SoundButtonObject.SetActive(false);
    }

    /// <summary>
    /// Redraws every frame, so the stat labels follow changes made anywhere.
    /// </summary>
    void Update()
    { 
        Refresh();

    } 
    /// <summary>
    /// Shows or hides the sound panel based on its own active state.
    /// </summary>
    public void SoundButton() 
    { 
        if (SoundButtonObject.activeSelf == true) 
        { 
            SoundButtonObject.SetActive(false); 
        } 
        else 
        { 
            SoundButtonObject.SetActive(true); 
        } 
    }

    /// <summary>
    /// Slider callbacks store the new volume; MusicControl.Update applies MusicVolume on its next
    /// frame.
    /// </summary>
    public void MusicSliderFunction(float newvalue)
    {
        PlayerPrefs.SetFloat("MusicVolume", newvalue);
    }
    public void EffectsSliderFunction(float newvalue)
    {
        PlayerPrefs.SetFloat("EffectsVolume", newvalue);
    }
    /// <summary>
    /// 0 switches on, any other value switches off, and the volume slider is locked while its sound
    /// is off.
    /// </summary>
    public void Music()
    {
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
            MusicCheck.SetActive(true);
            MusicSlider.interactable = true;
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            MusicCheck.SetActive(false);
            MusicSlider.interactable = false;
        }
    }
    public void Effects()
    {
        if (PlayerPrefs.GetInt("Effects") == 0)
        {
            PlayerPrefs.SetInt("Effects", 1);
            EffectsCheck.SetActive(true);
            EffectsSlider.interactable = true;
        }
        else
        {
            PlayerPrefs.SetInt("Effects", 0);
            EffectsCheck.SetActive(false);
            EffectsSlider.interactable = false;
        }
    }
    /// <summary>
    /// Only exactly 1 counts as on, so the first press on a missing key turns the setting on.
    /// </summary>
    public void HealthBars()
    {
        if (PlayerPrefs.GetFloat("HealthBars") == 1.0f)
            {
                PlayerPrefs.SetFloat("HealthBars", 0.0f);
                HBButton.text = "Enemy Healthbars Off";
            }
        else
            {
                PlayerPrefs.SetFloat("HealthBars", 1.0f);
                HBButton.text = "Enemy Healthbars On";
            }
    }
    public void Autolevel()
    {
        if (PlayerPrefs.GetFloat("Autolevel") == 1.0f)
            {
                PlayerPrefs.SetFloat("Autolevel", 0.0f);
                ALButton.text = "Autoleveling Off";
            }
        else
            {
                PlayerPrefs.SetFloat("Autolevel", 1.0f);
                ALButton.text = "Autoleveling On";
            }
    }
    public void BossMode()
    {
        if (PlayerPrefs.GetFloat("BossMode") == 1.0f)
            {
                PlayerPrefs.SetFloat("BossMode", 0.0f);
                BossModeButton1.text = "Boss Mode Off";
            }
        else
            {
                PlayerPrefs.SetFloat("BossMode", 1.0f);
                BossModeButton1.text = "Boss Mode On";
            }
    }
    /// <summary>
    /// In the scene with build index 2, MainCharacter.RefreshStats is called before the labels are
    /// rebuilt from PlayerPrefs.
    /// </summary>
    public void Refresh()
    {
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            MainCharacter.RefreshStats();
        }
        CharacterLevel.text = "Charcter Level: " + PlayerPrefs.GetFloat("CharacterLevel");
        Damage.text = PlayerPrefs.GetFloat("Damage").ToString();
        Stamina.text = PlayerPrefs.GetFloat("Stamina").ToString();
        Armor.text = PlayerPrefs.GetFloat("Armor").ToString();
        Speed.text = PlayerPrefs.GetFloat("Speed").ToString();
        CriticalDamage.text = PlayerPrefs.GetFloat("CriticalDamage").ToString();
        CriticalRate.text = PlayerPrefs.GetFloat("CriticalRate").ToString();
        HealthRegeneration.text = PlayerPrefs.GetFloat("HealthRegeneration").ToString();
        EnergyRegeneration.text = PlayerPrefs.GetFloat("EnergyRegeneration").ToString();
        // The unspent count is queried up to three times. Zero hides the reminder, above zero
        // shows it, and a negative count leaves it as it was.
        Unspent.text = "Points Available: " + GameControl.Instance.UnspentPoints();
        if (GameControl.Instance.UnspentPoints() == 0)
        {
            UnspentPoints.SetActive(false);
        }
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            UnspentPoints.SetActive(true);
        }
    }
    /// <summary>
    /// Down buttons only stop at zero and never consult the unspent count. Each press lowers the
    /// stored float by 1 and redraws at once.
    /// </summary>
    public void DamageDown()
    {
        if (PlayerPrefs.GetFloat("Damage") > 0)
        {
            PlayerPrefs.SetFloat("Damage", PlayerPrefs.GetFloat("Damage") - 1);
            Refresh();
        }
    }
    /// <summary>
    /// Same pattern as DamageDown for Stamina.
    /// </summary>
    public void StaminaDown()
    {
        if (PlayerPrefs.GetFloat("Stamina") > 0)
        {
            PlayerPrefs.SetFloat("Stamina", PlayerPrefs.GetFloat("Stamina") - 1);
            Refresh();
        }
    }
    public void ArmorDown()
    {
        if (PlayerPrefs.GetFloat("Armor") > 0)
        {
            PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") - 1);
            Refresh();
        }
    }
    public void SpeedDown()
    {
        if (PlayerPrefs.GetFloat("Speed") > 0)
        {
            PlayerPrefs.SetFloat("Speed", PlayerPrefs.GetFloat("Speed") - 1);
            Refresh();
        }
    }
    public void CriticalDamageDown()
    {
        if (PlayerPrefs.GetFloat("CriticalDamage") > 0)
        {
            PlayerPrefs.SetFloat("CriticalDamage", PlayerPrefs.GetFloat("CriticalDamage") - 1);
            Refresh();
        }
    }
    public void CriticalRateDown()
    {
        if (PlayerPrefs.GetFloat("CriticalRate") > 0)
        {
            PlayerPrefs.SetFloat("CriticalRate", PlayerPrefs.GetFloat("CriticalRate") - 1);
            Refresh();
        }
    }
    public void HealthRegenerationDown()
    {
        if (PlayerPrefs.GetFloat("HealthRegeneration") > 0)
        {
            PlayerPrefs.SetFloat("HealthRegeneration", PlayerPrefs.GetFloat("HealthRegeneration") - 1);
            Refresh();
        }
    }
    public void EnergyRegenerationDown()
    {
        if (PlayerPrefs.GetFloat("EnergyRegeneration") > 0)
        {
            PlayerPrefs.SetFloat("EnergyRegeneration", PlayerPrefs.GetFloat("EnergyRegeneration") - 1);
            Refresh();
        }
    }
    /// <summary>
    /// Up buttons need at least one unspent point from GameControl, then raise the stored stat by 1
    /// and redraw at once.
    /// </summary>
    public void DamageUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("Damage", PlayerPrefs.GetFloat("Damage") + 1);
            Refresh();
        }
    }
    /// <summary>
    /// Same pattern as DamageUp for Stamina.
    /// </summary>
    public void StaminaUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("Stamina", PlayerPrefs.GetFloat("Stamina") + 1);
            Refresh();
        }
    }
    public void ArmorUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("Armor", PlayerPrefs.GetFloat("Armor") + 1);
            Refresh();
        }
    }
    public void SpeedUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("Speed", PlayerPrefs.GetFloat("Speed") + 1);
            Refresh();
        }
    }
    public void CriticalDamageUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("CriticalDamage", PlayerPrefs.GetFloat("CriticalDamage") + 1);
            Refresh();
        }
    }
    public void CriticalRateUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("CriticalRate", PlayerPrefs.GetFloat("CriticalRate") + 1);
            Refresh();
        }
    }
    public void HealthRegenerationUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("HealthRegeneration", PlayerPrefs.GetFloat("HealthRegeneration") + 1);
            Refresh();
        }
    }
    public void EnergyRegenerationUp()
    {
        if (GameControl.Instance.UnspentPoints() > 0)
        {
            PlayerPrefs.SetFloat("EnergyRegeneration", PlayerPrefs.GetFloat("EnergyRegeneration") + 1);
            Refresh();
        }
    }

    /// <summary>
    /// Hand off to the GPServices singleton to open its leaderboard and achievement screens.
    /// </summary>
    public void ShowGLB() 
    { 
        GPServices.Instance.ShowGPLeaderboardUI(); 
    } 
 
    public void ShowGA() 
    { 
        GPServices.Instance.ShowGPAchievmentUI(); 
    }

    /// <summary>
    /// These buttons only set or clear GameControl flags; GameControl acts on them.
    /// </summary>
    public void StoreButton()
    {
        GameControl.Instance.StoreBool = true;
    }
    public void ExitButton()
    {
        GameControl.Instance.QuitBool = true;
    }
    public void BackButton()
    {
        GameControl.Instance.OptionsBool = false;
    }
} 
