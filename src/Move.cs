/*
 * Drives the player character. FixedUpdate turns and moves it from both keyboard and on-screen
 * axes, pulls it back within 55 units of the world origin horizontally and above height 0.7, and
 * plays out a short knockback. Update publishes the position in the static DWPOSITION, fires
 * weapons through Attack, and turns a knockback request from OnTriggerEnter into an active one.
 * Trigger hits from tagged enemy objects lower MainCharacter.CURHP. The public Attack... methods
 * set static flags that Attack treats like held keys, so on-screen buttons fire the same way as
 * keys 1, 2 and 3.
 */
using UnityEngine; 
using UnityStandardAssets.CrossPlatformInput; 
using UnityEngine.SceneManagement; 
public class Move : MonoBehaviour 
{ 
    /// <summary>
    /// Forward speed in units per second before MainCharacter.CSpeed and the vertical axis scale
    /// it.
    /// </summary>
    private float speed = 8.0f; 
    /// <summary>
    /// Degrees turned per physics step at full horizontal input, before turnFactor scales it.
    /// </summary>
    private float rotateSpeed = 1.0f; 
    public Transform Fireball; 
    public Transform Electric; 
    public Transform Bomb; 
    public AudioClip FireballSound; 
    public AudioClip EnergyBallSound; 
    public AudioClip BombSound; 
    /// <summary>
    /// Cooldowns in seconds; after each shot Attack reloads the matching counter with one of these,
    /// so holding key 1 fires a fireball volley every 0.4 s.
    /// </summary>
    private float FireBallAttackInterval = 0.4f; 
    private float EnergyBallAttackInterval = 0.3f; 
    private float BombAttackInterval = 1.0f; 
    /// <summary>
    /// Static, so every Move instance shares these flags. The public Attack... methods set and
    /// clear them, and a true flag keeps firing at the cooldown rate until the matching Stop method
    /// clears it.
    /// </summary>
    private static bool AttackFireBallBool = false; 
    private static bool AttackEnergyBallBool = false; 
    private static bool AttackBombBool = false; 
    /// <summary>
    /// Seconds left before each weapon may fire again, also static and shared. Attack subtracts the
    /// frame time every frame with no lower bound, so an idle counter goes negative, and any value
    /// at or below zero allows a shot.
    /// </summary>
    private static float CounterAttackFireBall = 0.0f; 
    private static float CounterAttackEnergyBall = 0.0f; 
    private static float CounterAttackBomb = 0.0f; 
    /// <summary>
    /// Spawn points chosen by the StoreBiggerWeapons preference value 1, 2 or 3.
    /// </summary>
    public Transform SpawnPointFireballB1; 
    public Transform SpawnPointFireballB2; 
    public Transform SpawnPointFireballB3; 
    public Transform SpawnPointEnergyBallB1; 
    public Transform SpawnPointEnergyBallB2; 
    public Transform SpawnPointEnergyBallB3; 
    /// <summary>
    /// World position of this object as of the last Update; FixedUpdate also clamps from this
    /// value.
    /// </summary>
    public static Vector3 DWPOSITION;  
    /// <summary>
    /// Holds this object's own Transform, captured in Start, so Update can copy its position every
    /// frame.
    /// </summary>
    private Transform DWPOSITIONTEMP;        
    /// <summary>
    /// OnTriggerEnter raises KnockBack, Update turns it into BeingKnockedBack, and seconds counts
    /// how long the knockback has run.
    /// </summary>
    private bool KnockBack = false; 
    private bool BeingKnockedBack = false; 
    private float seconds = 0; 
    private CharacterController controller; 
    /// <summary>
    /// Hold the most recently spawned projectiles; each new shot overwrites them.
    /// </summary>
    private Transform Fireball1; 
    private Transform Fireball2; 
    private Transform Fireball3; 
    private Transform EnergyBall; 
    private Transform Bomb01; 
    private AudioSource Audio; 
    // Use this for initialization 
    void Start () 
    { 
        Audio = GetComponent<AudioSource>(); 
        // Stops physics collisions between objects that are both on layer 8.
        Physics.IgnoreLayerCollision(8, 8); 
        // Start runs before the first Update, so DWPOSITIONTEMP is set before Update reads it.
        DWPOSITIONTEMP = this.transform; 
        controller = GetComponent<CharacterController>(); 
    } 
     
    void FixedUpdate () 
	{ 
        // Turning grows with speed. CSpeed 1 gives factor 1, and CSpeed 5 gives (5 - 1) / 4 + 1 =
        // 2.
        float turnFactor = (MainCharacter.CSpeed - 1) / 4 + 1; 
        // Touch and keyboard axes are applied one after the other, so both turns add up in the
        // same step.
        transform.Rotate(0, CrossPlatformInputManager.GetAxis("Horizontal") * rotateSpeed*turnFactor, 0); 
        transform.Rotate(0, Input.GetAxis("Horizontal") * rotateSpeed*turnFactor, 0); 
        Vector3 forward = transform.TransformDirection(Vector3.forward); 
        // Each speed goes to its own SimpleMove call, so touch and keyboard movement add together.
        // SimpleMove applies gravity itself and ignores the y of its argument.
        float touchSpeed = speed * MainCharacter.CSpeed * CrossPlatformInputManager.GetAxis("Vertical"); 
        float keySpeed = speed * MainCharacter.CSpeed * Input.GetAxis("Vertical"); 
        controller.SimpleMove(forward * keySpeed); 
        controller.SimpleMove(forward * touchSpeed); 
            // Splits DWPOSITION into height and horizontal parts and caps the horizontal distance
            // from the world origin at 55, keeping the height. Example: (60, 1, 80) has horizontal
            // length 100, is scaled to (33, 0, 44) and becomes (33, 1, 44).
            Vector3 HeightOnly = new Vector3(0, 0, 0); 
            HeightOnly.y = Move.DWPOSITION.y; 
            Vector3 HorizontalPosition = Move.DWPOSITION - HeightOnly; 
            HorizontalPosition = Vector3.ClampMagnitude(HorizontalPosition, 55); 
            Vector3 ClampDWPosition = HeightOnly + HorizontalPosition; 
            // Only snaps when the clamp changed something. The value comes from the last Update,
            // so a snap also replaces this step's SimpleMove displacement.
            if (Move.DWPOSITION != ClampDWPosition) 
            { 
                transform.position = ClampDWPosition; 
            } 
        // Keeps the character at or above height 0.7.
        if (transform.position.y < 0.7f) 
            { 
                transform.position = new Vector3(transform.position.x, 0.7f, transform.position.z); 
            } 
        // Knockback lasts while seconds is under 0.25. In FixedUpdate Time.deltaTime is the fixed
        // step, so the Translate moves 9 units per second up and 20 per second backward in local
        // space, about 2.25 up and 5 back in total, away from whatever OnTriggerEnter made it
        // face.
        if(BeingKnockedBack == true) 
            { 
            seconds = seconds + Time.deltaTime; 
                if(seconds < 0.25f) 
                { 
                    transform.Translate(0f, 3f * Time.deltaTime * 3, -5f * Time.deltaTime * 4);
                    // Zeroes the x rotation, which LookAt may have tilted, while keeping the y and
                    // z angles.
                    transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, transform.eulerAngles.z); 
                } 
                else 
                { 
                    // Ends the knockback; Update resets seconds when the next one starts.
                    BeingKnockedBack = false; 
                } 
            } 
         
    } 
    void Update() 
    { 
        // Publishes the position before Attack runs and before the next FixedUpdate clamps from
        // it.
        DWPOSITION = DWPOSITIONTEMP.transform.position; 
        Attack(); 
        // Turns the trigger's request into an active knockback and restarts its timer.
        if (KnockBack == true) 
        { 
            KnockBack = false; 
            BeingKnockedBack = true; 
            seconds = 0; 
        } 
    } 
    void Attack() 
    { 
        // Fallback spawn position. The fireball and energy branches below may overwrite it, and
        // the bomb spawns at the last value set: the energy spawn point, the fireball spawn point
        // or this position, depending on which counters were ready.
        Vector3 characterPosition = this.transform.position; 
        // StoreBiggerWeapons 1, 2 or 3 selects the spawn point; any other value logs an error and
        // keeps the previous position.
        float BiggerWeaponSpawnValue = PlayerPrefs.GetFloat("StoreBiggerWeapons"); 
        // All three counters tick down every frame, even while their weapon is not used.
        CounterAttackFireBall -= Time.deltaTime; 
        CounterAttackEnergyBall -= Time.deltaTime; 
        CounterAttackBomb -= Time.deltaTime; 
        if (CounterAttackFireBall <= 0.0f) 
        { 
            if (BiggerWeaponSpawnValue == 1) 
            { 
                characterPosition = SpawnPointFireballB1.position; 
            } 
            else if (BiggerWeaponSpawnValue == 2) 
            { 
                characterPosition = SpawnPointFireballB2.position; 
            } 
            else if (BiggerWeaponSpawnValue == 3) 
            { 
                characterPosition = SpawnPointFireballB3.position; 
            } 
            else 
            { 
                Debug.LogError("Move: Failed to Select Fireball Spawn Point!"); 
            } 
             
            // Key 1 is polled as held, so holding it fires each time the cooldown ends. The
            // counter is only reloaded when a shot is actually fired.
            if (Input.GetKey("1") || AttackFireBallBool) 
            { 
                Audio.clip = FireballSound; 
                Audio.Play(); 
                Fireball1 = Instantiate(Fireball, characterPosition, transform.rotation); 
                // Scale and push both use MainCharacter multipliers; the force is 3000 times
                // StoreFasterWeapons along the ball's own forward.
                Fireball1.transform.localScale *= MainCharacter.StoreBiggerWeapons; 
                Fireball1.gameObject.tag = "ffball"; 
                Fireball1.GetComponent<Rigidbody>().AddForce(Fireball1.transform.forward * 3000 * MainCharacter.StoreFasterWeapons);  
                CounterAttackFireBall = FireBallAttackInterval; 
                // With the FireBall preference at 1, two more balls are added and yawed 15 degrees
                // to each side, giving a three-way spread.
                if (PlayerPrefs.GetFloat("FireBall") == 1.0f) 
                { 
                    Fireball2 = Instantiate(Fireball, characterPosition, transform.rotation); 
                    Fireball3 = Instantiate(Fireball, characterPosition, transform.rotation); 
                    Fireball2.transform.localScale *= MainCharacter.StoreBiggerWeapons; 
                    Fireball3.transform.localScale *= MainCharacter.StoreBiggerWeapons; 
                    Fireball2.gameObject.tag = "ffball"; 
                    Fireball3.gameObject.tag = "ffball"; 
                    Fireball2.gameObject.transform.Rotate(Vector3.up * 15); 
                    Fireball3.gameObject.transform.Rotate(Vector3.down * 15); 
                    Fireball2.GetComponent<Rigidbody>().AddForce(Fireball2.transform.forward * 3000 * MainCharacter.StoreFasterWeapons); 
                    Fireball3.GetComponent<Rigidbody>().AddForce(Fireball3.transform.forward * 3000 * MainCharacter.StoreFasterWeapons); 

                } 
            } 
        } 
        if (CounterAttackEnergyBall <= 0.0f) 
        { 
            if (BiggerWeaponSpawnValue == 1) 
            { 
                characterPosition = SpawnPointEnergyBallB1.position; 
            } 
            else if (BiggerWeaponSpawnValue == 2) 
            { 
                characterPosition = SpawnPointEnergyBallB2.position; 
            } 
            else if (BiggerWeaponSpawnValue == 3) 
            { 
                characterPosition = SpawnPointEnergyBallB3.position; 
            } 
            else 
            { 
                Debug.LogError("Move: Failed to Select Energy Ball Spawn Point!"); 
            } 
      
            // Energy cost depends on the ElectricBall preference: level 1 needs and spends 10
            // CUREP, level 2 needs and spends 20. Only one preference check can match, so at most
            // one ball fires per cooldown.
            if (MainCharacter.CUREP >= 10f) 
            { 
                if (PlayerPrefs.GetFloat("ElectricBall") == 1.0f) 
                { 
                    if (Input.GetKey("2") || (AttackEnergyBallBool))
                    { 
                        Audio.clip = EnergyBallSound; 
                        Audio.Play(); 
                        EnergyBall = Instantiate(Electric, characterPosition, transform.rotation); 
                        EnergyBall.gameObject.tag = "feball"; 
                        EnergyBall.transform.localScale *= MainCharacter.StoreBiggerWeapons; 
                        // Pushed along the player's forward, which matches the ball's since it
                        // spawned with the player's rotation.
                        EnergyBall.GetComponent<Rigidbody>().AddForce(transform.forward * 2000 * MainCharacter.StoreFasterWeapons);  
                        MainCharacter.CUREP -= 10f; 
                        CounterAttackEnergyBall = EnergyBallAttackInterval; 
                    } 
                } 
            } 
            if (MainCharacter.CUREP >= 20f) 
            { 
                if (PlayerPrefs.GetFloat("ElectricBall") == 2.0f) 
                { 
                    if (Input.GetKey("2") || (AttackEnergyBallBool))
                    { 
                        Audio.clip = EnergyBallSound; 
                        Audio.Play(); 
                        EnergyBall = Instantiate(Electric, characterPosition, transform.rotation); 
                        EnergyBall.gameObject.tag = "feball";
                        EnergyBall.transform.localScale *= MainCharacter.StoreBiggerWeapons; 
                        EnergyBall.GetComponent<Rigidbody>().AddForce(transform.forward * 2000 * MainCharacter.StoreFasterWeapons);  
                        MainCharacter.CUREP -= 20f; 
                        CounterAttackEnergyBall = EnergyBallAttackInterval; 
                    } 
                } 
            } 
        } 
        // Bombs spawn unrotated and get no force; Bomb preference 1 costs 50 CUREP and preference
        // 2 costs 75.
        if (CounterAttackBomb <= 0.0f) 
        { 
            if (MainCharacter.CUREP >= 50f) 
            { 
                if (PlayerPrefs.GetFloat("Bomb") == 1.0f) 
                { 
                    if (Input.GetKey("3") || (AttackBombBool))
                    { 
                        Audio.clip = BombSound; 
                        Audio.Play(); 
                        Bomb01 = Instantiate(Bomb, characterPosition, Quaternion.identity); 
                        Bomb01.transform.localScale *= MainCharacter.StoreBiggerWeapons; 
                        Bomb01.gameObject.tag = "Bomb"; 
                        MainCharacter.CUREP -= 50f; 
                        CounterAttackBomb = BombAttackInterval; 
                    } 
                } 
            } 
            if (MainCharacter.CUREP >= 75f) 
            { 
                if (PlayerPrefs.GetFloat("Bomb") == 2.0f) 
                { 
                    if (Input.GetKey("3") || (AttackBombBool))
                    { 
                        Audio.clip = BombSound;
                        Audio.Play();
                        Bomb01 = Instantiate(Bomb, characterPosition, Quaternion.identity);
                        Bomb01.transform.localScale *= MainCharacter.StoreBiggerWeapons;
                        Bomb01.gameObject.tag = "Bomb";
                        MainCharacter.CUREP -= 75;
                        CounterAttackBomb = BombAttackInterval;
                    } 
                } 
            } 
        } 
    }

    /// <summary>
    /// Public setters for the static attack flags; a flag left true keeps firing at the cooldown
    /// rate until its Stop method clears it.
    /// </summary>
    public void AttackFireball()
    {
        AttackFireBallBool = true;
    }
    public void AttackFireballStop()
    {
        AttackFireBallBool = false;
    }
    public void AttackEnergyBall()
    {
        AttackEnergyBallBool = true;
    }
    public void AttackEnergyBallStop()
    {
        AttackEnergyBallBool = false;
    }
    public void AttackBomb()
    {
        AttackBombBool = true;
    }
    public void AttackBombStop()
    {
        AttackBombBool = false;
    }
    /// <summary>
    /// Damage is roll * (1 + 0.1 * CURLEVEL) / CArmor, and the integer Random.Range excludes its
    /// upper bound. Example: emelee rolls 10 to 12, so a roll of 11 at level 5 with CArmor 2 costs
    /// 11 * 1.5 / 2 = 8.25 HP. Other tags do nothing.
    /// </summary>
    void OnTriggerEnter(Collider hit)	//Own HP Decrease 
    { 
        switch (hit.tag) 
        { 
           
            case "emelee": 
                // Melee hits turn the character toward the attacker and start a knockback that
                // pushes it away. Projectile hits below destroy the projectile and cause no
                // knockback.
                transform.LookAt(hit.transform.position); 
                KnockBack = true; 
                MainCharacter.CURHP -= Random.Range(10, 13) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
            case "emeleeBoss": 
                transform.LookAt(hit.transform.position); 
                KnockBack = true; 
                MainCharacter.CURHP -= Random.Range(50, 70) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
            case "efball": 
                Destroy(hit.gameObject); 
                MainCharacter.CURHP -= Random.Range(7, 10) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
            case "efballBoss": 
                Destroy(hit.gameObject); 
                MainCharacter.CURHP -= Random.Range(40, 60) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
            case "efballBossMode": 
                Destroy(hit.gameObject); 
                MainCharacter.CURHP -= Random.Range(40, 60) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
            case "ebullet": 
                Destroy(hit.gameObject); 
                MainCharacter.CURHP -= Random.Range(4, 7) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
            case "ebulletBoss": 
                Destroy(hit.gameObject); 
                MainCharacter.CURHP -= Random.Range(20, 30) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
            case "ebulletBossMode": 
                Destroy(hit.gameObject); 
                MainCharacter.CURHP -= Random.Range(20, 30) * (1 + 0.1f * LevelControl.CURLEVEL) / MainCharacter.CArmor; 
                break; 
        } 
    } 
    } 
