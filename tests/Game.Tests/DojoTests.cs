using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class DojoTests : TestGame
{
    /// <summary>
    /// The server stand-in on a free port, the start's own scenes up to the lobby, then dungeon 5
    /// chosen on the map: the dojo opens with its pole stick.
    /// </summary>
    public DojoTests()
    {
        StartLobby();
        UnityEngine.Object.FindObjectOfType<DemoLoading>().LoadDungeon(5);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Dojo" && Pole != null, 60));
        Engine.Frames(2);
    }

    static PoleStick Pole => UnityEngine.Object.FindObjectOfType<PoleStick>();

    static int Flying(PoleStick pole) => pole.CilinderParts.Count(p => !p.GetComponent<Rigidbody>().isKinematic);

    [Fact]
    public void Dungeon_5_opens_the_dojo_where_a_slash_knocks_parts_off_the_pole_stick_and_is_counted()
    {
        PoleStick pole = Pole;
        Player player = CombatGameController.instance._player.GetComponent<Player>();

        // A center swipe, then the slash clip's events: the hit lands, the attack ends.
        Swipe(new Vector2(100, 500), new Vector2(600, 520));
        Assert.True(player.Stats._isAttacking);
        player.ApplyDmg();
        player.EndAttack();

        // A center slash is a type 1 hit: two parts fly off.
        Assert.Equal(2, Flying(pole));
        Assert.Equal("Slashes  0: 0/3  1: 1/3  2: 0/3", DojoController.instance.SlashesText.text);
    }

    [Fact]
    public void Pole_sticks_break_by_hit_type_and_the_basic_drill_ends_after_the_slashes_it_asks_for()
    {
        DojoController dojo = DojoController.instance;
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
