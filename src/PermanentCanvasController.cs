using UnityEngine;

/// <summary>
/// The canvas kept across scenes: loading and block screens, popups, and the scene changes.
/// </summary>
public class PermanentCanvasController : MonoBehaviour
{
    public static PermanentCanvasController instance;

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

    #region Campaign and cursed dungeon

    /// <summary>
    /// Button sprites by state; 4 is the greyed (locked) look, 0 the highlighted one.
    /// </summary>
    public Sprite[] Buttons;
    public Sprite[] ButtonsLarge;
    public Sprite[] ButtonsSmall;
    /// <summary>
    /// The potions popup shown before a cursed dungeon starts, with its potion slots.
    /// </summary>
    public GameObject PopUpPotions;
    public EnterDungeonScreen _EDS;

    public void OpenPopUpPotionsCursed()
    {
        PopUpPotions.SetActive(true);
    }

    public void ClosePopUpPotions()
    {
        PopUpPotions.SetActive(false);
    }

    #endregion

    #region Insert-text popup

    /// <summary>
    /// The popup where the player types a new user name or a redeem code.
    /// </summary>
    public GameObject InsertTextPopupScreen;

    public void ShowInsertTextPopupScreen(InsertTextPopupType type)
    {
        InsertTextPopupScreen.SetActive(true);
        InsertTextPopupScreen.GetComponent<InsertTextPopupController>().Init(type);
    }

    public void CloseInsertTextPopupScreen()
    {
        InsertTextPopupScreen.GetComponent<InsertTextPopupController>().Cancel();
    }

    /// <summary>
    /// Shows on the reward screen what the redeemed code gave (DataManager.rcm), after the
    /// inventory and the header take the profile it brought.
    /// </summary>
    public void Code()
    {
        Database.instance.FillDataPlayer();
        CanvasLobbyController.instance.FillLobbyText();
        AppController.instance._DropedElements.Clear();
        for (int i = 0; i < DataManager.instance.rcm.equipment_looted.Count; i++)
            AppController.instance._DropedElements.Add(Database.instance.NewElement(DataManager.instance.rcm.equipment_looted[i]));
        InitRewardScreen(RewardType.Code);
    }

    #endregion

    #region Marketplace and stores

    /// <summary>
    /// The popup that buys mons, and the list of potions to equip in the potions popup.
    /// </summary>
    public GameObject BuyScreenMons;
    public GameObject ListPotions;

    /// <summary>
    /// The chest scene: it buys the chest the store left in DataManager, or shows a reclaimed one.
    /// </summary>
    public void LoadDemoStoreScene()
    {
        LoadingScreen.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("DemoStore");
    }

    #endregion

    #region Reward screen

    /// <summary>
    /// The reward screen (RewardScreen) shown after a dungeon, a cursed dungeon, an automatic run,
    /// a chest or a redeemed code.
    /// </summary>
    public GameObject RewardScreenGO;

    public void InitRewardScreen(RewardType rt)
    {
        RewardScreenGO.SetActive(true);
        RewardScreenGO.GetComponent<RewardScreen>().InitReward(rt);
    }

    /// <summary>
    /// The next reward screen is a defeat's.
    /// </summary>
    public void SetVictoryFalse()
    {
        RewardScreenGO.GetComponent<RewardScreen>().Victory = false;
    }

    #endregion

    #region Loading and scenes

    /// <summary>
    /// The loading screen shown while a scene or the lobby's data loads, and the screen that
    /// blocks input while a tutorial step waits.
    /// </summary>
    public GameObject LoadingScreen;
    public GameObject BlockScreen;

    public void EndLoadingScreen()
    {
        LoadingScreen.SetActive(false);
    }

    /// <summary>
    /// The loading screen stays up over the scene change; the new scene's start closes it.
    /// </summary>
    public void LoadLobbyScene()
    {
        LoadingScreen.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Lobby");
    }

    public void LoadDungeonScene()
    {
        LoadingScreen.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Dungeon");
    }

    #endregion

    #region Equipment compare

    /// <summary>
    /// The stat icons (IconsBars[id - 1] for stat id 1 to 8), and the compare screen with the piece
    /// it is opened for (TempEl, set by the caller).
    /// </summary>
    public Sprite[] IconsBars;
    public CompareScreen _compare;
    public Element TempEl;

    /// <summary>
    /// Opens the compare screen for TempEl against the piece equipped in its slot; type is a
    /// CompareType, which chooses the screen's button (equip, fuse, buy or none).
    /// </summary>
    public void Compare(int type)
    {
        _compare.SetCompareType(type);
        _compare.InitCompare(TempEl);
    }

    #endregion
}
