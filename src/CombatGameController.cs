/*
 * Runs the combat side of one dungeon run through a single scene-wide instance: it switches HUD
 * and camera objects, keeps the battle flags that gate attacks and item use, and turns the end of
 * a run into a report to the server. A death, win or leave set through SetStateDungeon or the boss
 * check goes through CheckDungeonState to a star rating, fills the FinishDungeon model and calls
 * ServerController. The DungeonFinishedWS, FinishedCursedFloorWS and BuyResurrect events,
 * subscribed in Start, then open reward screens or revive the player. Cursed dungeons report floor
 * by floor and may buy a resurrection. A timed coroutine stages the boss entrance and can be
 * skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CombatGameController : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake. Other classes and several methods here reach the controller through
    /// this field instead of a reference.
    /// </summary>
    public static CombatGameController instance;
    #region Variables

    #region Canvas
    [Header("Canvas")]
    public GameObject HUDLife;
    public GameObject Inventory;
    public GameObject Combat;
    public GameObject Minimap;
    public GameObject Bags;
    public GameObject Coins;
    public GameObject ExitButton;
    public GameObject[] TapsTutorial;
    public GameObject MinimapMask;
    public GameObject TapMap;
    #endregion

    #region DebugCombat
    [Header("DebugCombat")]
    public bool DebugBoolCombat;
    public GameObject EnemyDebug;
    #endregion

    #region PopUps
    [Header("PopUps")]
    public GameObject BossAppearedText;
    public GameObject CursedFailed;
    #endregion

    #region Controllers
    [Header("Controllers")]
    public ParticleController PC;
    public DungeonCombatController DCC;
    public DungeonCamera DCamera;
    public UIdetector UIDectector;
    public ComboSystem CSystem;
    public UICombatController _UICController;
    public ArmoryController _ArC;
    public LevelSceneManager LSM;
    #endregion

    #region GameObjects
    [Header("GameObjects")]
    public GameObject _player;
    public GameObject _currentEnemy;
    public GameObject _MainCamera;
    public GameObject _MainCameraParticle;
    public GameObject _MainCameraPostProcesingActive;
    #endregion

    #region Checkers
    public bool isinDmgCombo;
    #endregion

    #region Inbattle

    public bool isInBattle;
    public bool isInPost;
    public bool isinBoss;
    /// <summary>
    /// Read through getActive and written by setActiveCombo. Both start true, so combos and attacks
    /// are allowed until something turns them off.
    /// </summary>
    public bool _CombatActive = true;
    public bool _CanAttack = true;
    #endregion

    #region DungeonLoot

    private int EXPDungeon;
    /// <summary>
    /// Chest type ids collected during the run. The same list object is handed to both the normal
    /// and the cursed finish models.
    /// </summary>
    public List<int> Idchest;
    public int LastIDChest;
    public bool OnceShoopKeeper;
    public bool OnceItem;
    public bool BlockHardCoded;
    public bool MakedHardcodedBlock;

    #endregion

    #region Boss
    public bool BossDefeated;
    public GameObject BossAppereadGO;
    #endregion
    public bool EndDungeon;
    public bool Paused;

    public bool Transition;

    #region Attack
    public float AngleAttack;
    public Vector2 PosAttack;

    #endregion
    #region FinalLoot
    [Header("FinalLoot")]

    public DungeonState _DungeonState;
    private int EnemiesDefeated;
    public StatusDungeon StatusD;
    public DungeonFinishedPostModel FinishDungeon;
    #endregion

    #region CounterFinishDungeon
    [Header("CounterFinishDungeon")]


    private float CounterFinish;
    private bool FinishingDungeon;
    /// <summary>
    /// Delegates are kept in fields so that a single instance is passed to EventManager for each
    /// event name.
    /// </summary>
    public UnityAction FinishWSListener;
    public GameObject ConectingPopUp;
    #endregion

    #region Cursed Dungeon
    public UnityAction FinishCursedFloorWSListener;
    public UnityAction BuyResurrectListener;
    #endregion
    #region Debug
    [Header("Debug")]
    public Text TextDebug;
    bool ActiveDebug;
    public GameObject DebugGO;
    public GameObject DemoButtonScape;
    #endregion

    #region Boss
    private Coroutine BossApareared;
    private string BossText;
    /// <summary>
    /// True only while the boss intro can still be skipped. EndMightyPressence checks it before
    /// cutting the coroutine short.
    /// </summary>
    private bool CanSkipBoss;
    private bool OnceSetState;
    #endregion

    #endregion

    /// <summary>
    /// Keeps the first controller as the instance. A later one destroys only this component and
    /// leaves its GameObject in place.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            if (DebugBoolCombat)
            {
                DebugInit();
            }

        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Hides the player and both scenario objects. NotRebornPlayer calls it when a cursed run ends
    /// without a revive.
    /// </summary>
    public void HideElements()
    {
        _player.SetActive(false);
        DungeonCombatController.instance.Scenario1.SetActive(false);
        DungeonCombatController.instance.Scenario2.SetActive(false);
    }

    /// <summary>
    /// While a finish is pending, counts CounterFinish down by the fixed step. Once it reaches
    /// zero, the Conecting popup is activated on every fixed step until EndFinishDungeon or
    /// EndFinishingCounter clears FinishingDungeon. For example, with 0.25 s seeded and a 0.02 s
    /// step, this happens from the thirteenth step on. In the BGW onboarding mode no popup is
    /// shown.
    /// </summary>
    private void FixedUpdate()
    {
        if (FinishingDungeon)
        {

            CounterFinish -= Time.fixedDeltaTime;

            if (CounterFinish <= 0)
            {
                if (!OnboardingController.instance.BGW)
                {
                    PopUpController.instance.Conecting.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows only the tutorial tap at index type. The loop hides indices 0 to 6, so TapsTutorial
    /// must hold at least seven entries, and type must be a valid index.
    /// </summary>
    public void ActivateTapTutorial(int type)
    {
        for (int i = 0; i < 7; i++)
        {
            TapsTutorial[i].SetActive(false);
        }

        TapsTutorial[type].SetActive(true);

    }
    public void ResetAllTabs()
    {
        for (int i = 0; i < 7; i++)
        {
            TapsTutorial[i].SetActive(false);
        }

    }

    public void ResetText()
    {

    }

    /// <summary>
    /// Handler for DungeonFinishedWS. A winning run opens the dungeon reward screen and plays the
    /// victory music. In every state it stops the finish countdown and shows the connecting popup
    /// unless BGW is on.
    /// </summary>
    private void EndFinishDungeon()
    {
        if (_DungeonState == DungeonState.Winner)
        {
            Cooldownfinish();
            FmodDungeonController.instance.PlayVictory();
        }
        CounterFinish = 0;
        FinishingDungeon = false;
        if (!OnboardingController.instance.BGW)
        {
            PopUpController.instance.Conecting.SetActive(true);
        }

    }
    /// <summary>
    /// Stops the finish countdown like EndFinishDungeon, but shows the connecting popup even in BGW
    /// mode and opens no reward screen.
    /// </summary>
    public void EndFinishingCounter()
    {
        PopUpController.instance.Conecting.SetActive(true);
        CounterFinish = 0;
        FinishingDungeon = false;
    }


    /// <summary>
    /// Debug setup. It uses EnemyDebug as the target, enters battle and sets player HP to 100 and
    /// enemy HP to 10000. Weapon damage is raised half a second later through Invoke, which finds
    /// CooldownInitDebug by its name string, so renaming that method breaks it quietly.
    /// </summary>
    void DebugInit()
    {
        EnemyDebug.SetActive(true);
        _currentEnemy = EnemyDebug;

        SetIsinBattle(true);

        Invoke("CooldownInitDebug", 0.5f);

        _player.GetComponent<Player>().ChangeTarget();
        _player.GetComponent<Character>().Stats._CRRHP = 100;
        _currentEnemy.GetComponent<Character>().Stats._CRRHP = 10000;

    }

    private void CooldownInitDebug()
    {
        _player.GetComponent<Character>().Stats._WEAPDAM = 100;
    }

    /// <summary>
    /// In onboarding, when OBState is its zero value or NavigationDungeon, only the minimap, UI and
    /// dungeon check run. The run's experience is not loaded and none of the three server events is
    /// subscribed, so finish, cursed-floor and resurrect replies are not handled here. Every path
    /// ends the loading screen.
    /// </summary>
    private void Start()
    {
        if (OnboardingController.instance.OBState == 0 || OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {

            if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
            {

                DungeonController.instance._MiniMap.GetComponent<MiniMap>().StartMiniMap();

                UpdateUI();
            }
            OnboardingController.instance.CheckDungeonState();
        }
        else
        {

            OnboardingController.instance.CheckDungeonState();
            EXPDungeon = AppController.instance._DInf._EXPDungeon;
            // The minimap starts only in the scene named Dungeon.
            if (SceneManager.GetActiveScene().name == "Dungeon")
            {
                DungeonController.instance._MiniMap.GetComponent<MiniMap>().StartMiniMap();
            }

            UpdateUI();

            FinishWSListener = EndFinishDungeon;
            EventManager.StartListening("DungeonFinishedWS", FinishWSListener);

            FinishCursedFloorWSListener = EndCursedFloor;
            EventManager.StartListening("FinishedCursedFloorWS", FinishCursedFloorWSListener);

            BuyResurrectListener = RebornPlayerListener;
            EventManager.StartListening("BuyResurrect", BuyResurrectListener);
        }




        PermanentCanvasController.instance.EndLoadingScreen();
    }

    /// <summary>
    /// Takes the first object tagged Enemy as the target. It enters battle, updates the attack bar,
    /// hides the minimap and retargets the player. Without a tagged object _currentEnemy becomes
    /// null.
    /// </summary>
    public void AssignEnemy()
    {
        _currentEnemy = GameObject.FindGameObjectWithTag("Enemy");

        SetIsinBattle(true);
        DungeonController.instance.CheckCooldownAttackBar(true);
        if (DungeonController.instance != null)
        {
            DungeonController.instance.ShowMiniMap(false);
        }

        _player.GetComponent<Player>().ChangeTarget();


    }


    public void AddAction()
    {
        SetIsinBattle(true);

        DungeonController.instance.ShowMiniMap(false);
    }

    /// <summary>
    /// Setting isInPost makes CanUseObject return false, so potions are blocked during the combo.
    /// The enemy effect starts before CSystem starts the combo with numb.
    /// </summary>
    public void InitComboSystem(float numb)
    {
        instance.isInPost = true;

        _currentEnemy.GetComponent<Enemy>().InitComboEffect();



        CSystem.InitCombo(numb);
    }

    public void BreakCombo()
    {
        _player.GetComponent<Player>().BreakCombo();
    }

    /// <summary>
    /// A normal attack starts only when the player's stats do not have _CanCombo set.
    /// </summary>
    public void Attack()
    {
        if (!_player.GetComponent<Player>().Stats._CanCombo)
        {
            _player.GetComponent<Player>().StartAttack();
        }
    }

    /// <summary>
    /// Swaps between the plain main camera and the post-processing camera so that only one of the
    /// two is active.
    /// </summary>
    public void ActivatePostProcessing(bool boolea)
    {
        if (boolea)
        {
            _MainCamera.SetActive(false);
            _MainCameraPostProcesingActive.SetActive(true);


        }
        else
        {
            _MainCameraPostProcesingActive.SetActive(false);
            _MainCamera.SetActive(true);

        }

    }
    /// <summary>
    /// Switches between the particle camera and the main camera. The post-processing camera is left
    /// as it is.
    /// </summary>
    public void ActiveParticleCamera(bool boolea)
    {

        _MainCameraParticle.SetActive(boolea);
        _MainCamera.SetActive(!boolea);

    }
    public void setActiveCombo(bool boolea)
    {
        _CombatActive = boolea;
    }

    public bool getActive()
    {
        return _CombatActive;
    }

    public bool getCanAttack()
    {
        return _CanAttack;
    }

    public void setCantAttack(bool boolean)
    {
        _CanAttack = boolean;
    }

    public void UpdateUI()
    {
        _UICController.UpdateCanvas();
    }

    public void SlashRender()
    {

        _UICController.SlashRender(AngleAttack);
    }

    public void TapRender()
    {

        _UICController.TapRender();

    }


    public void TapRenderBlock(int type)
    {
        _UICController.TapRenderBlock(type);
    }


    public bool getIsinBattle()
    {
        return isInBattle;
    }

    public void SetIsinBattle(bool boolean)
    {
        isInBattle = boolean;
    }

    public void RestartBattle()
    {

        DungeonController.instance.SelectionNextRoom();

    }

    public bool getDmgCombo()
    {
        return isinDmgCombo;
    }

    public void setDmgCombo(bool boolean)
    {
        isinDmgCombo = boolean;
    }


    public void AddEXP(int exp)
    {
        EXPDungeon += exp;
    }


    /// <summary>
    /// Prepares AppController for the next cursed floor. The floor advances first. The player's
    /// stats are copied next, because GetPlayerPercentatge reads AppController.PlayerStats, so the
    /// stored life comes from these copied stats.
    /// </summary>
    private void SaveData()
    {

        AppController.instance._DInf._Floor++;
        AppController.instance.PlayerStats = _player.GetComponent<Character>().Stats;
        AppController.instance._DInf._LifePlayer = GetPlayerPercentatge();
        AppController.instance._DInf._Money = DungeonCombatController.instance.GetTotalMoney();
    }


    #region State Dungeon

    /// <summary>
    /// The int is cast straight to DungeonState, so callers pass the enum's numeric position.
    /// CheckDungeonState then acts on the new state at once.
    /// </summary>
    public void SetStateDungeon(int dungeonstate)
    {
        _DungeonState = (DungeonState)dungeonstate;

        CheckDungeonState();

    }

    public void SetCounterFinish(float count)
    {
        CounterFinish = count;
    }
    /// <summary>
    /// Maps the state to its outcome. Dead and Leave in a normal dungeon mark the run Failed, clear
    /// used items, fill the finish report unless BGW is on, and show the failure screen. Only Dead
    /// adds to the death count. A cursed Dead offers a revive instead, and a non-normal Leave goes
    /// straight to the lobby. Winner pauses the run and starts the finish countdown, then rates the
    /// run, which also sends the report.
    /// </summary>
    private void CheckDungeonState()
    {
        switch (_DungeonState) {
        case DungeonState.GoHome:
            if (!OnceSetState) {
                OnceSetState = false;
                DataManager.instance.ReclaimCursedChest();
       

            }
            break;
        case DungeonState.Dead:
            StatusD = StatusDungeon.Failed;
            if (DataManager.instance._DungeonType == DungeonType.Normal) {
                FinishDungeon.usable_item_used_list.Clear();
                if (!OnboardingController.instance.BGW) {
                    FillFinishDungeon();

                }
                Database.instance.AddTotalDeaths();
                cooldownFailed();
            }
            else if (DataManager.instance._DungeonType == DungeonType.Cursed) {
                CheckRevive();
            }

            break;
        case DungeonState.Winner:
            FinishingDungeon = true;
            Paused = true;
            CheckStat();

            break;
        case DungeonState.Leave:
            StatusD = StatusDungeon.Failed;
            if (DataManager.instance._DungeonType == DungeonType.Normal) {
                FinishDungeon.usable_item_used_list.Clear();
                if (!OnboardingController.instance.BGW) {
                    FillFinishDungeon();

                }
                cooldownFailed();
            }
            else {
                PermanentCanvasController.instance.LoadLobbyScene();
            }
            break;

        }
    }

    private void FinishReclaimButton()
    {
        PermanentCanvasController.instance.LoadDemoStoreScene();
    }

    /// <summary>
    /// Shows the failure screen and removes the current enemy if one exists.
    /// </summary>
    private void cooldownFailed()
    {
        _UICController.CDC.YoudFailed();
        if (_currentEnemy != null) {
            Destroy(_currentEnemy);
        }

    }

    private void Cooldownfinish()
    {
        PermanentCanvasController.instance.InitRewardScreen(RewardType.Dungeon);
    }
    /// <summary>
    /// Both loot buttons store a DungeonStateTemp in DataManager before leaving, so whatever reads
    /// _DST after the scene load can tell continue from retry.
    /// </summary>
    public void ContinueButtonLoot()
    {
        DataManager.instance._DST = DungeonStateTemp.Continue;
        ContinueFleeDungeon();
    }

    public void RetryButtonLoot() {
        DataManager.instance._DST = DungeonStateTemp.Retry;
        ContinueFleeDungeon();
    }

    /// <summary>
    /// Resets Time.timeScale to 1 before the scene load, in case the run was slowed or stopped.
    /// Outside BGW the lobby loads, and in BGW mode the dungeon scene loads again.
    /// </summary>
    public void ContinueFleeDungeon() {
        Time.timeScale = 1;
        if (!OnboardingController.instance.BGW) {
            PermanentCanvasController.instance.LoadLobbyScene();
        }
        else {
            PermanentCanvasController.instance.LoadDungeonScene();
        }
    }

    #region
    /// <summary>
    /// In both branches, Normal dungeons keep Continue and every other type falls back to Normal.
    /// Dropped elements are cleared, time is restored, and the animators are frozen before the
    /// lobby loads. The BGW branch also hides the tutorial taps and sets RepeatDungeon.
    /// </summary>
    public void ContinueFail()
    {
        if (!OnboardingController.instance.BGW) {
            if (DataManager.instance._DungeonType == DungeonType.Normal) {
                DataManager.instance._DST = DungeonStateTemp.Continue;
            }
            else {
                DataManager.instance._DST = DungeonStateTemp.Normal;
            }
            AppController.instance._DropedElements.Clear();

            ResetData();
            Time.timeScale = 1;
            if (_currentEnemy != null) {
                _currentEnemy.GetComponent<Animator>().speed = 0;
            }
            _player.GetComponent<Animator>().speed = 0;
            PermanentCanvasController.instance.LoadLobbyScene();
        }
        else {
            ResetAllTabs();
            DataManager.instance.RepeatDungeon = true;
            if (DataManager.instance._DungeonType == DungeonType.Normal) {
                DataManager.instance._DST = DungeonStateTemp.Continue;
            }
            else {
                DataManager.instance._DST = DungeonStateTemp.Normal;
            }
            AppController.instance._DropedElements.Clear();

            ResetData();
            Time.timeScale = 1;
            if (_currentEnemy != null) {
                _currentEnemy.GetComponent<Animator>().speed = 0;
            }
            _player.GetComponent<Animator>().speed = 0;
            PermanentCanvasController.instance.LoadLobbyScene();
        }


    }

    /// <summary>
    /// Like ContinueFail, but Normal dungeons store Retry. There is no BGW case.
    /// </summary>
    public void RetryFail() {
        if (DataManager.instance._DungeonType == DungeonType.Normal) {
            DataManager.instance._DST = DungeonStateTemp.Retry;
        }
        else {
            DataManager.instance._DST = DungeonStateTemp.Normal;
        }
        AppController.instance._DropedElements.Clear();

        ResetData();
        Time.timeScale = 1;
        if (_currentEnemy != null) {
            _currentEnemy.GetComponent<Animator>().speed = 0;
        }
        _player.GetComponent<Animator>().speed = 0;
        PermanentCanvasController.instance.LoadLobbyScene();
    }
    /// <summary>
    /// Saves progress first, so the next dungeon scene starts on the advanced floor with the
    /// current life and money.
    /// </summary>
    public void NextDungeonCursed()
    {
        SaveData();
        PermanentCanvasController.instance.LoadDungeonScene();
    }

    #endregion


    /// <summary>
    /// Builds the per-floor report for a cursed dungeon. win is 1 for a cleared boss and 0 for
    /// giving up after death. The floor is sent as _Floor + 1 and the kills as the counter + 1.
    /// Money and essence are sent without chest contents, while _CursedInfo stores the totals that
    /// include chests.
    /// </summary>
    private void FillServiceCursedFinishFloor(int win)
    {
        FinishCursedDungeonFloorPostModel FinishFloorCursedDungeon = new FinishCursedDungeonFloorPostModel();
        FinishFloorCursedDungeon.id_user = DataManager.instance.loginModel.id_user;
        FinishFloorCursedDungeon.token = DataManager.instance.loginModel.token;

        FinishFloorCursedDungeon.id_last_floor = AppController.instance._DInf._Floor + 1;

        FinishFloorCursedDungeon.enemies_killed = (EnemiesDefeated + 1);

        FinishFloorCursedDungeon.is_win = win;
        FinishFloorCursedDungeon.reward_mons = DungeonCombatController.instance.GetTotalMoneyWithoutChest();
        FinishFloorCursedDungeon.reward_essence = DungeonCombatController.instance.GetTotalEssenceWithoutChest();
        float percentageAux = GetPlayerPercentatge();

        // A negative life ratio, for example after overkill damage, is sent as 0.
        if (percentageAux < 0)
        {

            percentageAux = 0;
        }
        FinishFloorCursedDungeon.user_life_percentage =  percentageAux;
        FinishFloorCursedDungeon.usable_item_used_list = FinishDungeon.usable_item_used_list;
        FinishFloorCursedDungeon.reward_usable_item_list = DungeonCombatController.instance._CC._DropedEquipment.UsableItem;
        FinishFloorCursedDungeon.dungeon_chest_type_id_list = Idchest;

        // Appends the rarity of each piece of chest equipment to the model's list. For example,
        // two chest items of rarity 2 and 4 add 2 and 4.
        for (int i = 0; i < DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment.Count; i++)
        {
            FinishFloorCursedDungeon.reward_dungeon_chest_equipment_rarity.Add(DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment[i].id_rarity);

        }
        DataManager.instance._CursedInfo._Essence = DungeonCombatController.instance.GetTotalEssence();
        DataManager.instance._CursedInfo._Mons = DungeonCombatController.instance.GetTotalMoney();


        AnalyticsController.instance.analyticsData.hp_percentage = CombatGameController.instance._player.GetComponent<Player>().Stats._CRRHP / CombatGameController.instance._player.GetComponent<Player>().Stats.getVTGameplay();

        Database.instance.SaveConfigurationInventory();
        Debug.Log(win);
        ServerController.instance.FinishFloorDungeon(FinishFloorCursedDungeon);

    }
    private void ClearObjects()
    {

        DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment.Clear();
    }


    /// <summary>
    /// The price index is the current floor, clamped to the last entry of the price list. For
    /// example, floor 12 with 10 prices uses index 9. The purchase is requested only when the
    /// player's magatamas cover that price. Otherwise nothing happens.
    /// </summary>
    public void RebornPlayer()
    {
        int rebornPrice = AppController.instance._DInf._Floor;
        if (rebornPrice > DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1)
        {
            rebornPrice = DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list.Count - 1;
        }
        if (DataManager.instance.loginModel.magatamas >= DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list[rebornPrice].price)
        {

            ServerController.instance.BuyResurrect();

        }


    }

    /// <summary>
    /// Handler for BuyResurrect. It returns the run to Playing, revives the player at factor 1,
    /// clears EndDungeon, restores time and hides the cursed-failure popup.
    /// </summary>
    public void RebornPlayerListener()
    {

        StatusD = StatusDungeon.UnExplored;
        _DungeonState = DungeonState.Playing;
        _player.GetComponent<Character>().Stats.Revive(1f);
        _player.GetComponent<Player>().Revive();
        EndDungeon = false;
        Time.timeScale = 1;
        CursedFailed.SetActive(false);
        _UICController.RebornPlayer();
    }

    /// <summary>
    /// Refuses the revive. It shows the loading screen, hides the scene, sets Dead and sends a lost
    /// floor report, so EndCursedFloor later takes its Dead branch.
    /// </summary>
    public void NotRebornPlayer()
    {
        PermanentCanvasController.instance.LoadingScreen.SetActive(true);
        PermanentCanvasController.instance.SetVictoryFalse();
        Time.timeScale = 1;
        instance.HideElements();
        _UICController.CDC.AreYouSureCursed.SetActive(false);
        _DungeonState = DungeonState.Dead;
        FillServiceCursedFinishFloor(0);
    }

    /// <summary>
    /// Handler for FinishedCursedFloorWS, which branches on the state set before the report. Dead
    /// opens the cursed reward screen. FinishCursed, set on the last floor, finishes the cursed
    /// dungeon. Any other state is a cleared floor: it plays the victory music and asks about the
    /// final floor.
    /// </summary>
    private void EndCursedFloor()
    {
        if (_DungeonState == DungeonState.Dead)
        {
            if (_currentEnemy != null)
            {
                Destroy(_currentEnemy);
            }
            CursedFailed.SetActive(false);
            PermanentCanvasController.instance.SetVictoryFalse();
            PermanentCanvasController.instance.InitRewardScreen(RewardType.Cursed);
        }
        else if (_DungeonState == DungeonState.FinishCursed)
        {
            _UICController.CDC.FinishCursedDungeon();
        }
        else {
            FmodDungeonController.instance.PlayVictory();

            _UICController.CDC.AskFinalFloor();
        }

    }



    #endregion Floor

    /// <summary>
    /// Current HP as a share of the gameplay HP value, times 100, read from
    /// AppController.PlayerStats and not from the player object.
    /// </summary>
    private float GetPlayerPercentatge()
    {
        return AppController.instance.PlayerStats.getCurrentHP() / AppController.instance.PlayerStats.getVTGameplay() * 100;
    }
    /// <summary>
    /// Cursed death: fills the magatama texts first, so the popup opens with current prices.
    /// </summary>
    private void CheckRevive()
    {

        _UICController.FillMagatamaTextsCursed();
        CursedFailed.SetActive(true);

    }

    private void ResetData()
    {
    }

    public void UPLevel()
    {
    }

    public void CheckIsRoomBoss()
    {
        CooldownCheckisBoss();
    }

    public bool GetisInBoss()
    {
        return isinBoss;
    }

    /// <summary>
    /// Acts only once a boss has spawned, because EndSpawnElement sets isinBoss. A cursed run
    /// reports a won floor, and on the last floor of floor_list it first sets FinishCursed so that
    /// EndCursedFloor finishes the dungeon. A normal run passes 4 to SetStateDungeon.
    /// </summary>
    void CooldownCheckisBoss()
    {
        if (isinBoss)
        {
            EndDungeon = true;
            if (DataManager.instance._DungeonType == DungeonType.Cursed)
            {
                if (AppController.instance._DInf._Floor != Database.instance.dungeonModel.floor_list.Count - 1)
                {
                    FillServiceCursedFinishFloor(1);
                }
                else
                {
                    _DungeonState = DungeonState.FinishCursed;
                    FillServiceCursedFinishFloor(1);
                }

            }
            else
            {
                SetStateDungeon(4);
            }
        }
    }

    /// <summary>
    /// Items are usable only outside a combo, while the player is neither attacking, blocking nor
    /// dead, and while the run is neither ended nor paused.
    /// </summary>
    public bool CanUseObject()
    {
        return (!isInPost && !_player.GetComponent<Character>().Stats._isAttacking && !_player.GetComponent<Character>().Stats._isBlocking && !EndDungeon && !Paused && !_player.GetComponent<Player>()._isDeath);
    }

    public void AddEnemieDefetead()
    {
        EnemiesDefeated++;
    }

    /// <summary>
    /// Requires the exact enemy count from DungeonController. For example, 7 of 8 defeated gives
    /// false.
    /// </summary>
    public bool IsEnemieDefeated()
    {
        return EnemiesDefeated == DungeonController.instance.GetNumberEnemies();
    }


    /// <summary>
    /// Dungeon status 3 gives three stars outside BGW. Otherwise all enemies defeated and every
    /// room Clean gives three, all enemies defeated with a room left unclean gives two, and
    /// anything less gives one. The report is filled in every case.
    /// </summary>
    public void CheckStat()
    {


        if (Database.instance.dungeonModel.id_status == 3 && !OnboardingController.instance.BGW)
        {

            StatusD = StatusDungeon.ThreeStar;
        }
        else
        {
            if (IsEnemieDefeated())
            {
                if (CheckIsAllClean())
                {
                    StatusD = StatusDungeon.ThreeStar;
                }
                else
                {
                    StatusD = StatusDungeon.TwoStar;

                }
            }
            else
            {
                StatusD = StatusDungeon.OneStar;
            }

        }
        FillFinishDungeon();

    }


    /// <summary>
    /// Returns false at the first room whose DungeonRoom is not Clean. An empty room list counts as
    /// all clean.
    /// </summary>
    private bool CheckIsAllClean()
    {
        for (int i = 0; i < DungeonController.instance.currentDungeon.roomList.Length; i++) {
            if (!DungeonController.instance.currentDungeon.roomList[i].GetComponent<DungeonRoom>().Clean) {
                return false;
            }

        }

        return true;

    }
    /// <summary>
    /// Base plus per-death experience, scaled and rounded up. For example, (200 + 30) × 1.15 =
    /// 264.5 gives 265.
    /// </summary>
    public int GetTotalExperienceDungeon()
    {


        return Mathf.CeilToInt((Database.instance.dungeonModel.reward_experience + DungeonCombatController.instance._ExperienceperDeath) * GetPercentageExpericience());
    }

    /// <summary>
    /// Adds the quantities of enabled secondary magic stats with ids 37 to 39 across all elements
    /// and treats the sum as a percent bonus. For example, quantities 10 and 5 give 1.15. Fractions
    /// are cut off by the int cast before summing.
    /// </summary>
    private float GetPercentageExpericience()
    {
        int id = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 37 && AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 39)
                {

                    id += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;

                }

            }
        }

        return 1 + (id / 100f);
    }
    #region Send data


    /// <summary>
    /// Seeds the 0.25 s finish countdown. Random.Range(0, 3) returns 0, 1 or 2, so a raid ticket is
    /// granted one time in three. A losing roll leaves the flag as it was. Reward lists,
    /// experience, money, essence and chest rarities are filled, and the inventory is saved, only
    /// for a win. Kills are reported as counter + 1.
    /// </summary>
    private void FillFinishDungeon()
    {

        SetCounterFinish(0.25f);
        int raidTicket = UnityEngine.Random.Range(0, 3);
        if (raidTicket == 0) {
            FinishDungeon.reward_raid_ticket = true;
        }

        FinishDungeon.id_user = DataManager.instance.loginModel.id_user;
        FinishDungeon.id_dungeon = Database.instance.dungeonModel.id;
        FinishDungeon.id_status = (int)StatusD;
        FinishDungeon.enemies_killed = (EnemiesDefeated + 1);

        FinishDungeon.token = DataManager.instance.loginModel.token;
        if (_DungeonState == DungeonState.Winner) {

            FinishDungeon.reward_equipment_list = DungeonCombatController.instance._CC._DropedEquipment.DropedEquipment;
            if (OnboardingController.instance.BGW) {
                FinishDungeon.usable_item_used_list.Clear();
            }
            FinishDungeon.reward_gems_list = DungeonCombatController.instance._CC._DropedEquipment.Gems;
            FinishDungeon.reward_usable_item_list = DungeonCombatController.instance._CC._DropedEquipment.UsableItem;
            FinishDungeon.reward_experience = GetTotalExperienceDungeon();
            FinishDungeon.reward_mons = DungeonCombatController.instance.GetTotalMoneyWithoutChest();
            FinishDungeon.reward_essence = DungeonCombatController.instance.GetTotalEssenceWithoutChest();
            FinishDungeon.dungeon_chest_type_id_list = Idchest;
            for (int i = 0; i < DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment.Count; i++) {
                FinishDungeon.reward_dungeon_chest_equipment_rarity.Add(DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment[i].id_rarity);

            }
        }
        if (_DungeonState == DungeonState.Winner) {
            Database.instance.SaveConfigurationInventory();
        }

        ServerController.instance.DungeonFinished();
    }

    /// <summary>
    /// Posts the filled FinishDungeon model through WebServiceController. Its caller is outside
    /// this class.
    /// </summary>
    public void SendDungeonFinished()
    {
        WebServiceController.instance.DungeonFinished(FinishDungeon);
    }

    #endregion Send data

    /// <summary>
    /// A potion slot of the HUD's Inventory: when an object may be used, its potion heals its value
    /// in percent of life and is reported as used; the slot empties with its last unit.
    /// </summary>
    public void UsePotion(int slot)
    {
        EquipableObject potion = AppController.instance.GetInventoryActive()[slot];
        // An empty slot, or a moment when CanUseObject is false, leaves the potion untouched.
        if (potion == null || !CanUseObject())
            return;
        // PW is read as a percentage. For example, PW 25 cures 0.25.
        _player.GetComponent<Player>().Stats.Cure(potion.PW / 100f);
        UpdateUI();
        AddUsedPotion(potion.IDObject);
        // Decrements before comparing. A potion with quantity 1 drops to 0, so the slot is cleared
        // and its HUD child, matched to the slot by index, is hidden.
        if (--potion.Quantity <= 0)
        {
            AppController.instance.GetInventoryActive()[slot] = null;
            Inventory.transform.GetChild(slot).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts one use in the finish report, matched by the id cast to int. For example, drinking
    /// item 5 twice leaves one entry with quantity 2.
    /// </summary>
    public void AddUsedPotion(double id)
    {
        bool found = false;
        for (int i = 0; i < FinishDungeon.usable_item_used_list.Count; i++)
        {
            if (FinishDungeon.usable_item_used_list[i].id_usable_item == (int)id)
            {
                FinishDungeon.usable_item_used_list[i].quantity++;
                found = true;
            }
        }
        if (!found)
        {
            UsableItemUsedPostModel Used = new UsableItemUsedPostModel();
            Used.id_usable_item = (int)id;
            Used.quantity = 1;
            FinishDungeon.usable_item_used_list.Add(Used);
        }

    }

    #region Boss

    /// <summary>
    /// Stores the boss name for the later spawn path and keeps the coroutine handle so that
    /// EndMightyPressence can stop it.
    /// </summary>
    public void BossAppeared(string boss)
    {
        BossText = boss;
        BossAppereadGO.SetActive(true);
        BossApareared = StartCoroutine(CooldBossAppeared());
    }
    /// <summary>
    /// Boss intro timeline of about 6.6 s. It silences the music, waits 0.5 s and plays the
    /// exclamation, waits 0.6 s and plays the spawn sound, waits 1.4 s and fades the banner in,
    /// then starts the boss music after 1.5 s more. After a further 1.5 s it shakes the screen,
    /// fades the banner out and plays the spawn particle. Skipping stays possible only until that
    /// point, about 5.5 s in.
    /// </summary>
    IEnumerator CooldBossAppeared()
    {

        

            FmodDungeonController.instance.PlaySilence();

            CanSkipBoss = true;

            DungeonController.instance.ShowMiniMap(false);


            yield return new WaitForSeconds(0.5f);

            instance.PC.ExecuteParticle("Exclamation");
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossExclamation);


            yield return new WaitForSeconds(0.6f);

            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossSpawn);

            yield return new WaitForSeconds(1.4f);


            BossAppearedText.SetActive(true);

            // Both the image and the text child fade, so BossAppearedText needs at least two
            // children in that order.
            BossAppearedText.transform.GetChild(0).GetComponent<Image>().DOFade(1, 0.2f).OnComplete(EndFade);
            BossAppearedText.transform.GetChild(1).GetComponent<TextMeshProUGUI>().DOFade(1, 0.2f).OnComplete(EndFade);

            yield return new WaitForSeconds(1.5f);

            FmodDungeonController.instance.PlayBoss();

            yield return new WaitForSeconds(1.5f);

            AppController.instance.ActivateShake(0.75f, 0.45f, 1);

            BossAppearedText.transform.GetChild(0).GetComponent<Image>().DOFade(0, 0.2f).OnComplete(EndScale);
            BossAppearedText.transform.GetChild(1).GetComponent<TextMeshProUGUI>().DOFade(0, 0.2f).OnComplete(EndScale);

            instance.PC.ExecuteParticle("AparitionBoss");

            CanSkipBoss = false;

            yield return new WaitForSeconds(1f);
            AppController.instance.ActivateShake(0.25f, 0.275f, 1);
            yield return new WaitForSeconds(0.1f);

            EndSpawnElement();
    }


    /// <summary>
    /// Spawns the boss from "Enemies/" plus the stored name. Setting isinBoss here is what lets
    /// CheckIsRoomBoss end the dungeon later.
    /// </summary>
    void EndSpawnElement()
    {
        BossAppereadGO.SetActive(false);

        instance.isinBoss = true;

        DungeonController.instance.DCC.SpawnBoss("Enemies/" + BossText);
    }

    /// <summary>
    /// Replays only the last part of the intro, the shake, the particle and the 1.1 s of waits,
    /// then spawns the boss.
    /// </summary>
    IEnumerator SkipBoss()
    {
        AppController.instance.ActivateShake(0.75f, 0.45f, 1);

        instance.PC.ExecuteParticle("AparitionBoss");

        CanSkipBoss = false;

        yield return new WaitForSeconds(1f);
        AppController.instance.ActivateShake(0.25f, 0.275f, 1);
        yield return new WaitForSeconds(0.1f);

        EndSpawnElement();

    }
    /// <summary>
    /// Skips the intro only while CanSkipBoss is true, so a tap before BossAppeared or after the
    /// banner fades does nothing.
    /// </summary>
    public void EndMightyPressence()
    {
        if (CanSkipBoss) {
            StopCoroutine(BossApareared);
            StartCoroutine(SkipBoss());
            CanSkipBoss = false;
        }
    }

    private void EndFade()
    {

    }

    /// <summary>
    /// Runs on each fade-out completion and hides the banner once its fade ends.
    /// </summary>
    private void EndScale()
    {
        BossAppearedText.SetActive(false);
    }

    #endregion
    /// <summary>
    /// Toggles the debug panel and rewrites its text on every call. _currentEnemy must not be null,
    /// because the text reads its Character stats.
    /// </summary>
    public void PrintDebugStats()
    {
        if (ActiveDebug) {
            DebugGO.SetActive(false);
            ActiveDebug = false;
        }
        else {
            DebugGO.SetActive(true);
            ActiveDebug = true;
        }
        TextDebug.text = "LVL enemy: " + _currentEnemy.GetComponent<Character>().Stats.GetLVL() + "\n" +
        "STR enemy: " + _currentEnemy.GetComponent<Character>().Stats.GetSTRGameplay() + "\n" +
        "DEF enemy: " + _currentEnemy.GetComponent<Character>().Stats.GetDEF() + "\n" +
        "STR player: " + AppController.instance.PlayerStats.GetSTRGameplay() + "\n" +
       "DEF player: " + AppController.instance.PlayerStats.getDEFGameplay() + "\n";

    }
}
