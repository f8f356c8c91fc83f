/*
 * Wraps Unity's Social API for Google Play Games. A single instance survives scene loads,
 * activates the Play Games platform, signs the user in on start, opens the achievements and
 * leaderboard screens, and unlocks achievements. Store calls the achievement methods through the
 * static Instance once an upgrade reaches its cap. Every public method first checks
 * Social.localUser.authenticated. When the user is not signed in, it calls
 * ConnectGooglePlayServices and checks the flag again, so the action runs only if the flag reads
 * true at that second check.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GPServices : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by whichever GPServices instance wakes last, so callers such as Store reach it
    /// without a scene reference.
    /// </summary>
    public static GPServices Instance { get; set; }

    /// <summary>
    /// Achievement IDs that the matching Achievement methods below pass unchanged to
    /// Social.ReportProgress.
    /// </summary>
    string AKB = "YOUR_ACHIEVEMENT_KILL_THE_BOSS_ID";
    string ALVL99 = "YOUR_ACHIEVEMENT_LEVEL_99_ID";
    string AAHW = "YOUR_ACHIEVEMENT_ALL_HELPER_WORMS_ID";
    string ABW = "YOUR_ACHIEVEMENT_BIGGER_WEAPONS_ID";
    string AFW = "YOUR_ACHIEVEMENT_FASTER_WEAPONS_ID";

    public string LeaderboardNormal = "YOUR_LEADERBOARD_SCORE_NORMAL_ID";
    public string LeaderboardBoss = "YOUR_LEADERBOARD_SCORE_BOSS_ID";

    void Awake()
    {
        Instance = this;
        // Keeps this object, and so Instance, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        // Makes Play Games the platform behind Social; doing this in Awake means the Authenticate
        // call made from Start already goes through it.
        PlayGamesPlatform.Activate();
    }

    void Start()
    {
        ConnectGooglePlayServices();
    }

    public void ConnectGooglePlayServices()
    {
        // The callback ignores its success flag, so the outcome is visible only through
        // Social.localUser.authenticated.
        Social.localUser.Authenticate((bool success) =>{});
    }

    public void ShowGPAchievmentUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            ConnectGooglePlayServices();

            if (Social.localUser.authenticated)
            {
                Social.ShowAchievementsUI();
            }
        }
    }

    public void ShowGPLeaderboardUI()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            ConnectGooglePlayServices();

            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
        }
    }

    public void AchievementKillBoss()
    {
        if (Social.localUser.authenticated)
        {
            // A progress of 100.0f marks the achievement as fully unlocked; the callback result is
            // ignored.
            Social.ReportProgress(AKB, 100.0f, (bool success) =>{});
        }
        else
        {
            ConnectGooglePlayServices();
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(AKB, 100.0f, (bool success) =>{});
            }
        }
    }

    public void AchievementBiggerWeapons()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(ABW, 100.0f, (bool success) =>{});
        }
        else
        {
            ConnectGooglePlayServices();
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(ABW, 100.0f, (bool success) =>{});
            }
        }
    }

    public void AchievementFasterWeapons()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(AFW, 100.0f, (bool success) =>{});
        }
        else
        {
            ConnectGooglePlayServices();
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(AFW, 100.0f, (bool success) =>{});
            }
        }
    }

    public void AchievementLVL99()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(ALVL99, 100.0f, (bool success) =>{});
        }
        else
        {
            ConnectGooglePlayServices();
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(ALVL99, 100.0f, (bool success) =>{});
            }
        }
    }

    public void AchievementAllHelperWorms()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress(AAHW, 100.0f, (bool success) =>{});
        }
        else
        {
            ConnectGooglePlayServices();
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(AAHW, 100.0f, (bool success) =>{});
            }
        }
    }
}
