/*
 * Buys the golden chest from the lobby's market and follows the purchase into the chest scene.
 * OpenGoldenChest walks to the market's chest tab and returns the chest's buy button. Each test
 * presses it, and ConfirmAndLand confirms and runs frames until the DemoStore scene is active with
 * dropped pieces. The tests then check the price taken on the client and the server, the three
 * pieces added, and either the crate's reveal or that a quick second press is ignored.
 */
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class ChestStoreTests : TestGame
{
    /// <summary>
    /// The start's scenes up to the lobby, the market's chest tab, and the buy button of the
    /// second offer (the golden chest: 50 magatamas, 250 for ten).
    /// </summary>
    static ButtonDemoStore OpenGoldenChest()
    {
        StartLobby();
        CanvasLobbyController.instance._footer.PressAction(0);
        Engine.Frames(30);
        CanvasLobbyController.instance._market.OpenMarket(2);
        DemoStoreController store = CanvasLobbyController.instance.DSC;
        // The test waits for both pages, because the golden chest is the first button on the
        // second page.
        Assert.True(Engine.RunUntil(() => store.ListPages.Count == 2, 300));
        Engine.Frames(2);
        return store.ListPages[1].transform.GetChild(0).GetComponent<ButtonDemoStore>();
    }

    /// <summary>
    /// Confirms in the lobby, then runs the chest scene until its crate has dropped.
    /// </summary>
    static ShopCrateController ConfirmAndLand()
    {
        CanvasLobbyController.instance.DSC.ConfirmBuy();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "DemoStore" && AppController.instance._DropedElements.Count > 0, 300));
        Engine.Frames(15);
        return DemoStoreController.instance.SCC;
    }

    [Fact]
    public void Buying_a_chest_takes_its_price_adds_the_dropped_pieces_and_the_crate_reveals_them()
    {
        ButtonDemoStore golden = OpenGoldenChest();
        double magatamas = DataManager.instance.loginModel.magatamas;
        int pieces = DataManager.instance.loginModel.inventory_equipment.Count;

        golden.BuyChest(1);
        ShopCrateController crate = ConfirmAndLand();

        // One chest costs 50 on both the client and the server and drops three pieces, all of
        // which are added to the inventory.
        Assert.Equal(magatamas - 50, DataManager.instance.loginModel.magatamas);
        Assert.Equal(magatamas - 50, (double)server.Player["magatamas"]);
        Assert.Equal(pieces + 3, DataManager.instance.loginModel.inventory_equipment.Count);
        Assert.Equal(3, AppController.instance._DropedElements.Count);
        Assert.True(crate.chest.activeSelf);
        Assert.True(crate.openChestBT.activeSelf);

        crate.OpenChest();
        Assert.True(Engine.RunUntil(() => crate.revealItemsBT[2].activeSelf, 200));
        for (int i = 0; i < 3; i++)
        {
            crate.RevealReward(i);
            Element piece = AppController.instance._DropedElements[i];
            Assert.True(crate.icons[i].activeSelf);
            // Each icon's sprite path is built from the piece's type, set and resource id.
            Assert.Equal("Icons/" + piece.GetElementType() + "/Set" + piece.SET + "/" + piece.IDResources, crate.icons[i].GetComponent<UnityEngine.UI.Image>().sprite.name);
        }
        Assert.True(crate.continueBT.activeSelf);
    }

    [Fact]
    public void A_second_press_within_two_seconds_buys_nothing_more()
    {
        ButtonDemoStore golden = OpenGoldenChest();
        double magatamas = DataManager.instance.loginModel.magatamas;
        int pieces = DataManager.instance.loginModel.inventory_equipment.Count;

        golden.BuyChest(1);
        Engine.Frames(30);
        golden.BuyChest(10);
        ConfirmAndLand();
        Engine.Frames(30);

        // Only the single chest is paid for and dropped; had the second press for ten gone
        // through, another 250 would have been taken.
        Assert.Equal(magatamas - 50, DataManager.instance.loginModel.magatamas);
        Assert.Equal(pieces + 3, DataManager.instance.loginModel.inventory_equipment.Count);
        Assert.Equal(3, AppController.instance._DropedElements.Count);
    }
}
