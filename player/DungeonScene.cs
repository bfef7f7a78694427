using System;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The "Dungeon" scene: the combat controllers, the dungeon map and its camera, the player, the
/// HUD canvas, and the enemy prefabs that Resources.Load("Enemies/" + name) finds. The persistent
/// controllers (AppController, DataManager, Database, OnboardingController …) come from the login.
/// </summary>
public static class DungeonScene
{
    /// <summary>
    /// Every enemy class, registered at "Enemies/&lt;name&gt;" with that name as its NameEnemy (the
    /// dungeon model's asset_name): the class name, KasaObake for KasaObakeController.
    /// </summary>
    public static readonly Type[] EnemyTypes =
    {
        typeof(Akki), typeof(Ayakashi), typeof(BarrelCoin), typeof(BombEnemy), typeof(Hiderigami),
        typeof(Kappa), typeof(KasaObakeController), typeof(Katawaguruma), typeof(Masuku), typeof(Ningyo),
        typeof(Orochi), typeof(PayaSako), typeof(PlayerBot), typeof(Ranpu), typeof(SpiderWood),
        typeof(Tanuki), typeof(Tengu), typeof(Tsukurite), typeof(Yamata), typeof(YukiOnna), typeof(Yurei),
    };

    public static string EnemyName(Type type)
    {
        return type == typeof(KasaObakeController) ? "KasaObake" : type.Name;
    }

    public static void Build()
    {
        GameObject damageNumber = Engine.Asset("DamageNumb", go => go.AddComponent<MovingText>());
        foreach (Type type in EnemyTypes)
        {
            Resources.Register("Enemies/" + EnemyName(type), EnemyPrefab(type, damageNumber));
        }

        new GameObject("FmodDungeonController").AddComponent<FmodDungeonController>();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        // The block transition goes first, so the player's FixedUpdate sees the block state.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BlockTransition>();
        Fighter(player, typeof(Player), damageNumber);

        GameObject combat = new GameObject("CombatGameController");
        CombatGameController cgc = combat.AddComponent<CombatGameController>();
        cgc._player = player;
        // ActivateTapTutorial and ResetAllTabs go through seven tutorial taps; the navigation
        // tutorial's chest shows an eighth (its tap hint, 7).
        cgc.TapsTutorial = new GameObject[8];
        for (int i = 0; i < cgc.TapsTutorial.Length; i++)
        {
            cgc.TapsTutorial[i] = Child(combat, "TapTutorial" + i);
            cgc.TapsTutorial[i].SetActive(false);
        }

        new GameObject("DungeonCombatController").AddComponent<DungeonCombatController>();
        ChestController chests = new GameObject("ChestController").AddComponent<ChestController>();
        Loot(chests);
        // The dungeon's chests, one of each kind, at "Chests/" + the floor's asset name.
        foreach (ChestType type in Enum.GetValues(typeof(ChestType)))
        {
            string name = "Chest" + type.ToString()[0] + type.ToString().Substring(1).ToLower();
            Resources.Register("Chests/" + name, Engine.Asset(name, go => go.AddComponent<Chest>()._ChestType = type));
        }
        new GameObject("ObjectManager").AddComponent<ObjectManager>();
        new GameObject("DungeonController").AddComponent<DungeonController>();
        new GameObject("DungeonCamera").AddComponent<DungeonCamera>();
        // The scenery; the onboarding's start takes slot 1 and its dungeon navigation slot 2.
        LevelSceneManager scenery = new GameObject("LevelSceneManager").AddComponent<LevelSceneManager>();
        for (int i = 0; i < 3; i++)
        {
            scenery.LevelScenes.Add(new LevelScene { Name = "Scenario" + i, Scene = new GameObject("Scenario" + i) });
        }
        new GameObject("ParticleController").AddComponent<ParticleController>();
        new GameObject("ArmoryController").AddComponent<ArmoryController>();

        GameObject canvas = new GameObject("CanvasDungeon");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<UIdetector>();
        canvas.AddComponent<ComboSystem>();
        UICombatController hud = canvas.AddComponent<UICombatController>();
        // The player's life bars carry their art, so `show` prints them (and their fill below 1).
        hud._Life = Child(canvas, "_Life");
        hud.LifeGreen = Bar(hud._Life, "LifeGreen");
        hud.LifeRed = Bar(hud._Life, "LifeRed");
        // The eight slots of the loot bags picked up.
        hud.Bags = new UnityEngine.UI.Image[8];
        for (int i = 0; i < hud.Bags.Length; i++)
        {
            hud.Bags[i] = Child(canvas, "Bag" + i).AddComponent<UnityEngine.UI.Image>();
            hud.Bags[i].gameObject.SetActive(false);
        }
        // The potion slots taken into the dungeon: a slot's button drinks its potion.
        cgc.Inventory = Child(canvas, "Inventory");
        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            int slot = i;
            GameObject button = Child(cgc.Inventory, "PotionSlot" + i);
            button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => CombatGameController.instance.UsePotion(slot));
            button.SetActive(AppController.instance.GetInventoryActive()[i] != null);
        }
        CanvasDungeonController cdc = canvas.AddComponent<CanvasDungeonController>();
        // The death screens, hidden until a death: a normal one leads back to the lobby; a cursed
        // one offers the resurrect (its price, the magatama held, the countdown) or giving up.
        cdc.Failed = Child(canvas, "Failed");
        Button(cdc.Failed, "ContinueFail", () => cgc.ContinueFail());
        cdc.Failed.SetActive(false);
        cgc.CursedFailed = Child(canvas, "CursedFailed");
        hud.ButtonResurrect = Button(cgc.CursedFailed, "ButtonResurrect", () => cgc.RebornPlayer());
        hud.MagatamaPrice = Child(cgc.CursedFailed, "MagatamaPrice").AddComponent<TMPro.TextMeshProUGUI>();
        hud.TotalMagatama = Child(cgc.CursedFailed, "TotalMagatama").AddComponent<TMPro.TextMeshProUGUI>();
        hud._TextCountdown = Child(cgc.CursedFailed, "_TextCountdown").AddComponent<TMPro.TextMeshProUGUI>();
        Button(cgc.CursedFailed, "NotRebornPlayer", () => cgc.NotRebornPlayer());
        cgc.CursedFailed.SetActive(false);
        // The cursed dungeon's NPC, hidden until leaving a floor summons it.
        cdc.NCPCursed = Child(canvas, "NPCCursed");
        cdc.NCPCursed.SetActive(false);
        cdc.npc = cdc.NCPCursed.AddComponent<NPCCursed>();
        GameObject overlay = Child(canvas, "OverlayParticles");
        overlay.AddComponent<OverlayParticles>();
        foreach (string effect in new[] { "Slash", "Tap", "BlockTap0", "BlockTap1", "BlockTap2", "StartFC", "LeftBar", "RightBar", "IdleFC", "TapAltar" })
        {
            Child(overlay, effect).AddComponent<ParticleSystem>();
        }
    }

    /// <summary>
    /// The player's animator controller (art not here) goes from IDLE to the block state once
    /// InitBlocking is set, as the block clip then holds the block until its end.
    /// </summary>
    public class BlockTransition : MonoBehaviour
    {
        void FixedUpdate()
        {
            Animator animator = GetComponent<Animator>();
            if (animator.GetBool("InitBlocking") && animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
                animator.Play("InitBlocking");
        }
    }

    /// <summary>
    /// The pickups a run drops: coins and essence that fly to their counters, the potion, and a bag
    /// of each rarity that flies to the bag slots.
    /// </summary>
    static void Loot(ChestController chests)
    {
        Resources.Register("Objects/Coins", Engine.Asset("Coins", go => go.AddComponent<CoinsSpawned>().isCoin = true));
        Resources.Register("Objects/Esencia", Engine.Asset("Esencia", go => go.AddComponent<CoinsSpawned>().Essence = true));
        chests.Potion = Engine.Asset("Potion", go =>
        {
            go.AddComponent<MeshRenderer>();
            go.AddComponent<CoinsSpawned>();
        });
        chests.ChestNormal = Bag("Common");
        chests.ChestMagic = Bag("Magic");
        chests.ChestRare = Bag("Rare");
        chests.ChestEncanted = Bag("Enchanted");
        chests.ChestDamned = Bag("Cursed");
        chests.ChestLegendary = Bag("Divine");
        chests.Bag = chests.ChestNormal;
    }

    static GameObject Bag(string rarity)
    {
        return Engine.Asset("Bag" + rarity, go =>
        {
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>();
            go.AddComponent<Animator>();
            go.AddComponent<bagmovement>().rarity = rarity;
        });
    }

    /// <summary>
    /// An enemy prefab: its class, its name, the tag AssignEnemy looks for, and its own parts.
    /// </summary>
    static GameObject EnemyPrefab(Type type, GameObject damageNumber)
    {
        return Engine.Asset(type.Name, go =>
        {
            go.tag = "Enemy";
            Fighter(go, type, damageNumber);
            Enemy enemy = (Enemy)go.GetComponent(type);
            enemy.NameEnemy = EnemyName(type);
            // The model's renderer holds the body materials the difficulty colours replace.
            enemy.Skeleton = Child(go, "Skeleton");
            enemy.Skeleton.AddComponent<SkinnedMeshRenderer>().materials = new[] { new Material(), new Material(), new Material() };
            // A ranged enemy's shot: the bullet asset with the projectile script its code instantiates.
            type.GetField("Bullet")?.SetValue(enemy, Engine.Asset("Bullet", bullet => bullet.AddComponent<ProjLoop>()));
            if (enemy is Orochi orochi)
            {
                orochi.Heads = new[] { Child(go, "Head0"), Child(go, "Head1"), Child(go, "Head2") };
            }
            if (enemy is YukiOnna yukiOnna)
            {
                yukiOnna.Spheres = new[] { Child(go, "Sphere0"), Child(go, "Sphere1"), Child(go, "Sphere2") };
            }
            if (enemy is PlayerBot bot)
            {
                for (int i = 0; i < bot.Elements.Length; i++)
                {
                    bot.Elements[i] = new Element();
                }
            }
        });
    }

    /// <summary>
    /// A fighter's parts the art would hold: its animator in IDLE, its altered states, the
    /// anchor of its damage numbers and the damage number prefab.
    /// </summary>
    internal static GameObject Fighter(GameObject go, Type type, GameObject damageNumber)
    {
        Character character = (Character)go.AddComponent(type);
        go.AddComponent<Animator>().Play("IDLE");
        character._AS = go.AddComponent<AlteredStates>();
        character._DamageNumb = damageNumber;
        Child(go, "DamageNumbPos");
        return go;
    }

    static UnityEngine.UI.Image Bar(GameObject parent, string name)
    {
        UnityEngine.UI.Image bar = Child(parent, name).AddComponent<UnityEngine.UI.Image>();
        bar.sprite = Resources.Load<Sprite>(name);
        return bar;
    }

    static GameObject Button(GameObject parent, string name, UnityEngine.Events.UnityAction click)
    {
        GameObject button = Child(parent, name);
        button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(click);
        return button;
    }

    internal static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }
}
