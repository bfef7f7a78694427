/*
 * Drives the magatama store from the lobby, by way of the market's footer tab, and buys packs from
 * the server, whose BillingPays flag sets whether billing pays. The tests check that an unpaid
 * answer leaves the currency and the page rows as they were, while a paid one adds the pack and
 * rebuilds the rows. They also check IAPController's logged failure and a special offer's price
 * texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class MagatamaStoreTests : TestGame
{
    /// <summary>
    /// The start's scenes up to the lobby, the market, its magatama store (the subscription and
    /// the three packs, three a row), and the confirm popup of the first pack (100 magatamas).
    /// </summary>
    static StoreMagatamaScreen OpenFirstPack()
    {
        StartLobby();
        CanvasLobbyController.instance._footer.PressAction(0);
        Engine.Frames(30);
        CanvasLobbyController.instance._market.ChangeMarket(3);
        StoreMagatamaScreen store = CanvasLobbyController.instance._SMS;
        Assert.True(Engine.RunUntil(() => store.ListButtons.Count == 4, 300));
        // The pack is picked by IDMagatama, not by position; OnPointerClick(null) is enough to
        // open the confirm popup, as the next line asserts.
        store.ListButtons.Select(b => b.GetComponent<ObjectMarketplace>()).First(b => b.IDMagatama == 1).OnPointerClick(null);
        Assert.True(store.ConfirmBuyGO.activeSelf);
        return store;
    }

    [Fact]
    public void A_pack_bought_while_billing_answers_unpaid_grants_nothing()
    {
        StoreMagatamaScreen store = OpenFirstPack();
        double magatamas = DataManager.instance.loginModel.magatamas;
        // The first row is kept so that a rebuild can be told apart by reference.
        GameObject row = store.ListPages[0];

        store.BuyMagatama();
        Engine.Frames(60);

        Assert.Equal(magatamas, DataManager.instance.loginModel.magatamas);
        Assert.Equal(magatamas, (double)server.Player["magatamas"]);
        Assert.Equal(0, (double)server.Player["vip_points"]);
        // After an unpaid answer the confirm popup stays open and the same row object remains.
        Assert.True(store.ConfirmBuyGO.activeSelf);
        Assert.Same(row, store.ListPages[0]);
    }

    [Fact]
    public void With_billing_set_to_pay_magatama_rises_by_the_pack_and_the_store_rebuilds()
    {
        StoreMagatamaScreen store = OpenFirstPack();
        double magatamas = DataManager.instance.loginModel.magatamas;
        GameObject row = store.ListPages[0];
        // Set before buying, so the server pays for this purchase.
        server.BillingPays = true;

        store.BuyMagatama();
        Assert.True(Engine.RunUntil(() => !store.ConfirmBuyGO.activeSelf, 300));
        Assert.True(Engine.RunUntil(() => store.ListButtons.Count == 4, 300));

        Assert.Equal(magatamas + 100, DataManager.instance.loginModel.magatamas);
        Assert.Equal(magatamas + 100, (double)server.Player["magatamas"]);
        // A new row object shows that the store rebuilt its pages.
        Assert.NotSame(row, store.ListPages[0]);
        Assert.Equal("10/100", store.TextCorrupted[2].text);
        Assert.Equal((magatamas + 100).ToString(), CanvasLobbyController.instance._market.Magatama.text);
    }

    [Fact]
    public void IAPController_stays_after_the_login_and_its_purchase_is_answered_unpaid_by_billing()
    {
        StartLobby();

        UnityEngine.Object.FindObjectOfType<IAPController>().BuyConsumable();

        // The declined purchase is seen only through the last line written to Debug.
        Assert.Equal("OnPurchaseFailed: FAIL. Product: 'consumable', PurchaseFailureReason: PaymentDeclined", Debug.Logged.Last());
    }

    [Fact]
    public void A_special_offer_shows_the_part_of_its_original_price_that_is_saved()
    {
        StartLobby();
        Program.Tap("SpecialOffersButton");
        Engine.Frames(10);

        Assert.Equal("120 $ -> 10 $", Program.Find("BuyButton").transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
        // 10 of 120 is about 8.3%, so 91.67% is saved, and it is shown as 91, cut off rather than
        // rounded.
        Assert.Equal("SAVE 91 %", Program.Find("BuyButton").transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text);
    }
}
