using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DojoTests
{
    /// <summary>
    /// The controllers the login leaves (the player with strength 20, life 200), then dungeon 5
    /// chosen on the map: the dojo opens with its pole stick.
    /// </summary>
    static DojoController EnterDojo()
    {
        Engine.Reset();
        Random.InitState(7);
        Engine.SceneBuilder = name => { if (name == "Dojo") DojoScene.Build(); };
        DemoLoading loading = null;
        Engine.Build(() =>
        {
            new GameObject("AppController").AddComponent<AppController>();
            new GameObject("DataManager").AddComponent<DataManager>();
            new GameObject("Database").AddComponent<Database>();
            new GameObject("OnboardingController").AddComponent<OnboardingController>();
            new GameObject("PermanentCanvasController").AddComponent<PermanentCanvasController>();
            new GameObject("AnalyticsController").AddComponent<AnalyticsController>();
            new GameObject("PopUpController").AddComponent<PopUpController>();
            loading = new GameObject("DemoLoading").AddComponent<DemoLoading>();
        });
        Engine.Frames(1);
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            AppController.instance._Elements[i] = new Element { _MagicMain = new List<MagicMainStatsModel>(), _MagicSecondary = new List<MagicSecondaryModel>(), FullCounter = new FullcounterModel { id = 1 } };
        }
        CharacterStats stats = AppController.instance.PlayerStats;
        stats._STRB = 20; stats._VTB = 200; stats._DEFB = 20; stats._AtkSpeed = 3; stats._BLCKTime = 1; stats._FCTime = 0.2;

        loading.LoadDungeon(5);
        Engine.Frames(2);
        Assert.Equal("Dojo", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        return DojoController.instance;
    }

    static PoleStick Pole => UnityEngine.Object.FindObjectOfType<PoleStick>();

    static int Flying(PoleStick pole) => pole.CilinderParts.Count(p => !p.GetComponent<Rigidbody>().isKinematic);

    [Fact]
    public void A_slash_on_the_pole_stick_knocks_a_part_off_and_is_counted()
    {
        EnterDojo();
        PoleStick pole = Pole;
        Player player = CombatGameController.instance._player.GetComponent<Player>();

        // A center swipe, then the slash clip's events: the hit lands, the attack ends.
        Input.AddTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(100, 500) });
        Input.AddTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(600, 520) }, 1);
        Engine.Frames(2);
        Assert.True(player.Stats._isAttacking);
        player.ApplyDmg();
        player.EndAttack();

        Assert.True(Flying(pole) >= 1);
        Assert.Contains(": 1/", DojoController.instance.SlashesText.text);
    }

    [Fact]
    public void Pole_sticks_break_by_hit_type_and_the_basic_drill_ends_after_the_slashes_it_asks_for()
    {
        DojoController dojo = EnterDojo();
        PoleStick pole = Pole;

        // Four light hits (type 0) leave 2 life; a type 2 hit then takes only the 2 parts left
        // and the pole stick goes, and a new one stands.
        for (int i = 0; i < 4; i++)
        {
            pole.CheckAttackRecived(1, 0, true, false, false);
        }
        Assert.Equal(4, Flying(pole));
        pole.CheckAttackRecived(1, 2, true, false, false);
        Assert.Equal(6, Flying(pole));
        pole = NextPole(pole);

        // 4 slashes of type 0 and 1 of type 2 so far; the drill asks for 3 of each type.
        for (int i = 0; i < 3; i++)
        {
            Assert.False(dojo.GetFinishBasic());
            pole.CheckAttackRecived(1, 1, true, false, false);
        }
        pole = NextPole(pole);
        pole.CheckAttackRecived(1, 2, true, false, false);
        Assert.False(dojo.GetFinishBasic());
        pole.CheckAttackRecived(1, 2, true, false, false);
        Assert.True(dojo.GetFinishBasic());

        // The drill is over: the last pole stick goes and none comes after it.
        Engine.Frames(120);
        Assert.True(pole == null);
        Assert.Null(Pole);
    }

    /// <summary>
    /// The broken pole stick goes and a new one stands in its place.
    /// </summary>
    static PoleStick NextPole(PoleStick broken)
    {
        Assert.True(Engine.RunUntil(() => broken == null && Pole != null, 120));
        return Pole;
    }
}
