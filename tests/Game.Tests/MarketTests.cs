/*
 * Exercises the lobby market's buying: OpenMarket waits for the old woman's two rows, OpenOldMan
 * switches to the equipment tab, Slot maps a flat position to a row and a column, and
 * ClientPotions sums the client's stacks of one item. The tests compare mons, potions, Sold flags
 * and inventory counts on the client and the server, and they check that a purchase that cannot be
 * afforded or is blocked sends nothing.
 */
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

public class MarketTests : TestGame
{
    /// <summary>
    /// The start's scenes up to the lobby, then the footer's market tab, which opens on the old
    /// woman's offers (two rows of three).
    /// </summary>
    static Marketplace OpenMarket()
    {
        StartLobby();
        CanvasLobbyController.instance._footer.PressAction(0);
        Marketplace market = CanvasLobbyController.instance._market;
        Assert.True(Engine.RunUntil(() => market.ListPages.Count == 2, 300));
        Engine.Frames(10);
        return market;
    }

    /// <summary>The market's equipment tab: the old man's three wanted pieces, one row.</summary>
    static void OpenOldMan(Marketplace market)
    {
        market.OpenMarket(1);
        Assert.True(Engine.RunUntil(() => market._Markets[1].Elements.Count == 3 && market.ListPages.Count == 1, 300));
        Engine.Frames(10);
    }

    static ObjectMarketplace Slot(Marketplace market, int position) =>
        market.ListPages[position / 3].transform.GetChild(0).GetChild(position % 3).GetComponent<ObjectMarketplace>();

    static int ClientPotions(int id) =>
        DataManager.instance.loginModel.inventory_usable_item.Where(i => i.id_usable_item == id).Sum(i => i.quantity);

    [Fact]
    public void Buying_a_potion_in_the_marketplace_takes_its_price_and_puts_the_potions_in_the_inventory()
    {
        Marketplace market = OpenMarket();
        double mons = DataManager.instance.loginModel.mons;
        int potions = ClientPotions(1);

        Slot(market, 0).OnPointerClick(null);
        Assert.True(market.ConfirmBuyPopUP.activeSelf);
        market.ConfirmBuy();
        // ConectingBool is set at once by ConfirmBuy, which shows that a request went out; its
        // falling back marks the reply.
        Assert.True(DataManager.instance.ConectingBool);
        Assert.True(Engine.RunUntil(() => !DataManager.instance.ConectingBool, 300));
        Engine.Frames(10);

        // Slot 0 costs 100 mons and gives 3 potions, as the next asserts show.
        Assert.Equal(mons - 100, DataManager.instance.loginModel.mons);
        Assert.Equal(mons - 100, (double)server.Player["mons"]);
        Assert.Equal(potions + 3, ClientPotions(1));
        Assert.True(market._Markets[0].Elements[0].Sold);
        Assert.False(market.ConfirmBuyPopUP.activeSelf);
        Assert.Equal((mons - 100).ToString(), market.Mons.text);
    }

    [Fact]
    public void A_purchase_the_player_cannot_afford_sends_nothing_and_changes_nothing()
    {
        // Set before StartLobby so that the login reads 50 mons, under the 100 price.
        server.Player["mons"] = 50;
        Marketplace market = OpenMarket();
        int potions = ClientPotions(1);
        // A snapshot of the whole player as JSON; equal strings later prove the server changed
        // nothing.
        string state = server.Player.ToJsonString();

        Slot(market, 0).OnPointerClick(null);
        market.ConfirmBuy();
        // Still false right after ConfirmBuy, so no request was sent.
        Assert.False(DataManager.instance.ConectingBool);
        Engine.Frames(30);

        Assert.Equal(50, DataManager.instance.loginModel.mons);
        Assert.Equal(potions, ClientPotions(1));
        Assert.False(market._Markets[0].Elements[0].Sold);
        Assert.Equal(state, server.Player.ToJsonString());
    }

    [Fact]
    public void With_a_full_inventory_a_potion_is_still_bought_but_a_wanted_piece_is_not()
    {
        // A cap equal to the current count makes the inventory full from the login on.
        server.Player["max_inventory_equipment"] = server.Player["inventory_equipment"].AsArray().Count;
        Marketplace market = OpenMarket();
        double mons = DataManager.instance.loginModel.mons;

        Slot(market, 0).OnPointerClick(null);
        Assert.True(market.ConfirmBuyPopUP.activeSelf);
        market.ConfirmBuy();
        Assert.True(Engine.RunUntil(() => !DataManager.instance.ConectingBool, 300));
        Engine.Frames(10);
        Assert.Equal(mons - 100, DataManager.instance.loginModel.mons);

        OpenOldMan(market);
        Slot(market, 0).OnPointerClick(null);
        // The wanted piece gets no confirm popup, while the potion above still went through.
        Assert.False(market.ConfirmBuyPopUP.activeSelf);
    }

    [Fact]
    public void A_piece_bought_from_the_old_man_is_in_the_inventory_at_once()
    {
        Marketplace market = OpenMarket();
        int pieces = AppController.instance._Inventory.Count;
        OpenOldMan(market);

        Slot(market, 0).OnPointerClick(null);
        market.ConfirmBuy();
        Assert.True(Engine.RunUntil(() => !DataManager.instance.ConectingBool, 300));
        Engine.Frames(10);

        // Both counts rise by one without a new login.
        Assert.Equal(pieces + 1, server.Player["inventory_equipment"].AsArray().Count);
        Assert.Equal(pieces + 1, AppController.instance._Inventory.Count);
    }

    [Fact]
    public void Energy_the_player_cannot_afford_is_not_bought_and_the_magatama_warning_shows()
    {
        // Only 10 magatamas, set before the login reads them.
        server.Player["magatamas"] = 10;
        StartLobby();
        Program.Tap("CloseInfo");
        Program.Tap("CloseInfo");
        string state = server.Player.ToJsonString();

        Program.Tap("EnergyPlus");
        Engine.Frames(2);
        Program.Tap("BuyEnergyButton");
        Engine.Frames(30);

        // The warning popup is taken from PopUpsGO by the PopUpType index.
        UnityEngine.GameObject warning = PopUpController.instance.PopUpsGO[(int)PopUpType.WarnBuy];
        Assert.True(warning.activeSelf);
        Assert.Equal("You do not haver enough magatamas, buy more here", warning.transform.GetChild(0).GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);
        // The server's player is unchanged, so no purchase reached it.
        Assert.Equal(state, server.Player.ToJsonString());
    }
}
