/*
 * Runs the startup and return-to-lobby flow by chaining server requests through string-named
 * EventManager events. Start registers handlers and then takes one of three paths: replay dungeon
 * 192, log in, or rebuild the lobby when the game has already been initialised. A login response
 * shows unseen news and requests the act list. The act list handler maps the server tutorial step
 * to onboarding state, opens the lobby or dungeon navigation, resumes any tutorial, and sets
 * AppController.InitGame. That flag then changes what Start and CheckStateTutorial do on later
 * visits.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class SplashScreen : MonoBehaviour
{
    public MapDungeonListController mapDungeonListController;

    /// <summary>
    /// Delegates kept in fields after Start registers them with EventManager under string event
    /// names.
    /// </summary>
    public UnityAction LoadDungeonWSListener;
    public UnityAction LoadDungeonErrorWSListener;
    public UnityAction LoginWSListener;
    public UnityAction ChestWSListener;

    public UnityAction ActListListener;
    // Start is called before the first frame update
    void Start()
    {
        // Every handler is registered before any request is sent below, so each completion event
        // already has a listener.
        LoginWSListener = new UnityAction(Login);
        EventManager.StartListening("LoginWS", LoginWSListener);

        LoadDungeonWSListener = new UnityAction(FinishLoadDungeon);
        EventManager.StartListening("DungeonWS", LoadDungeonWSListener);

        ChestWSListener = new UnityAction(FinishGetChestINIT);
        EventManager.StartListening("GetChestInit", ChestWSListener);

        ActListListener = new UnityAction(FinishGetActList);
        EventManager.StartListening("GetActList", ActListListener);

        // ChestWSListener is assigned again here, so after Start the field holds the
        // FinishGetPermanent delegate, while the GetChestInit subscription keeps the delegate
        // created above.
        ChestWSListener = new UnityAction(FinishGetPermanent);
        EventManager.StartListening("GetPermanentInit", ChestWSListener);
        // RepeatDungeon skips login and the lobby entirely and asks the server for dungeon 192
        // directly.
        if (!DataManager.instance.RepeatDungeon)
        {
            // InitGame is false until FinishGetActList first completes, so a cold start logs in
            // and a return from a dungeon rebuilds the lobby from data already held.
            if (!AppController.instance.InitGame)
                ServerController.instance.Login();
            else
            {
                //Reset variables
                AppController.instance._DropedElements.Clear();
                // Both dropped-element lists are emptied before player data is refilled, so items
                // from the previous run are not carried into the lobby.
                AppController.instance._DropedElementsCursed.Clear();

                Database.instance.FillDataPlayer();
                PermanentCanvasController.instance.LoadingScreen.SetActive(true);
                CanvasLobbyController.instance.SplashScreen.SetActive(false);
                // The act list response raises GetActList, which FinishGetActList handles, just as
                // it does after login.
                ServerController.instance.ActList();
            }
                
        }
        else
        {
            DataManager.instance.CurrentDungeonID = 192;
            LoadDungeon(192);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Handles GetChestInit by requesting the permanent quest data; FinishGetPermanent handles the
    /// GetPermanentInit event.
    /// </summary>
    void FinishGetChestINIT()
    {
        ServerController.instance.GetPermanentQuest();
    }

    void FinishGetPermanent()
    {
        // Clears the temporary chest flag before the lobby is rebuilt from server data.
        DataManager.instance.GetChestTemp = false;
        Database.instance.FillDataServer();
        CanvasLobbyController.instance.Init();
        CanvasLobbyController.instance._footer.CheckNewIcons();
        CanvasLobbyController.instance.SplashScreen.SetActive(false);
        // The loading screen is closed here only after a lost dungeon (the reward screen leaves
        // Normal then). On other outcomes it stays open for some other step to close it.
        if (DataManager.instance._DST == DungeonStateTemp.Normal)
        {
            PermanentCanvasController.instance.EndLoadingScreen();
        }
    }

    /// <summary>
    /// Handles the LoginWS event: shows any unseen news and then requests the act list, which leads
    /// to FinishGetActList.
    /// </summary>
    void Login()
    {
        News(); 
        ServerController.instance.ActList();
    }

    /// <summary>
    /// Shows a popup for each news item newer than the id stored in PlayerPrefs and advances the
    /// stored id as it goes. The stored id is read again on every pass, so with stored 5 and news
    /// ids 4, 6, 7, items 6 and 7 are shown and 7 is kept. If a higher id comes before a lower one,
    /// the lower one is skipped. Nothing is shown or stored while OnboardingController.BGW is true.
    /// </summary>
    void News()
    {
        for (int i = 0; i < DataManager.instance.loginModel.server_news.Count; i++)
        {
            int lastIDNew = PlayerPrefs.GetInt("last_id_server_news", 0);
            if (lastIDNew < DataManager.instance.loginModel.server_news[i].id && !OnboardingController.instance.BGW)
            {
                PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, DataManager.instance.loginModel.server_news[i].title, DataManager.instance.loginModel.server_news[i].description, 3);
                PlayerPrefs.SetInt("last_id_server_news", DataManager.instance.loginModel.server_news[i].id);
            }
        }
    }

    /// <summary>
    /// Records the requested id and clears the cached dungeon model before the request goes out;
    /// the DungeonWS event then runs FinishLoadDungeon.
    /// </summary>
    public void LoadDungeon(int idDungeon)
    {
        DataManager.instance.LastIdDungeon = idDungeon;
        Database.instance.dungeonModel = null;
        ServerController.instance.Dungeon(idDungeon);
    }

    /// <summary>
    /// This overload does not contact the server and loads the dungeon scene with whatever data is
    /// already held.
    /// </summary>
    public void LoadDungeon()
    {
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    /// <summary>
    /// Handles GetActList after both login and a return to the lobby. It sets InitGame at the very
    /// end, so CheckStateTutorial still sees InitGame false on the first pass.
    /// </summary>
    public void FinishGetActList()
    {
        //First check days, DO NOT CHANGE
        CanvasLobbyController.instance.CheckLimitation();

        //Convert StateTutorial back end to front end
        if(!OnboardingController.instance.BGW)
        {
            // Overwrites OBState from the server funnel step only outside BGW mode, so the branch
            // below may go to navigation because of that step.
            ConvertStateBackEndToFrontEnd();
        }
        //If we go to the nav tut ws, we must relauch the reclaim ws too
        if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            //Ws to obtain current dungeon progress
            Database.instance.FillDataServer();
            // The navigation tutorial path leaves the splash screen active and skips lobby
            // initialisation, handing control to OnboardingController.
            OnboardingController.instance.InitDungeonNavigation();
        }
        else
        {
            //Ws to obtain current dungeon progress
            Database.instance.FillDataServer();
            CanvasLobbyController.instance.Init();
            CanvasLobbyController.instance._footer.CheckNewIcons();
            CanvasLobbyController.instance.SplashScreen.SetActive(false);

            if (!OnboardingController.instance.BGW)
            {
                // A tutorial that is already running is not restarted.
                if (!OnboardingController.instance.inTutorial)
                    CheckStateTutorial();
                //Check if we have to press the chest
                if (DataManager.instance._chest_type == ChestTypeReclaim.Normal)
                {
                    // The pending chest flag is reset before the footer press, so the armory is
                    // opened only once per reclaim.
                    DataManager.instance._chest_type = ChestTypeReclaim.None;
                    CanvasLobbyController.instance._footer.PressAction(0, (int)ActionFooters.Armory);
                }
            }
            else
            {
                // In BGW mode the lobby is built and the player is then sent straight into dungeon
                // 192.
                DataManager.instance.CurrentDungeonID = 192;
                LoadDungeon(192);
            }
        }

        AppController.instance.InitGame = true;
    }

    /// <summary>
    /// Maps the server funnel order (8 to 29) to OBState and, for some steps, to a sub-step on PHC.
    /// Any other order leaves OBState unchanged. Several closing steps set None, and 11 maps to the
    /// same state as 10.
    /// </summary>
    void ConvertStateBackEndToFrontEnd()
    {
        switch(DataManager.instance.loginModel.last_tutorial_funnel.order)
        {
                //NAVIGATION
            case 8:
                OnboardingController.instance.OBState = OnBoardingState.NavigationDungeon;
                break;
                //EQUIPMENT TUTORIAL
            case 9:
                OnboardingController.instance.OBState = OnBoardingState.EquipmentTutorial;
                break;
                //CAMPAIGN TUTORIAL
            case 10:
                OnboardingController.instance.OBState = OnBoardingState.CampaignTutorial;
                break;
                //RECLAIM
            case 11:
                OnboardingController.instance.OBState = OnBoardingState.CampaignTutorial;
                break;
                //MAGATAMA CHEST TUTORIAL
            case 12:
                OnboardingController.instance.OBState = OnBoardingState.MagatamaChestTutorial;
                OnboardingController.instance.PHC.MCS = MagatamaChestState.Conversation1;
                break;
            case 13:
                OnboardingController.instance.PHC.MCS = MagatamaChestState.PressConfirmReclaim;
                OnboardingController.instance.OBState = OnBoardingState.MagatamaChestTutorial;
                break;
            // Step 14 resets the state only when no tutorial is running, so an active one is not
            // interrupted.
            case 14:
                if (!OnboardingController.instance.inTutorial)
                    OnboardingController.instance.OBState = OnBoardingState.None;
                break;
                //TUTORIAL POTION
            case 15:
                // Step 15 clears inTutorial so the potion tutorial is not blocked by a previous
                // tutorial flag.
                OnboardingController.instance.inTutorial = false;
                OnboardingController.instance.OBState = OnBoardingState.TutorialPotion;
                OnboardingController.instance.PHC.TPS = TutorialPotionState.PressHereDailyFooter;
                break;
            case 16:
                OnboardingController.instance.OBState = OnBoardingState.TutorialPotion;
                OnboardingController.instance.PHC.TPS = TutorialPotionState.PressConfirmReclaim;
                break;
            case 17:
                OnboardingController.instance.OBState = OnBoardingState.TutorialPotion;
                OnboardingController.instance.PHC.TPS = TutorialPotionState.PressCampaignFooter;
                break;
            case 18:
                OnboardingController.instance.OBState = OnBoardingState.None;
                break;
                //IMPROVE TUTORIAL
            case 19:
                OnboardingController.instance.OBState = OnBoardingState.ImproveTutorial;
                break;
            case 20:
                OnboardingController.instance.OBState = OnBoardingState.None;
                break;
                //OMAMORIS TUTORIAL
            case 21:
                OnboardingController.instance.OBState = OnBoardingState.OmamorisTutorial;
                break;
            case 22:
                OnboardingController.instance.OBState = OnBoardingState.OmamorisTutorial;
                OnboardingController.instance.PHC.OT = OmamoriTutorial.PressHereCampaignFooter;
                break;
            case 23:
                OnboardingController.instance.OBState = OnBoardingState.None;
                break;
                //FUSE TUTORIAL
            case 24:
                OnboardingController.instance.OBState = OnBoardingState.FuseTutorial;
                OnboardingController.instance.PHC.FT = FuseTutorial.PressHereDailyFooter;
                break;
            case 25:
                OnboardingController.instance.OBState = OnBoardingState.FuseTutorial;
                OnboardingController.instance.PHC.FT = FuseTutorial.Conversation1;
                break;
            case 26:
                OnboardingController.instance.OBState = OnBoardingState.FuseTutorial;
                OnboardingController.instance.PHC.FT = FuseTutorial.PressHereArmory;
                break;
            case 27:
                OnboardingController.instance.OBState = OnBoardingState.None;
                break;
                //CURSED DUNGEON
            case 28:
                OnboardingController.instance.OBState = OnBoardingState.CursedDungeon;
                break;
            case 29:
                OnboardingController.instance.OBState = OnBoardingState.None;
                break;

        }

    }

    /// <summary>
    /// Starts or resumes the tutorial chosen by OBState. Sub-states decide between an Init call and
    /// a Check call, and any sub-state not tested here does nothing. For example, MagatamaChest
    /// after step 12 is Conversation1 and is left alone. States without a case, such as None, do
    /// nothing.
    /// </summary>
    void CheckStateTutorial()
    {
        switch (OnboardingController.instance.OBState)
        {
            case OnBoardingState.EquipmentTutorial:
                {
                    OnboardingController.instance.PHC.InitEquipmentTutorial();
                    break;
                }

            case OnBoardingState.CampaignTutorial:
                {
                    OnboardingController.instance.PHC.InitCampaignTutorial();
                    break;
                }
            case OnBoardingState.MagatamaChestTutorial:
                {
                    if (OnboardingController.instance.PHC.MCS == MagatamaChestState.None)
                    {
                        OnboardingController.instance.PHC.InitMagatamaChest();
                    }else if(OnboardingController.instance.PHC.MCS == MagatamaChestState.PressConfirmReclaim)
                    {
                         OnboardingController.instance.PHC.CheckStateMagatamaChest();
                    }
                    break;
                }
            case OnBoardingState.TutorialPotion:
                {
                    if (OnboardingController.instance.PHC.TPS == TutorialPotionState.None)
                    {
                        OnboardingController.instance.PHC.InitPotionTutorial();
                    }else if(OnboardingController.instance.PHC.TPS == TutorialPotionState.PressConfirmReclaim)
                    {
                        OnboardingController.instance.PHC.CheckPotionTutorialState();
                    }
                    else if (OnboardingController.instance.PHC.TPS == TutorialPotionState.PressCampaignFooter)
                    {
                        OnboardingController.instance.PHC.CheckPotionTutorialState();
                    }
                    break;
                }
                
            case OnBoardingState.ImproveTutorial:
                {
                    OnboardingController.instance.PHC.InitImproveTutorial();
                    break;
                }
            case OnBoardingState.OmamorisTutorial:
                {
                    // Omamori and Fuse tutorials resume only on the first lobby entry after login,
                    // because InitGame is still false then.
                    if (!AppController.instance.InitGame)
                    {
                        if (OnboardingController.instance.PHC.OT == OmamoriTutorial.PressHereCampaignFooter)
                        {
                            OnboardingController.instance.PHC.CheckOmamoriTutorialState();
                        }
                        else
                        {
                            OnboardingController.instance.PHC.InitOmamoriTutorial();
                        }
                    }
                        
                    break;
                }
            case OnBoardingState.FuseTutorial:
                {
                    if (!AppController.instance.InitGame)
                    {
                        if (OnboardingController.instance.PHC.FT == FuseTutorial.None)
                        {
                            OnboardingController.instance.PHC.InitFuseTutorial();
                        }
                        else
                        {
                            if (OnboardingController.instance.PHC.FT == FuseTutorial.PressHereArmory)
                            {
                                // For the PressHereArmory step, footer action 1 is pressed before
                                // the state check, so that screen is open when the tutorial
                                // resumes.
                                CanvasLobbyController.instance._footer.PressAction(1);
                            }
                            OnboardingController.instance.PHC.CheckFuseTutorialState();
                        }
                    }
                    break;
                }
            case OnBoardingState.CursedDungeon:
                {
                    OnboardingController.instance.PHC.InitCursedTutorial();
                    break;
                }
        }
    }

    /// <summary>
    /// Handles DungeonWS: hides any error popup left open and loads the dungeon scene.
    /// </summary>
    void FinishLoadDungeon()
    {
        PopUpController.instance.PopUpError.SetActive(false);
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    void ErrorLoadDungeon()
    {
        PopUpController.instance.PopUpError.SetActive(true);
    }

    #region classReturn

    public enum ErrorType
    {
        None,
        LoadMap,
        LoadDungeon
    }

    #endregion
}
