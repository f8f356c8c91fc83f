/*
 * Drives one melee enemy that turns toward Move.DWPOSITION and walks at it, takes damage by the
 * tag of whatever enters its trigger, and pays out coins, score and XP when it dies. Start picks
 * the mode flags from the saved BossMode value and LevelControl.BossAlive; the boss handling
 * triples health, enlarges the body and retags it. Each frame, Update rescales the health bar and
 * the level-scaled stats, which FixedUpdate then reads to move. Update calls Kill once health is
 * gone or a death has been flagged.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class EvilWormMelee : MonoBehaviour {

    public Transform explosion;
    /// <summary>
    /// The child named EnemyHealthBar, found in Start. Its z scale shows the share of health left.
    /// </summary>
    Transform Healthbar;
    bool damage, dead;
    bool HBTurnedOff = false;
    float EnemyMaxHealth, EnemyCurrentHealth;
    float BaseDamage;
    float Armor = 1.0f;
    float Speed = 3.0f;
    float Rotation = 1.2f;
    /// <summary>
    /// These flags are set only in Start. ModeNormal excludes the other two, but both boss flags
    /// can be true at once when BossMode is 1 while a boss is alive.
    /// </summary>
    bool ModeNormal = false, ModeNormalBoss = false, ModeBoss = false;
    /// <summary>
    /// dying starts a delayed death. Update adds frame time to secondsdying and sets dead after 3
    /// s; secondsdying is never reset.
    /// </summary>
    bool dying;
    float secondsdying;

    /// <summary>
    /// Level-scaled copies of Speed, Armor and Rotation, rewritten by Health every frame. They stay
    /// zero until the first Update, so an earlier FixedUpdate neither turns nor moves the worm.
    /// </summary>
    float TempSpeed, TempArmor, TempRotation;

    // Use this for initialization
    void Start () {
        if (PlayerPrefs.GetFloat("BossMode") == 0 && LevelControl.BossAlive == false)
        {
            ModeNormal = true;
            gameObject.tag = "emelee";
        }
        if (LevelControl.BossAlive == true)
        {
            ModeNormalBoss = true;
        }
        if (PlayerPrefs.GetFloat("BossMode") == 1)
        {
            ModeBoss = true;
        }

        if (ModeNormal == true) { 
        // Health grows 10% per level: level 5 gives 1.5 * 90 = 135, and a boss gets 405.
        EnemyMaxHealth = (LevelControl.CURLEVEL*0.1f + 1)*90;
        EnemyCurrentHealth = EnemyMaxHealth;
        }

        if (ModeBoss == true || ModeNormalBoss == true)
        {
            transform.localScale *= 3.2f;
            gameObject.tag = "emeleeBoss";
            EnemyMaxHealth = (LevelControl.CURLEVEL * 0.1f + 1) * 90*3;
            EnemyCurrentHealth = EnemyMaxHealth;
        }

        // Snaps to face the target at spawn; FixedUpdate then turns gradually from there.
        transform.LookAt(Move.DWPOSITION);
        Healthbar = gameObject.transform.Find("EnemyHealthBar");
    }
    

    private void FixedUpdate()
    {
        Quaternion lookOnLook = Quaternion.LookRotation(Move.DWPOSITION - transform.position);
        // Each step covers only the fraction TempRotation * dt of the remaining turn. The pitch is
        // then zeroed so the worm stays level when the target sits higher or lower.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookOnLook, TempRotation * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
        // Moves along its own forward axis, so the path follows the current facing rather than the
        // straight line to the target.
        transform.Translate(0, 0, TempSpeed * Time.deltaTime);
    }

    // Update is called once per frame
    void Update () {
        // Runs first so the Temp values used by the damage formula and by FixedUpdate are current.
        Health();
        if (dying == true)
        {
            secondsdying += Time.deltaTime;
            if (secondsdying > 3f)
            {
                dying = false;
                dead = true;
            }
        }
        // Checked after the dying timer, so a delayed death resolves in the same frame the timer
        // expires.
        if (EnemyCurrentHealth <= 0 || dead == true)
        {
            Kill();
        }
    }

    void Health()
    {
        // The first two branches act only when the saved setting differs from the bar's state, so
        // SetActive runs once per change. While hidden, the bar is not rescaled, and rescaling
        // resumes the frame after it is shown again.
        if (PlayerPrefs.GetFloat("HealthBars") == 0 && HBTurnedOff == false)
        {
            Healthbar.gameObject.SetActive(false);
            HBTurnedOff = true;
        }
        else if (PlayerPrefs.GetFloat("HealthBars") == 1 && HBTurnedOff == true)
        {
            Healthbar.gameObject.SetActive(true);
            HBTurnedOff = false;
        }

        else if (HBTurnedOff == false)
        {
            float calc_Health = EnemyCurrentHealth / EnemyMaxHealth;
            // Full health gives z = 1.25; 67.5 of 135 gives 0.625.
            Healthbar.transform.localScale = new Vector3(0.1f, 0.1f, 1.25f * (calc_Health));
        }

        // The same 10% per level as health: at level 5, speed 3 becomes 4.5 and rotation 1.2
        // becomes 1.8.
        TempSpeed = Speed * (1f + 0.1f * LevelControl.CURLEVEL);
        TempArmor = Armor * (1f + 0.1f * LevelControl.CURLEVEL);
        TempRotation = Rotation * (1f + 0.1f * LevelControl.CURLEVEL);
    }

    void DamageFromPlayer()
    {
        if (damage == true) { 
        // Integer Random.Range excludes its upper bound, so critR is 1 to 99. A CCritRate of 20
        // crits on 20 of those 99 values.
        float critR = UnityEngine.Random.Range(1, 100);
        float critC;
        if (critR <= MainCharacter.CCritRate)
            critC = MainCharacter.CCritDamage;
        else
            critC = 1;
        // The roll is BaseDamage to 1.25 * BaseDamage, multiplied by player damage, crit and the
        // store bonus, then divided by armour. For example, a bullet with base damage 30 at level 5
        // with all multipliers at 1 does 20 to 25.
        float dCalc = (UnityEngine.Random.Range(BaseDamage, BaseDamage * 1.25f) * MainCharacter.CDamage * critC * MainCharacter.StoreStrongerWeapons) / TempArmor;
        EnemyCurrentHealth -= dCalc;
        // Cleared so each trigger entry applies exactly one roll.
        damage = false;
        }
    }

    public void Kill()
    {

        // A normal kill gives 1 coin, 3 score and 3 XP before the store and low-level XP
        // multipliers; a boss gives 2, 8 and 8. The new XP total is written to PlayerPrefs
        // immediately.
        if (ModeNormal == true)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + 1f);
            MainCharacter.SCORE += 3;
            MainCharacter.CURXP += (3*MainCharacter.StoreExpirenceModifier) * GameControl.Instance.LowLevelXPModifier;
            PlayerPrefs.SetFloat("CurrentXP", MainCharacter.CURXP);
        }
        if (ModeBoss == true || ModeNormalBoss == true)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + 2f);
            MainCharacter.SCORE += 8;
            MainCharacter.CURXP += (8 * MainCharacter.StoreExpirenceModifier) * GameControl.Instance.LowLevelXPModifier;
            PlayerPrefs.SetFloat("CurrentXP", MainCharacter.CURXP);
        }

        // Spawn and kill counters advance only for normal and BossMode kills. A boss that spawned
        // while LevelControl.BossAlive was set reports its death through DeadBossBool instead.
        if (ModeNormal == true || ModeBoss == true)
        {
            LevelControl.Summon++;
            LevelControl.TempKillCount++;
            LevelControl.KillCount++;
        }

        // The achievement call is made only for a signed-in local user, while DeadBossBool is set
        // either way.
        if (ModeNormalBoss == true)
        {
            if (Social.localUser.authenticated)
            {
                GPServices.Instance.AchievementKillBoss();
            }
            LevelControl.DeadBossBool = true;
        }

        // The explosion appears at the body's position, and Destroy removes the worm at the end of
        // the frame.
        Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider hit)
    {
        // Each projectile tag sets its own base damage before the shared roll: ffball 75, feball
        // 50, fbullet 30.
        switch (hit.tag)
        {
            case "ffball":
                BaseDamage = 75f;
                damage = true;
                DamageFromPlayer();
                break;
            case "feball":
                BaseDamage = 50f;
                damage = true;
                DamageFromPlayer();
                break;
            case "Bomb":
                if (ModeNormal == true) { 
                dead = true;
                } else if(ModeBoss == true || ModeNormalBoss == true) {
                    // Bosses lose half their current health per bomb. Mathf.Round sends exact
                    // halves to the even neighbour, so 405 becomes 202.
                    EnemyCurrentHealth = Mathf.Round(EnemyCurrentHealth/2);
                }
                break;
            // DeathWorm contact kills in every mode.
            case "DeathWorm":
                dead = true;
                break;
            case "fbullet":
                BaseDamage = 30f;
                damage = true;
                DamageFromPlayer();
                break;
            case "HelperM":
                if (ModeNormal == true)
                {
                    dead = true;
                }
                else if (ModeBoss == true || ModeNormalBoss == true)
                {
                    // Bosses are not killed outright by HelperM; they start the 3 s dying timer.
                    dying = true;
                }
                break;
            default:
                break;
        }
    }
}
