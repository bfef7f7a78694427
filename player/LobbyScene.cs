using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static SceneParts;

/// <summary>
/// The "Lobby" scene: the lobby canvas (CanvasLobbyController) with the splash and its
/// SplashScreen script, which starts the lobby (login, act list, chest store, quests), the home
/// page that swipes (SwipeLobby), the header's texts, the footer (FooterController) whose five
/// tab buttons open the market, the armory, the home, the quests and the social screen, and those
/// screens, closed until the footer opens them. The persistent controllers come from the login.
/// </summary>
public static class LobbyScene
{
    /// <summary>
    /// The footer's tabs in the order of their ids (FooterController.PressAction).
    /// </summary>
    public static readonly string[] Tabs = { "Market", "Armory", "Campaign", "Quests", "Social" };

    public static void Build()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("TutorialController").AddComponent<TutorialController>();

        GameObject canvas = new GameObject("CanvasLobby");
        canvas.AddComponent<RectTransform>();
        CanvasLobbyController clc = canvas.AddComponent<CanvasLobbyController>();

        clc.Lobby = Child(canvas, "Lobby");
        // The home's page that the swipe slides: it holds the home's buttons.
        clc.Lobby.AddComponent<SwipeLobby>().LobbyContent = Child(clc.Lobby, "LobbyContent");

        // The tabs' screens, closed until the footer opens them.
        clc._market = Off(canvas, "Market").AddComponent<Marketplace>();
        TavernBuilder.Tavern(canvas, clc);
        clc.QuestScreen = Off(canvas, "Quests");
        clc._QS = clc.QuestScreen.AddComponent<QuestScreen>();
        QuestTabs(clc._QS);
        clc.SocialScreen = Off(canvas, "Social");
        SocialScreenController social = clc.SocialScreen.AddComponent<SocialScreenController>();
        // Its info and community buttons, each wired to the handler of its name.
        foreach (string action in new[] { "InfoArenaBattle", "InfoGuildSystem", "InfoRaidBattles", "OpenDiscord", "OpenFacebook", "OpenTwitter", "OpenYoutube", "OpenInstagram" })
        {
            System.Reflection.MethodInfo handler = typeof(SocialScreenController).GetMethod(action);
            Child(clc.SocialScreen, action + "Button").AddComponent<Button>().onClick.AddListener(() => handler.Invoke(social, null));
        }
        // The settings, opened by the header's button as the scene wires it.
        GameObject settings = Off(canvas, "Settings");
        SettingsController sc = settings.AddComponent<SettingsController>();
        // Its buttons, each wired to the handler of its name.
        sc.IdUserButton = Child(settings, "IdUserButton").AddComponent<Button>();
        sc.IdUserButton.onClick.AddListener(sc.CopyClipBoardIdUser);
        sc.MusicButton = Child(settings, "MusicButton").AddComponent<Button>();
        sc.MusicButton.onClick.AddListener(sc.ToggleMusic);
        sc.SFXButton = Child(settings, "SFXButton").AddComponent<Button>();
        sc.SFXButton.onClick.AddListener(sc.ToggleSFX);
        foreach (string action in new[] { "ChangeUsername", "RedeemCode", "Logout", "OpenTermsURL", "OpenPrivacyURL", "Contact" })
        {
            System.Reflection.MethodInfo handler = typeof(SettingsController).GetMethod(action);
            Child(settings, action + "Button").AddComponent<Button>().onClick.AddListener(() => handler.Invoke(sc, null));
        }
        Child(canvas, "SettingsButton").AddComponent<Button>().onClick.AddListener(() => settings.SetActive(true));
        // Its close button: the panel's Activate script hides it.
        Child(settings, "CloseSettingsButton").AddComponent<Button>().onClick.AddListener(settings.AddComponent<Activate>().Desactivate);
        clc._SMS = Off(canvas, "StoreMagatama").AddComponent<StoreMagatamaScreen>();
        clc.DSC = Off(canvas, "DemoStore").AddComponent<DemoStoreController>();
        Stores(clc, canvas);
        Campaign(clc, canvas);

        // The header: one text for each LobbyText.
        GameObject header = Child(canvas, "Header");
        string[] texts = System.Enum.GetNames(typeof(LobbyText));
        clc.LobbyTexts = new TextMeshProUGUI[texts.Length];
        for (int i = 0; i < texts.Length; i++)
            clc.LobbyTexts[i] = Child(header, texts[i]).AddComponent<TextMeshProUGUI>();

        // The footer: a slot, a button and an icon (child 0 its label, child 1 its badge, which the
        // social tab has not) for each tab, and the bars that fill the slots not selected.
        GameObject footer = Child(canvas, "Footer");
        FooterController fc = footer.AddComponent<FooterController>();
        clc._footer = fc;
        fc.Header = header;
        fc.Selectedimage = Child(footer, "Selected");
        fc._PositionBars = new List<GameObject>();
        fc._Clicable = new List<GameObject>();
        fc._Icons = new List<GameObject>();
        fc._Bars = new List<BarsFooter>();
        for (int i = 0; i < Tabs.Length; i++)
        {
            GameObject slot = Child(footer, "Slot" + Tabs[i]);
            slot.transform.localPosition = new Vector3((i - 2) * 216, 0, 0);
            fc._PositionBars.Add(slot);

            GameObject button = Child(footer, "Footer" + Tabs[i]);
            button.GetComponent<RectTransform>().sizeDelta = new Vector2(216, 160);
            int id = i;
            button.AddComponent<Button>().onClick.AddListener(() => fc.PressAction(id));
            fc._Clicable.Add(button);

            GameObject icon = Child(footer, "Icon" + Tabs[i]);
            Child(icon, "Label").AddComponent<TextMeshProUGUI>().text = Tabs[i];
            if (i < Tabs.Length - 1)
                Child(icon, "Badge").AddComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Badge");
            fc._Icons.Add(icon);

            if (i < Tabs.Length - 1)
                fc._Bars.Add(new BarsFooter { Bar = Child(footer, "Bar" + i), posBar = i, NextPos = i });
        }
        // The badges of the daily quests still to do where they are done: potions in the market,
        // improves in the armory.
        QuestBadge(fc._Icons[0], QuestIconType.Potion);
        QuestBadge(fc._Icons[1], QuestIconType.Improve);

        // The splash over everything until the lobby's data is in, and the script that starts it.
        clc.SplashScreen = Child(canvas, "SplashScreen");
        clc.SplashScreen.AddComponent<Image>().sprite = Resources.Load<Sprite>("SplashScreen");
        clc.SplashScreenScript = Child(canvas, "SplashScreenScript");
        clc.SplashScreenScript.AddComponent<SplashScreen>();
    }

    /// <summary>
    /// The stores' insides. The marketplace: its two sellers, its four tab icons (child 2 marks the
    /// open tab) that open the tabs, the offer rows (three ObjectMarketplace slots a row), the
    /// confirm popup and the restock popup; the chest tab is the chest store (one offer a row,
    /// ButtonDemoStore on its child 0) with its confirm popup; the magatama store (three packs a
    /// row, its sixteen texts, its confirm popup); and the energy popup that the "EnergyPlus"
    /// button opens.
    /// </summary>
    static void Stores(CanvasLobbyController clc, GameObject canvas)
    {
        Marketplace market = clc._market;
        market._Markets = new List<Market>
        {
            new Market { NameSeller = "OldMan", Elements = new List<ElementMarket>(), DescriptionSeller = new List<string>() },
            new Market { NameSeller = "OldWoman", Elements = new List<ElementMarket>(), DescriptionSeller = new List<string>() },
        };
        market.ChestGO = clc.DSC.gameObject;
        market.MagatamaGO = clc._SMS.gameObject;
        market._DSC = clc.DSC;
        market._MSS = clc._SMS;
        string[] tabs = { "TabObjects", "TabEquipment", "TabChests", "TabMagatama" };
        market.Icons = new GameObject[tabs.Length];
        market.IconsNews = new GameObject[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            int id = i;
            market.Icons[i] = Child(market.gameObject, tabs[i]);
            market.Icons[i].AddComponent<Button>().onClick.AddListener(() => market.OpenMarket(id));
            market.IconsNews[i] = Off(market.Icons[i], "New");
            Child(market.Icons[i], "Icon").AddComponent<Image>();
            Off(market.Icons[i], "Selected");
        }
        market.Content = Child(market.gameObject, "Offers");
        clc.ListMarketPlaceObjects = market.Content;
        market.ElementButton = UnityEngine.StandIn.Engine.Asset("MarketRow", row =>
        {
            row.AddComponent<RectTransform>();
            GameObject slots = Child(row, "Slots");
            for (int j = 0; j < 3; j++)
                Child(slots, "Offer" + j).AddComponent<ObjectMarketplace>();
        });
        market.ConfirmBuyPopUP = Off(market.gameObject, "ConfirmBuy");
        market.ConfirmBuyPopUP.AddComponent<ConfirmPopUp>();
        market.ConfirmBuyPopUpParent = market.ConfirmBuyPopUP;
        clc.ConfirmBuyMarketPlacePotion = Child(market.ConfirmBuyPopUP, "ConfirmBuyButton");
        clc.ConfirmBuyMarketPlacePotion.AddComponent<Button>().onClick.AddListener(market.ConfirmBuy);
        Child(market.ConfirmBuyPopUP, "CancelBuyButton").AddComponent<Button>().onClick.AddListener(market.ClosePopUpBuy);
        Child(market.gameObject, "RestockButton").AddComponent<Button>().onClick.AddListener(market.ActualizeMarket);
        market.ConfirmUpdatePopUp = Off(market.gameObject, "Restock");
        Child(market.ConfirmUpdatePopUp, "ConfirmRestockButton").AddComponent<Button>().onClick.AddListener(market.ConfirmActualizeMarket);

        DemoStoreController store = clc.DSC;
        store.Lobby = true;
        store.SCC = Off(store.gameObject, "ShopCrate").AddComponent<ShopCrateController>();
        store.Content = Child(store.gameObject, "Chests");
        clc.ContentChestList = store.Content;
        store.ElementButton = UnityEngine.StandIn.Engine.Asset("ChestRow", row =>
        {
            row.AddComponent<RectTransform>();
            GameObject chest = Child(row, "Chest");
            chest.AddComponent<ButtonDemoStore>();
            // Child 0 its name; children 1 and 2 the buttons that buy one chest and ten.
            Child(chest, "ChestName");
            Child(chest, "BuyOneChest").AddComponent<BuyChestButton>().Quantity = 1;
            Child(chest, "BuyTenChests").AddComponent<BuyChestButton>().Quantity = 10;
        });
        store.ConfirmChestBuy = Off(store.gameObject, "ConfirmChest");
        // Child 1 holds the chosen chest's name, prices and rarities (OpenConfirmChestBuy).
        Child(store.ConfirmChestBuy, "ChestWindow");
        Child(store.ConfirmChestBuy, "ChestInfo");
        clc.ConfirmButtonChest = Child(store.ConfirmChestBuy, "ConfirmChestButton");
        clc.ConfirmButtonChest.AddComponent<Button>().onClick.AddListener(store.ConfirmBuy);
        Child(store.ConfirmChestBuy, "CancelChestButton").AddComponent<Button>().onClick.AddListener(store.CloseConfirmBuy);

        StoreMagatamaScreen magatama = clc._SMS;
        // The store's own hero, in the subscription's gear.
        magatama.EC = Child(magatama.gameObject, "Hero").AddComponent<EquipController>();
        magatama.Content = Child(magatama.gameObject, "Packs");
        magatama.ElementButton = UnityEngine.StandIn.Engine.Asset("MagatamaRow", row =>
        {
            row.AddComponent<RectTransform>();
            row.AddComponent<GenericMarketButton>();
            GameObject slots = Child(row, "Slots");
            for (int j = 0; j < 3; j++)
                Child(slots, "Pack" + j).AddComponent<ObjectMarketplace>();
        });
        magatama.TextCorrupted = new TextMeshProUGUI[16];
        for (int i = 0; i < magatama.TextCorrupted.Length; i++)
            magatama.TextCorrupted[i] = Child(magatama.gameObject, "Corruption" + i).AddComponent<TextMeshProUGUI>();
        magatama.ConfirmBuyGO = Off(magatama.gameObject, "ConfirmMagatama");
        Child(magatama.ConfirmBuyGO, "BuyMagatamaButton").AddComponent<Button>().onClick.AddListener(magatama.BuyMagatama);
        Child(magatama.ConfirmBuyGO, "CancelMagatamaButton").AddComponent<Button>().onClick.AddListener(magatama.CancelConfirm);

        GameObject energy = Off(canvas, "BuyScreenEnergy");
        BuyEnergy buyEnergy = energy.AddComponent<BuyEnergy>();
        buyEnergy.ButtonEnergy = Child(energy, "BuyEnergyButton");
        buyEnergy.ButtonEnergy.AddComponent<Button>().onClick.AddListener(buyEnergy.BuyEnergyFunction);
        Child(canvas, "EnergyPlus").AddComponent<Button>().onClick.AddListener(() => energy.SetActive(true));
        Child(canvas, "MonsPlus").AddComponent<Button>().onClick.AddListener(() => PermanentCanvasController.instance.BuyScreenMons.SetActive(true));

        // The special offers, opened by "SpecialOffersButton": the hero's piece models by slot type
        // and set (the offers' pieces are of set 0), the offered piece's mesh for each slot type
        // (the weapon's two: blade and sheath), the offer's nine item buttons, the five offer
        // toggles, and the buttons that page the offers and switch their kind.
        GameObject offers = Off(canvas, "SpecialOffers");
        SpecialOfferScreen special = offers.AddComponent<SpecialOfferScreen>();
        special.EC = Child(offers, "Hero").AddComponent<EquipController>();
        special._Meshes = new GameObject[6];
        special.OriginalRotation = new Transform[7];
        for (int type = 0; type < 6; type++)
        {
            GameObject piece = Child(special.EC.gameObject, "Piece" + type);
            piece.AddComponent<SkinnedMeshRenderer>();
            special.EC._ElementsList.Add(new EquipmentPiece { Type = type, SET = 0, Element = piece });
            special._Meshes[type] = Child(offers, "Mesh" + (EquipType)type);
            special.OriginalRotation[type] = Child(offers, "Rotation" + type).transform;
        }
        special.OriginalRotation[6] = Child(offers, "Rotation6").transform;
        special.Elements = new GameObject[9];
        for (int i = 0; i < special.Elements.Length; i++)
        {
            special.Elements[i] = Child(offers, "OfferItem" + i);
            special.Elements[i].AddComponent<ButtonMarket>();
        }
        special.Toggle = new Toggle[5];
        for (int i = 0; i < special.Toggle.Length; i++)
            special.Toggle[i] = Child(offers, "OfferToggle" + i).AddComponent<Toggle>();
        Child(offers, "NextOffer").AddComponent<Button>().onClick.AddListener(() => special.ChangeOfferActual(1));
        Child(offers, "PreviousOffer").AddComponent<Button>().onClick.AddListener(() => special.ChangeOfferActual(-1));
        for (int i = 0; i < 3; i++)
        {
            int kind = i;
            Child(offers, "Offers" + (OfferType)i).AddComponent<Button>().onClick.AddListener(() => special.ChangeTypeOffer(kind));
        }
        Child(canvas, "SpecialOffersButton").AddComponent<Button>().onClick.AddListener(() => offers.SetActive(true));
    }

    /// <summary>
    /// The campaign and the cursed dungeon. The home page's buttons open the act pages (one per
    /// act, ActSelectionRowController) and the cursed dungeon. An act opens its chapters' map pages
    /// (three markers each, MapDungeonListController); a marker opens the dungeon screen
    /// (AutoResolveManager: its thirteen texts, four loot slots, the play, auto and reset buttons). The
    /// gem dungeons' screen shows three. The cursed dungeon's map (its start and close buttons)
    /// has a checkpoint every third floor, from floor 3 to floor 30. These screens sit inside the
    /// home (the footer's campaign tab) and close with it; the act preview, which hides the home,
    /// stands beside it.
    /// </summary>
    static void Campaign(CanvasLobbyController clc, GameObject canvas)
    {
        GameObject home = clc.Lobby.GetComponent<SwipeLobby>().LobbyContent;
        clc.CampaignButton = Child(home, "CampaignButton");
        clc.CampaignButton.AddComponent<Button>().onClick.AddListener(clc.OpenActSelection);

        clc.ActSelection = Off(clc.Lobby, "ActSelection");
        ActSelectionController acts = clc.ActSelection.AddComponent<ActSelectionController>();
        acts.ListPages = new List<GameObject>();
        acts.HSS = clc.ActSelection.AddComponent<VerticalScrollSnap>();
        clc.ActContent = acts.Content = Child(clc.ActSelection, "ActContent");
        acts.HSS.GetComponent<ScrollRect>().content = acts.Content.GetComponent<RectTransform>();
        acts.Page = UnityEngine.StandIn.Engine.Asset("ActPage", page =>
        {
            page.AddComponent<RectTransform>();
            ActSelectionRowController row = page.AddComponent<ActSelectionRowController>();
            // The page's button opens the act's chapters; its preview button shows the act's set.
            row.Button = Child(page, "OpenActButton");
            row.Button.AddComponent<Image>();
            row.Button.AddComponent<Button>().onClick.AddListener(row.LoadChapterList);
            Child(page, "PreviewActButton").AddComponent<Button>().onClick.AddListener(row.Preview);
        });
        clc.ActPreview = Off(canvas, "ActPreview");
        TavernBuilder.Preview(clc);

        clc.Campaign = Off(clc.Lobby, "Campaign");
        clc._CC = clc.Campaign.AddComponent<CampaingController>();
        clc._CC.SlotsPotions = new Image[AppController.instance.GetInventoryActive().Length];
        for (int i = 0; i < clc._CC.SlotsPotions.Length; i++)
            clc._CC.SlotsPotions[i] = Child(clc.Campaign, "PotionSlot" + i).AddComponent<Image>();
        clc._CC.ReclaimButton = Child(clc.Campaign, "ReclaimChestButton").AddComponent<Button>();
        clc._CC.ReclaimButton.onClick.AddListener(clc._CC.GetChapterChest);
        clc.VSS = Child(clc.Campaign, "Chapters").AddComponent<VerticalScrollSnap>();
        clc.CampaignContent = Child(clc.VSS.gameObject, "CampaignContent");
        clc.VSS.GetComponent<ScrollRect>().content = clc.CampaignContent.GetComponent<RectTransform>();
        clc.ChapterPage = UnityEngine.StandIn.Engine.Asset("ChapterPage", page =>
        {
            page.AddComponent<RectTransform>();
            MapDungeonListController map = page.AddComponent<MapDungeonListController>();
            GameObject markers = Child(page, "Map");
            map.mapMarkerList = new MapMarker[3];
            for (int i = 0; i < map.mapMarkerList.Length; i++)
            {
                // A tap on a marker reached opens its dungeon's screen.
                map.mapMarkerList[i] = Child(markers, "Marker" + i).AddComponent<MapMarker>();
                map.mapMarkerList[i].gameObject.AddComponent<Button>().onClick.AddListener(map.mapMarkerList[i].GotoCampaign);
            }
        });

        GameObject dungeon = Child(clc.Lobby, "DungeonScreen");
        clc._ARM = dungeon.AddComponent<AutoResolveManager>();
        clc._ARM.CampaignTexts = new TextMeshProUGUI[13];
        for (int i = 0; i < clc._ARM.CampaignTexts.Length; i++)
            clc._ARM.CampaignTexts[i] = Child(dungeon, "CampaignText" + i).AddComponent<TextMeshProUGUI>();
        clc._ARM.PosibleLoot = new GameObject[4];
        for (int i = 0; i < clc._ARM.PosibleLoot.Length; i++)
            clc._ARM.PosibleLoot[i] = Child(dungeon, "Loot" + i);
        clc._ARM.AutoResolve = Off(dungeon, "AutoResolve");
        clc._ARM.SelectDungeon = Child(clc._ARM.AutoResolve, "SelectDungeon");
        clc.PlayDungeon = Child(clc._ARM.SelectDungeon, "PlayDungeon");
        clc.PlayDungeon.AddComponent<Button>().onClick.AddListener(clc.GotoCampaignDungeon);
        clc.AutoButtonGO = Child(clc._ARM.SelectDungeon, "AutoButton");
        clc.AutoButtonGO.AddComponent<Button>().onClick.AddListener(() => clc._ARM.MakeAutomaticDungeon(false));
        // The auto-clear count's minus and plus buttons.
        clc._ARM.MinusButton = Child(clc._ARM.SelectDungeon, "MinusButton").AddComponent<Button>();
        clc._ARM.MinusButton.onClick.AddListener(() => clc._ARM.AddAutomaticLoot(-1));
        clc._ARM.PlusButton = Child(clc._ARM.SelectDungeon, "PlusButton").AddComponent<Button>();
        clc._ARM.PlusButton.onClick.AddListener(() => clc._ARM.AddAutomaticLoot(1));
        clc._ARM.ButtonAttempts = Child(clc._ARM.SelectDungeon, "ResetAttemptsButton");
        clc._ARM.ButtonAttempts.AddComponent<Button>().onClick.AddListener(clc._ARM.ResetAttempts);
        clc._ARM.PopUpResetAttempts = Off(dungeon, "PopUpResetAttempts");
        Child(clc._ARM.PopUpResetAttempts, "Message");
        Child(clc._ARM.PopUpResetAttempts, "ConfirmResetButton").AddComponent<Button>().onClick.AddListener(clc._ARM.ConfirmResetAttempts);
        Child(clc._ARM.SelectDungeon, "BackButton").AddComponent<Button>().onClick.AddListener(clc._ARM.Back);

        // The map's loading of a chosen dungeon (DemoLoading.LoadDungeon): dungeon 5 is the dojo.
        Child(canvas, "DemoLoading").AddComponent<DemoLoading>();

        // The gem dungeons: their button asks the server for them, and the answer opens their screen.
        GameObject gems = Off(clc.Lobby, "GemDungeons");
        JewelDungeonScreen jewels = gems.AddComponent<JewelDungeonScreen>();
        jewels.Dungeons = new GameObject[3];
        for (int i = 0; i < jewels.Dungeons.Length; i++)
            jewels.Dungeons[i] = Child(gems, "GemDungeon" + i);
        Child(home, "GemDungeonsButton").AddComponent<Button>().onClick.AddListener(() => ServerController.instance.GetGemDungeon());
        EventManager.StartListening("GetGemDungeonWS", () => { if (gems != null) gems.SetActive(true); });

        clc.CursedButton = Child(home, "CursedButton");
        clc.CursedButton.AddComponent<Button>().onClick.AddListener(clc.OpenCursedDungeonService);
        clc.CursedScreen = Off(clc.Lobby, "CursedDungeon").AddComponent<CursedDungeonScreen>();
        clc.CursedScreen.InitButton = Child(clc.CursedScreen.gameObject, "StartFloor1Button");
        clc.CursedScreen.InitButton.AddComponent<Button>().onClick.AddListener(clc.CursedScreen.StartPosition1);
        Child(clc.CursedScreen.gameObject, "CloseCursedButton").AddComponent<Button>().onClick.AddListener(clc.CursedScreen.CloseScreen);
        clc.CursedScreen.CheckPoints = new bool[31];
        for (int floor = 3; floor <= 30; floor += 3)
            clc.CursedScreen.CheckPoints[floor - 1] = true;
        clc.CursedScreen.ElementButton = UnityEngine.StandIn.Engine.Asset("CursedBlock", block =>
        {
            block.AddComponent<RectTransform>();
            block.AddComponent<BlockCursedElement>();
        });
    }

    /// <summary>
    /// The quest screen's tabs (daily, missions, mail: a panel and an icon each, by QuestType), the
    /// new badges of the daily and missions tabs, the reward popup (closed) and the reward icons
    /// by RewardQuestType.
    /// </summary>
    static void QuestTabs(QuestScreen qs)
    {
        string[] tabs = { "Daily", "Misions", "Mail" };
        qs.ListSelected = new GameObject[tabs.Length];
        qs.IconsImage = new GameObject[tabs.Length];
        for (int i = 0; i < tabs.Length; i++)
        {
            qs.ListSelected[i] = Off(qs.gameObject, "Selected" + tabs[i]);
            qs.IconsImage[i] = Child(qs.gameObject, "Tab" + tabs[i]);
            QuestType tab = (QuestType)i;
            qs.IconsImage[i].AddComponent<Button>().onClick.AddListener(() => qs.OpenQuest(tab));
        }
        qs.Icons = new GameObject[] { Off(qs.gameObject, "NewDaily"), Off(qs.gameObject, "NewMisions") };
        // The reward popup goes on by a tap; the claim-all button; a row's button claims its quest.
        qs.ReclaimPopUP = Off(qs.gameObject, "ReclaimPopUP");
        qs.ReclaimPopUP.AddComponent<Button>().onClick.AddListener(qs.ContinueReclaim);
        qs.ReclaimButton = Child(qs.gameObject, "ReclaimButton");
        qs.ReclaimButton.AddComponent<Button>().onClick.AddListener(qs.ReclaimAll);
        qs.ElementButton = UnityEngine.StandIn.Engine.Asset("QuestRow", row =>
        {
            row.AddComponent<RectTransform>();
            ButtonQuest quest = row.AddComponent<ButtonQuest>();
            quest.Button = Child(row, "ClaimButton");
            quest.Button.AddComponent<Button>().onClick.AddListener(quest.ButtonGO);
        });
        string[] rewards = System.Enum.GetNames(typeof(RewardQuestType));
        qs._rewardIcons = new Sprite[rewards.Length];
        for (int i = 0; i < rewards.Length; i++)
            qs._rewardIcons[i] = Resources.Load<Sprite>("Icons/Rewards/" + rewards[i]);
    }

    static void QuestBadge(GameObject parent, QuestIconType type)
    {
        GameObject badge = Child(parent, "Quest" + type);
        badge.AddComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Quest");
        badge.AddComponent<QuestIcon>()._type = type;
    }

    /// <summary>
    /// A chest offer's buy button, as the scene wires it: ButtonDemoStore.BuyChest with its count.
    /// </summary>
    public class BuyChestButton : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
    {
        public int Quantity;
        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData p) => transform.parent.GetComponent<ButtonDemoStore>().BuyChest(Quantity);
    }
}
