using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// The lobby canvas: its screens and the navigation between them.
/// </summary>
public class CanvasLobbyController : MonoBehaviour
{
    public static CanvasLobbyController instance;

    void Awake()
    {
        instance = this;
    }

    #region Quests and social

    public GameObject QuestScreen;
    public QuestScreen _QS;
    /// <summary>
    /// The quest screen's list of rows and its reward popup's confirm button (the tutorial locks them).
    /// </summary>
    public GameObject QuestListContent;
    public GameObject ConfirmQuestButton;
    public GameObject SocialScreen;

    /// <summary>
    /// Opens on the daily quests.
    /// </summary>
    public void OpenQuestScreen()
    {
        QuestScreen.SetActive(true);
        _QS.OpenQuest(QuestType.Daily);
    }

    public void CloseQuestScreen()
    {
        _QS.CloseQuest();
        QuestScreen.SetActive(false);
    }

    /// <summary>
    /// Closed from a quest row's button, before the footer opens the place where it is done.
    /// </summary>
    public void CloseButtonQuestScreen()
    {
        CloseQuestScreen();
    }

    /// <summary>
    /// Refreshes the lobby's badges of the daily quests still to do.
    /// </summary>
    public void CheckQuestIcon()
    {
        foreach (QuestIcon icon in GetComponentsInChildren<QuestIcon>(true))
            icon.CheckIcon();
    }

    public void InitSocial()
    {
        SocialScreen.SetActive(true);
    }

    public void CloseSocialScreen()
    {
        SocialScreen.SetActive(false);
    }

    #endregion


    #region Marketplace and stores

    [Header("Marketplace")]
    public Marketplace _market;
    public StoreMagatamaScreen _SMS;
    public DemoStoreController DSC;
    public GameObject ListMarketPlaceObjects;
    public GameObject ConfirmBuyMarketPlacePotion;
    public GameObject ContentChestList;
    public GameObject ConfirmButtonChest;

    /// <summary>
    /// The footer's market tab: the marketplace screen opens on the market tab the footer was
    /// given (the old woman's objects unless a popup asked for another).
    /// </summary>
    public void GotoMarket()
    {
        _market.gameObject.SetActive(true);
        _market.OpenMarketFooter(_footer.GetPositionMarket());
    }

    public void CloseMarket()
    {
        _market.CloseMarkets();
        _market.gameObject.SetActive(false);
    }

    #endregion

    #region Lobby start and footer

    /// <summary>
    /// The splash shown until the lobby's data is in, the object carrying the SplashScreen script,
    /// and the footer.
    /// </summary>
    [Header("Lobby")]
    public GameObject SplashScreen;
    public GameObject SplashScreenScript;
    public FooterController _footer;
    /// <summary>
    /// The lobby's home (the footer's campaign tab), and the header's texts, indexed by LobbyText.
    /// </summary>
    public GameObject Lobby;
    public TMPro.TextMeshProUGUI[] LobbyTexts;
    /// <summary>
    /// The armory (the footer's equipment tab).
    /// </summary>
    public TavernScreen TavernScript;

    /// <summary>
    /// Once the profile and the act list are in: the header and the home.
    /// </summary>
    public void Init()
    {
        InitLobby();
        // Back from a won dungeon (Continue or Retry) SplashScreen leaves the loading screen to
        // this step.
        if (DataManager.instance._DST != DungeonStateTemp.Normal)
            PermanentCanvasController.instance.EndLoadingScreen();
    }

    public void InitLobby()
    {
        Lobby.SetActive(true);
        FillLobbyText();
    }

    public void CloseLobby()
    {
        Lobby.SetActive(false);
    }

    /// <summary>
    /// The header: the player's level and name, mons, magatamas and energy (current/max).
    /// </summary>
    public void FillLobbyText()
    {
        LoginModel login = DataManager.instance.loginModel;
        LobbyTexts[(int)LobbyText.LevelPlayer].text = login.level.ToString();
        LobbyTexts[(int)LobbyText.NickName].text = login.username;
        LobbyTexts[(int)LobbyText.Mons].text = login.mons.ToString();
        LobbyTexts[(int)LobbyText.Magatama].text = login.magatamas.ToString();
        LobbyTexts[(int)LobbyText.Energy].text = login.current_energy + "/" + login.max_energy;
    }

    public void GotoTavernScreen()
    {
        TavernScript.gameObject.SetActive(true);
    }

    public void CloseTavern()
    {
        TavernScript.gameObject.SetActive(false);
    }

    /// <summary>
    /// Back from the tavern to the lobby's map, as its footer tab.
    /// </summary>
    public void GoMapScreen()
    {
        _footer.PressAction(2);
    }

    #endregion

    #region Campaign and cursed dungeon

    [Header("Campaign")]
    public GameObject CampaignButton;
    public GameObject ActSelection;
    public GameObject ActContent;
    public GameObject ActPreview;
    public GameObject Campaign;
    public GameObject CampaignContent;
    public VerticalScrollSnap VSS;
    /// <summary>
    /// A chapter's map page: a MapDungeonListController with one marker per dungeon.
    /// </summary>
    public GameObject ChapterPage;
    public AutoResolveManager _ARM;
    public CampaingController _CC;
    public GameObject AutoButtonGO;
    public GameObject PlayDungeon;

    [Header("Cursed dungeon")]
    public GameObject CursedButton;
    public bool LockedCursed;
    public CursedDungeonScreen CursedScreen;

    public void OpenActSelection()
    {
        ActSelection.SetActive(true);
    }

    public void OpenPreview()
    {
        ActPreview.SetActive(true);
        ActPreview.GetComponent<PreviewScreen>().InitPreviewScreen(DataManager.instance.currentActId);
    }

    /// <summary>
    /// Shows the chapters of the act chosen (DataManager.currentActId), one map page each.
    /// </summary>
    public void LoadChapterList()
    {
        ActModel act = DataManager.instance.getActListModel.act_list[DataManager.instance.currentActId - 1];
        Database.instance.chapterListModel = new ChapterListModel { chapter_list = act.chapter_list };
        GameObject[] oldPages;
        VSS.RemoveAllChildren(out oldPages);
        for (int i = 0; i < oldPages.Length; i++)
            Destroy(oldPages[i]);
        for (int i = 0; i < act.chapter_list.Count; i++)
        {
            GameObject page = Instantiate(ChapterPage);
            page.transform.SetParent(CampaignContent.transform);
            page.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        ActSelection.SetActive(false);
        Campaign.SetActive(true);
        VSS.StartScroll();
        CheckStateCampaign();
        // The chapters shown lead a tutorial on from its act step, as the act selection does.
        if (OnboardingController.instance.OBState == OnBoardingState.CampaignTutorial)
            OnboardingController.instance.PHC.CheckStateCampaignController();
        if (OnboardingController.instance.OBState == OnBoardingState.TutorialPotion &&
            OnboardingController.instance.PHC.TPS >= TutorialPotionState.TutorialStep3)
            OnboardingController.instance.PHC.CheckPotionTutorialState();
        if (OnboardingController.instance.OBState == OnBoardingState.OmamorisTutorial &&
            OnboardingController.instance.PHC.OT >= OmamoriTutorial.TutorialStep3)
            OnboardingController.instance.PHC.CheckOmamoriTutorialState();
    }

    public void CloseCampaign()
    {
        Campaign.SetActive(false);
    }

    /// <summary>
    /// Gives each chapter page's markers their dungeons: a cleared dungeon (1 to 3 stars) and the
    /// first one not cleared show, the ones after stay hidden.
    /// </summary>
    public void CheckStateCampaign()
    {
        bool reached = true;
        for (int c = 0; c < CampaignContent.transform.childCount; c++)
        {
            MapDungeonListController map = CampaignContent.transform.GetChild(c).GetComponent<MapDungeonListController>();
            List<DungeonListRowModel> dungeons = Database.instance.chapterListModel.chapter_list[c].dungeon_list;
            for (int d = 0; d < map.mapMarkerList.Length; d++)
            {
                map.HiddenMapMarker(d);
                if (d >= dungeons.Count)
                    continue;
                MapMarker marker = map.mapMarkerList[d];
                marker.idDungeon = dungeons[d].id;
                marker.Completed = dungeons[d].id_status >= 1 && dungeons[d].id_status <= 3;
                marker.Actual = !marker.Completed && reached;
                marker.SetLevel(dungeons[d].level);
                if (marker.Completed || marker.Actual)
                    map.ShowMapMarker(dungeons[d].id);
                reached = marker.Completed;
            }
        }
    }

    public void GotoEnterDungeon(int idDungeon)
    {
        Database.instance.dungeonModelTemp = DataManager.instance.GetDungeonFromActList(idDungeon);
        ShowEnterDungeon(idDungeon);
    }

    /// <summary>
    /// Opens the dungeon screen of Database.dungeonModelTemp.
    /// </summary>
    public void ShowEnterDungeon(int idDungeon)
    {
        DataManager.instance.TempIDDungeonEnter = idDungeon;
        _ARM.OpenDungeonScreen(idDungeon);
    }

    /// <summary>
    /// Plays the dungeon on the dungeon screen, or warns first when the inventory is nearly full.
    /// </summary>
    public void GotoCampaignDungeon()
    {
        DataManager.instance.CurrentDungeonID = DataManager.instance.DungeonID;
        if (DataManager.instance.CheckInventoryFull(3))
            PopUpController.instance.ContinueNormalCampaign();
        else
            PopUpController.instance.ActivatePopUp(PopUpType.WarnInventory, 1);
    }

    /// <summary>
    /// Opens the cursed dungeon's map of floors up to the highest the player reached.
    /// </summary>
    public void OpenCursedDungeonService()
    {
        DataManager.instance._CursedInfo._MaxFloor = DataManager.instance.loginModel.user_cursed_dungeon_status.account_last_cursed_dungeon_floor;
        CursedScreen.gameObject.SetActive(true);
        CursedScreen.OpenCursed();
    }

    /// <summary>
    /// Enters the cursed dungeon the server gave, at the floor chosen (counted from 1), with full
    /// life; the session's bags and NPC start anew.
    /// </summary>
    public void GoToDungeon()
    {
        AppController.instance._DInf._Floor = DataManager.instance.FloorTempInit - 1;
        DataManager.instance._CursedInfo._PlayerLife = 100;
        DataManager.instance.CursedMoreFloor = false;
        DataManager.instance.NPCCursedAppeared = false;
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    #endregion

    #region Day limits

    /// <summary>
    /// The limits that change with the day, checked first when the lobby starts: the cursed
    /// dungeon is played once a day, so after today's run its button takes the locked look (grey,
    /// with its lock, child 1) until the next day's login.
    /// </summary>
    public void CheckLimitation()
    {
        LockedCursed = DataManager.instance.loginModel.cursed_dungeon_has_done_today;
        if (LockedCursed)
        {
            CursedButton.GetComponent<UnityEngine.UI.Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            CursedButton.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().color = Color.grey;
            CursedButton.transform.GetChild(1).gameObject.SetActive(true);
        }
    }

    #endregion

    #region Tutorials

    /// <summary>
    /// What the tutorials' overlays point at: the potion icon of the dungeon screen, the armory's
    /// list and the fuse list, and the upgrade screen the fuse tutorial fuses in.
    /// </summary>
    public GameObject IconPotionEquip;
    public GameObject ContentTavern;
    public GameObject ListFuse;
    public UpgradeController _UC;

    /// <summary>
    /// The potions popup with the potion slots taken into the dungeon.
    /// </summary>
    public void OpenPotionsPopup()
    {
        PermanentCanvasController.instance.PopUpPotions.SetActive(true);
    }

    #endregion
}
