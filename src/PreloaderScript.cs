/*
 * Seeds saved settings and progress on first launch and then moves on to another scene. Awake caps
 * the frame rate at 60 and writes a default for each PlayerPrefs key that does not exist yet.
 * Values already saved are never overwritten, and later reads always find a defined value. Update
 * then hands control to LoadingScreenManager for scene index 1.
 */
using UnityEngine;

public class PreloaderScript : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;

        // These are presence checks, not value checks: a key saved as 0 counts as present and
        // keeps its 0. Keys not seeded here, such as Ads, which Store reads, fall back to
        // GetFloat's default of 0.
        if (PlayerPrefs.HasKey("RateGame") == false)
        {
            // RateGame, Music and Effects are stored as ints; every other key here is stored as a
            // float, and Store reads Coins and the Store keys with GetFloat.
            PlayerPrefs.SetInt("RateGame", 0);
        }

        if (PlayerPrefs.HasKey("MusicVolume") == false)
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.75f);
        }

        if (PlayerPrefs.HasKey("EffectsVolume") == false)
        {
            PlayerPrefs.SetFloat("EffectsVolume", 0.75f);
        }

        if (PlayerPrefs.HasKey("Music") == false)
        {
            PlayerPrefs.SetInt("Music", 1);
        }

        if (PlayerPrefs.HasKey("Effects") == false)
        {
            PlayerPrefs.SetInt("Effects", 1);
        }

        if (PlayerPrefs.HasKey("StoreCharacterStats") == false)
        {
            PlayerPrefs.SetFloat("StoreCharacterStats", 0);
        }

        // Starts at 1. Store displays it as (1 + 1) * 100 = "Experience 200%", and each 7500-coin
        // purchase adds 1.
        if (PlayerPrefs.HasKey("StoreExpirenceModifier") == false)
        {
            PlayerPrefs.SetFloat("StoreExpirenceModifier", 1);
        }

        // Weapon upgrade levels start at 1, which Store displays as (1 + 0.5) * 100 = 150%. Store
        // treats 2 as sold out for faster weapons and 3 for bigger and stronger weapons.
        if (PlayerPrefs.HasKey("StoreBiggerWeapons") == false)
        {
            PlayerPrefs.SetFloat("StoreBiggerWeapons", 1);
        }

        if (PlayerPrefs.HasKey("StoreFasterWeapons") == false)
        {
            PlayerPrefs.SetFloat("StoreFasterWeapons", 1);
        }

        if (PlayerPrefs.HasKey("StoreStrongerWeapons") == false)
        {
            PlayerPrefs.SetFloat("StoreStrongerWeapons", 1);
        }

        // The helper worm count starts at 0; Store sells up to 3 of them, one for each 10000
        // coins.
        if (PlayerPrefs.HasKey("StoreHelperWorm") == false)
        {
            PlayerPrefs.SetFloat("StoreHelperWorm", 0);
        }

        if (PlayerPrefs.HasKey("CharacterLevel") == false)
        {
            // Character level starts at 1, while XP and the stat points below start at 0.
            PlayerPrefs.SetFloat("CharacterLevel", 1);
        }

        if (PlayerPrefs.HasKey("CurrentXP") == false)
        {
            PlayerPrefs.SetFloat("CurrentXP", 0);
        }

        if (PlayerPrefs.HasKey("Damage") == false)
        {
            PlayerPrefs.SetFloat("Damage", 0);
        }

        if (PlayerPrefs.HasKey("Stamina") == false)
        {
            PlayerPrefs.SetFloat("Stamina", 0);
        }

        if (PlayerPrefs.HasKey("Armor") == false)
        {
            PlayerPrefs.SetFloat("Armor", 0);
        }

        if (PlayerPrefs.HasKey("Speed") == false)
        {
            PlayerPrefs.SetFloat("Speed", 0);
        }

        if (PlayerPrefs.HasKey("CriticalDamage") == false)
        {
            PlayerPrefs.SetFloat("CriticalDamage", 0);
        }

        if (PlayerPrefs.HasKey("CriticalRate") == false)
        {
            PlayerPrefs.SetFloat("CriticalRate", 0);
        }

        if (PlayerPrefs.HasKey("HealthRegeneration") == false)
        {
            PlayerPrefs.SetFloat("HealthRegeneration", 0);
        }

        if (PlayerPrefs.HasKey("EnergyRegeneration") == false)
        {
            PlayerPrefs.SetFloat("EnergyRegeneration", 0);
        }

        if (PlayerPrefs.HasKey("BossMode") == false)
        {
            PlayerPrefs.SetFloat("BossMode", 0);
        }

        if (PlayerPrefs.HasKey("Coins") == false)
        {
            PlayerPrefs.SetFloat("Coins", 0);
        }

        if (PlayerPrefs.HasKey("HighScore") == false)
        {
            PlayerPrefs.SetFloat("HighScore", 0);
        }

        if (PlayerPrefs.HasKey("HealthBars") == false)
        {
            PlayerPrefs.SetFloat("HealthBars", 1);
        }

        if (PlayerPrefs.HasKey("Autolevel") == false)
        {
            PlayerPrefs.SetFloat("Autolevel", 0);
        }

        if (PlayerPrefs.HasKey("NewHighScore") == false)
        {
            PlayerPrefs.SetFloat("NewHighScore", 0);
        }

        if (PlayerPrefs.HasKey("CompletedLevel20") == false)
        {
            PlayerPrefs.SetFloat("CompletedLevel20", 0);
        }

        if (PlayerPrefs.HasKey("FireBall") == false)
        {
            PlayerPrefs.SetFloat("FireBall", 0);
        }

        if (PlayerPrefs.HasKey("ElectricBall") == false)
        {
            PlayerPrefs.SetFloat("ElectricBall", 0);
        }

        if (PlayerPrefs.HasKey("Bomb") == false)
        {
            PlayerPrefs.SetFloat("Bomb", 0);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Requests scene index 1 from LoadingScreenManager on each frame this object stays active.
        LoadingScreenManager.LoadScene(1);
    }
}
