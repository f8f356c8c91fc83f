/*
 * Drives one spellcaster enemy that approaches Move.DWPOSITION until 35 units away, then fires a
 * single projectile on a timer. Start picks normal or boss handling from the saved BossMode value
 * and LevelControl.BossAlive. The boss handling triples health, enlarges the body, doubles the
 * reload and fires larger shots. Update keeps the health bar and level scaling current, calls Kill
 * on death and counts down to Attack; FixedUpdate turns and walks using the scaled values.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class EvilWormSpell : MonoBehaviour {

    public Transform bullitPrefab;
    /// <summary>
    /// The base reload. Boss handling doubles it to 6 s, and AttackIntervalTemp counts down from
    /// it.
    /// </summary>
    float AttackInterval = 3f;
    float AttackIntervalTemp;
    /// <summary>
    /// A single push of 1000 along the facing, gentler than the ranged worm's 1500.
    /// </summary>
    float AttackSpeed = 1000;
    /// <summary>
    /// The worm stops walking and may fire at 35 units, closer in than the ranged worm's 50.
    /// </summary>
    float AttackDistance = 35f;
    bool ModeNormal = false, ModeNormalBoss = false, ModeBoss = false;
    public Transform explosion;
    Transform Healthbar;
    Vector3 epos;
    bool damage, dead;
    bool HBTurnedOff = false;
    float EnemyMaxHealth, EnemyCurrentHealth;
    float BaseDamage;
    float Armor = 1.0f;
    float Speed = 2.75f;
    float Rotation = 1.1f;
    bool dying;
    float secondsdying;
    AudioSource Audio;

    float dist, TempSpeed, TempArmor, TempRotation;

    // Use this for initialization
    void Start()
    {
        // Fetched once here; Attack plays it on every shot.
        Audio = transform.GetComponent<AudioSource>();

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

        if (ModeNormal == true)
        {
            // Base 100 grows 10% per level: level 3 gives 130, and a boss gets 390.
            EnemyMaxHealth = (LevelControl.CURLEVEL * 0.1f + 1) * 100;
            EnemyCurrentHealth = EnemyMaxHealth;
        }

        if (ModeBoss == true || ModeNormalBoss == true)
        {
            transform.localScale *= 3.2f;
            gameObject.tag = "emeleeBoss";
            EnemyMaxHealth = (LevelControl.CURLEVEL * 0.1f + 1) * 100 * 3;
            EnemyCurrentHealth = EnemyMaxHealth;
            // A boss reloads in 6 s, or 4.5 s under BossMode once Attack applies its 0.75 factor.
            AttackInterval = AttackInterval * 2;
        }

        transform.LookAt(Move.DWPOSITION);
        // Gives Update a distance before any FixedUpdate has measured one.
        dist = Vector3.Distance(Move.DWPOSITION, transform.position);
        Healthbar = gameObject.transform.Find("EnemyHealthBar");
    }

    private void FixedUpdate()
    {
        //look on Player
        Quaternion lookOnLook = Quaternion.LookRotation(Move.DWPOSITION - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookOnLook, TempRotation * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);

        // check distance DWposition - Eposition 
        dist = Vector3.Distance(Move.DWPOSITION, transform.position);
        // Movement stops inside 35 units. At exactly 35 this branch and the firing check in Update
        // are both true.
        if (dist >= AttackDistance)
        {
            transform.Translate(0, 0, TempSpeed * Time.deltaTime);
        }
    }

    // Update is called once per frame
    void Update()
    {
        Health();
        if (dying == true)
        {
            secondsdying += Time.deltaTime;
            // Bosses touched by HelperM die 1 s later.
            if (secondsdying > 1f)
            {
                dying = false;
                dead = true;
            }
        }
        // Below 1 rather than at zero, so a fractional remainder also counts as dead.
        if (EnemyCurrentHealth < 1 || dead == true)
        {
            Kill();
        }

        // The timer keeps falling while out of range and starts at zero, so the worm fires on the
        // first frame it is within range.
        AttackIntervalTemp -= Time.deltaTime;
        if (AttackIntervalTemp <= 0 && dist <= AttackDistance)
        {
            Attack();
        }
}

    void Attack()
    {
        Audio.Play();
        // Spawned with identity rotation rather than the worm's facing; only the force below gives
        // it a direction.
        Transform AttackBall = Instantiate(bullitPrefab, transform.Find("spawnPoint").transform.position, Quaternion.identity);
        // The tag is set before the projectile's Start runs. Normal shots are tagged efball, which
        // EnergyBall and Fireball destroy on contact. Boss shots are tagged efballBoss and tripled
        // in size, and a projectile carrying Fireball keeps that tag for 4 s.
        if (ModeNormal == true) { 
        AttackBall.gameObject.tag = "efball";
        }
        if (ModeBoss == true || ModeNormalBoss == true)
        {
            AttackBall.gameObject.tag = "efballBoss";
            AttackBall.transform.localScale *= 3f;
        }
    // The force is applied along the worm's forward axis at the moment of firing, using AddForce's
    // default mode.
    AttackBall.GetComponent<Rigidbody>().AddForce(transform.forward * AttackSpeed);

        // Reload: normal 3 s, BossMode 6 * 0.75 = 4.5 s, and a boss spawned while
        // LevelControl.BossAlive was set waits 6 s.
        if (ModeBoss == true)
        {
            AttackIntervalTemp = AttackInterval * 0.75f;
        }
        else
        {
            AttackIntervalTemp = AttackInterval;
        }
    }


    void Health()
    {
        // SetActive runs only when the saved setting and the bar's state disagree. While hidden,
        // the bar keeps its last size.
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
            // Full health gives z = 1.25; 65 of 130 gives 0.625.
            float calc_Health = EnemyCurrentHealth / EnemyMaxHealth;
            Healthbar.transform.localScale = new Vector3(0.1f, 0.1f, 1.25f * (calc_Health));
        }

        // At level 3, speed 2.75 becomes 3.575 and armour becomes 1.3.
        TempSpeed = Speed * (1f + 0.1f * LevelControl.CURLEVEL);
        TempArmor = Armor * (1f + 0.1f * LevelControl.CURLEVEL);
        TempRotation = Rotation * (1f + 0.1f * LevelControl.CURLEVEL);
    }

    void DamageFromPlayer()
    {
        if (damage == true)
        {
            // Integer Random.Range gives 1 to 99 here. A crit multiplies the roll by CCritDamage
            // when critR is at or under CCritRate.
            float critR = UnityEngine.Random.Range(1, 100);
            float critC;
            if (critR <= MainCharacter.CCritRate)
                critC = MainCharacter.CCritDamage;
            else
                critC = 1;
            // The damage spread is BaseDamage to 1.25 * BaseDamage, times the player multipliers,
            // divided by level-scaled armour.
            float dCalc = (UnityEngine.Random.Range(BaseDamage, BaseDamage * 1.25f) * MainCharacter.CDamage * critC * MainCharacter.StoreStrongerWeapons) / TempArmor;
            EnemyCurrentHealth -= dCalc;
            // Cleared so a single trigger entry applies one roll only.
            damage = false;
        }
    }

    public void Kill()
    {

        // A normal kill gives 1 coin, 4 score and 4 base XP; a boss gives 2 coins, 9 score and 9
        // base XP, each scaled by the store and low-level XP modifiers and saved immediately.
        if (ModeNormal == true)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + 1f);
            MainCharacter.SCORE += 4;
            MainCharacter.CURXP += (4 * MainCharacter.StoreExpirenceModifier) * GameControl.Instance.LowLevelXPModifier;
            PlayerPrefs.SetFloat("CurrentXP", MainCharacter.CURXP);
        }
        if (ModeBoss == true || ModeNormalBoss == true)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + 2f);
            MainCharacter.SCORE += 9;
            MainCharacter.CURXP += (9 * MainCharacter.StoreExpirenceModifier) * GameControl.Instance.LowLevelXPModifier;
            PlayerPrefs.SetFloat("CurrentXP", MainCharacter.CURXP);
        }

        // The spawn and kill counters move for normal and BossMode kills only.
        if (ModeNormal == true || ModeBoss == true)
        {
            LevelControl.Summon++;
            LevelControl.TempKillCount++;
            LevelControl.KillCount++;
        }

        // A boss that spawned while LevelControl.BossAlive was set reports its death through
        // DeadBossBool. The achievement is sent only when the local user is signed in.
        if (ModeNormalBoss == true)
        {
            if (Social.localUser.authenticated)
            {
                GPServices.Instance.AchievementKillBoss();
            }
            LevelControl.DeadBossBool = true;
        }

        Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider hit)
    {
        // The projectile tags map to base damages of 75, 50 and 30 before the shared roll. The
        // other tags either flag death or change health directly.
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
                if (ModeNormal == true)
                {
                    dead = true;
                }
                else if (ModeBoss == true || ModeNormalBoss == true)
                {
                    // Halving 390 boss health leaves 195. Exact halves from odd totals go to the
                    // even neighbour under Mathf.Round.
                    EnemyCurrentHealth = Mathf.Round(EnemyCurrentHealth / 2);
                }
                break;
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
                    dying = true;
                }
                break;
            default:
                break;
        }
    }
}
