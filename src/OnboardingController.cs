using UnityEngine;

/// <summary>
/// Kept across scenes: the tutorial the player is in and the checks that lead each step.
/// </summary>
public class OnboardingController : MonoBehaviour
{
    public static OnboardingController instance;

    /// <summary>
    /// The tutorial the player is in (None: no tutorial); set from the server's funnel order at
    /// login. BGW is the walkthrough that plays dungeon 192 in place of the lobby; inTutorial is set
    /// while a lobby tutorial runs.
    /// </summary>
    public OnBoardingState OBState = OnBoardingState.None;
    public bool BGW;
    public bool inTutorial;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The tutorials' dialogue screen and its player of dialogue lines.
    /// </summary>
    public GameObject NDCGO;
    public NovelDialogController NDC;

    /// <summary>
    /// The lobby tutorials' steps: their PressHere overlays over the real buttons and their
    /// dialogues.
    /// </summary>
    public PressHereController PHC;

    private UnityEngine.Events.UnityAction EndConversationListener;
    private UnityEngine.Events.UnityAction EquipListener;
    private UnityEngine.Events.UnityAction LoginListener;

    void Start()
    {
        EndConversationListener = EndConversation;
        EventManager.StartListening("EndConversation", EndConversationListener);
        EquipListener = EquipTutorial;
        EventManager.StartListening("EquipWS", EquipListener);
        LoginListener = Login;
        EventManager.StartListening("LoginWS", LoginListener);
    }

    /// <summary>
    /// A player below the navigation tutorial's funnel order (8) starts with the sensei's combat:
    /// BGW takes the login into dungeon 192.
    /// </summary>
    void Login()
    {
        BGW = DataManager.instance.loginModel.last_tutorial_funnel.order < 8;
        if (BGW)
            OBState = OnBoardingState.StartGame;
    }

    /// <summary>
    /// The katana the equipment tutorial asked for is equipped: its last dialogue comes next.
    /// </summary>
    void EquipTutorial()
    {
        if (OBState == OnBoardingState.EquipmentTutorial)
            PHC.CheckStateEquipmentTutorial();
    }

    /// <summary>
    /// A tutorial's dialogue has ended: the tutorial goes on to its next step.
    /// </summary>
    void EndConversation()
    {
        switch (OBState)
        {
            case OnBoardingState.EquipmentTutorial:
                PHC.CheckStateEquipmentTutorial();
                break;
            case OnBoardingState.CampaignTutorial:
                PHC.CheckStateCampaignController();
                break;
            case OnBoardingState.MagatamaChestTutorial:
                PHC.CheckStateMagatamaChest();
                break;
            case OnBoardingState.TutorialPotion:
                PHC.CheckPotionTutorialState();
                break;
            case OnBoardingState.ImproveTutorial:
                PHC.CheckImproveTutorialState();
                break;
            case OnBoardingState.OmamorisTutorial:
                PHC.CheckOmamoriTutorialState();
                break;
            case OnBoardingState.FuseTutorial:
                PHC.CheckFuseTutorialState();
                break;
            case OnBoardingState.CursedDungeon:
                PHC.CheckCursedTutorialState();
                break;
        }
    }

    /// <summary>
    /// The navigation tutorial's hint on the dungeon screen.
    /// </summary>
    public GameObject AdviceText;

    /// <summary>
    /// The navigation tutorial's swipes done: right 0, left 1, bottom 2, top 3.
    /// </summary>
    public bool[] NavigationsBools = new bool[4];

    /// <summary>
    /// Rooms cleared in the sensei's combat.
    /// </summary>
    private int RoomState;

    /// <summary>
    /// Whether the onboarding lets the input through: blocks and the spam punishment work as in
    /// play; the shield is only forced while the sensei fights beside the player.
    /// </summary>
    public bool CheckInputByOnboarding(string input)
    {
        if (input == "Shield")
            return OBState == OnBoardingState.StartGame;
        return true;
    }

    /// <summary>
    /// A slash and a block done in combat. In the sensei's combat a lesson's hint (the combat's
    /// tutorial taps, shown by the scene) waits for them: once done, the hint goes.
    /// </summary>
    public void CheckSwipe()
    {
        if (OBState == OnBoardingState.StartGame)
            CombatGameController.instance.ResetAllTabs();
    }

    public void CheckTap()
    {
        if (OBState == OnBoardingState.StartGame)
            CombatGameController.instance.ResetAllTabs();
    }

    /// <summary>
    /// The navigation tutorial's hint goes once every direction has been tried (the swipes are
    /// marked while BGW plays).
    /// </summary>
    public void CheckSwipeNavigation()
    {
        if (OBState == OnBoardingState.NavigationDungeon)
        {
            bool all = true;
            for (int i = 0; i < NavigationsBools.Length; i++)
                all &= NavigationsBools[i];
            if (all)
                AdviceText.SetActive(false);
        }
    }

    /// <summary>
    /// The sensei's combat ends in the player's death: the combat tutorial is done on the server,
    /// BGW ends and the lobby comes next.
    /// </summary>
    public void CheckDeathPlayer()
    {
        BGW = false;
        OBState = OnBoardingState.NavigationDungeon;
        ServerController.instance.CompleteTutorial(8);
        PermanentCanvasController.instance.LoadLobbyScene();
    }

    /// <summary>
    /// On entering a dungeon: the navigation tutorial shows its hint, other states hide it.
    /// </summary>
    public void CheckDungeonState()
    {
        RoomState = 0;
        for (int i = 0; i < NavigationsBools.Length; i++)
            NavigationsBools[i] = false;
        AdviceText.SetActive(OBState == OnBoardingState.NavigationDungeon);
    }

    public void EnemyDeath()
    {
        RoomState++;
    }

    public bool GetRoomState(int room)
    {
        return RoomState >= room;
    }

    /// <summary>
    /// The navigation tutorial is played in the first dungeon; "DungeonWS" opens it.
    /// </summary>
    public void InitDungeonNavigation()
    {
        ServerController.instance.Dungeon(1);
    }
}
