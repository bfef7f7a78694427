/*
 * Drives the armory tab from the lobby and checks each result against the server object that
 * TestGame provides. OpenSlot reaches one slot's list of pieces, Button finds a piece's inventory
 * button by its id, Tap gives it a short press, and Piece reads the server's copy of a piece. Each
 * test then checks that equipping, breaking or the rules of break mode agree in the server's
 * player data, the client's model and the screen's texts.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

public class EquipmentTests : TestGame
{
    /// <summary>
    /// The lobby after the login chain, then the armory tab and the list of one slot's pieces.
    /// </summary>
    internal static TavernScreen OpenSlot(EquipType slot)
    {
        StartLobby();
        Program.Tap("FooterArmory");
        // Five frames let the armory tab open before its slot button is looked up by name.
        Engine.Frames(5);
        Program.Tap("Slot" + slot);
        TavernScreen ts = CanvasLobbyController.instance.TavernScript;
        // RunUntil returns false if the blocking overlay is still shown after 600 frames, so a
        // list that never loads fails the assert instead of hanging the test.
        Assert.True(Engine.RunUntil(() => !PermanentCanvasController.instance.BlockScreen.activeSelf, 600));
        Engine.Frames(2);
        return ts;
    }

    /// <summary>
    /// The inventory button of the piece with that id.
    /// </summary>
    internal static ButtonTavernScreen Button(GameObject content, double id) =>
        content.GetComponentsInChildren<ButtonTavernScreen>().FirstOrDefault(b => b.IDObject == id);

    internal static void Tap(ButtonTavernScreen button)
    {
        // Down and click come with no frames between them, so this counts as a short tap; a press
        // held for frames is what starts break mode in the break tests.
        button.OnPointerDown(new PointerEventData());
        button.OnPointerClick(new PointerEventData());
        Engine.Frames(2);
    }

    /// <summary>
    /// Returns null once the piece with that equipment_id is gone from the server's
    /// inventory_equipment, which is how the break tests prove removal.
    /// </summary>
    internal static JsonObject Piece(GameServer.Server server, double id) =>
        server.Player["inventory_equipment"].AsArray().OfType<JsonObject>().FirstOrDefault(p => (double)p["equipment_id"] == id);

    [Fact]
    public void Equipping_a_piece_through_the_tavern_makes_it_the_slots_piece_on_the_server_and_in_the_players_stats()
    {
        TavernScreen ts = OpenSlot(EquipType.Breastplate);
        // The player's whole total before the swap; the next line takes the share of the piece now
        // in _Elements[0], which holds piece 18 after equipping.
        int defense = AppController.instance.PlayerStats.getDEFAesthetics();
        int oldDefense = AppController.instance._Elements[0].getDEFAesthetics();

        Tap(Button(ts.Content, 18));
        Program.Tap("EquipButton");
        Assert.True(Engine.RunUntil(() => AppController.instance._Elements[0].ID == 18, 300));
        Engine.Frames(30);

        // The server's equipped entry whose id_equipment_type is 1 must now point at piece 18.
        JsonObject slot = server.Player["equipment_equipped"].AsArray().OfType<JsonObject>().First(s => (int)s["id_equipment_type"] == 1);
        Assert.Equal(18, (double)slot["id_equipment"]);
        Element piece = AppController.instance._Elements[0];
        Assert.True(piece._Equipped);
        Assert.False(AppController.instance._Inventory[AppController.instance.getPositionByID(1)]._Equipped);
        // The old piece's share is swapped for the new one's: a total of 50 with an old 10 and a
        // new 14 gives 54. NotEqual keeps the check from passing when both pieces give the same
        // defense.
        int expected = defense - oldDefense + piece.getDEFAesthetics();
        Assert.NotEqual(defense, expected);
        Assert.Equal(expected, AppController.instance.PlayerStats.getDEFAesthetics());
        // The screen's third stat, in its first child's text, must show the same total.
        Assert.Equal(expected.ToString(), ts.StatsPlayer[2].transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void Breaking_two_selected_pieces_removes_them_and_adds_the_essence_the_server_gives()
    {
        TavernScreen ts = OpenSlot(EquipType.Helmet);
        // The client's essence before breaking, compared with the server's total afterwards.
        double essence = DataManager.instance.loginModel.essence;

        // A long press starts the break mode with that piece; a tap adds another.
        ButtonTavernScreen first = Button(ts.Content, 20);
        first.OnPointerDown(new PointerEventData());
        // 40 frames of a held press enter break mode with piece 20.
        Engine.Frames(40);
        Assert.True(ts.BreakingTime);
        Tap(Button(ts.Content, 25));
        // id_break_list keeps the order of selection: 20, then 25.
        Assert.Equal(new[] { 20d, 25d }, ts.id_break_list);
        Program.Tap("BreakAllButton");
        // The popup text is kept before YesSell so that it can be compared with the amount the
        // server grants, which is known only afterwards.
        string shown = ts.TextPopUpSell.text;
        Program.Tap("YesSell");
        // getPositionByID gives a negative position once piece 20 has left the client's inventory.
        Assert.True(Engine.RunUntil(() => AppController.instance.getPositionByID(20) < 0, 300));
        Engine.Frames(30);

        Assert.Null(Piece(server, 20));
        Assert.Null(Piece(server, 25));
        Assert.Equal(-1, AppController.instance.getPositionByID(25));
        // With 500 essence before and 560 on the server after, gained is 60, and the popup must
        // have read "Break for \n60 ?".
        double gained = (double)server.Player["essence"] - essence;
        Assert.True(gained > 0);
        Assert.Equal("Break for \n" + gained + " ?", shown);
        Assert.Equal(essence + gained, DataManager.instance.loginModel.essence);
        Assert.Equal((essence + gained).ToString(), ts.EssenceText.text);
        // The count comes from the server's array after the break; the cap of 300 appears as text.
        Assert.Equal("Inventory " + server.Player["inventory_equipment"].AsArray().Count + "/300", ts.InventoryText.text);
        Assert.Null(Button(ts.Content, 25));
    }

    [Fact]
    public void The_upgrade_and_break_buttons_show_only_while_a_slots_list_is_open()
    {
        TavernScreen ts = OpenSlot(EquipType.Helmet);
        Assert.True(ts.ButtonsGeneral.activeInHierarchy);

        Program.Tap("CloseCharacterSmall");
        // 30 frames give the panel time to close before the button group is checked.
        Engine.Frames(30);
        Assert.False(ts.ButtonsGeneral.activeInHierarchy);
    }

    [Fact]
    public void An_equipped_piece_is_never_put_up_for_breaking()
    {
        TavernScreen ts = OpenSlot(EquipType.Helmet);
        // Piece 19 is the helmet that is already equipped.
        ButtonTavernScreen equipped = Button(ts.Content, 19);

        equipped.OnPointerDown(new PointerEventData());
        Engine.Frames(40);
        Assert.False(ts.BreakingTime);
        Tap(equipped);
        // A tap on the equipped piece leaves ButtonsGeneral's second child hidden.
        Assert.False(ts.ButtonsGeneral.transform.GetChild(1).gameObject.activeSelf);
        // The screen's method is called directly, so the refusal is checked in the screen's code
        // and not only through the hidden button.
        ts.OpenPopUpSellIndividual();

        Assert.Empty(ts.id_break_list);
        Assert.False(ts.PopUpSell.activeSelf);
        Assert.NotNull(Piece(server, 19));
    }
}
