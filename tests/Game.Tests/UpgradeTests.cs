using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class UpgradeTests : TestGame
{
    /// <summary>
    /// Reads the price label and the cap message, each taken as a child of a button or panel by
    /// index.
    /// </summary>
    static string Text(GameObject go) => go.GetComponent<TMPro.TextMeshProUGUI>().text;

    /// <summary>
    /// The piece chosen in the slot's list, then the improve panel open on it (its preview in).
    /// </summary>
    static UpgradeController OpenImprove(TavernScreen ts, double id)
    {
        // The piece's button in the slot list must be chosen first, because the UpgradeButton tap
        // acts on that piece.
        EquipmentTests.Tap(EquipmentTests.Button(ts.Content, id));
        Program.Tap("UpgradeButton");
        // Waiting for the panel is not enough on its own; the two extra frames let its preview
        // fill before callers read it.
        Assert.True(Engine.RunUntil(() => ts.UC.ImprovePopUp.activeSelf, 300));
        Engine.Frames(2);
        return ts.UC;
    }

    /// <summary>The gem tab's picker, its first gem button, and the set until the reply is in.</summary>
    static void SetFirstListedGem(UpgradeController uc)
    {
        Program.Tap("Tab3");
        Program.Tap("SelectGem");
        // The picker's gem buttons appear over these frames, so a clone tap made earlier would
        // find none.
        Engine.Frames(5);
        Program.Tap("GemButton(Clone)");
        Program.Tap("EquipGem");
        // The wait is on the gem's Equipped flag and not on a frame count, because the set only
        // lands after the server's reply.
        Assert.True(Engine.RunUntil(() => uc.ActElement.GemEquipped.Equipped, 300));
    }

    [Fact]
    public void An_improve_charges_the_price_the_screen_showed_and_raises_the_piece_to_the_servers_level()
    {
        TavernScreen ts = EquipmentTests.OpenSlot(EquipType.Legs);
        UpgradeController uc = OpenImprove(ts, 115);
        double magatamas = DataManager.instance.loginModel.magatamas;
        // The price is read before the tap, so the charge can be checked against what the screen
        // showed.
        int shown = int.Parse(Text(uc.ButtonUpImproveMagatama.transform.GetChild(2).gameObject));

        Program.Tap("ButtonUpImproveMagatama");
        // Level 2 marks the reply; the 15 frames after it let the texts and the inventory copy
        // catch up.
        Assert.True(Engine.RunUntil(() => uc.ActElement._LVL == 2, 300));
        Engine.Frames(15);

        JsonObject piece = EquipmentTests.Piece(server, 115);
        Assert.Equal(2, (int)piece["equipment_level"]);
        // The server's balance and the client's balance must each drop by exactly the shown price.
        Assert.Equal(magatamas - shown, (double)server.Player["magatamas"]);
        Assert.Equal(magatamas - shown, DataManager.instance.loginModel.magatamas);
        Assert.Equal("2", uc.UpgradeStats[0].text);
        Assert.Equal(2, AppController.instance._Inventory[AppController.instance.getPositionByID(115)]._LVL);
    }

    [Fact]
    public void A_short_essence_hold_is_paid_and_kept_as_the_pieces_experience()
    {
        TavernScreen ts = EquipmentTests.OpenSlot(EquipType.Legs);
        UpgradeController uc = OpenImprove(ts, 115);
        double essence = (double)server.Player["essence"];

        // A start, one frame and a stop make a hold too short to reach a level.
        uc.StartUpgrade();
        Engine.Frames(1);
        uc.StopUpgrade();
        double held = uc.ActElement._EXPAct;
        JsonObject piece = EquipmentTests.Piece(server, 115);
        // The wait is on the server's piece gaining current_experience, which shows the paid hold
        // reached it.
        Assert.True(Engine.RunUntil(() => piece["current_experience"] != null, 300));
        Engine.Frames(15);

        // The hold must be at least 1 and under the 20 shown as the level's need, so the level
        // stays at 1.
        Assert.InRange(held, 1, 19);
        Assert.Equal(1, (int)piece["equipment_level"]);
        Assert.Equal(held, (double)piece["current_experience"]);
        Assert.Equal(essence - held, (double)server.Player["essence"]);
        Assert.Equal(held + "/20", uc.UpgradeStats[2].text);
        Assert.Equal(held, AppController.instance._Inventory[AppController.instance.getPositionByID(115)]._EXPAct);
    }

    [Fact]
    public void A_fuse_consumes_the_two_sacrificed_pieces_and_raises_the_rarity()
    {
        TavernScreen ts = EquipmentTests.OpenSlot(EquipType.Trousers);
        UpgradeController uc = ts.UC;
        EquipmentTests.Tap(EquipmentTests.Button(ts.Content, 37));
        Program.Tap("FuseButton");
        Assert.True(Engine.RunUntil(() => uc.FusePopUp.activeSelf, 300));
        // numberFuse of 2 matches the two sacrifices added below.
        Assert.Equal(2, uc.numberFuse);

        Program.Tap("AddItem");
        Assert.True(Engine.RunUntil(() => uc.ContentFuse.transform.childCount == 2, 300));
        Engine.Frames(2);
        double[] sacrificed = new double[2];
        for (int i = 0; i < 2; i++)
        {
            // Each candidate's IDObject is kept so its removal can be checked, and its stats are
            // opened before AddToFuse.
            ButtonTavernScreen candidate = uc.ContentFuse.transform.GetChild(i).GetComponent<ButtonTavernScreen>();
            sacrificed[i] = candidate.IDObject;
            candidate.ShowStats();
            Program.Tap("AddToFuse");
        }
        Assert.True(uc.CanFuse);
        Program.Tap("FuseObjects");
        // Rarity 2 on piece 37 in the client inventory marks the fuse's reply; the 30 frames let
        // the list rebuild.
        Assert.True(Engine.RunUntil(() => AppController.instance._Inventory[AppController.instance.getPositionByID(37)].RarityID == 2, 300));
        Engine.Frames(30);

        foreach (double id in sacrificed)
        {
            Assert.Null(EquipmentTests.Piece(server, id));
            // A position of -1 shows the sacrificed id has left the client inventory.
            Assert.Equal(-1, AppController.instance.getPositionByID(id));
        }
        Assert.Equal(2, (int)EquipmentTests.Piece(server, 37)["equipment_rarity_id"]);
    }

    [Fact]
    public void The_strength_gem_set_in_the_equipped_weapon_raises_the_heros_strength_and_an_engrave_raises_it_by_one()
    {
        // The weapon of rarity 4 equipped (gems open from that rarity).
        server.Player["equipment_equipped"][5]["id_equipment"] = 94;
        TavernScreen ts = EquipmentTests.OpenSlot(EquipType.Weapon);
        // Both stats are taken before the gem is set; vitality must stay the same, so only
        // strength moved.
        int strength = AppController.instance.PlayerStats._STRB, vitality = AppController.instance.PlayerStats._VTB;
        UpgradeController uc = OpenImprove(ts, 94);
        SetFirstListedGem(uc);
        Engine.Frames(15);
        Assert.Equal(strength + 3, AppController.instance.PlayerStats._STRB);
        Assert.Equal(vitality, AppController.instance.PlayerStats._VTB);

        Program.Tap("EngraveGem");
        Assert.True(Engine.RunUntil(() => uc.ActElement.GemEquipped.LVL == 2, 300));
        Engine.Frames(15);
        Assert.Equal(strength + 4, AppController.instance.PlayerStats._STRB);
    }

    [Fact]
    public void A_gem_set_in_another_piece_is_left_out_of_the_picker_and_the_free_one_is_set()
    {
        // The strength gem sits in the helmet, so the defence gem is the picker's only one.
        server.Player["inventory_gem"][0]["id_equipment"] = 1;
        server.Player["equipment_equipped"][5]["id_equipment"] = 94;
        TavernScreen ts = EquipmentTests.OpenSlot(EquipType.Weapon);
        UpgradeController uc = OpenImprove(ts, 94);
        SetFirstListedGem(uc);
        // ID 2 is the free gem; the one placed in piece 1 was skipped by the picker.
        Assert.Equal(2, uc.ActElement.GemEquipped.ID);
    }

    [Fact]
    public void A_piece_at_its_tiers_level_cap_cannot_be_improved_further()
    {
        // A player above the cap of the first rarity (10), with a piece of it at level 10.
        server.Player["level"] = 30;
        EquipmentTests.Piece(server, 115)["equipment_level"] = 10;
        TavernScreen ts = EquipmentTests.OpenSlot(EquipType.Legs);
        // CanImprove is already false before the panel opens.
        Assert.False(DataManager.instance.CanImprove(115));
        UpgradeController uc = OpenImprove(ts, 115);
        double magatamas = DataManager.instance.loginModel.magatamas;

        Assert.True(uc.MaxLevelReachedGO.activeSelf);
        Assert.Equal("Upgrade Rarity to unlock more levels", Text(uc.MaxLevelReachedGO.transform.GetChild(2).gameObject));
        // The magatama tap and an essence hold are both tried; after 60 frames no request may be
        // pending, and the level, magatamas and essence must be unchanged.
        Program.Tap("ButtonUpImproveMagatama");
        uc.StartUpgrade();
        Engine.Frames(60);

        Assert.False(DataManager.instance.ConectingBool);
        Assert.Equal(10, (int)EquipmentTests.Piece(server, 115)["equipment_level"]);
        Assert.Equal(magatamas, (double)server.Player["magatamas"]);
        Assert.Equal(DataManager.instance.loginModel.essence, (double)server.Player["essence"]);
        Assert.Equal(10, uc.ActElement._LVL);
    }
}
