/*
 * Drives the equipment enhancement pop-up, which has three tabs. The improve tab levels an element
 * by spending essence or magatamas. The fuse tab joins the element with one or two matching
 * inventory copies to reach the next tier. The gem tab equips or engraves a gem. Each flow asks
 * DataManager for preview data, fills bars and labels from it, sends the action to
 * ServerController, and resumes in a handler that Start registers on EventManager; that handler
 * reloads player data and rebinds ActElement to the inventory entry with the same ID. Improving is
 * a hold-to-fill loop: StartUpgrade arms it, FixedUpdate feeds essence tick by tick, level-ups
 * apply locally, and StopUpgrade reports the final level and experience.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class UpgradeController : MonoBehaviour
{
    public GameObject EnhancePopUP;
    /// <summary>
    /// Label slots addressed by fixed index: 0 current level, 1 next level, 2 experience over
    /// price, 3 magatama price, 4 and 5 potential in the improve and fuse views, 8 engrave price, 9
    /// to 11 gem texts. The array needs at least twelve entries.
    /// </summary>
    public TextMeshProUGUI[] UpgradeStats;
    public GameObject[] Buttons;
    /// <summary>
    /// Tavern screen holding the inventory buttons; this controller sets its FusionTime flag and
    /// asks it to rebuild its buttons whenever fusion mode starts or ends.
    /// </summary>
    public TavernScreen TS;
    /// <summary>
    /// Active tab, counted from 1, so tab button child i matches PositionTab i + 1. ChangeTab keeps
    /// the old value when it is passed zero or less.
    /// </summary>
    public int PositionTab;
    /// <summary>
    /// ChangeTab compares against this to detect leaving the fuse tab, then overwrites it with the
    /// new tab.
    /// </summary>
    private int PreviousTab = 0; //1 improve, 2 fusion, 3 gems
    /// <summary>
    /// Its first three children are the tab buttons; child 2 is the gem tab, shown only for
    /// elements whose RarityID is at least 4.
    /// </summary>
    public GameObject ButtonOpenEnhance;
    /// <summary>
    /// True while the pop-up is showing; CheckIsinTheSame, GetisFuseTab and ShowNextStatsUpgrade
    /// act only when it is set.
    /// </summary>
    public bool Open;
    /// <summary>
    /// Element being enhanced. After each server reply it is replaced by the inventory entry with
    /// the same ID, so a reference kept from before the reply holds the earlier values.
    /// </summary>
    public Element ActElement = new Element();

    //If fusion

    [Header("Fuse")]
    public Tier nextT;
    /// <summary>
    /// Current tier of the fuse element, refreshed together with nextT.
    /// </summary>
    private Tier ActT;
    /// <summary>
    /// Element the fuse flow works on. OpenUpgradePopUp sets it to the same element as ActElement,
    /// and ActualizenewActElem rebinds it by ID after a fusion.
    /// </summary>
    public Element ActElementFuse;
    /// <summary>
    /// Copies placed in fuse slots 0 and 1; null when the slot is empty.
    /// </summary>
    public Element ElementsToFuseFirst, ElementsToFuseSecond;
    /// <summary>
    /// Filled flag per slot, kept in step with ElementsToFuseFirst and ElementsToFuseSecond.
    /// CheckAllFuse and FuseObjects test the flag before reading the element.
    /// </summary>
    public bool[] ElementsToFuseBool = new bool[2];
    /// <summary>
    /// Element highlighted in the fuse scroll. ShowFusion and InitButtonsFuse set it, and AddFusion
    /// copies it into a slot.
    /// </summary>
    public Element ElSelec;
    /// <summary>
    /// Slot index, 0 or 1, that the next AddFusion writes to.
    /// </summary>
    public int PosFuse;
    /// <summary>
    /// Copies this fusion needs, 1 or 2. The loops over slots stop at this count.
    /// </summary>
    public int numberFuse;
    /// <summary>
    /// Result of the last CheckCanFuse. It gates FuseObjects, and once it is set AddItemToFuse
    /// refuses further adds.
    /// </summary>
    public bool CanFuse;
    public GameObject SelectText;
    public GameObject CloseFuseGO;
    public Text[] NextFuse;
    public Text[] NextFuseUP;
    /// <summary>
    /// Copy of the ActElement reference, taken when the fuse tab opens.
    /// </summary>
    public Element ElementBeforeFuse;

    //Equip Object To Fuse
    public GameObject EquipPopUp;
    /// <summary>
    /// Fuse-scroll button currently selected; EquipPopUp is placed beside it and reads its Added
    /// flag.
    /// </summary>
    GameObject CurrentButtonFuse;
    /// <summary>
    /// Button selected before CurrentButtonFuse; ShowFusion updates it only when a different button
    /// is clicked.
    /// </summary>
    GameObject OldButtonFuse;
    public GameObject AddItemGO;
    /// <summary>
    /// Resting anchored position of the fuse scroll, saved before the slide-in so the tween can
    /// return to it.
    /// </summary>
    public Vector2 position_initial_fuse_scroll;
    /// <summary>
    /// Children 0 and 1 show the current and next tier, child 2 the capped tier, and children 3 and
    /// 4 are hidden at the cap.
    /// </summary>
    public GameObject MarkersFuse;
    /// <summary>
    /// Slot buttons indexed by fuse slot; SetButton fills an entry and RemoveFuse clears it.
    /// </summary>
    public GameObject[] ButtonsFuse = new GameObject[2];

    //If fusion Time
    public List<UnityEngine.UI.Image> ChainsFuse = new List<Image>();
    public Sprite ChainNormal = new Sprite();
    public Sprite ChainBreak = new Sprite();
    [Header("Fuse Time")]
    public GameObject ButtonFuseInit;
    /// <summary>
    /// Stat rows of the fuse preview, at least four. In a row, child 0 holds the fill images, child
    /// 1 the current value, child 2 the icon, child 3 the gain text and child 5 the chain marker.
    /// Child 4 replaces the chain on the extra row from CheckNextBarChains.
    /// </summary>
    public GameObject[] NextBarsFuse;
    public GameObject MarkerObjectFuse;
    public GameObject ElementButtonFuse;       
    public GameObject PageFuse;
    /// <summary>
    /// Every page and button created for the fuse scroll, kept so DeleteIconsFuse can destroy them
    /// all.
    /// </summary>
    public List<GameObject> ListPagesFuse;
    public GameObject ContentFuse;
    public GameObject HSSContentFuse;
    public UnityEngine.UI.Extensions.HorizontalScrollSnap HSSFuse;
    public GameObject PopUpScrollFuse;
    /// <summary>
    /// Set by LimitingFuse for an element at RarityID 18. While it is set, AddItem shows the
    /// maximum-rarity warning instead of opening the scroll.
    /// </summary>
    bool limited_fuse_by_cap = false;

    //pop up canvas
    [Header("Close Buttons")]
    public GameObject ClosePopUpEnhance;
    public GameObject CrossCloseButton;

    //If imrpove
    [Header("Improve")]
    public GameObject[] MarkersImprove;
    /// <summary>
    /// Handle of the running CooldownSpeedUpgrade, so it can be stopped on release or on level-up.
    /// </summary>
    IEnumerator coroutineUpgrade;
    /// <summary>
    /// Base essence per physics tick, computed by CalculateSpeed; each tick applies it times
    /// multiplierSpeed.
    /// </summary>
    int SpeedUpgradeEssence = 0;
    /// <summary>
    /// While true, FixedUpdate keeps feeding essence. It is cleared during the 0.2 s pause after
    /// each level-up.
    /// </summary>
    bool Upgrading = false;
    public Image BarUpgrade;
    /// <summary>
    /// True between StartUpgrade and StopUpgrade. CooldownUpLevel resumes feeding only while it is
    /// still set.
    /// </summary>
    bool Pressed = false;
    public Text[] NextImprove;
    public Text[] UpNextImprove;
    public GameObject ButtonUpImprove;
    public GameObject ButtonUpImproveMagatama;
    int AcumulateEssence = 0;
    /// <summary>
    /// Improve preview rows with the same child layout as NextBarsFuse. Under child 0, child 2 is
    /// the current fill and child 1 the next-level fill.
    /// </summary>
    public GameObject[] NextBars;
    /// <summary>
    /// StopUpgrade clears it and only EndUpgradeServices sets it again, so a new hold cannot start
    /// until the server has answered the previous one.
    /// </summary>
    bool CanPressUpgrade = true;
    public GameObject ImprovePopUp;
    public GameObject FusePopUp;
    public GameObject MarkerObject;
    public GameObject ExpImprove;
    public GameObject MaxLevelReachedGO;
    /// <summary>
    /// Hold-time multiplier: 1 at the start, 2 after three seconds, 4 after six.
    /// </summary>
    private int multiplierSpeed = 1;
    /// <summary>
    /// Blocks repeat magatama purchases in Upgrade until 0.25 s after the ImproveWS reply.
    /// </summary>
    bool UpgradeBool;
    /// <summary>
    /// Set by ChangeButtonMagatamaImprove when the magatama price exceeds the balance or the level
    /// is capped; Upgrade does nothing while it is set.
    /// </summary>
    private bool BlockedImprove;
    public GameObject ImproveMagatamas;
    /// <summary>
    /// Set and cleared together with BlockedImprove; when set, Upgrade opens the buy warning.
    /// </summary>
    private bool NeedMagatama;

    //If Engrave
    [Header("Gems")]
    public GameObject ElementButton;
    public GameObject Page;
    /// <summary>
    /// Gem picker pages, ten gem slots each.
    /// </summary>
    public List<GameObject> ListPages = new List<GameObject>();
    public GameObject Content;
    public GameObject HSSContent;
    public UnityEngine.UI.Extensions.HorizontalScrollSnap HSS;
    public GameObject PopUpGems;
    public GameObject EquipGemButton;
    public GameObject UpgradeGemButton;
    public Image MarkerGem;
    public Image GemSprite;
    /// <summary>
    /// Index into InventoryGems of the gem last shown; EquipGem sends that gem.
    /// </summary>
    private int PosGemSel;
    public GameObject WeaponPopUp;
    /// <summary>
    /// True while the gem picker is filled. Tab changes and closing delete its icons only in that
    /// state.
    /// </summary>
    private bool EquipGemtime;
    public GameObject CurrentButtonGem;
    public GameObject OldButtonGem;

    [Header("Tempspreview")]
    private int positionTemp;

    //Events
    [Header("Events")]
    public UnityAction ImproveWSListener;
    public UnityAction FuseWSListener;
    public UnityAction OpenUpgradeWSListener;
    public UnityAction OpenUpgradeFuseWSListener;
    public UnityAction AddGemWSListener;
    public UnityAction EngraveWSListener;    



    // Start is called before the first frame update
    void Start()
    {
        // Each reply event maps to the handler that finishes its flow. ImproveWS ends an improve,
        // FuseWS finishes a fusion, AddGemWS and EngraveGemWS refresh the gem view, and the two
        // OpenUpgrade events open the improve and fuse views.
        OpenUpgradeWSListener = new UnityAction(OpenUpgradeWS);
        EventManager.StartListening("OpenUpgradeWS", OpenUpgradeWSListener);

        OpenUpgradeFuseWSListener = new UnityAction(OpenUpgradeFuseWS);
        EventManager.StartListening("OpenUpgradeFuseWS", OpenUpgradeFuseWSListener);

        ImproveWSListener = new UnityAction(EndUpgradeServices);
        EventManager.StartListening("ImproveWS", ImproveWSListener);

        FuseWSListener = new UnityAction(EndFuseFunction);
        EventManager.StartListening("FuseWS", FuseWSListener);

        AddGemWSListener = new UnityAction(EquipGemListener);
        EventManager.StartListening("AddGemWS", AddGemWSListener);
        
        EngraveWSListener = new UnityAction(EngraveGemListener);
        EventManager.StartListening("EngraveGemWS", EngraveWSListener);

    }

    void FixedUpdate()
    {
        // Running the feed in FixedUpdate ties its pace to the physics step. At a 0.02 s step that
        // is 50 ticks per second, so a SpeedUpgradeEssence of 20 at multiplier 1 moves 1000
        // essence per second.
        UpdateUpgrade();
    }

    public bool CheckIsinTheSame(int pos)
    {
        // True only when the pop-up is open on the tab asked about, for example pos 2 while the
        // fuse tab shows.
        if (pos == PositionTab && Open)
        {
            return true;
        }
        else return false;
    }

    public void OpenUpgradePopUp(Element ActEl, int pos)
    {
        // The tab is stored and both element references point at the same element. For tabs 1 and
        // 2, DataManager is first asked for preview data; any other value opens the pop-up at
        // once.
        positionTemp = pos;
        ActElement = ActEl;
        ActElementFuse = ActEl;
        if (pos == 1)
        {
            DataManager.instance.FillImproveStats(ActElement.ID);
        }
        else if (pos == 2)
        {
            DataManager.instance.FillFuseStats(ActElement.ID);
        }
        else
        {
            OpenPostPreview();
        }
    }

    public void OpenPostPreview()
    {
        // Refreshes every tab's widgets before ChangeTab, so whichever tab opens already shows
        // this element's level, experience and gem.
        SelectText.SetActive(false);
        Open = true;
        ClosePopUpEnhance.SetActive(true);
        ActualizeBarUpgrade();
        ActualizeUpgradeStats();
        ActualizeGem();
        ChangeTab(positionTemp);
    }

    public void OpenImprove()
    {
        Open = true;
        ImprovePopUp.SetActive(true);
        ActualizeBarUpgrade();
        ActualizeUpgradeStats();

        // Paired with PerformanceTavern(true) in CloseImproveFunction and CloseFuse.
        TS.PerformanceTavern(false);

        ImproveMagatamas.SetActive(true);
        // The magatama balance goes in the counter's second child.
        ImproveMagatamas.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.loginModel.magatamas.ToString();
    }

    public void CloseImprove()
    {
        // Unblocks the screen in case a hold was cut short, then lets the tavern close the
        // character view before the shared teardown.
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        TS.CloseCharacterAfterImprove();
        CloseImproveFunction();
        ImproveMagatamas.SetActive(false);
    }

    private void CloseImproveFunction()
    {
        TS.PerformanceTavern(true);

        // Refreshes the tavern's marker for the element so the new level shows after closing.
        TS.ActualizeMarkerEquipPopUp(ActElement);
        Open = false;
        ImprovePopUp.SetActive(false);
        // Clearing Upgrading and Pressed stops UpdateUpgrade from feeding essence once the view is
        // gone.
        Upgrading = false;
        Pressed = false;
        ImproveMagatamas.SetActive(false);
    }

    public void OpenHelp()
    {
        // Elements with type ID 5 get the Full Counter wording and all others the color wording;
        // both say one or two copies are needed.
        if (ActElementFuse.GetTypeID() == 5)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "To make fuse you need 1 or 2 pieces depending on the rarity, that is of the same type,that have the same Full Counter and that they are from the same set", 0);
        }
        else
        {
            PopUpController.instance.ActivatePopUp(PopUpType.InfoPopUp, "To make fuse you need 1 or 2 pieces depending on the rarity, that is of the same type,that have the same color and that they are from the same set", 0);
        }
    }

    public void OpenFuse()
    {
        // Chains go back to the unbroken sprite so the previous fusion's break animation does not
        // carry over.
        InitChains();
        // The fuse button starts grey (sprite 4, grey text); CheckButtonGreyFusion switches it
        // once CanFuse is true.
        ButtonFuseInit.transform.GetChild(1).GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
        ButtonFuseInit.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
        TS.PerformanceTavern(false);
        AddItemGO.SetActive(true);
        PosFuse = 0;
        Open = true;

        FusePopUp.SetActive(true);
        // When the next tier has a different rarity name from the current one, two copies are
        // needed; a level step within the same rarity needs one. Example: tiers X +2 then Y give
        // 2, while X +1 then X +2 give 1.
        nextT = DataManager.instance.getNextTier(ActElementFuse._RarityLV, ActElementFuse._Rarity);
        ActT = DataManager.instance.GetActTier(ActElementFuse._RarityLV, ActElementFuse._Rarity);
        if (ActT.Rarity != nextT.Rarity)
        {
            numberFuse = 2;
        }
        else
        {
            numberFuse = 1;
        }
        CheckIconsFuse();
    }

    void InitChains()
    {
        for (int i = 0; i < ChainsFuse.Count; i++)
        {
            ChainsFuse[i].sprite = ChainNormal;
        }
    }

    void CheckIconsFuse()
    {
        // Slot 0's icon is always reset to empty with zero fill. Slot 1's is reset the same way
        // only when two copies are needed, and hidden otherwise.
        ButtonFuseInit.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
        ButtonFuseInit.transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
        ButtonFuseInit.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
        if (numberFuse == 2)
        {
            ButtonFuseInit.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
            ButtonFuseInit.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(false);
            ButtonFuseInit.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
        }
        else
        {
            ButtonFuseInit.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
        }
        // CheckButtonIcons then redraws any slot whose flag is still set.
        CheckButtonIcons();
        // At RarityID 18 both slot icons are hidden, in step with the capped markers LimitingFuse
        // shows.
        if (ActElement.RarityID == 18)
        {
            ButtonFuseInit.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
            ButtonFuseInit.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void CloseFuse()
    {
        // Drops the selection, destroys the fuse scroll content, and clears the slots and fusion
        // mode so the next opening starts empty.
        ElSelec = null;
        TS.PerformanceTavern(true);
        DeleteIconsFuse();
        PopUpScrollFuse.SetActive(false);
        TS.CloseCharacterAfterImprove();
        Open = false;
        FusePopUp.SetActive(false);


        ClearElementsFuse();
        TS.FusionTime = false;
        CanFuse = false;
    }

    public void ShowNextStatsUpgrade()
    {
        if (Open)
        {
            // Asks DataManager again for preview data for the open tab; tab 3 needs none.
            if (PositionTab == 1)
            {
                DataManager.instance.FillImproveStats(ActElement.ID);
            }
            else if (PositionTab == 2)
            {
                DataManager.instance.FillFuseStats(ActElement.ID);
            }
        }
    }

    void OpenUpgradeWS()
    {
        // The bars are filled before the view is shown, so they are ready when it appears.
        FillNextStatsImprove();
        OpenImprove();
    }

    void OpenUpgradeFuseWS()
    {
        FillNextStatsFuse();
        OpenFuse();
    }

    public void InitNextImproves()
    {
        // Empties both label sets; the arrays may differ in length.
        for (int i = 0; i < NextImprove.Length; i++)
        {
            NextImprove[i].text = string.Empty;
        }
        for (int i = 0; i < UpNextImprove.Length; i++)
        {
            UpNextImprove[i].text = string.Empty;
        }
    }

    public bool GetisFuseTab()
    {
        return PositionTab == 2 && Open;
    }

    void ChangeTab(int pos)
    {
        // Leaving fusion mode first clears the tavern icons and rebuilds the tavern for the
        // element being fused, because its buttons were in fuse mode.
        if (TS.FusionTime == true)
        {
            TS.Deleteicons();
            TS.ResetTavernAfterFuse(ActElementFuse, ActElementFuse.ID);
        }
        // Gem picker icons exist only while EquipGemtime is set.
        if (EquipGemtime)
        {
            DeleteIcons();
        }
        PopUpGems.SetActive(false);

        // Any half-built fusion or running hold is dropped on every tab change.
        ClearElementsFuse();
        SelectText.SetActive(false);
        TS.FusionTime = false;
        CanFuse = false;
        CanFuse = false;
        Upgrading = false;
        Pressed = false;
        ResetTabs();

        // A pos of 0 or less keeps the current tab and only redraws it.
        if (pos > 0)
        {
            PositionTab = pos;
        }
        // ResetTabs restored full size and alpha. Here the active tab, child PositionTab - 1, is
        // scaled to 1.2 with alpha 1 and the others are dimmed to alpha 0.25; PositionTab 3
        // highlights child 2.
        for (int i = 0; i <= 2; i++)
        {
            if (i == PositionTab -1)
            {
                ButtonOpenEnhance.transform.GetChild(i).transform.localScale = new Vector3(1.2f, 1.2f, 1);
                Color col = ButtonOpenEnhance.transform.GetChild(i).GetComponent<Image>().color;
                col.a = 1;
                ButtonOpenEnhance.transform.GetChild(i).GetComponent<Image>().color = col;
            }
            else
            {
                ButtonOpenEnhance.transform.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1);
                Color col = ButtonOpenEnhance.transform.GetChild(i).GetComponent<Image>().color;
                col.a = .25f;
                ButtonOpenEnhance.transform.GetChild(i).GetComponent<Image>().color = col;
            }
        }
        // May hide the gem tab and switch to tab 1 through a nested ChangeTab call; the rest of
        // this call then sees PositionTab 1 and the PreviousTab the nested call stored.
        CheckTabEngrave(ActElement);
        // Entering tab 2 starts fusion mode and rebuilds the tavern buttons for fusion; leaving it
        // restores the normal buttons. Moving between tabs 1 and 3 leaves the tavern buttons as
        // they are.
        if (PositionTab == 2)
        {
            InitFusionTime();
            TS.Deleteicons();
            TS.InitPages();
            TS.CheckButtons(false);
            TS.StartCoroutine("InitButtons", true);
        }
        else if (PreviousTab == 2)
        {
            TS.Deleteicons();
            TS.CheckButtons(true);
            EndFusionTime();
            TS.InitPages();
            TS.StartCoroutine("InitButtons", false);
        }

        // Stored only after the branches above, which compare against the tab that was showing.
        PreviousTab = PositionTab;
    }

    void CheckButtonPressed()
    {
        // Scans every object tagged ButtonTavern for the one whose IDObject equals the element's
        // ID and marks it pressed in the tavern.
        GameObject[] go = GameObject.FindGameObjectsWithTag("ButtonTavern");
        foreach (GameObject g in go)
        {
            if (g.GetComponent<ButtonTavernScreen>().IDObject == ActElement.ID)
            {
                TS.ChangeButtonPressed(g);
            }
        }
    }

    public void CheckButtonAfterInitbuttons()
    {
        // Runs after the tavern buttons are rebuilt. In the fuse tab the selection is not marked
        // again.
        if (PositionTab != 2)
        {
            if (Open)
            {
                CheckButtonPressed();
            }
        }
    }

    public void CheckTabEngrave(Element el)
    {
        if (el != null)
        {
            // RarityID 4 or above shows the gem tab. Below that the tab is hidden, and an open gem
            // tab falls back to tab 1. A null element changes nothing.
            if (el.RarityID >= 4)
            {
                ButtonOpenEnhance.transform.GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                ButtonOpenEnhance.transform.GetChild(2).gameObject.SetActive(false);
                if (PositionTab == 3)
                {
                    ChangeTab(1);
                }
            }
        }
    }

    void ResetTabs()
    {
        // Returns all three tab buttons to scale 1 and full alpha before a highlight is applied.
        for (int i = 0; i <= 2; i++)
        {
            ButtonOpenEnhance.transform.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1);
            Color col = ButtonOpenEnhance.transform.GetChild(i).GetComponent<Image>().color;
            col.a = 1f;
            ButtonOpenEnhance.transform.GetChild(i).GetComponent<Image>().color = col;
        }
    }

    public void CloseUpgradePopUp()
    {
        // Closes the whole pop-up with the same teardown as a tab change, but sets TS.FusionTime
        // false without rebuilding the tavern buttons.
        if (EquipGemtime)
        {
            DeleteIcons();
        }
        PopUpGems.SetActive(false);

        ClearElementsFuse();
        SelectText.SetActive(false);
        TS.FusionTime = false;
        CanFuse = false;

        ClosePopUpEnhance.SetActive(false);
        Open = false;
        CanFuse = false;
        Upgrading = false;
        Pressed = false;
        ResetTabs();
    }

    void ActualizeUpgradeStats()
    {
        // Tiers come from ActElementFuse while the rarity icons use ActElement; OpenUpgradePopUp
        // sets both to the same element.
        nextT = DataManager.instance.getNextTier(ActElementFuse._RarityLV, ActElementFuse._Rarity);
        ActT = DataManager.instance.GetActTier(ActElementFuse._RarityLV, ActElementFuse._Rarity);

        // Magatama cost of a full level at the current level's price, not of the experience still
        // missing.
        UpgradeStats[3].text = DataManager.instance.ReturnPriceMagatamaEssence(ReturnExpNextLevel()).ToString();
        UpgradeStats[0].text = ActElementFuse._LVL.ToString();
        UpgradeStats[1].text = (ActElementFuse._LVL + 1).ToString();
        UpgradeStats[2].text = ActElementFuse._EXPAct.ToString() + "/" + ReturnExpNextLevel().ToString();
        UpgradeStats[4].text = "Potential " + ActElementFuse.Potential.ToString();
        // Icons follow the rarity band of the level number itself: GetRarityID_LVL maps level L
        // and L + 1 separately.
        int rarityLevel = DataManager.instance.GetRarityID_LVL(ActElement._LVL);
        int nextRarityLevel = DataManager.instance.GetRarityID_LVL(ActElement._LVL + 1);

        MarkersImprove[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(rarityLevel).ToString());
        MarkersImprove[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(nextRarityLevel).ToString());

        DataManager.instance.ChangeColorText(UpgradeStats[0], DataManager.instance.GetRarityID_LVL(ActElementFuse._LVL));
        DataManager.instance.ChangeColorText(UpgradeStats[4], ActElementFuse.RarityID);
        DataManager.instance.ChangeColorText(UpgradeStats[1], DataManager.instance.GetRarityID_LVL(ActElementFuse._LVL + 1));
    }

    bool DifferentRarity()
    {
        // True when the current and next tiers carry different rarity names.
        return ActT.Rarity != nextT.Rarity;
    }

    bool NextRarity(int Lvl, string rarity)
    {
        // Finds the tier row with this level and rarity and reports whether the following row has
        // another rarity. The last row is compared with itself, so it gives false, and so does a
        // pair that matches no row.
        for (int i = 0; i < DataManager.instance._Tiers.Length; i++)
        {
            if (DataManager.instance._Tiers[i].Lvl == Lvl && DataManager.instance._Tiers[i].Rarity == rarity)
            {
                int nextPos = i + 1;
                if (i == DataManager.instance._Tiers.Length - 1)
                {
                    nextPos = i;
                }
                return rarity != DataManager.instance._Tiers[nextPos].Rarity;
            }
        }
        return false;
    }

    double ReturnExpNextLevel()
    {
        // Experience that completes the current level, from DataManager's price table keyed by the
        // element's level.
        return DataManager.instance.GetPriceImprove(ActElement._LVL);
    }

    void InitFusionTime()
    {
        // Stores the element and turns on the tavern's fusion mode.
        ElementBeforeFuse = ActElement;
        TS.FusionTime = true;
    }

    void EndFusionTime()
    {
        // Clears only the first numberFuse flags; both element references are cleared regardless.
        for (int i = 0; i < numberFuse; i++)
        {
            ElementsToFuseBool[i] = false;
        }       
        ElementsToFuseFirst = null;
        ElementsToFuseSecond = null;
        TS.FusionTime = false;
    }

    public void AddFusion()
    {
        // Writes ElSelec into the slot PosFuse points at, replacing anything there, marks it
        // filled and recomputes CanFuse.
        if (PosFuse == 0)
        {
            ElementsToFuseFirst = ElSelec;
        }
        else
        {
            ElementsToFuseSecond = ElSelec;
        }
        ElementsToFuseBool[PosFuse] = true;
        CheckCanFuse();
    }

    public void ChangeSelected(Element el)
    {
        ElSelec = el;
    }

    bool getIsObjectToFuse(int pos)
    {
        return ElementsToFuseBool[pos];
    }

    /// <summary>
    /// GetPositionObjectFused returns 1 for any item not in slot 0, including when slot 0 is empty.
    /// </summary>
    public void RemoveFuse()
    {
        // Takes ElSelec out of its slot: hides child 4 of that slot's button, forgets the button,
        // and clears the element and the flag.
        TS.DesactivateFuse();
        int pos = GetPositionObjectFused();
        ButtonsFuse[pos].transform.GetChild(4).gameObject.SetActive(false);
        if (pos == 0)
        {
            ElementsToFuseFirst = null;
        }
        else
        {
            ElementsToFuseSecond = null;
        }
        ButtonsFuse[pos] = null;
        ElementsToFuseBool[pos] = false;
        CheckCanFuse();
    }

    int GetPositionObjectFused()
    {       
        // ElSelec must be set, since its ID is read whenever slot 0 holds an element.
        if (ElementsToFuseFirst != null && ElementsToFuseFirst.ID == ElSelec.ID)
        {
            return 0;
        }
        return 1;
    }

    bool CheckAllFuse()
    {
        // Each of the first numberFuse slots must hold an element whose rarity level, rarity name
        // and IDResources equal ActElementFuse's. Example: numberFuse 2 with only slot 0 filled
        // returns false at i = 1, while numberFuse 1 never looks at slot 1.
        for (int i = 0; i < numberFuse; i++)
        {
            if (ElementsToFuseBool[i])
            {
                if (i == 0)
                {
                    if (ElementsToFuseFirst._RarityLV == ActElementFuse._RarityLV && ElementsToFuseFirst._Rarity == ActElementFuse._Rarity && ElementsToFuseFirst.IDResources == ActElementFuse.IDResources)
                    { }
                    else { return false; }
                }
                else
                {
                    if (ElementsToFuseSecond._RarityLV == ActElementFuse._RarityLV && ElementsToFuseSecond._Rarity == ActElementFuse._Rarity && ElementsToFuseSecond.IDResources == ActElementFuse.IDResources)
                    { }
                    else { return false; }
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    void CheckCanFuse()
    {
        // Stores the CheckAllFuse result in CanFuse, which FuseObjects and AddItemToFuse read.
        if (CheckAllFuse())
        {
            CanFuse = true; 
        }
        else
        {
            CanFuse = false;
        }
    }

    public void RemoveFuseItemAdded()
    {      
        // Finds which slot holds ElSelec by ID and clears it. The freed slot becomes PosFuse so
        // the next add fills it again.
        int pos = 0;
        if (ElementsToFuseFirst != null)
        {
            if (ElementsToFuseFirst.ID == ElSelec.ID)
            {
                pos = 0;
                ElementsToFuseFirst = null;
            }
        }
        if (ElementsToFuseSecond != null)
        {
            if (ElementsToFuseSecond.ID == ElSelec.ID)
            {
                pos = 1;
                ElementsToFuseSecond = null;
            }
        }
        PosFuse = pos;       
        ElementsToFuseBool[pos] = false;
        CheckCanFuse();
        // CurrentButtonFuse is the button ShowFusion chose for ElSelec. Its Added flag and child
        // 10 tick are cleared, and the pop-up goes back to the add actions.
        CurrentButtonFuse.GetComponent<ButtonTavernScreen>().Added = false;
        CurrentButtonFuse.transform.GetChild(10).gameObject.SetActive(false);
        PositioningEquipPopUpFuse();
        CheckIconsFuse();
        CheckButtonGreyFusion();
    }

    public void ShowFusion(int position, GameObject button)
    {
        // Clicking the same button again keeps OldButtonFuse. The element is taken from the
        // inventory by index, not by ID.
        if (button != CurrentButtonFuse)
        {
            OldButtonFuse = CurrentButtonFuse;
            CurrentButtonFuse = button;
        }
        ElSelec = AppController.instance._Inventory[position];
        PositioningEquipPopUpFuse();
    }

    bool ObjectEquiped(int pos)
    {
        // Returns false when the inventory item at pos already sits in a filled slot, and true
        // otherwise, including when no slot is filled.
        for (int i = 0; i < 2; i++)
        {
            if (ElementsToFuseBool[i])
            {
                if (i == 0)
                {
                    if (ElementsToFuseFirst.ID == AppController.instance._Inventory[pos].ID)
                    {
                        return false;
                    }
                }
                else
                {
                    if (ElementsToFuseSecond.ID == AppController.instance._Inventory[pos].ID)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    public void SetButton(GameObject but)
    {
        // Stores the button under the slot PosFuse currently points at.
        ButtonsFuse[PosFuse] = but;
    }

    public void FillNextStatsFuse()
    {
        // Preview rows are indexed by the element's rarity, and nextPosition is clamped to the
        // last row. At the end of the list, current and next are the same row, so every gain reads
        // + 0.
        int position = DataManager.instance.GetPositionFuse(ActElement.RarityID);
        int nextPosition = position + 1;
        if (nextPosition > DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list.Count - 1)
        {
            nextPosition = DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list.Count - 1;
        }
        int contador = 0;
        // Type ID 5 gets one strength row; any other type gets a defense row and a vitality row.
        // So contador is 1 or 2 before the magic stats start.
        if (ActElement.GetTypeID() == 5)
        {
            NextBarsFuse[contador].transform.GetChild(5).gameObject.SetActive(true);
            NextBarsFuse[contador].transform.GetChild(4).gameObject.SetActive(false);
            NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
            NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
            ChangeIcon(NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), 3);

            NextBarsFuse[contador].SetActive(true);
            NextBarsFuse[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].equipment_strength.ToString();
            // The gain is the next row minus the current row, for example strength 40 then 55
            // shows + 15.
            NextBarsFuse[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + (DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].equipment_strength - DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].equipment_strength).ToString();
            // Child 0 is the fill for max-rarity preview row 1. It is skipped at RarityID 18
            // because LimitingFuse, reached through CheckCanCapFuse at the end, sets it to zero.
            if (ActElementFuse.RarityID != 18)
            {
                NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[1].equipment_strength / DataManager.instance.previewFuseModel.max_stat.strength;
            }             
            // The chain marker goes at the end of the child 0 fill just written.
            PositioningChains(contador, NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount);
           
            // Fills are fractions of the model's max stat: 30 strength against a max of 120 gives
            // 0.25.
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[0].equipment_strength / DataManager.instance.previewFuseModel.max_stat.strength;
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(3).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].equipment_strength / DataManager.instance.previewFuseModel.max_stat.strength;
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].equipment_strength / DataManager.instance.previewFuseModel.max_stat.strength;
            contador++;
        }
        else
        {
            NextBarsFuse[contador].transform.GetChild(5).gameObject.SetActive(true);
            NextBarsFuse[contador].transform.GetChild(4).gameObject.SetActive(false);
            NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
            NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
            ChangeIcon(NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(),2);

            NextBarsFuse[contador].SetActive(true);
            NextBarsFuse[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].equipment_defense.ToString();
            NextBarsFuse[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + (DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].equipment_defense - DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].equipment_defense).ToString();
            if (ActElementFuse.RarityID != 18)
            {
                NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[1].equipment_defense / DataManager.instance.previewFuseModel.max_stat.defense;
            } 
            PositioningChains(contador, NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount);
           
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[0].equipment_defense / DataManager.instance.previewFuseModel.max_stat.defense;
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(3).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].equipment_defense / DataManager.instance.previewFuseModel.max_stat.defense;
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].equipment_defense / DataManager.instance.previewFuseModel.max_stat.defense;
            
            contador++;

            NextBarsFuse[contador].transform.GetChild(5).gameObject.SetActive(true);
            NextBarsFuse[contador].transform.GetChild(4).gameObject.SetActive(false);
            NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
            NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
            ChangeIcon(NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), 1);

            NextBarsFuse[contador].SetActive(true);
            NextBarsFuse[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ((int)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].child_vitality).ToString();
            NextBarsFuse[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + ((int)((DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].child_vitality) - (DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].child_vitality))).ToString();
            if (ActElementFuse.RarityID != 18)
            {
                NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[1].child_vitality / DataManager.instance.previewFuseModel.max_stat.vitality;
            }
            PositioningChains(contador, NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount);

            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[0].child_vitality / DataManager.instance.previewFuseModel.max_stat.vitality;
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(3).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].child_vitality / DataManager.instance.previewFuseModel.max_stat.vitality;
            NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].child_vitality / DataManager.instance.previewFuseModel.max_stat.vitality;
            contador++;
        }

        // Each enabled magic main stat takes the next row in list order. The preview rows use the
        // same i, so the preview's magic_main_stats must line up with the element's _MagicMain.
        for (int i = 0; i < ActElement._MagicMain.Count; i++)
        {
            if (ActElement._MagicMain[i].is_enable)
            {
                NextBarsFuse[contador].transform.GetChild(4).gameObject.SetActive(false);
                //actualizar icono
                ChangeIcon(NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), ActElement._MagicMain[i].magic_main_stat_id);
                NextBarsFuse[contador].SetActive(true);
                // Stat id 1 reads its first child's child_stat_quantity against max
                // extra_vitality; other ids read quantity against max magic_stat. The current
                // value comes from the element, the gain from the preview rows.
                if (ActElement._MagicMain[i].magic_main_stat_id != 1)
                {
                    NextBarsFuse[contador].transform.GetChild(5).gameObject.SetActive(true);
                    NextBarsFuse[contador].transform.GetChild(4).gameObject.SetActive(false);
                    NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
                    NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
                    NextBarsFuse[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement._MagicMain[i].quantity.ToString();
                    NextBarsFuse[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + (DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].magic_main_stats[i].quantity - DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].magic_main_stats[i].quantity).ToString();
                    if (ActElementFuse.RarityID != 18)
                    {
                        NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[1].magic_main_stats[i].quantity / DataManager.instance.previewFuseModel.max_stat.magic_stat;
                    }                     
                    PositioningChains(contador, NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount);
                   
                    NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[0].magic_main_stats[i].quantity / DataManager.instance.previewFuseModel.max_stat.magic_stat;
                    NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(3).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].magic_main_stats[i].quantity / DataManager.instance.previewFuseModel.max_stat.magic_stat;
                    NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].magic_main_stats[i].quantity / DataManager.instance.previewFuseModel.max_stat.magic_stat;
                }
                else
                {
                    NextBarsFuse[contador].transform.GetChild(5).gameObject.SetActive(true);
                    NextBarsFuse[contador].transform.GetChild(4).gameObject.SetActive(false);
                    NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
                    NextBarsFuse[contador].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
                    NextBarsFuse[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ((int)ActElement._MagicMain[i].children[0].child_stat_quantity).ToString();
                    NextBarsFuse[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + ((int)((DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].magic_main_stats[i].children[0].child_stat_quantity) - (DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].magic_main_stats[i].children[0].child_stat_quantity))).ToString();
                    if (ActElementFuse.RarityID != 18)
                    {
                        NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[1].magic_main_stats[i].children[0].child_stat_quantity / DataManager.instance.previewFuseModel.max_stat.extra_vitality;
                    }
                    PositioningChains(contador, NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount);

                    NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[0].magic_main_stats[i].children[0].child_stat_quantity / DataManager.instance.previewFuseModel.max_stat.extra_vitality;
                    NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(3).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[position].magic_main_stats[i].children[0].child_stat_quantity / DataManager.instance.previewFuseModel.max_stat.extra_vitality;
                    NextBarsFuse[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list[nextPosition].magic_main_stats[i].children[0].child_stat_quantity / DataManager.instance.previewFuseModel.max_stat.extra_vitality;
                }
                contador++;
            }
        }
        // May add one more row after the stat rows and move contador past it.
        CheckNextBarChains(ref contador);

        // Rows from contador through index 3 are hidden, so rows left over from a previous element
        // do not show.
        for (int i = contador; i < 4; i++)
        {
            NextBarsFuse[contador].SetActive(false);
            contador++;
        }

        FillMarkerInfo(MarkerObjectFuse);
        UpgradeStats[5].text = "Potential " + ActElementFuse.Potential.ToString();
        DataManager.instance.ChangeColorText(UpgradeStats[5], ActElementFuse.RarityID);
        // Cleared before CheckCanCapFuse so it reflects only this element.
        limited_fuse_by_cap = false;
        FillMarkersNext();
        CheckCanCapFuse();
    }

    void CheckCanCapFuse()
    {
        // The next-tier extras are shown by default; RarityID 18 replaces the whole marker set
        // through LimitingFuse.
        MarkersFuse.transform.GetChild(3).gameObject.SetActive(true);
        MarkersFuse.transform.GetChild(4).gameObject.SetActive(true);
        if (ActElementFuse.RarityID == 18)
        {
            LimitingFuse();
        }
    }

    void FillMarkersNext()
    {
        // Tier labels read the rarity plus " +level" when the level is above zero, and the rarity
        // alone otherwise, for example X +2 or X.
        MarkersFuse.transform.GetChild(0).gameObject.SetActive(true);
        MarkersFuse.transform.GetChild(1).gameObject.SetActive(true);
        MarkersFuse.transform.GetChild(2).gameObject.SetActive(false);
        if (ActElement._RarityLV > 0)
        {
            MarkersFuse.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ActElement._Rarity + " +" + ActElement._RarityLV.ToString();
        }
        else
        {
            MarkersFuse.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ActElement._Rarity;
        }
        DataManager.instance.ChangeColorText(MarkersFuse.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>(), ActElement.RarityID);
        MarkersFuse.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + ActElement.RarityID.ToString());
        // Level cap of the current tier, beside its rarity icon; the next tier's cap is filled the
        // same way below.
        MarkersFuse.transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap.ToString();
        Tier nextTier = DataManager.instance.getNextTier(ActElementFuse._RarityLV, ActElementFuse._Rarity);
        if (nextTier.Lvl > 0)
        {
            MarkersFuse.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = nextTier.Rarity + " +" + nextTier.Lvl.ToString();
        }
        else
        {
            MarkersFuse.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = nextTier.Rarity;
        }
        // The next side takes its color and icon from the next tier's ID, while the current side
        // uses the element's RarityID.
        DataManager.instance.ChangeColorText(MarkersFuse.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>(), nextTier.ID);
        MarkersFuse.transform.GetChild(1).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + nextTier.ID.ToString());
        MarkersFuse.transform.GetChild(1).transform.GetChild(1).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = nextTier.LVLCap.ToString();       
    }

    void LimitingFuse()
    {
        // Swaps the current/next pair for the single capped marker and empties every row's gain,
        // max fill and chain marker, then sets limited_fuse_by_cap.
        MarkersFuse.transform.GetChild(0).gameObject.SetActive(false);
        MarkersFuse.transform.GetChild(1).gameObject.SetActive(false);
        MarkersFuse.transform.GetChild(2).gameObject.SetActive(true);
        MarkersFuse.transform.GetChild(3).gameObject.SetActive(false);
        MarkersFuse.transform.GetChild(4).gameObject.SetActive(false);
        if (ActElement._RarityLV > 0)
        {
            MarkersFuse.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ActElement._Rarity + " +" + ActElement._RarityLV.ToString();
        }
        else
        {
            MarkersFuse.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ActElement._Rarity;
        }
        DataManager.instance.ChangeColorText(MarkersFuse.transform.GetChild(2).transform.GetChild(0).GetComponent<TextMeshProUGUI>(), ActElement.RarityID);
        MarkersFuse.transform.GetChild(2).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + ActElement.RarityID.ToString());
        MarkersFuse.transform.GetChild(2).transform.GetChild(1).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap.ToString();
       
        for (int i = 0; i < NextBarsFuse.Length; i++)
        {
            NextBarsFuse[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
            NextBarsFuse[i].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = 0f;
            NextBarsFuse[i].transform.GetChild(5).transform.GetChild(0).gameObject.SetActive(false);
        }
        limited_fuse_by_cap = true;
    }

    void PositioningChains(int position, float fillamount)
    {
        // Places the chain marker along the bar in proportion to fillamount. With the fill child
        // at local x -100, positivePos is 200, so a fill of 0.5 gives x = 0 minus 2.5% of screen
        // width (48 at 1920 pixels). The height is taken from child 4's first child.
        float aux = ((RectTransform)NextBarsFuse[position].transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform).localPosition.x;
        float width = ((RectTransform)NextBarsFuse[position].transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform).localPosition.x;
        float positivePos = Mathf.Abs(aux + width);

        NextBarsFuse[position].transform.GetChild(5).transform.GetChild(0).gameObject.SetActive(true);
        NextBarsFuse[position].transform.GetChild(5).transform.GetChild(0).transform.localPosition = new Vector3(aux + positivePos * fillamount - Screen.width * 0.025f, NextBarsFuse[position].transform.GetChild(4).transform.GetChild(0).transform.GetComponent<RectTransform>().anchoredPosition.y, 1);
    }

    void CheckNextBarChains(ref int position)
    {
        // When the next tier's ID is 2 or 7 (nextRarityAux 1 or 6), an extra row is shown at
        // position. It has the alternate icon, no texts, only the max fill from the first magic
        // stat of preview row 1, and child 4 instead of the chain marker.
        int nextRarityId = DataManager.instance.getNextTier(ActElementFuse._RarityLV, ActElementFuse._Rarity).ID;
        int nextRarityAux = nextRarityId - 1;

        if (nextRarityAux == 1 || nextRarityAux == 6)
        {
            int rPos = DataManager.instance.GetPositionFuse(nextRarityId);
            int nextPosition = rPos + 1;
            int actPosition = 0;
            NextBarsFuse[position].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
            NextBarsFuse[position].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
            NextBarsFuse[position].SetActive(true);
            NextBarsFuse[position].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
            NextBarsFuse[position].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
            NextBarsFuse[position].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewFuseModel.preview_equipment_with_max_rarity_level.preview_equipment_fuse_list[1].magic_main_stats[actPosition].quantity / DataManager.instance.previewFuseModel.max_stat.magic_stat;
            NextBarsFuse[position].transform.GetChild(0).transform.GetChild(3).GetComponent<UnityEngine.UI.Image>().fillAmount = 0f;
            NextBarsFuse[position].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = 0f;
            NextBarsFuse[position].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = 0f;
            NextBarsFuse[position].transform.GetChild(4).gameObject.SetActive(true);
            NextBarsFuse[position].transform.GetChild(5).gameObject.SetActive(false);
            // Moved past the extra row so the hiding loop in FillNextStatsFuse leaves it visible.
            position++;
        }
    }

    public void FuseObjects()
    {
        // Sends the fused element's ID and each slot's element ID, or -1 for an empty slot. With
        // one copy needed the call is (id, idFirst, -1).
        if (CanFuse && !DataManager.instance.ConectingBool)
        {
            double pos1;
            if (ElementsToFuseBool[0])
            {
                pos1 = ElementsToFuseFirst.ID;
            }
            else
            {
                pos1 = -1;
            }
            double pos2;
            if (ElementsToFuseBool[1])
            {
                pos2 = ElementsToFuseSecond.ID;
            }
            else
            {
                pos2 = -1;
            }
            ServerController.instance.Fuse(ActElementFuse.ID, pos1, pos2);

            // The used copies are removed from the local inventory right after the request, before
            // the FuseWS reply, and the slots are cleared.
            CanFuse = false;           
            for (int i = 0; i < numberFuse; i++)
            {
                if (ElementsToFuseBool[i])
                {
                    if (i == 0)
                    {
                        AppController.instance._Inventory.Remove(ElementsToFuseFirst);
                        ElementsToFuseFirst = null;
                    }
                    else
                    {
                        AppController.instance._Inventory.Remove(ElementsToFuseSecond);
                        ElementsToFuseSecond = null;
                    }
                }
                ElementsToFuseBool[i] = false;
            }
        }
    }

    public void InitPagesFuse()
    {
        int num = (int)Mathf.Ceil(getCalculateNumberElementsType() / 5f);
        Debug.Log(num);
        num = 2;
        for (int i = 0; i < num; i++)
        {
            // Each page is parented to the fuse content at scale 1 and depth 0.
            GameObject page = Instantiate(PageFuse);
            page.transform.SetParent(ContentFuse.transform);
            page.transform.localPosition = new Vector3(page.transform.position.x, page.transform.position.y, 0);
            page.transform.localScale = new Vector3(1, 1, 1);
            ListPagesFuse.Add(page);
        }
        // The snap scroll is restarted after the pages are added so it picks them up.
        HSSContentFuse.SetActive(true);
        HSSFuse.StartScroll();
    }

    int getCalculateNumberElementsType()
    {
        // Counts inventory elements with ActElement's type ID, equipped or not.
        int cont = 0;
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (AppController.instance._Inventory[i].GetTypeID() == ActElement.GetTypeID())
            {
                cont++;
            }
        }
        return cont;
    }

    public IEnumerator InitButtonsFuse()
    {
        // Makes one button per unequipped element that CheckInvokeButtons accepts, in inventory
        // order; the first one becomes ElSelec.
        int position = 0;
        bool curr = false;
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (!AppController.instance._Inventory[i]._Equipped)
            {
                if (CheckInvokeButtons(i))
                {
                    int pos = (int)Mathf.Floor(position / 5f);
                    GameObject ButtonTemp = Instantiate(ElementButtonFuse);
                    ButtonTemp.transform.SetParent(ContentFuse.transform);
                    ButtonTemp.transform.position = ContentFuse.transform.position;
                    ButtonTemp.transform.localScale = new Vector3(1f, 1f, 1f);
                    ButtonTemp.GetComponent<ButtonTavernScreen>().IDObject = AppController.instance._Inventory[i].ID;
                    ButtonTemp.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._Inventory[i].RarityID.ToString());
                    // The icon path is built from the element type, set number and IDResources.
                    ButtonTemp.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._Inventory[i].GetElementType() + "/Set" + AppController.instance._Inventory[i].SET.ToString() + "/" + AppController.instance._Inventory[i].IDResources.ToString());
                    if (!curr)
                    {
                        ElSelec = AppController.instance._Inventory[i];
                        curr = true;
                    }                   
                    ButtonTemp.transform.GetChild(2).gameObject.SetActive(false);
                    int RarityID = DataManager.instance.GetRarityID_LVL(AppController.instance._Inventory[i]._LVL);
                    ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = AppController.instance._Inventory[i]._LVL.ToString();
                    DataManager.instance.ChangeColorText(ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>(), RarityID);
                    ButtonTemp.transform.GetChild(3).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityID).ToString());                   
                    // Elements that can still be improved show their level in green and child 6
                    // visible.
                    if(DataManager.instance.CanImprove(AppController.instance._Inventory[i].ID)) { ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.green; }
                    ButtonTemp.transform.GetChild(6).gameObject.SetActive(DataManager.instance.CanImprove(AppController.instance._Inventory[i].ID));
                    ButtonTemp.transform.GetChild(7).gameObject.SetActive(true);
                    ButtonTemp.transform.GetChild(8).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Icons/Colors/" + AppController.instance._Inventory[i].ColorID.ToString());                   
                    // The color badge is hidden for ColorID 100 and for type 5, which shows its
                    // Full Counter name in child 9 instead.
                    if (AppController.instance._Inventory[i].ColorID == 100 || AppController.instance._Inventory[i].GetTypeID() == 5)
                    {
                        ButtonTemp.transform.GetChild(8).gameObject.SetActive(false);
                    }
                    if (AppController.instance._Inventory[i].GetTypeID() == 5)
                    {
                        ButtonTemp.transform.GetChild(9).gameObject.SetActive(true);
                        ButtonTemp.transform.GetChild(9).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance._Inventory[i].FullCounter.name;
                    }
                    
                    ListPagesFuse.Add(ButtonTemp);
                    position++;
                    // Yields after each of the first five buttons, then after every tenth (10, 20,
                    // ...), so a large inventory is built over several frames.
                    if (position < 6)
                    {
                        yield return new WaitForSeconds(0.0001f);
                    }
                    else
                    {
                        if (position % 10 == 0)
                        {
                            yield return new WaitForSeconds(0.0001f);
                        }
                    }
                }
            }
        }
        // Selects the first child of the fuse content and places the pop-up beside it with its
        // children hidden. AddItem starts this only after CheckItemsSameIDResources found a
        // candidate.
        CurrentButtonFuse = ContentFuse.transform.GetChild(0).gameObject;
        PositioningEquipPopUpFuse();
        SetActiveEquipPopUp(false);
    }

    bool CheckInvokeButtons(int position)
    {
        // A candidate must be another element with the same IDResources and RarityID as
        // ActElement; during the fuse tutorial it must also be level 1. Callers check the equipped
        // state.
        if (OnboardingController.instance.OBState == OnBoardingState.FuseTutorial)
        {
            if (ActElementFuse.ID != AppController.instance._Inventory[position].ID && AppController.instance._Inventory[position]._LVL == 1)
            {
                return (AppController.instance._Inventory[position].IDResources == ActElement.IDResources && AppController.instance._Inventory[position].RarityID == ActElement.RarityID);
            }
        }
        else
        {
            if (ActElementFuse.ID != AppController.instance._Inventory[position].ID)
            {
                return (AppController.instance._Inventory[position].IDResources == ActElement.IDResources && AppController.instance._Inventory[position].RarityID == ActElement.RarityID);
            }
        }
        return false;
    }

    public void AddItem()
    {
        // At the rarity cap only the warning shows; otherwise the scroll opens if any unequipped
        // candidate exists.
        if (limited_fuse_by_cap)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "You have reached the maximum of rarity, congratulations", 5);
        }
        else
        {
            if (CheckItemsSameIDResources())
            {
                AddItemGO.SetActive(false);
                TS.FusionTime = true;

                position_initial_fuse_scroll = PopUpScrollFuse.GetComponent<RectTransform>().anchoredPosition;
                // The scroll is moved 2000 units left and tweened back to its saved spot over 0.4
                // s. Buttons are created only when the tween completes.
                PopUpScrollFuse.GetComponent<RectTransform>().anchoredPosition = new Vector2(position_initial_fuse_scroll.x - 2000,position_initial_fuse_scroll.y);
                PopUpScrollFuse.GetComponent<RectTransform>().DOAnchorPos(position_initial_fuse_scroll, .4f).OnComplete(InstantiateElements);
                PopUpScrollFuse.SetActive(true);
            }
            else
            {
                PopUpController.instance.ActivatePopUp(PopUpType.Warning, "You don't have objects of the same type that are not equipped", 5);
            }            
        }
    }
    void InstantiateElements()
    {
        // Tween callback that starts building the fuse buttons as a coroutine.
        StartCoroutine(InitButtonsFuse());
    }

    bool CheckItemsSameIDResources()
    {
        // True as soon as one unequipped element passes CheckInvokeButtons; false for an empty
        // inventory.
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (CheckInvokeButtons(i) && !AppController.instance._Inventory[i]._Equipped)
            {
                return true;
            }
        }
        return false;
    }

    public void AddItemToFuse()
    {
        // Once the slots are filled and valid, CanFuse is true and further adds are refused until
        // a copy is removed.
        if (CanFuse)
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Fusion Full, deletes an element to be able to add", 5);
        }
        else
        {
            // Picks the first free slot. With one copy needed slot 0 is forced, so an add there
            // replaces the copy already in it.
            CheckPosFuse();
            if (numberFuse == 1)
            {
                PosFuse = 0;
            }
            AddFusion();
            CheckButtonIcons();

            // Child 10 marks the button as added, and Added switches the pop-up to the remove
            // action.
            CurrentButtonFuse.transform.GetChild(10).gameObject.SetActive(true);
            CurrentButtonFuse.GetComponent<ButtonTavernScreen>().Added = true;
            PositioningEquipPopUpFuse();
        }
    }

    void CheckPosFuse()
    {
        // If both slots are filled, PosFuse keeps its previous value.
        for (int i = 0; i < ElementsToFuseBool.Length; i++)
        {
            if (!ElementsToFuseBool[i])
            {
                PosFuse = i;
                break;
            }
        }
    }

    void CheckButtonIcons()
    {
        // A filled slot gets a rarity gem icon and color, and its fill tweens to 1 over 0.5 s
        // before the fuse button is recolored. An empty slot is reset to zero fill. A slot already
        // at full fill is not tweened again.
        for (int i = 0; i < numberFuse; i++)
        {
            if (ElementsToFuseBool[i])
            {
                ButtonFuseInit.transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(true);
                ButtonFuseInit.transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/GemsRarity/" + DataManager.instance.GetRarityTypeByID(ActElement.RarityID).ToString());
                ButtonFuseInit.transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = DataManager.instance.GetColorByID(ActElement.RarityID);
                if (ButtonFuseInit.transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().fillAmount < 1)
                {
                    ButtonFuseInit.transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().DOFillAmount(1, .5f).OnComplete(CheckButtonGreyFusion);
                }         
            }
            else
            {
                ButtonFuseInit.transform.GetChild(0).transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(false);
                ButtonFuseInit.transform.GetChild(0).transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
            }
        }
    }

    void CheckButtonGreyFusion()
    {
        // Sprite 0 with white text when CanFuse is set, sprite 4 with grey text otherwise.
        if (CanFuse)
        {
            ButtonFuseInit.transform.GetChild(1).GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
            ButtonFuseInit.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
        }
        else
        {
            ButtonFuseInit.transform.GetChild(1).GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            ButtonFuseInit.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
        }
    }

    void SetActiveEquipPopUp(bool bol)
    {
        // Toggles only the children; the pop-up root stays active either way.
        for (int i = 0; i < EquipPopUp.transform.childCount; i++)
        {
            EquipPopUp.transform.GetChild(i).gameObject.SetActive(bol);
        }
        EquipPopUp.SetActive(true);
    }

    void PositioningEquipPopUpFuse()
    {
        if (CurrentButtonFuse != null)
        {
            // The offsets scale with the screen: at 1920x1080 the pop-up sits 48 pixels right of
            // the button and 8.1 pixels below it.
            float distancex = Screen.width * 0.025f;
            float distancey = -(Screen.height * 0.0075f);
            SetActiveEquipPopUp(true);
            EquipPopUp.transform.SetParent(ContentFuse.transform);
            EquipPopUp.transform.position = new Vector3(CurrentButtonFuse.transform.position.x + distancex, CurrentButtonFuse.transform.position.y + distancey, CurrentButtonFuse.transform.position.z);
            EquipPopUp.transform.GetChild(3).gameObject.SetActive(false);
            EquipPopUp.transform.GetChild(4).gameObject.SetActive(false);
            EquipPopUp.transform.GetChild(5).gameObject.SetActive(false);
            // The marker shows ElSelec, falling back to ActElement when nothing is selected; child
            // 6 reflects that element's equipped flag.
            if (ElSelec != null)
            {
                EquipPopUp.transform.GetChild(1).GetComponent<GenericMarker>().SetData(ElSelec.ID);
                EquipPopUp.transform.GetChild(6).gameObject.SetActive(ElSelec._Equipped);
            }
            else
            {
                EquipPopUp.transform.GetChild(1).GetComponent<GenericMarker>().SetData(ActElement.ID);
                EquipPopUp.transform.GetChild(6).gameObject.SetActive(ActElement._Equipped);
            }
            
            // Children 3 and 4 are the actions for a button not yet added; child 5 is the action
            // for an added one.
            if (!CurrentButtonFuse.GetComponent<ButtonTavernScreen>().Added)
            {
                EquipPopUp.transform.GetChild(3).gameObject.SetActive(true);
                EquipPopUp.transform.GetChild(4).gameObject.SetActive(true);
                EquipPopUp.transform.GetChild(1).transform.GetChild(7).gameObject.SetActive(false);
            }
            else
            {
                EquipPopUp.transform.GetChild(5).gameObject.SetActive(true);
                EquipPopUp.transform.GetChild(1).transform.GetChild(7).gameObject.SetActive(true);
            }
            
        }
    }

    void DeleteIconsFuse()
    {
        // Destroys every fuse page and button that was created and detaches EquipPopUp from the
        // content; nothing happens when the list is empty.
        if (ListPagesFuse.Count > 0)
        {
            for (int i = 0; i < ListPagesFuse.Count; i++)
            {
                Destroy(ListPagesFuse[i]);
            }
            ListPagesFuse.Clear();
            ListPagesFuse = new List<GameObject>();
            EquipPopUp.transform.SetParent(null);
        }
    }

    void EndFuseFunction()
    {
        // FuseWS handler: plays the fusion sound and runs the chain animation, which finishes the
        // fusion.
        FmodLobbyController.instance.PlayFusion();
        StartCoroutine(CooldownChainsBreak());
    }

    IEnumerator CooldownChainsBreak()
    {
        // The screen is blocked during the animation. Each active chain shakes for 0.15 s, breaks
        // after 0.1 s and then waits 0.2 s, so four active chains take 1.2 s before EndingFuse
        // runs.
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        for (int i = 0; i < ChainsFuse.Count; i++)
        {
            if (ChainsFuse[i].gameObject.activeInHierarchy)
            {
                ChainsFuse[i].GetComponent<RectTransform>().DOShakeAnchorPos(.15f, 10, 10, 90, false, true);
                yield return new WaitForSeconds(.1f);
                ChainsFuse[i].sprite = ChainBreak;
                yield return new WaitForSeconds(.2f);
            }
        }
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        EndingFuse();
    }

    void EndingFuse()
    {
        // Order matters: FillDataPlayer runs first, then both element references are rebound by
        // ID, so the tavern rebuild and the refreshes below read the fused element's new values.
        Database.instance.FillDataPlayer();
        ActualizenewActElem();
        TS.Deleteicons();
        TS.CheckButtons(true);
        EndFusionTime();
        TS.FuseMaked = true;
        TS.InitPages();
        TS.StartCoroutine("InitButtons", false);
        // CloseFuse runs only after fusion mode has ended and the tavern pages are rebuilt.
        CloseFuse();
        TS.ResetTavernAfterFuse(ActElementFuse, ActElementFuse.ID);
        CanvasLobbyController.instance.CheckQuestIcon();
        TS.InitElements();
        TS.ResetStatsImprove();
        TS.UpgradeWeapon(ActElement);
        TS.ActualizeMarkerEquipPopUp(ActElement);
        TS.EquipIcons();
    }

    void ActualizenewActElem()
    {
        // Rebinds each reference to the inventory entry with the same ID; if the ID is no longer
        // present, the old reference stays.
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (ActElement.ID == AppController.instance._Inventory[i].ID)
            {
                ActElement = AppController.instance._Inventory[i];
            }
            if (ActElementFuse.ID == AppController.instance._Inventory[i].ID)
            {
                ActElementFuse = AppController.instance._Inventory[i];
            }
        }
    }

    void ClearElementsFuse()
    {
        // Unlike EndFusionTime, clears both flags whatever numberFuse is, and leaves TS.FusionTime
        // to the caller.
        ElementsToFuseBool[0] = false;
        ElementsToFuseBool[1] = false;
        ElementsToFuseFirst = null;
        ElementsToFuseSecond = null;
    }

    public void CloseFuse(bool boolean)
    {
        // Clears the slots and tavern icons; passing true also rebuilds the tavern for the fused
        // element.
        ResetFuse();
        TS.Deleteicons();
        if (boolean == true)
        {
            TS.ResetTavernAfterFuse(ActElementFuse, ActElementFuse.ID);
        }
        CanFuse = false;
    }

    public void ResetFuse()
    {
        TS.FusionTime = false;
        ClearElementsFuse();
        SelectText.SetActive(false);
        // The enhance close button follows Open.
        ClosePopUpEnhance.SetActive(Open);
    }

    void ChangeButtonMagatamaImprove(bool can)
    {
        // The magatama price is the missing experience times the conversion rate, rounded up: 250
        // missing at 0.1 gives 25. The value is also stored for analytics.
        double Price = ReturnExpNextLevel() - ActElement._EXPAct;
        int final = (int)Mathf.CeilToInt((float)(Price * DataManager.instance.loginModel.value_conversion_essence_to_magatama));
        AnalyticsController.instance.analyticsData.improve_price = final;
        // A price above the balance overrides can, so the button greys out even when the level is
        // not capped.
        if (final > DataManager.instance.loginModel.magatamas) { can = false; }
        if (can)
        {            
            NeedMagatama = false;
            BlockedImprove = false;
            ButtonUpImproveMagatama.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[3];            
            ButtonUpImproveMagatama.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = final.ToString();
            ButtonUpImproveMagatama.transform.GetChild(2).GetComponent<TextMeshProUGUI>().color = Color.white;
            ButtonUpImproveMagatama.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
        }
        else
        {
            NeedMagatama = true;
            BlockedImprove = true;
            ButtonUpImproveMagatama.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            ButtonUpImproveMagatama.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = final.ToString();
            ButtonUpImproveMagatama.transform.GetChild(2).GetComponent<TextMeshProUGUI>().color = Color.grey;
            ButtonUpImproveMagatama.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
        }
    }

    public void FillNextStatsImprove()
    {
        // Preview rows are indexed by level position. At the last row nextPosition equals
        // position, so every gain is zero, and the > 0 checks below turn that into empty text.
        int position = DataManager.instance.GetPositionActualImprove(ActElement._LVL);
        int nextPosition = position + 1;
        if (nextPosition >= DataManager.instance.previewImproveModel.preview_equipment_improve_list.Count)
        {
            nextPosition = position;
        }
        // With no next row or at the cap, both buttons grey out and the max-level panel shows.
        // Only nextPosition -1 returns before the bars; a capped level still gets its bars filled.
        if (nextPosition == -1 || !CanUpLevelForCap())
        {
            ChangeButtonMagatamaImprove(false);           
            ButtonUpImprove.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            ButtonUpImprove.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
            CheckMaxLevelReached(true);
            if (nextPosition == -1)
            {
                FillMarkerInfo(MarkerObject);
                return;
            }
        }
        else
        {
            ChangeButtonMagatamaImprove(true);
            CheckMaxLevelReached(false);
            // The essence button is active only with a positive essence balance.
            if (DataManager.instance.loginModel.essence > 0)
            {
                ButtonUpImprove.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
                ButtonUpImprove.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
            }
            else
            {
                ButtonUpImprove.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
                ButtonUpImprove.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
            }
        }
        int contador = 0;
        if (ActElement.GetTypeID() == 5)
        {
            NextBars[contador].SetActive(true);
            ChangeIcon(NextBars[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(),3);
            NextBars[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].equipment_strength.ToString();
            // The gain is cast to int, so a strength step from 12.0 to 14.5 shows + 2 and a step
            // below 1 shows nothing.
            int nextLvl = (int) (DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].equipment_strength - DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].equipment_strength);
            if (nextLvl > 0)
            {
                NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + nextLvl.ToString();
            }
            else
            {
                NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
            }
            NextBars[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_max_level_list.preview_equipment_fuse_list[0].equipment_strength / DataManager.instance.previewImproveModel.max_stat.strength;
            NextBars[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].equipment_strength / DataManager.instance.previewImproveModel.max_stat.strength;
            NextBars[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].equipment_strength / DataManager.instance.previewImproveModel.max_stat.strength;
            contador++;
        }
        else
        {
            NextBars[contador].SetActive(true);
            ChangeIcon(NextBars[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), 2);
            int nextLvl = (int) (DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].equipment_defense - DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].equipment_defense);
            if (nextLvl > 0)
            {
                NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + nextLvl.ToString();
            }
            else
            {
                NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
            }
            NextBars[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].equipment_defense.ToString();            
            NextBars[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_max_level_list.preview_equipment_fuse_list[0].equipment_defense / DataManager.instance.previewImproveModel.max_stat.defense;
            NextBars[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].equipment_defense / DataManager.instance.previewImproveModel.max_stat.defense;
            NextBars[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].equipment_defense / DataManager.instance.previewImproveModel.max_stat.defense;
            contador++;
            NextBars[contador].SetActive(true);
            NextBars[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ((int)DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].child_vitality).ToString();
            ChangeIcon(NextBars[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), 1);
            int hol = (int)DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].child_vitality - (int)DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].child_vitality;
            if (hol > 0)
            {
                NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + hol.ToString();
            }
            else
            {
                NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
            }
            NextBars[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_max_level_list.preview_equipment_fuse_list[0].child_vitality / DataManager.instance.previewImproveModel.max_stat.vitality;
            NextBars[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].child_vitality / DataManager.instance.previewImproveModel.max_stat.vitality;
            NextBars[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].child_vitality / DataManager.instance.previewImproveModel.max_stat.vitality;
            contador++;
        }

        // Enabled magic stats add rows in list order by the same rules as the fuse preview: id 1
        // reads its first child against extra_vitality, the others read quantity against
        // magic_stat.
        for (int i = 0; i < ActElement._MagicMain.Count; i++)
        {
            if (ActElement._MagicMain[i].is_enable) {
                NextBars[contador].SetActive(true);
                ChangeIcon(NextBars[contador].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), ActElement._MagicMain[i].magic_main_stat_id);
                if (ActElement._MagicMain[i].magic_main_stat_id != 1)
                {
                    NextBars[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement._MagicMain[i].quantity.ToString();
                    int vc = (int) (DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].magic_main_stats[i].quantity - DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].magic_main_stats[i].quantity);
                    if (vc > 0)
                    {
                        NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + vc.ToString();
                    }
                    else
                    {
                        NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
                    }
                    NextBars[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_max_level_list.preview_equipment_fuse_list[0].magic_main_stats[i].quantity / DataManager.instance.previewImproveModel.max_stat.magic_stat;
                    NextBars[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].magic_main_stats[i].quantity / DataManager.instance.previewImproveModel.max_stat.magic_stat;
                    NextBars[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].magic_main_stats[i].quantity / DataManager.instance.previewImproveModel.max_stat.magic_stat;
                   

                }
                else
                {
                    NextBars[contador].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ((int)ActElement._MagicMain[i].children[0].child_stat_quantity).ToString();
                    int mad = (int)(DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].magic_main_stats[i].children[0].child_stat_quantity - DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].magic_main_stats[i].children[0].child_stat_quantity);
                    if (mad > 0)
                    {
                        NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+ " + mad.ToString();
                    }
                    else
                    {
                        NextBars[contador].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
                    }
                    NextBars[contador].transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_max_level_list.preview_equipment_fuse_list[0].magic_main_stats[i].children[0].child_stat_quantity / DataManager.instance.previewImproveModel.max_stat.extra_vitality;
                    NextBars[contador].transform.GetChild(0).transform.GetChild(2).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[position].magic_main_stats[i].children[0].child_stat_quantity / DataManager.instance.previewImproveModel.max_stat.extra_vitality;
                    NextBars[contador].transform.GetChild(0).transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().fillAmount = (float)DataManager.instance.previewImproveModel.preview_equipment_improve_list[nextPosition].magic_main_stats[i].children[0].child_stat_quantity / DataManager.instance.previewImproveModel.max_stat.extra_vitality;
                }
                contador++;
            }
        }
        // Rows from contador through index 3 are hidden.
        for (int i = contador; i < 4; i++)
        {
            NextBars[contador].SetActive(false);
            contador++;
        }
        FillMarkerInfo(MarkerObject);
    }

    /// <summary>
    /// IconsBars counts from 0 while ids start at 1, so id 3 uses IconsBars[2]. Strength rows use
    /// 3, defense 2, vitality 1, and magic rows their stat id.
    /// </summary>
    void ChangeIcon(Image image, int id)
    {
        image.sprite = PermanentCanvasController.instance.IconsBars[id - 1];
    }

    void CheckMaxLevelReached(bool bol)
    {
        // Swaps the experience display for the max-level panel. Its message depends on
        // ReturnLVLCapCause: 1 asks for more rarity, anything else for a higher player level.
        MaxLevelReachedGO.SetActive(bol);
        ExpImprove.SetActive(!bol);
        if (bol)
        {
            MaxLevelReachedGO.transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ActElement._LVL.ToString();
            int RarityLevel = DataManager.instance.GetRarityID_LVL(ActElement._LVL);
            MaxLevelReachedGO.transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityLevel).ToString());
            if (ReturnLVLCapCause() == 1)
            {
                MaxLevelReachedGO.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Upgrade Rarity to unlock more levels";
            }
            else
            {
                MaxLevelReachedGO.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Upgrade player level to unlock more levels";
            }           
        }
    }

    void FillMarkerInfo(GameObject go)
    {
        // Fills a marker object with the element's generic marker, name, tier label and tier level
        // cap; the cap's icon uses the rarity band of the cap level.
        go.transform.GetChild(0).transform.GetChild(0).GetComponent<GenericMarker>().SetData(ActElement.ID);
        go.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement.Name;
        go.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap.ToString();
        int RarityLevel = DataManager.instance.GetRarityID_LVL(DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap);
        go.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityLevel).ToString());
        if (ActElement._RarityLV > 0)
        {
            go.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ActElement._Rarity.ToString() + " +" + ActElement._RarityLV.ToString();
        }
        else
        {
            go.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ActElement._Rarity.ToString();
        }
        DataManager.instance.ChangeColorText(go.transform.GetChild(1).GetComponent<TextMeshProUGUI>(), ActElement.RarityID);
        DataManager.instance.ChangeColorText(go.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>(), ActElement.RarityID);
    }

    string GetNameMagicID(int id)
    {
        // Maps ids 1 to 8 to short stat labels; any other id gives an empty string.
        switch (id)
        {
            case 1:
                return "EXVIT";
            case 2:
                return "EXDEF";
            case 3:
                return "EXSTR";
            case 4:
                return "PR";
            case 5:
                return "DEX";
            case 6:
                return "LCK";
            case 7:
                return "PW";
            case 8:
                return "BLCK";
        }
        return string.Empty;
    }

    public void StartUpgrade()
    {
        // A hold starts only when no server call is pending, the previous hold's reply has
        // arrived, the level is below the cap and essence is positive. With no essence the buy
        // warning opens; a capped level with essence does nothing.
        if (CanPressUpgrade && !DataManager.instance.ConectingBool)
        {
            if(CanUpLevelForCap() && DataManager.instance.loginModel.essence > 0)
            {
                // The screen stays blocked during the hold; StopUpgrade and EndUpgrade unblock it.
                PermanentCanvasController.instance.BlockScreen.SetActive(true);
                multiplierSpeed = 1;
                coroutineUpgrade = CooldownSpeedUpgrade();
                StartCoroutine(coroutineUpgrade);
                // The speed is computed right after the ramp coroutine sets multiplierSpeed back
                // to 1.
                CalculateSpeed();
                Upgrading = true;
                Pressed = true;
                AnalyticsController.instance.ResetAnalyticsData();
            }else if(DataManager.instance.loginModel.essence <= 0)
            {
                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 1);
            }
        }
    }

    public void Upgrade()
    {
        // Buys the rest of the level with magatamas by asking the server for level + 1, with the
        // missing experience as the price. When blocked, the buy warning opens if NeedMagatama is
        // set.
        if (!BlockedImprove)
        {
            if (!UpgradeBool)
            {
                UpgradeBool = true;
                double Price = ReturnExpNextLevel() - ActElement._EXPAct;

                ServerController.instance.Improve(ActElement.ID, ActElement._LVL + 1, Price, 1);
            }
        }
        else
        {
            if (NeedMagatama)
            {
                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 0);
            }
        }        
    }

    public void StopUpgrade()
    {
        // Release of the hold. Greys the button and clears CanPressUpgrade until
        // EndUpgradeServices, stops the ramp, redraws, and 0.3 s later sends the result through
        // cooldownWSC. Does nothing if no hold was started.
        if (Pressed)
        {
            PermanentCanvasController.instance.BlockScreen.SetActive(false);
            ButtonUpImprove.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
            CanPressUpgrade = false;
            Upgrading = false;
            StopCoroutine(coroutineUpgrade);
            Pressed = false;
            ActualizeBarUpgrade();
            ActualizeStatsImprove();
            Invoke("cooldownWSC", 0.3f);
        }
    }

    void cooldownWSC()
    {
        // Reports the level reached locally, clamped to the cap, and the leftover experience,
        // which is zeroed at the cap. With cap 30, level 30 and 120 experience, it sends level 30
        // with 0.
        int ActLevel = ActElement._LVL;   
        if(ActLevel > ReturnLVLCap())
        {
            ActLevel = ReturnLVLCap();
        }
        double exp = ActElement._EXPAct;
        if (ActLevel == ReturnLVLCap())
        {
            exp = 0;
        }
        ServerController.instance.Improve(ActElement.ID, ActLevel, exp, 0);
    }

    public void EndUpgradeServices()
    {
        FmodLobbyController.instance.PlayImprove();

        // Player data is reloaded before ActElement is rebound, so the lookup below finds the
        // server's values.
        Database.instance.FillDataPlayer();   
        
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (ActElement.ID == AppController.instance._Inventory[i].ID)
            {
                ActElement = AppController.instance._Inventory[i];
            }
        }

        ImproveMagatamas.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.loginModel.magatamas.ToString();
        TS.InitElements();
        TS.ResetStatsImprove();

        ActualizeUpgradeStats();
        ActualizeBarUpgrade();
        ActualizeStatsImprove();
        ButtonUpImprove.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
        // Enables StartUpgrade again after StopUpgrade disabled it.
        CanPressUpgrade = true;
        FillNextStatsImprove();
        TS.UpgradeWeapon(ActElement);
        CanvasLobbyController.instance.CheckQuestIcon();
        // UpgradeBool clears 0.25 s later, allowing another magatama purchase.
        Invoke("CooldownUpgrade",.25f);
        TS.FillHeroStats();
        TS.ActualizeMarkerEquipPopUp(ActElement);
    }

    void CooldownUpgrade()
    {
        UpgradeBool = false;
    }

    void CalculateSpeed()
    {
        // The base per-tick amount is a sixtieth of the level price, or of the essence balance
        // when that is not larger, times multiplierSpeed, raised to at least 2 and then doubled.
        // Price 600, essence 10000 and multiplier 1 give 10, then 20; essence 50 gives 0, raised
        // to 2, then 4. UpdateUpgrade multiplies by multiplierSpeed again on each tick.
        double pricenextLevel = ReturnExpNextLevel();
        if (multiplierSpeed < 1)
        {
            multiplierSpeed = 1;
        }
        if (pricenextLevel < DataManager.instance._Essence)
        {
            SpeedUpgradeEssence = (int)(pricenextLevel / 60) * multiplierSpeed;
        }
        else
        {
            SpeedUpgradeEssence = (int)(DataManager.instance._Essence / 60) * multiplierSpeed;
        }
        if (SpeedUpgradeEssence < 2)
        {
            SpeedUpgradeEssence = 2;
        }
        SpeedUpgradeEssence *= 2;
    }

    IEnumerator CooldownSpeedUpgrade()
    {
        // Ramps the tick multiplier while the button is held: 1 at once, 2 after 3 s, 4 after 6 s.
        multiplierSpeed = 1;
        yield return new WaitForSeconds(3f);
        multiplierSpeed = 2;
        yield return new WaitForSeconds(3f);
        multiplierSpeed = 4;
    }

    void UpdateUpgrade()
    {
        // One tick of the hold. If this tick would reach the level price, the remainder is paid
        // when essence covers it, and the level completes after a 0.2 s pause; otherwise a full
        // tick of experience is paid. When essence falls short, EndUpgrade spends what is left and
        // ends the hold.
        if (Upgrading)
        {
            ActualizeBarUpgrade();
            if (CheckUpgradeNextLevel())
            {
                double Price = ReturnExpNextLevel() - ActElement._EXPAct;
                if (CheckEssenceNeed(Price))
                {
                    Upgrading = false;
                    // Experience is set to the full price for one redraw so the bar shows full,
                    // then reset to zero for the new level.
                    ActElement._EXPAct = ReturnExpNextLevel();
                    DataManager.instance._Essence -= (int)Price;
                    UpgradeStats[2].text = ActElement._EXPAct.ToString() + "/" + ReturnExpNextLevel().ToString();
                    ActualizeBarUpgrade();
                    ActElement._EXPAct = 0;
                    // Stopping the ramp here keeps multiplierSpeed at its current value for the
                    // rest of the hold.
                    StopCoroutine(coroutineUpgrade);
                    Invoke("CooldownUpLevel", 0.2f);
                }
                else
                {
                    EndUpgrade();
                }
            }
            else
            {
                // At the level cap nothing is added, but Upgrading stays set until the button is
                // released.
                if (CheckEssenceNeed(SpeedUpgradeEssence * multiplierSpeed))
                {
                    if (CanUpLevelForCap())
                    {
                        ActElement._EXPAct += SpeedUpgradeEssence * multiplierSpeed;
                        DataManager.instance._Essence -= SpeedUpgradeEssence * multiplierSpeed;
                        AnalyticsController.instance.analyticsData.improve_price += SpeedUpgradeEssence * multiplierSpeed;
                        UpgradeStats[2].text = ActElement._EXPAct.ToString() + "/" + ReturnExpNextLevel().ToString();
                        ActualizeBarUpgrade();
                    }
                }
                else
                {
                    EndUpgrade();
                }
            }
        }
    }

    bool CheckUpgradeNextLevel()
    {
        // True when one more tick would reach or pass the price: 580 experience plus a tick of 40
        // against 600 is true.
        if (ActElement._EXPAct + SpeedUpgradeEssence * multiplierSpeed >= ReturnExpNextLevel())
        {
            return true;
        }
        return false;
    }

    bool CheckEssenceNeed(double essence)
    {
        // Strict: needing exactly the whole balance counts as not enough, and the hold ends
        // through EndUpgrade.
        return essence < DataManager.instance._Essence;
    }

    void EndUpgrade()
    {
        // Adds the whole remaining balance to experience without a level-up, writes the element
        // into the inventory at the position of its ID, zeroes essence and releases the hold,
        // which reports the result to the server.
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        ActElement._EXPAct += DataManager.instance._Essence;
        AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)] = ActElement;
        DataManager.instance._Essence = 0;
        ActualizeBarUpgrade();
        ActualizeStatsImprove();
        StopUpgrade();
        CanvasLobbyController.instance.CheckQuestIcon();
    }

    void CooldownUpLevel()
    {
        // Applies a level-up locally: increments the level, rebuilds the element through
        // ActualizeDataElement with the preview row for the new level, and resumes feeding only if
        // the button is still held.
        OnboardingController.instance.PHC.CheckImproveTutorialState();
        ActElement._LVL += 1;
        int position = DataManager.instance.GetPositionActualImprove(ActElement._LVL);
        ActElement = DataManager.instance.ActualizeDataElement(ActElement, DataManager.instance.previewImproveModel.preview_equipment_improve_list[position]);
        TS.UpgradeWeapon(ActElement);
        ChangeStatsWeaponUpgrade();

        if (Pressed)
        {
            Upgrading = true;
        }       
        ActualizeUpgradeStats();
        // The speed is recomputed for the new level's price with the multiplier the ramp left
        // behind.
        CalculateSpeed();
        ActualizeStatsImprove();
    }

    void ActualizeStatsImprove()
    {
        UpgradeStats[0].text = ActElement._LVL.ToString();
        UpgradeStats[1].text = (ActElement._LVL + 1).ToString();
        UpgradeStats[2].text = ActElement._EXPAct.ToString() + "/" + ReturnExpNextLevel().ToString();
        UpgradeStats[3].text = DataManager.instance.ReturnPriceMagatamaEssence(ReturnExpNextLevel()).ToString();
    }

    void ChangeStatsWeaponUpgrade()
    {
        FillNextStatsImprove();
    }

    void ActualizeBarUpgrade()
    {
        // Share of the level price already paid: 150 of 600 gives 0.25.
        BarUpgrade.fillAmount = (float)(ActElement._EXPAct / ReturnExpNextLevel());
    }

    bool CanUpLevelForCap()
    {
        // True while the next level does not exceed the cap: level 29 with cap 30 can go up, level
        // 30 cannot.
        if (ActElement._LVL + 1 <= ReturnLVLCap())
        {
            return true;
        }else
        {
            return false;
        }
    }

    bool CanUpLevelForCapFuse()
    {
        // Uses the fuse element's level but the cap from ActElement, with a strict comparison, so
        // level 29 with cap 30 gives false.
        if (ActElementFuse._LVL + 1 < ReturnLVLCap())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    int ReturnLVLCap()
    {
        // The cap is the lower of the tier's LVLCap and the player level: tier cap 40 with player
        // level 25 gives 25.
        int rarityCap = DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap;
        int playerLv = DataManager.instance.loginModel.level;

        if(playerLv < rarityCap)
        {
            return playerLv;
        }else
        {
            return rarityCap;
        }
    }


    int ReturnLVLCapCause()
    {
        // Returns 2 when the player level is the lower limit and 1 when the tier cap is; equal
        // values count as the tier cap.
        int rarityCap = DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap;
        int playerLv = DataManager.instance.loginModel.level;

        if (playerLv < rarityCap)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    void InitPages()
    {
        // One page per ten gems, rounded up, counting equipped gems too, so the unequipped ones
        // always fit: 23 gems give 3 pages.
        int num = (int)Mathf.Ceil(AppController.instance.InventoryGems.Count / 10f);
        for (int i = 0; i < num; i++)
        {
            GameObject page = Instantiate(Page);
            page.transform.SetParent(Content.transform);
            page.transform.localPosition = new Vector3(page.transform.position.x, page.transform.position.y, 0);
            page.transform.localScale = new Vector3(1, 1, 1);
            ListPages.Add(page);
        }
        HSSContent.SetActive(true);
        HSS.StartScroll();
    }

    /// <summary>
    /// Gem button slots are chosen by the count of unequipped gems placed so far. The icon and
    /// Position use the loop index as the inventory index.
    /// </summary>
    IEnumerator InitButtons()
    {
        // A gem at running count c goes to page c / 10, slot c % 10, so the eleventh unequipped
        // gem lands on page 1, slot 0.
        int contador = 0;
        for (int i = 0; i < AppController.instance.InventoryGems.Count; i++)
        {
            if (!AppController.instance.InventoryGems[i].Equipped)
            {
                int pos = (int)Mathf.Floor(contador / 10f);
                GameObject ButtonTemp = Instantiate(ElementButton);
                ButtonTemp.transform.SetParent(ListPages[pos].transform.GetChild(contador % 10));
                ButtonTemp.transform.position = ListPages[pos].transform.GetChild(contador % 10).position;
                ButtonTemp.transform.localScale = new Vector3(1, 1, 1);
                ButtonTemp.GetComponent<GemButton>().Position = i;
                ButtonTemp.transform.GetChild(0).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Icons/Gems/" + AppController.instance.InventoryGems[i].TypeName);
                contador++;
            }
        }
        yield break;
    }

    public void SelectButtonGem()
    {
        // The picker opens only when the element has no gem equipped.
        if (!ActElement.GemEquipped.Equipped)
        {
            EquipGemtime = true;
            PopUpGems.SetActive(true);
            InitPages();
            StartCoroutine(InitButtons());
        }
    }

    public void ShowGem(int pos, GameObject GO)
    {
        // Enlarges the chosen gem button to 1.2 and returns the previous one to 1, then previews
        // the gem at level 1 with the equip action showing.
        OldButtonGem = CurrentButtonGem;
        CurrentButtonGem = GO;
        if (OldButtonGem != null)
        {
            OldButtonGem.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        CurrentButtonGem.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        PosGemSel = pos;
        EquipGemButton.SetActive(true);
        UpgradeGemButton.SetActive(false);
        MarkerGem.sprite = Resources.Load<Sprite>("Icons/Rarity/Common0");

        GemSprite.sprite = Resources.Load<Sprite>("Icons/Gems/" + AppController.instance.InventoryGems[pos].TypeName);
        Color color = GemSprite.color;
        color.a = 1;
        GemSprite.color = color;
        UpgradeStats[11].text = AppController.instance.InventoryGems[pos].TypeName + " Gem\nLv 1";
    }

    public void EquipGem()
    {
        // Sends the element and the selected gem's ID; the AddGemWS reply runs EquipGemListener.
        ServerController.instance.AddGem(ActElement.ID, AppController.instance.InventoryGems[PosGemSel].ID);  
    }

    void EquipGemListener()
    {
        // Rebinds ActElement from the inventory by ID and shares it with the tavern before closing
        // the picker and redrawing.
        EquipGemtime = false;
        ActElement = AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)];
        TS.ActElement = ActElement;
        DeleteIcons();
        PopUpGems.SetActive(false);
        EquipGemButton.SetActive(false);
        UpgradeGemButton.SetActive(true);
        ActualizeGem();
        TS.AfterEquipgem();
    }

    void ActualizeGem()
    {
        // With a gem equipped: full-opacity sprite, rarity marker from the element's rarity and
        // level, upgrade action visible. Without one: marker reset, sprite dimmed to alpha 0.25,
        // both actions hidden.
        if (ActElement.GemEquipped.Equipped)
        {
            MarkerGem.sprite = Resources.Load<Sprite>("Icons/Rarity/" + ActElement._Rarity.ToString() + ActElement._RarityLV.ToString());
            GemSprite.sprite = Resources.Load<Sprite>("Icons/Gems/" + ActElement.GemEquipped.TypeName);
            Color color = GemSprite.color;
            color.a = 1;
            GemSprite.color = color;
            EquipGemButton.SetActive(false);
            UpgradeGemButton.SetActive(true);
        }
        else
        {
            MarkerGem.sprite = Resources.Load<Sprite>("Icons/Rarity/Common0");
            Color color = GemSprite.color;
            color.a = 0.25f;
            GemSprite.color = color;
            EquipGemButton.SetActive(false);
            UpgradeGemButton.SetActive(false);
        }
        ActualizePrice();
        ChangeEngraveStat();
    }

    void ActualizePrice()
    {
        // The price is blank at gem level 100 or when no gem is equipped; the label turns red
        // whenever GetCanEngrave is false.
        if (ActElement.GemEquipped.Equipped)
        {
            if (ActElement.GemEquipped.LVL == 100)
            {
                UpgradeStats[8].text = string.Empty;               
            }
            else
            {
                UpgradeStats[8].text = DataManager.instance.GetPriceEngrave(ActElement.GemEquipped.LVL).ToString();
            }
        }
        else
        {
            UpgradeStats[8].text = string.Empty;            
        }
        if (!GetCanEngrave())
        {
            UpgradeStats[8].color = Color.red;
        }
        else
        {
            UpgradeStats[8].color = new Color(.643f, .509f, .247f);
        }
    }

    void ChangeEngraveStat()
    {
        // Shows the gem's level step and the element's tier cap, or blanks all three labels when
        // no gem is equipped.
        if (ActElement.GemEquipped.Equipped)
        {
            UpgradeStats[9].text = ActElement.GemEquipped.TypeName + " : " + ActElement.GemEquipped.LVL + " + 1 ";
            UpgradeStats[10].text = "Level Max to : " + DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap;
            UpgradeStats[11].text = ActElement.GemEquipped.TypeName + " Gem              Lv " + ActElement.GemEquipped.LVL;
        }
        else
        {
            UpgradeStats[9].text = string.Empty;
            UpgradeStats[10].text = string.Empty;
            UpgradeStats[11].text = string.Empty;
        }
    }

    void DeleteIcons()
    {
        // Takes the pages out of the snap scroll, destroys them and starts a new empty page list;
        // it also ends the picker state.
        EquipGemtime = false;
        GameObject[] UT;
        HSS.RemoveAllChildren(out UT);
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(UT[i]);
        }
        ListPages = new List<GameObject>();
    }

    public void EngraveGem()
    {
        // Requests the next gem level; the EngraveGemWS reply runs EngraveGemListener.
        if (GetCanEngrave())
        {
            ServerController.instance.EngraveGem(ActElement.ID, ActElement.GemEquipped.ID, ActElement.GemEquipped.LVL + 1);
        }
        else
        {
            Debug.Log("No es pot pujar gemma");
        }
    }

    void EngraveGemListener()
    {
        // Rebinds ActElement from the inventory by ID, shares it with the tavern and redraws the
        // gem view.
        ActElement = AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)];
        TS.ActElement = ActElement;
        ActualizeGem();
        TS.AfterEquipgem();
    }

    bool GetCanEngrave()
    {
        // Needs the gem level below the element's level cap and a price strictly below total
        // money, so a price of 500 with exactly 500 money is refused.
        if (EngraveLevelCap())
        {
            return DataManager.instance.GetPriceEngrave(ActElement.GemEquipped.LVL) < AppController.instance._MoneyTotal;
        }
        return false;
    }

    bool EngraveLevelCap()
    {
        // Compared with the same cap used for element levels, the lower of the tier cap and the
        // player level.
        return ActElement.GemEquipped.LVL < ReturnLVLCap();
    }
}
