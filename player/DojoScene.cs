/*
 * Builds the dojo's scene objects in a fixed order. First come two assets sharing one damage
 * number asset: the damage number and a pole stick. Then the player, a first pole stick placed in
 * the scene, and the combat controller pointed at both. Controllers the dojo does not use are
 * created but left inactive. Last come the HUD canvas with its overlay effects and the
 * DojoController, which gets the pole stick asset, a spawn position and the slashes text.
 */
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// The "Dojo" scene (dungeon 5, DemoLoading.LoadDungeon): the player, a pole stick to slash and
/// DojoController, with the combat controllers the pole sticks call as in the dungeon scene. The
/// dojo has no dungeon: the armory, the scenery, the chests and the dungeon camera are there but
/// off.
/// </summary>
public static class DojoScene
{
    public static void Build()
    {
        GameObject damageNumber = Engine.Asset("DamageNumb", go => go.AddComponent<MovingText>());
        // This pole stick is an asset built by the same helper as the scene's first stick; it goes
        // to DojoController below, not to the combat controller.
        GameObject poleStick = Engine.Asset("PoleStick", go => PoleStick(go, damageNumber));

        new GameObject("FmodDungeonController").AddComponent<FmodDungeonController>();
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        // Unlike the dungeon's player, this one gets no BlockTransition, only the shared fighter
        // parts.
        GameObject player = DungeonScene.Fighter(new GameObject("Player") { tag = "Player" }, typeof(Player), damageNumber);
        GameObject spawn = new GameObject("PoleStickPosition");
        // A pole stick built straight into the scene, so CombatGameController has a current enemy
        // as soon as the scene is built.
        GameObject first = PoleStick(new GameObject("PoleStick"), damageNumber);

        GameObject combat = new GameObject("CombatGameController");
        CombatGameController cgc = combat.AddComponent<CombatGameController>();
        cgc._player = player;
        cgc._currentEnemy = first;
        // Seven tutorial taps here against the dungeon's eight; each starts hidden.
        cgc.TapsTutorial = new GameObject[7];
        for (int i = 0; i < cgc.TapsTutorial.Length; i++)
        {
            cgc.TapsTutorial[i] = DungeonScene.Child(combat, "TapTutorial" + i);
            cgc.TapsTutorial[i].SetActive(false);
        }

        new GameObject("DungeonCombatController").AddComponent<DungeonCombatController>();
        new GameObject("DungeonController").AddComponent<DungeonController>();
        new GameObject("ParticleController").AddComponent<ParticleController>();
        foreach (GameObject off in new[]
        {
            new GameObject("ArmoryController", typeof(ArmoryController)),
            new GameObject("ChestController", typeof(ChestController)),
            new GameObject("DungeonCamera", typeof(DungeonCamera)),
            new GameObject("LevelSceneManager", typeof(LevelSceneManager)),
        })
        {
            // Each object keeps the component given in its constructor but is inactive from the
            // start.
            off.SetActive(false);
        }

        GameObject canvas = new GameObject("CanvasDungeon");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<UIdetector>();
        canvas.AddComponent<ComboSystem>();
        canvas.AddComponent<UICombatController>();
        canvas.AddComponent<CanvasDungeonController>();
        GameObject overlay = DungeonScene.Child(canvas, "OverlayParticles");
        overlay.AddComponent<OverlayParticles>();
        // The same ten overlay effects the dungeon scene builds, each a child with its own
        // ParticleSystem.
        foreach (string effect in new[] { "Slash", "Tap", "BlockTap0", "BlockTap1", "BlockTap2", "StartFC", "LeftBar", "RightBar", "IdleFC", "TapAltar" })
        {
            DungeonScene.Child(overlay, effect).AddComponent<ParticleSystem>();
        }

        DojoController dojo = new GameObject("DojoController").AddComponent<DojoController>();
        dojo.PoleStick = poleStick;
        dojo.SpawnPosition = spawn.transform;
        dojo.SlashesText = DungeonScene.Child(canvas, "Slashes").AddComponent<UnityEngine.UI.Text>();
    }

    /// <summary>
    /// A pole stick: a fighter tagged as the enemy, with its six cylinder parts that fly off.
    /// </summary>
    static GameObject PoleStick(GameObject go, GameObject damageNumber)
    {
        go.tag = "Enemy";
        DungeonScene.Fighter(go, typeof(PoleStick), damageNumber);
        PoleStick pole = go.GetComponent<PoleStick>();
        pole.NameEnemy = "PoleStick";
        pole.CilinderParts = new GameObject[6];
        for (int i = 0; i < pole.CilinderParts.Length; i++)
        {
            pole.CilinderParts[i] = DungeonScene.Child(go, "Cylinder" + i);
            // Each cylinder part starts kinematic, so physics leaves it in place at build time.
            pole.CilinderParts[i].AddComponent<Rigidbody>().isKinematic = true;
        }
        return go;
    }
}
