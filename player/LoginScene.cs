using UnityEngine;
using UnityEngine.SceneManagement;
using static SceneParts;

/// <summary>
/// The "Login" scene, the first one: the controllers kept across scenes (each keeps itself with
/// DontDestroyOnLoad, and a second copy, after a log-out reloads this scene, removes itself; the
/// IAPController's `instance` is not static, so its second copy stays) and
/// the permanent canvas with its loading, block and popup screens. Then it goes on to the lobby,
/// whose SplashScreen logs in.
/// </summary>
public static class LoginScene
{
    public static void Build()
    {
        new GameObject("AppController").AddComponent<AppController>();
        new GameObject("DataManager").AddComponent<DataManager>();
        new GameObject("Database").AddComponent<Database>();
        new GameObject("ServerController").AddComponent<ServerController>();
        new GameObject("WebServiceController").AddComponent<WebServiceController>();
        new GameObject("AnalyticsController").AddComponent<AnalyticsController>();
        new GameObject("NotificationController").AddComponent<NotificationController>();
        new GameObject("FacebookController").AddComponent<FacebookController>();
        new GameObject("FmodLobbyController").AddComponent<FmodLobbyController>();
        OnboardingController obc = new GameObject("OnboardingController").AddComponent<OnboardingController>();
        new GameObject("IAPController").AddComponent<IAPController>();

        GameObject canvas = new GameObject("PermanentCanvas");
        canvas.AddComponent<RectTransform>();
        PermanentCanvasController pcc = canvas.AddComponent<PermanentCanvasController>();
        pcc.LoadingScreen = Off(canvas, "LoadingScreen");
        pcc.LoadingScreen.AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("LoadingScreen");
        pcc.BlockScreen = Off(canvas, "BlockScreen");
        // The button sprites by state (0 highlighted … 4 greyed), as the screens index them, and
        // the potions popup before a cursed dungeon.
        pcc.Buttons = Sprites("Buttons/Button");
        pcc.ButtonsLarge = Sprites("Buttons/Large");
        pcc.ButtonsSmall = Sprites("Buttons/Small");
        pcc.PopUpPotions = Off(canvas, "PopUpPotions");
        pcc.InsertTextPopupScreen = Off(canvas, "InsertTextPopup");
        InsertTextPopupController insertText = pcc.InsertTextPopupScreen.AddComponent<InsertTextPopupController>();
        Child(pcc.InsertTextPopupScreen, "OKButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(insertText.OK);
        Child(pcc.InsertTextPopupScreen, "CancelButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(insertText.Cancel);
        // The popup that buys mons (PopUpController opens it).
        // The potion slots before a dungeon, each opening the potions popup, and the popup's list:
        // a button a potion (ButtonPotion, the potion's id) that puts it in that slot.
        pcc._EDS = Child(canvas, "EnterPotionSlots").AddComponent<EnterDungeonScreen>();
        pcc._EDS.PopUpPotions = pcc.PopUpPotions;
        pcc._EDS.ImageSlots = new UnityEngine.UI.Image[5];
        for (int i = 0; i < pcc._EDS.ImageSlots.Length; i++)
        {
            int slot = i;
            GameObject button = Child(pcc._EDS.gameObject, "EnterPotionSlot" + i);
            pcc._EDS.ImageSlots[i] = button.AddComponent<UnityEngine.UI.Image>();
            button.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => pcc._EDS.OpenPopUp(slot));
        }
        pcc.ListPotions = Child(pcc.PopUpPotions, "ListPotions");
        for (int id = 1; id <= 3; id++)
            Child(pcc.ListPotions, "Potion" + id).AddComponent<ButtonPotion>().IDObject = id;
        pcc.BuyScreenMons = Off(canvas, "BuyScreenMons");
        BuyMons buyMons = pcc.BuyScreenMons.AddComponent<BuyMons>();
        buyMons.ButtonMons = Child(pcc.BuyScreenMons, "BuyMonsButton");
        buyMons.ButtonMons.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(buyMons.BuyMonsFunction);

        // The popups, indexed by PopUpType: each with the texts its filler writes.
        GameObject popups = Child(canvas, "PopUps");
        PopUpController puc = popups.AddComponent<PopUpController>();
        puc.PopUpsGO = new GameObject[System.Enum.GetValues(typeof(PopUpType)).Length];
        for (int i = 0; i < puc.PopUpsGO.Length; i++)
            puc.PopUpsGO[i] = Off(popups, "PopUp" + (PopUpType)i);
        // The texts FillInfoWarning, FillInfoInfo and FillWarnBuy write.
        Texts(Child(puc.PopUpsGO[(int)PopUpType.Warning], "Window"), "Icon", "Text");
        Texts(Child(Child(puc.PopUpsGO[(int)PopUpType.InfoPopUp], "Window"), "Panel"), "Icon", "Text", "Title");
        Texts(Child(puc.PopUpsGO[(int)PopUpType.WarnBuy], "Window"), "Text");
        Child(puc.PopUpsGO[(int)PopUpType.InfoPopUp], "CloseInfo").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => puc.ClosePopUp((int)PopUpType.InfoPopUp));
        puc.PopUpError = Off(popups, "PopUpError");
        puc.Conecting = Off(popups, "Conecting");
        puc.StatsInfo = Off(popups, "StatsInfo");
        // The cursed dungeon's potions popup goes on into the floor chosen.
        Child(pcc.PopUpPotions, "PlayCursedButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(puc.ContinueCursed);

        // The compare screen of the equipment screens, and the icons and sprites they index.
        TavernBuilder.Compare(pcc);

        RewardScreen(pcc, canvas);
        Tutorials(obc, canvas);

        // The first scene goes on to the lobby.
        SceneManager.LoadScene("Lobby");
    }

    /// <summary>
    /// The reward screen after a run, a chest or a code: its three stars, its experience bar whose
    /// Continue and Retry buttons leave it, and its reward card (GenericShowStats) with a bag
    /// sprite for each rarity.
    /// </summary>
    static void RewardScreen(PermanentCanvasController pcc, GameObject canvas)
    {
        pcc.RewardScreenGO = Off(canvas, "RewardScreen");
        RewardScreen screen = pcc.RewardScreenGO.AddComponent<RewardScreen>();
        screen.Stars = new GameObject[3];
        for (int i = 0; i < screen.Stars.Length; i++)
        {
            screen.Stars[i] = Child(pcc.RewardScreenGO, "Star" + i);
            screen.Stars[i].AddComponent<Animator>();
        }
        screen.BarDungeon = Child(pcc.RewardScreenGO, "BarDungeon");
        PlayerBarExperience bar = screen.BarDungeon.AddComponent<PlayerBarExperience>();
        bar.ButtonContinue = Child(screen.BarDungeon, "Continue");
        bar.ButtonContinue.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(screen.Continue);
        bar.RetryButton = Child(screen.BarDungeon, "Retry");
        bar.RetryButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(screen.Retry);
        screen.ElementButton = UnityEngine.StandIn.Engine.Asset("RewardCard", card =>
        {
            card.AddComponent<RectTransform>();
            GenericShowStats stats = card.AddComponent<GenericShowStats>();
            stats.Bags = new Sprite[6];
            for (int i = 0; i < stats.Bags.Length; i++)
                stats.Bags[i] = Resources.Load<Sprite>("Icons/Bags/Bag" + i);
            // An equipment card's four stat texts and four stat bars (FillData).
            stats.EquipStats = new TMPro.TextMeshProUGUI[4];
            stats.BarsStats = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                stats.EquipStats[i] = Child(card, "EquipStat" + i).AddComponent<TMPro.TextMeshProUGUI>();
                stats.BarsStats[i] = Child(card, "BarStat" + i);
            }
        });
    }

    static void Texts(GameObject parent, params string[] names)
    {
        foreach (string name in names)
            Child(parent, name).AddComponent<TMPro.TextMeshProUGUI>();
    }

    /// <summary>
    /// The tutorials: their dialogue screen (a tap shows the whole line, the next tap goes on), the
    /// navigation tutorial's hint, and the PressHere overlays, each off until its step and wired, as
    /// the scene wires a button, to the handler that takes the step (the improve tutorial's last
    /// overlay and the cursed tutorial's last one only point: the real button under them acts).
    /// The dialogues' lines are scene content that is not here: each plays one line, its name.
    /// </summary>
    static void Tutorials(OnboardingController obc, GameObject canvas)
    {
        obc.NDCGO = Off(canvas, "Dialogue");
        obc.NDC = obc.NDCGO.AddComponent<NovelDialogController>();
        obc.NDCGO.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(obc.NDC.CheckPress);
        obc.NDC.Portraits = new Sprite[System.Enum.GetNames(typeof(PortraitType)).Length];
        for (int i = 0; i < obc.NDC.Portraits.Length; i++)
            obc.NDC.Portraits[i] = Resources.Load<Sprite>("Portraits/" + (PortraitType)i);
        obc.AdviceText = Off(canvas, "AdviceText");

        GameObject overlays = Child(canvas, "PressHere");
        obc.PHC = overlays.AddComponent<PressHereController>();
        foreach (string step in PressHereSteps)
        {
            string[] parts = step.Split(':');
            GameObject overlay = Off(overlays, parts[0]);
            typeof(PressHereController).GetField(parts[0]).SetValue(obc.PHC, overlay);
            if (parts.Length > 1)
            {
                System.Reflection.MethodInfo handler = typeof(PressHereController).GetMethod(parts[1]);
                overlay.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => handler.Invoke(obc.PHC, null));
            }
        }
        foreach (System.Reflection.FieldInfo field in typeof(PressHereController).GetFields())
        {
            if (field.FieldType == typeof(System.Collections.Generic.List<EventConversation>))
            {
                EventConversation line = new EventConversation { CharacterName = "Sensei" };
                line.Text.Add(field.Name);
                ((System.Collections.Generic.List<EventConversation>)field.GetValue(obc.PHC)).Add(line);
            }
        }
    }

    static readonly string[] PressHereSteps =
    {
        "PressHere_Equipment_1:GotoArmery", "PressHere_Equipment_2:OpenStats", "PressHere_Equipment_3:PressKatana", "PressHere_Equipment_4:EquipKatana",
        "PressHere_Campaign_1:PressCampaign", "PressHere_Campaign_2:PressStartAct", "PressHere_Campaign_3:PressButtonDungeon", "PressHere_Campaign_4:PressPlayDungeon",
        "PressHere_MagatamaChest_1:PressDailyFooterIcon", "PressHere_MagatamaChest_2:PressQuestIcon", "PressHere_MagatamaChest_3:PressReclaimMagatamaChest",
        "PressHere_MagatamaChest_4:ConfirmMagatamaChestReclaim", "PressHere_MagatamaChest_5:PressMarketPlaceFooter", "PressHere_MagatamaChest_6:PressChestIcon",
        "PressHere_MagatamaChest_7:PressBuyChest", "PressHere_MagatamaChest_8:ConfirmBuyChest",
        "PressHere_Potion_1:PressDailyFooterIconPotion", "PressHere_Potion_2:PressQuestIconPotion", "PressHere_Potion_3:PressReclaimPotion",
        "PressHere_Potion_4:ConfirmReclaimPotion", "PressHere_Potion_5:PressMarketPotion", "PressHere_Potion_6:BuyPotionTutorial",
        "PressHere_Potion_7:ConfirmBuyPotionMarketplace", "PressHere_Potion_8:CampaignFooterPotionTutorial", "PressHere_Potion_9:PressCampaignPotionTutorial",
        "PressHere_Potion_10:PressStartActPotionTutorial", "PressHere_Potion_11:PressEquipPotion", "PressHere_Potion_12:PressPlusEquipPotion",
        "PressHere_Potion_13:PressAddPotion",
        "PressHere_Improve_1:PressFooterArmory", "PressHere_Improve_2:PressKatanaImprove", "PressHere_Improve_3:PressImprove", "PressHere_Improve_4",
        "PressHere_Omamoris_1:PressDailyFooterIconOmamori", "PressHere_Omamoris_2:PressQuestIconOmamori", "PressHere_Omamoris_3:PressReclaimOmamori",
        "PressHere_Omamoris_4:ConfirmReclaimOmamori", "PressHere_Omamoris_5:CampaignFooterOmamori", "PressHere_Omamoris_6:PressCampaignOmamori",
        "PressHere_Omamoris_7:PressStartActOmamori", "PressHere_Omamoris_8_1:PressHereDungeonOmamoris", "PressHere_Omamoris_8_4:PressHereDungeonOmamoris",
        "PressHere_Omamoris_9:PressAutoDungeonOmamoris",
        "PressHere_Fuse_1:PressDailyFooterIconFuse", "PressHere_Fuse_2:PressQuestIconFuse", "PressHere_Fuse_3:PressReclaimFuse", "PressHere_Fuse_4:ConfirmReclaimFuse",
        "PressHere_Fuse_5:PressMarketFuse", "PressHere_Fuse_6:PressEquipmentIconFuse", "PressHere_Fuse_7:BuyFuseEquipTutorial", "PressHere_Fuse_8:ConfirmBuyFuseEquip",
        "PressHere_Fuse_9:GotoArmeryFuse", "PressHere_Fuse_10:OpenStatsFuse", "PressHere_Fuse_11:PressObjectFuse", "PressHere_Fuse_12:OpenFuse",
        "PressHere_Fuse_13:AddItemButtonFuse", "PressHere_Fuse_14:Item1Fuse", "PressHere_Fuse_15:AddFuse1", "PressHere_Fuse_16:Item2Fuse",
        "PressHere_Fuse_17:AddFuse2", "PressHere_Fuse_18:FuseObjects",
        "PressHere_Cursed_1:CursedDungeonTutorial", "PressHere_Cursed_2:StartHereCursedTutorial", "PressHere_Cursed_3",
    };

    static Sprite[] Sprites(string path)
    {
        Sprite[] sprites = new Sprite[5];
        for (int i = 0; i < sprites.Length; i++)
            sprites[i] = Resources.Load<Sprite>(path + i);
        return sprites;
    }
}
