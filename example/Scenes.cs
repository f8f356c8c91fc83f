// The host's part: builds scenes 0 to 3 from the game's own classes, as the Unity editor's
// scene files would. Art and sound are blank placeholders.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Enemy puts this layer on every enemy prefab, and Instantiate copies it to each spawned
    /// enemy. The host skips a trigger pair when its two layers were passed together to
    /// Physics.IgnoreLayerCollision.
    /// </summary>
    public const int EnemyLayer = 8;

    /// <summary>
    /// Each builder runs when the host switches to its index, after the old scene's non-persistent
    /// roots are removed. Awake and OnEnable of every script added meanwhile wait until the builder
    /// returns, so all wiring below is done before any script wakes.
    /// </summary>
    public static void Register()
    {
        Host.AddScene(0, Preload);
        Host.AddScene(1, () => Make("TempMainScreen").AddComponent<TempMainScreen>());
        Host.AddScene(2, Arena);
        Host.AddScene(3, () => Make("MainMenu").AddComponent<MainMenu>());
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T With<T>(GameObject parent, string name) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// The host treats this collider as a trigger sphere and scales the radius by the object's
    /// largest world scale when testing overlaps.
    /// </summary>
    static void Body(GameObject go, float radius)
    {
        go.AddComponent<Collider>().radius = radius;
    }

    /// <summary>Gives every unset UI field of a script (Text, Image, Slider, GameObject) a child object of its own.</summary>
    static void Fill(Component script)
    {
        // Only public instance fields are filled, and fields of other types stay as they are. Each
        // new child is active and named after its field; for example, LevelControl's CoinsText
        // becomes a child called CoinsText.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields set before the call are kept, so parts wired in advance survive. The
            // reparenting after each call only moves children that Fill made.
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(GameObject)) f.SetValue(script, Make(f.Name, script.gameObject));
            else if (f.FieldType == typeof(Text)) f.SetValue(script, With<Text>(script.gameObject, f.Name));
            else if (f.FieldType == typeof(Image)) f.SetValue(script, With<Image>(script.gameObject, f.Name));
            else if (f.FieldType == typeof(Slider)) f.SetValue(script, With<Slider>(script.gameObject, f.Name));
        }
    }

    static void Preload()
    {
        // Scene 0 builds what outlives scene changes. GameControl's Awake calls DontDestroyOnLoad,
        // which keeps its root and so the three menu panels made as its children.
        Make("Preloader").AddComponent<PreloaderScript>();

        GameObject control = Make("GameControl");
        GameControl game = control.AddComponent<GameControl>();
        control.AddComponent<GPServices>();
        control.AddComponent<AdManager>();
        control.AddComponent<IAPManager>();

        game.OptionsMenu = Make("Options", control);
        Fill(game.OptionsMenu.AddComponent<Options>());
        game.StoreMenu = Make("Store", control);
        Store store = game.StoreMenu.AddComponent<Store>();
        Fill(store);
        // Each price text goes under its price object, so hiding the object also takes the text
        // out of activeInHierarchy, which the printed panel texts filter on.
        store.HelperWPrice.transform.parent = store.HelperWormPriceObject.transform;
        store.BiggerWPrice.transform.parent = store.BiggerWeaponPriceObject.transform;
        store.FasterWPrice.transform.parent = store.FasterWeaponPriceObject.transform;
        // The scene's fixed labels: the points each pack grants and the price each button charges.
        store.SPfive.text = "Stat Points +1"; store.SPten.text = "Stat Points +5"; store.SPtwentyfive.text = "Stat Points +10";
        store.SPfivePrice.text = "700"; store.SPtenPrice.text = "3000"; store.SPtwentyfivePrice.text = "5000"; store.XPMPrice.text = "7500";
        store.HelperWPrice.text = "10000"; store.BiggerWPrice.text = store.StrongerWPrice.text = store.FasterWPrice.text = "5000";
        store.StrongerWPrice.transform.parent = store.StrongerWeaponPriceObject.transform;
        game.PurchaseCoinsMenu = Make("PurchaseCoins", control);
        game.PurchaseCoinsMenu.AddComponent<PurchaseCoins>();
        // The panels start hidden, so their scripts are not woken when the builder ends. Each
        // wakes on its first SetActive(true), which GameControl.Update does once the matching flag
        // is set.
        game.OptionsMenu.SetActive(false);
        game.StoreMenu.SetActive(false);
        game.PurchaseCoinsMenu.SetActive(false);

        GameObject music = Make("Music");
        music.AddComponent<MusicControl>().MusicAudio = music.AddComponent<AudioSource>();
        // DontDestroyOnLoad marks the root as kept, so this object is skipped when later scenes
        // clear the old roots.
        Object.DontDestroyOnLoad(music);
        GameObject effects = Make("Effects");
        effects.AddComponent<EffectsControl>().EffectsAudio = effects.AddComponent<AudioSource>();
        Object.DontDestroyOnLoad(effects);
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        // A prefab stays in the object list but outside the scene: it gets no messages or triggers
        // and searches miss it. As a non-persistent root, it is still removed at the next scene
        // switch.
        GameObject go = Host.Prefab(Make(name));
        go.tag = tag;
        return go;
    }

    static GameObject Projectile<T>(string name, float radius, float mass) where T : Component, new()
    {
        GameObject go = Prefab(name);
        go.AddComponent<T>();
        Body(go, radius);
        // A mass of 0, as the Bomb has, means no Rigidbody, so the host never moves that
        // projectile by velocity.
        if (mass > 0) go.AddComponent<Rigidbody>().mass = mass;
        return go;
    }

    static T Enemy<T>(string name) where T : Component, new()
    {
        GameObject go = Prefab(name);
        go.layer = EnemyLayer;
        Body(go, 1f);
        Make("EnemyHealthBar", go, 0, 1.5f, 0);
        return go.AddComponent<T>();
    }

    static void Arena()
    {
        GameObject player = Make("DeathWorm", null, 0, 1, 0);
        player.tag = "DeathWorm";
        Move move = player.AddComponent<Move>();
        MainCharacter character = player.AddComponent<MainCharacter>();
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        Body(player, 1f);
        // The fire points are children at rising height and reach (2, 2.5 and 3 ahead), so they
        // turn and move with the player.
        move.SpawnPointFireballB1 = Make("SpawnPointFireballB1", player, 0, 0, 2f).transform;
        move.SpawnPointFireballB2 = Make("SpawnPointFireballB2", player, 0, 0.5f, 2.5f).transform;
        move.SpawnPointFireballB3 = Make("SpawnPointFireballB3", player, 0, 1f, 3f).transform;
        move.SpawnPointEnergyBallB1 = Make("SpawnPointEnergyBallB1", player, 0, 0, 2f).transform;
        move.SpawnPointEnergyBallB2 = Make("SpawnPointEnergyBallB2", player, 0, 0.5f, 2.5f).transform;
        move.SpawnPointEnergyBallB3 = Make("SpawnPointEnergyBallB3", player, 0, 1f, 3f).transform;
        move.Fireball = Projectile<Fireball>("Fireball", 0.3f, 1).transform;
        move.Electric = Projectile<EnergyBall>("EnergyBall", 0.4f, 1).transform;
        move.Bomb = Projectile<Bomb>("Bomb", 0.5f, 0).transform;
        move.FireballSound = new AudioClip();
        move.EnergyBallSound = new AudioClip();
        move.BombSound = new AudioClip();
        character.Deathworm = player;
        Fill(character);

        // All three enemy kinds share this one explosion prefab. It lies outside each enemy's
        // tree, so an enemy copied by Instantiate still points at this prefab, not at a copy.
        Transform explosion = Prefab("Explosion").transform;
        EvilWormMelee melee = Enemy<EvilWormMelee>("EvilWormMelee");
        melee.explosion = explosion;
        EvilWormSpell spell = Enemy<EvilWormSpell>("EvilWormSpell");
        spell.explosion = explosion;
        spell.gameObject.AddComponent<AudioSource>();
        Make("spawnPoint", spell.gameObject, 0, 0, 2.5f);
        spell.bullitPrefab = Projectile<Fireball>("EnemyFireball", 0.3f, 0.5f).transform;
        EvilWormRanged ranged = Enemy<EvilWormRanged>("EvilWormRanged");
        ranged.explosion = explosion;
        ranged.gameObject.AddComponent<AudioSource>();
        Make("spawnPoint1", ranged.gameObject, -0.5f, 0, 2.5f);
        Make("spawnPoint2", ranged.gameObject, 0.5f, 0, 2.5f);
        ranged.bullitPrefab = Projectile<Bullet>("Bullet", 0.2f, 1).transform;

        GameObject level = Make("LevelControl");
        LevelControl control = level.AddComponent<LevelControl>();
        control.Deathworm = player;
        // Each helper is a prefab tagged with its own name, following the scene's player. That
        // reference lies outside the helper's tree, so every copy follows the same player.
        control.HelperM = Helper("HelperM", player);
        control.HelperS = Helper("HelperS", player);
        control.HelperR = Helper("HelperR", player);
        control.EnemyMeleeTransform = melee.transform;
        control.EnemySpellTransform = spell.transform;
        control.EnemyRangedTransform = ranged.transform;
        // Color32 becomes Color by dividing each byte by 255: 255 gives 1 and 200 gives about
        // 0.78, so the upgrade colour is orange against white.
        control.AttackButtonColor = new Color32(255, 255, 255, 255);
        control.AttackUpgradeButtonColor = new Color32(255, 200, 0, 255);
        Fill(control);
        // The countdown text goes under CountDownUI, so hiding that UI hides the text too.
        control.CountDownText.transform.parent = control.CountDownUI.transform;

        Make("Camera", null, 0, 6, -10).AddComponent<SmoothFollow>().Target = player;
        GameObject platform = Make("SpawnPlatform");
        GameObject platformTrigger = Make("Trigger", platform);
        // The platform's trigger is a radius-2 sphere on the child, so overlap messages reach
        // SpawnPlatform on that child only.
        platformTrigger.AddComponent<SpawnPlatform>();
        Body(platformTrigger, 2f);
    }

    static GameObject Helper(string tag, GameObject player)
    {
        GameObject go = Prefab(tag, tag);
        go.AddComponent<LookAtFollow>().mtarget = player.transform;
        Body(go, 1f);
        return go;
    }
}
