/*
 * Drives one ranged enemy that closes in on Move.DWPOSITION until it is within 50 units, then
 * stops and fires pairs of projectiles on a timer. Start chooses normal or boss handling from the
 * saved BossMode value and LevelControl.BossAlive. The boss handling triples health, enlarges the
 * body, doubles the attack interval and marks its shots as boss shots. Update refreshes the health
 * bar and level scaling, resolves death through Kill and counts down to Attack; FixedUpdate reads
 * the scaled values to turn and walk.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class EvilWormRanged : MonoBehaviour {

    /// <summary>
    /// Spawned twice per volley. Attack pushes it through its Rigidbody, so the prefab must have
    /// one.
    /// </summary>
    public Transform bullitPrefab;
    /// <summary>
    /// Seconds between volleys. AttackIntervalTemp counts down from this, and boss handling doubles
    /// it in Start.
    /// </summary>
    float AttackInterval = 3f;
    float AttackIntervalTemp;
    /// <summary>
    /// Force added once along the worm's facing to each shot, using AddForce's default mode.
    /// </summary>
    float AttackSpeed = 1500;
    /// <summary>
    /// The range where the worm stops walking and may fire. Both checks read the same dist value.
    /// </summary>
    float AttackDistance = 50f;
    bool ModeNormal = false, ModeNormalBoss = false, ModeBoss = false;
    public Transform explosion;
    Transform Healthbar;
    Vector3 epos;
    bool damage, dead;
    bool HBTurnedOff = false;
    float EnemyMaxHealth, EnemyCurrentHealth;
    float BaseDamage;
    float Armor = 1.0f;
    float Speed = 2.5f;
    float Rotation = 1f;
    bool dying;
    float secondsdying;
    /// <summary>
    /// The AudioSource on this object, played once per volley.
    /// </summary>
    AudioSource Audio;

    float dist, TempSpeed, TempArmor, TempRotation;

    // Use this for initialization
    void Start()
    {
        Audio = transform.GetComponent<AudioSource>();

        if (PlayerPrefs.GetFloat("BossMode") == 0 && LevelControl.BossAlive == false)
        {
            ModeNormal = true;
            // Normal handling tags this worm emelee, the same tag the melee worm uses, so scripts
            // that react to that tag treat both alike.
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
            // Base 110 grows 10% per level: level 2 gives 132, and a boss gets 396.
            EnemyMaxHealth = (LevelControl.CURLEVEL * 0.1f + 1) * 110;
            EnemyCurrentHealth = EnemyMaxHealth;
        }

        if (ModeBoss == true || ModeNormalBoss == true)
        {
            transform.localScale *= 3.2f;
            gameObject.tag = "emeleeBoss";
            EnemyMaxHealth = (LevelControl.CURLEVEL * 0.1f + 1) * 110 * 3;
            EnemyCurrentHealth = EnemyMaxHealth;
            // Boss volleys start out 6 s apart; Attack shortens that to 4.5 s under BossMode.
            AttackInterval = AttackInterval * 2;
        }

        transform.LookAt(Move.DWPOSITION);
        // Seeded here so Update has a distance before the first FixedUpdate runs.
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
        // This >= and the <= in Update overlap at exactly 50, so at that distance the worm both
        // moves and may fire.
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
            // The delayed death here takes 1 s, against 3 s for the melee worm.
            if (secondsdying > 1f)
            {
                dying = false;
                dead = true;
            }
        }
        // Death triggers below 1 health rather than at zero, so a remainder under one point also
        // ends the worm.
        if (EnemyCurrentHealth < 1 || dead == true)
        {
            Kill();
        }

        // The countdown runs every frame, in range or not. It starts at zero and goes negative
        // while the worm walks in, so the first volley comes as soon as the worm is in range.
        AttackIntervalTemp -= Time.deltaTime;
        if (AttackIntervalTemp <= 0 && dist <= AttackDistance)
        {
            Attack();
        }
    }

    void Attack()
    {
        Audio.Play();
        // Both spawn points are child objects looked up by name on each volley. Shots take the
        // worm's current rotation.
        Transform bullet1 = Instantiate(bullitPrefab, transform.Find("spawnPoint1").transform.position, transform.rotation);
        Transform bullet2 = Instantiate(bullitPrefab, transform.Find("spawnPoint2").transform.position, transform.rotation);

        // The tags are set after Instantiate returns. A projectile's Start runs later, so
        // tag-based lifetimes, such as Bullet's 3 s for ebulletBoss, see the new tag.
        if (ModeNormal == true) { 
        bullet1.gameObject.tag = "ebullet";
        bullet2.gameObject.tag = "ebullet";
        }
        if (ModeBoss == true || ModeNormalBoss == true)
        {
            bullet1.gameObject.tag = "ebulletBoss";
            bullet2.gameObject.tag = "ebulletBoss";
            bullet1.transform.localScale *= 6f;
            bullet2.transform.localScale *= 6f;
        }

        bullet1.GetComponent<Rigidbody>().AddForce(transform.forward * AttackSpeed);
        bullet2.GetComponent<Rigidbody>().AddForce(transform.forward * AttackSpeed);

        // Timer reset: normal 3 s, BossMode 6 * 0.75 = 4.5 s, and a boss spawned while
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
        // The bar is shown or hidden only when the saved setting changes and resized only while
        // shown. The level-scaled stats are recomputed on every call.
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
            // z is 1.25 at full health and shrinks in proportion: 66 of 132 gives 0.625.
            Healthbar.transform.localScale = new Vector3(0.1f, 0.1f, 1.25f * (calc_Health));
        }

        // At level 2, speed 2.5 becomes 3 and armour becomes 1.2, which divides every hit.
        TempSpeed = Speed * (1f + 0.1f * LevelControl.CURLEVEL);
        TempArmor = Armor * (1f + 0.1f * LevelControl.CURLEVEL);
        TempRotation = Rotation * (1f + 0.1f * LevelControl.CURLEVEL);
    }

    void DamageFromPlayer()
    {
        if (damage == true)
        {
            // critR is an integer from 1 to 99 because integer Range excludes its maximum. A crit
            // happens when it is at or under CCritRate.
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
            // Reset so a single trigger entry is rolled only once.
            damage = false;
        }
    }

    public void Kill()
    {

        // A normal kill gives 1 coin, 5 score and 5 base XP; a boss gives 2 coins, 10 score and 10
        // base XP. Both are scaled by the store and low-level XP modifiers and saved at once.
        if (ModeNormal == true)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + 1f);
            MainCharacter.SCORE += 5;
            MainCharacter.CURXP += (5 * MainCharacter.StoreExpirenceModifier) * GameControl.Instance.LowLevelXPModifier;
            PlayerPrefs.SetFloat("CurrentXP", MainCharacter.CURXP);
        }
        if (ModeBoss == true || ModeNormalBoss == true)
        {
            PlayerPrefs.SetFloat("Coins", PlayerPrefs.GetFloat("Coins") + 2f);
            MainCharacter.SCORE += 10;
            MainCharacter.CURXP += (10 * MainCharacter.StoreExpirenceModifier) * GameControl.Instance.LowLevelXPModifier;
            PlayerPrefs.SetFloat("CurrentXP", MainCharacter.CURXP);
        }

        // Counters advance for normal and BossMode kills. A boss that spawned while
        // LevelControl.BossAlive was set reports through DeadBossBool and, for a signed-in user,
        // the achievement call.
        if (ModeNormal == true || ModeBoss == true)
        {
            LevelControl.Summon++;
            LevelControl.TempKillCount++;
            LevelControl.KillCount++;
        }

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
        // Hits are handled as in the melee worm: ffball, feball and fbullet roll from bases 75, 50
        // and 30; a bomb kills a normal worm and halves a boss's health; DeathWorm kills; HelperM
        // kills a normal worm or starts a boss's timer.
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
                    // Halving 396 boss health leaves 198; an odd health total gives an exact half
                    // that Mathf.Round sends to the even neighbour.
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
