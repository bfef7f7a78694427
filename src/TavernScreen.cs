/*
 * Drives the tavern equipment screen: a posable player model, one icon per equipment slot, a paged
 * grid of inventory item buttons, stat comparison columns and a breakdown (sell) selection.
 * ShowEquipStats opens a slot. It moves the model toward that slot's Transform and slides the
 * popup in, then PopUP and the InitButtons coroutine build and fill the pages. Equip, unequip and
 * breakdown are sent through ServerController. Their results arrive as the "EquipWS", "UnEquipWS"
 * and "SellWS" events, and the matching listener methods redraw the model, icons and stats. The
 * methods share state: ActElement (the item on show), ElementBeforeEquip, ActualTypePop (the open
 * slot's type), id_break_list and the CanShow/CooldownShow gates that block re-entry while
 * animations or requests are running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using TMPro;
using UnityEngine.Events;
using Facebook.Unity;

/// <summary>
/// Reads and writes shared state through singleton instances (AppController, DataManager,
/// ServerController and others). Slot indices 0 to 5 double as element type ids, and type 5 is
/// handled as the weapon in every branch that tests it.
/// </summary>
public class TavernScreen : MonoBehaviour
{
    /// <summary>
    /// Cleared while an equip request is pending and while InitButtons or ClosePopUp run.
    /// ShowEquipStats, EquipEspecific and CloseButton do nothing while it is false.
    /// </summary>
    bool CanShow = true;

    /// <summary>
    /// Esto lo usamos para no seleccionar dos éxitos del inventario muy seguido
    /// </summary>
    bool CooldownShow = true;
    /// <summary>
    /// Index into AppController._Inventory of the element on show; it is refreshed whenever
    /// ActElement is taken from the inventory by position or ID.
    /// </summary>
    int ActPositionInv;
    /// <summary>
    /// True while a slot popup is open. SetUPStatsZero then skips FillSetEffect, so the set-bonus
    /// column stays blank and the delta column is free for item comparison.
    /// </summary>
    bool OpenedStats;
    /// <summary>
    /// Element currently previewed. It is null once ClosePopUp runs, or when a popup opens on an
    /// empty slot. Many methods read its members directly, so they expect to run only while an
    /// element is on show.
    /// </summary>
    public Element ActElement;
    /// <summary>
    /// The slot's equipped element at the moment the popup opened, or null for an empty slot.
    /// CloseButton and SellListener use it to put the model back after previews.
    /// </summary>
    public Element ElementBeforeEquip;

    public TextMeshProUGUI EssenceText;
    public GameObject EquipmentStatsGO;
    public GameObject ElementButton;
    public GameObject Page;
    /// <summary>
    /// Pages created by InitPages, each holding ten button slots. Deleteicons and OnDisable replace
    /// the list with a new empty one after destroying its pages.
    /// </summary>
    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject HSSContent;
    public HorizontalScrollSnap HSS;
    /// <summary>
    /// Slot icon objects indexed by type id 0 to 5. ChangeIcon addresses their parts by child
    /// index, so the prefab child order must stay fixed.
    /// </summary>
    public GameObject[] ElementsButtons;
    [Header("Stats")]
    public GameObject[] StatsPlayer;

    public TextMeshProUGUI _LVLPlayer;

    public EquipController EC;
    public GameObject SellButton;
    [Header("New Tavern Player")]
    public GameObject EquipElements;

    public GameObject PopUpScroll;
    public GameObject PopUpInfo;
    /// <summary>
    /// Type id of the slot whose popup is open. getCalculateNumberElementsType, CheckInvokeButtons,
    /// MovePlayer and SellListener all filter or branch on it.
    /// </summary>
    int ActualTypePop;
    public Text[] MagicStats;
    public Text Nickname;
    /// <summary>
    /// ID of the element whose button InitButtons should make current after a fuse; -1 means none.
    /// ResetTavernAfterFuse sets it, and InitButtons resets it together with FuseMaked once
    /// matched.
    /// </summary>
    double IdAfterPulse = -1;
    public TextMeshProUGUI SetEffectText;

    public GameObject FuseWarningText;

    /// <summary>
    /// Laid-out anchored position of PopUpScroll, captured in Start; the slide-in and slide-out
    /// tweens offset it by half the screen height.
    /// </summary>
    Vector2 InitialPositionEquipment;
    public Text SETText;
    public GameObject EquipPopUp;
    public GameObject ButtonsGeneral;
    public GameObject[] BarsStats;
    public GameObject FCGO;
    public GameObject HeroPower2;

    public GameObject LevelMarkerIcon; 

    public GameObject MarkerObject;

    public TextMeshProUGUI InventoryText;

    public GameObject SetEffectGO;

    [Header("Position Player")]
    public GameObject Player;
    public Transform OriginalPosition;
    public Transform HelmetPosition;
    public Transform ArmorPosition;
    public Transform TrousersPosition;
    public Transform WeaponPosition;
    public Transform ForearmPostion;
    public Transform LegPostion;
    /// <summary>
    /// Transform the model moves and turns toward in Update while Movement is true; MovePlayer
    /// picks it per slot, and ClosePopUp and OnDisable reset it to OriginalPosition.
    /// </summary>
    Transform Target;
    bool Movement;
    /// <summary>
    /// Touch position recorded at TouchPhase.Began. Rotation speed is measured from this starting
    /// point, not from the previous frame.
    /// </summary>
    Vector2 _oldPos;
    /// <summary>
    /// Maximum turn in radians per second passed to RotateTowards; CalculateSpeed sets it each time
    /// a move starts.
    /// </summary>
    float speed;
 
    [Header("Rotate Player")]
    bool CanRotate;
    bool Rotating;
    /// <summary>
    /// Spin rate in degrees per second for Transform.Rotate, derived from drag distance.
    /// </summary>
    float speedR;
    /// <summary>
    /// True after a rightward drag, which rotates about the down axis; false after a leftward drag,
    /// which rotates about the up axis.
    /// </summary>
    bool SignR;
    public GameObject CanRotateGameObject;
    public GameObject CurrentButtonClicked;
    public GameObject OldButtonClicked;
    public GameObject ButtonCloseCharacterSmall;
    public GameObject ButtonCloseCharacterBig;
 
    /// <summary>
    /// Each flag makes its tutorial step fire at most once for the lifetime of this component.
    /// </summary>
    bool OnceTutorial1;
    bool OnceTutorial2;
    bool OnceTutorial3;
    [Header("UpperHUD")]
    public TextMeshProUGUI HeroPower;
    public TextMeshProUGUI FCName;
    [Header("Sell")]
    public GameObject PopUpSell;
    public TextMeshProUGUI TextPopUpSell;
    [Header("Fusion")]
    public UpgradeController UC;

    public bool FusionTime;
    /// <summary>
    /// When true, InitButtons makes the button matching IdAfterPulse current instead of the
    /// equipped element's button, then clears this flag.
    /// </summary>
    public bool FuseMaked;

    [Header("Perfomance")]
    public GameObject PlayerGO;
    public GameObject ScrollObjects;
    [Header("Break")]
    public bool BreakingTime;

    /// <summary>
    /// IDs chosen for breakdown. Sell sends the whole list, and GetTotalValueItem sums its value.
    /// AddBreak and InitBreak append without checking for an ID already present.
    /// </summary>
    public List<double> id_break_list;

    public GameObject BreakAllGO;

    [Header("PopUpInfo")]
    public GameObject PopUpInfoStats;
    public GameObject[] PositionsPopUpStats;

    [Header("Events")]
    public UnityAction EquipWSListener;
    public UnityAction UnEquipWSListener;
    public UnityAction SellWSListener;
    public UnityAction CompareWSListener;
    /// <summary>
    /// Runs once after the first OnEnable. It registers the server-response listeners before
    /// building the model, icons, stats and header texts.
    /// </summary>
    void Start()
    {
        
        // Captured before any DOAnchorPos call, so later tweens measure their offsets from the
        // position set in the editor layout.
        InitialPositionEquipment = PopUpScroll.GetComponent<RectTransform>().anchoredPosition;

        // listeners
        EquipWSListener = new UnityAction(EquipListener);
        EventManager.StartListening("EquipWS", EquipWSListener);

        UnEquipWSListener = new UnityAction(UnEquipListener);
        EventManager.StartListening("UnEquipWS", UnEquipWSListener);

        SellWSListener = new UnityAction(SellListener);
        EventManager.StartListening("SellWS", SellWSListener);
        // Dresses the model from AppController._Elements and writes the level text; EquipIcons
        // then redraws the slot icons from the same array.
        Equipment();
        EquipIcons();
        UpdateStats();
        InitElements();

    }



    /// <summary>
    /// Resets the screen to its closed layout: popups and break mode off, model back at
    /// OriginalPosition, pages destroyed. Every step runs inside a try with an empty catch, so an
    /// exception in one step skips the steps after it without any report.
    /// </summary>
    void OnDisable()
    {
        try
        {
            PerformanceTavern(true);
            HeroPower2.SetActive(false);

            UC.CloseImprove();
            UC.CloseFuse();

            // desactivo en caso de que alguién se quede activo
            id_break_list.Clear();
            // Cambio de estado a false
            BreakingTime = false;

            CheckButtons(true);

            ButtonCloseCharacterBig.SetActive(false);
            ButtonCloseCharacterSmall.SetActive(false);

            SetUPStatsZero();

            PopUpInfo.SetActive(false);

            // The model is snapped straight to the origin here rather than animated, since
            // Movement is also cleared below.
            Target = OriginalPosition;
            Player.transform.position = Target.position;
            Player.transform.rotation = Target.rotation;
            PopUpScroll.SetActive(false);
            Movement = false;

            EquipElements.SetActive(true);
            UC.ResetFuse();
            UC.CloseUpgradePopUp();

            TutorialController.instance.TutorialExitHand.SetActive(false);

            // Slot 1 is the head slot (ChangeIcon gives it the Head silhouette). With no head item
            // equipped, the hair object is shown again.
            if (!AppController.instance._Elements[1]._Equipped)
            {
                EC.Hair.SetActive(true);
            }

            // The children returned by RemoveAllChildren are not used here; each page in ListPages
            // is destroyed directly before the list is replaced.
            GameObject[] GOs;
            for (int i = 0; i < ListPages.Count; i++)
            {
                HSS.RemoveAllChildren(out GOs);
                Destroy(ListPages[i]);
            }
            ListPages = new List<GameObject>();
            CanRotateGameObject.SetActive(true);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Refreshes the essence and inventory counters and the slot icons each time the screen is
    /// shown. On first activation this runs before Start, which draws the icons again.
    /// </summary>
    void OnEnable()
    {
        InitElements();
        EquipIcons();
        
    }

    /// <summary>
    /// Turn rate is the absolute yaw difference, wrapped to 0 to 360 and divided by 15. Example:
    /// target yaw 90 and model yaw 0 give 6 rad/s; target 350 and model 10 give 340/15, about 22.7
    /// rad/s.
    /// </summary>
    void CalculateSpeed()
    {
        // Uses raw euler angles, so the difference is not the shortest arc. Only the speed
        // changes, not the direction RotateTowards takes.
        speed = Mathf.Abs(Target.transform.eulerAngles.y - Player.transform.eulerAngles.y);
        speed = speed % 360;
        speed /= 15;
    }
    
    /// <summary>
    /// Runs once per rendered frame, so every touch phase is seen. The move runs at 25.5 units per
    /// second.
    /// </summary>
    void Update()
    {

        // PopUP clears Movement after 0.35 s and ClosePopUp after 0.25 s. If the target is farther
        // than 25.5 × that time, the model stops short of it.
        if (Movement)
        {
            Player.transform.position = Vector3.MoveTowards(Player.transform.position, Target.position, 25.5f * Time.deltaTime);
            // RotateTowards takes its step in radians, so speed is radians per second here; the
            // magnitude argument of 0 keeps the forward vector at unit length.
            Player.transform.forward = Vector3.RotateTowards(Player.transform.forward, Target.forward, speed * Time.deltaTime, 0);

        }
        // Only the first touch is read. Multi-touch gestures are treated as that single finger.
        if (Input.touchCount > 0)
        {

            Touch touch = Input.touches[0];

            switch (touch.phase)
            {
                case TouchPhase.Began:
                    _oldPos = new Vector2(touch.position.x, touch.position.y);
                    // Clears Rotating one second after the touch begins. Any Moved frame after
                    // that sets it true again, so spinning continues only while the finger keeps
                    // moving or has not yet lifted.
                    Invoke("CooldownRotating", 1);
                    break;
                case TouchPhase.Moved:

                    if (CanRotate)
                    {
                        // Speed grows with horizontal distance from the touch start, at 0.75
                        // degrees per second per pixel. Example: 200 px right of the start gives
                        // speedR 150 and SignR true.
                        float speedMove = Mathf.Abs(touch.position.x - _oldPos.x);
                        float sign = Mathf.Sign(touch.position.x - _oldPos.x);

                        // With no horizontal change (sign 0), the previous speedR and SignR are
                        // left unchanged.
                        if (sign > 0)
                        {
                            Rotating = true;
                            speedR = speedMove * (0.75f);
                            SignR = true;

                        }
                        else if (sign < 0)
                        {
                            Rotating = true;
                            speedR = speedMove * (0.75f);
                            SignR = false;
                        }
                    }

                    break;
                case TouchPhase.Ended:

                    Rotating = false;
                    CanRotate = false;
                    break;


            }

        }
        // Runs every frame Rotating holds, including after the finger stops moving, until
        // CooldownRotating or TouchPhase.Ended clears it.
        if (Rotating)
        {
            if (SignR)
            {
                Player.transform.Rotate(Vector3.down * Time.deltaTime * speedR);
            }
            else
            {
                Player.transform.Rotate(Vector3.up * Time.deltaTime * speedR);

            }
        }
    }

    /// <summary>
    /// Keeps only the current page and its neighbours active. Example: with 5 pages and page 4
    /// current, next clamps to 4 and prev is 3, so pages 3 and 4 stay on. With page 0 current, prev
    /// clamps to 0 and next is 1.
    /// </summary>
    public void CheckPagesVisibility()
    {
        int act = HSS.CurrentPage;
        int next = act + 1;

        // next is clamped to the current page when there is no page after it.
        if (next > ListPages.Count - 1)
        {
            next = act;
        }

        int prev = act - 1;
        if (prev < 0)
        {
            prev = 0;
        }
        // Does nothing on an empty list; otherwise HSS.CurrentPage must be a valid index into
        // ListPages.
        if (ListPages.Count > 0)
        {
            for (int i = 0; i < ListPages.Count; i++)
            {
                ListPages[i].SetActive(false);
            }
            ListPages[act].SetActive(true);
            ListPages[next].SetActive(true);
            ListPages[prev].SetActive(true);
        }

    }

    /// <summary>
    /// Picks the first matching tutorial step, and each step is sent only once. Step 1: popup
    /// closed or no pages. Step 2: the element on show is an equipped weapon. Step 3: stats panel
    /// visible with an unequipped weapon.
    /// </summary>
    public void CheckTutorial()
    {
        if (!PopUpScroll.gameObject.activeSelf || ListPages.Count == 0)
        {

            if (!OnceTutorial1)
            {
                TutorialController.instance.TEWC.SetState(TutorialEquipWeaponState.STEP1);
                OnceTutorial1 = true;
            }
        }
        else if (ActElement._Equipped && ActElement.GetTypeID() == 5)
        {
            if (!OnceTutorial2)
            {
                TutorialController.instance.TEWC.SetState(TutorialEquipWeaponState.STEP2);
                OnceTutorial2 = true;
            }
        }
        else if (EquipmentStatsGO.activeSelf && ActElement.GetTypeID() == 5 && !ActElement._Equipped)
        {
            if (!OnceTutorial3)
            {
                TutorialController.instance.TEWC.SetState(TutorialEquipWeaponState.STEP3);
                OnceTutorial3 = true;
            }
        }
    }
    /// <summary>
    /// Invoked one second after a touch begins; see Update.
    /// </summary>
    void CooldownRotating()
    {
        Rotating = false;
    }
    /// <summary>
    /// Sets only ActElement. ActPositionInv, the preview and the stats are left as they were.
    /// </summary>
    public void AssignElement(int position)
    {
        ActElement = AppController.instance._Inventory[position];

    }

    

    /// <summary>
    /// Dresses the model for every equipped non-weapon in slots 0 to 4, then equips the weapon
    /// through its own call. The slot index doubles as the type id passed to ChangeMaterialArmour,
    /// matching how _Elements is indexed by GetTypeID elsewhere.
    /// </summary>
    public void Equipment()
    {
        EC.InitEquip("Tavern");

        // The loop stops at 5, so slot 5 never reaches EquipElement; the type-5 test only matters
        // if a weapon sits in a lower slot.
        for (int i = 0; i < 5; i++)
        {
            if (AppController.instance._Elements[i]._Equipped && AppController.instance._Elements[i].GetTypeID() != 5)
            {
                EC.EquipElement(AppController.instance._Elements[i].GetTypeID(), AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);
                EC.ChangeMaterialArmour(i, AppController.instance._Elements[i].GetElementType(), AppController.instance._Elements[i].IDResources, AppController.instance._Elements[i].SET);
            }

        }
        EC.EquipWeapon();

        UpdateStats();
        // Player level shown as a plain integer from DataManager.PlayerExp.
        _LVLPlayer.text = DataManager.instance.PlayerExp.LVL.ToString();
    }

    void DesequipAllItems(int type)
    {
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (AppController.instance._Inventory[i].GetTypeID() == type)
            {
                AppController.instance._Inventory[i]._Equipped = false;
            }
        }
    }

    /// <summary>
    /// Sends the equip request for ActElement. CanShow stays false until EquipListener handles the
    /// EquipWS event. If that event never arrives, the slot popup cannot be opened again, because
    /// ShowEquipStats checks CanShow.
    /// </summary>
    public void EquipEspecific()
    {
        if (CanShow)
        {
            CanShow = false;
            // During the equipment onboarding step the tutorial endpoint is used instead of the
            // normal one; both take the element ID and the slot's equipment type id.
            if (OnboardingController.instance.OBState == OnBoardingState.EquipmentTutorial)
            {
                ServerController.instance.EquipTutorial(ActElement.ID, DataManager.instance.GetIDTypeEquipment(ActElement.GetTypeID()));
            }
            else
            {
                ServerController.instance.Equip(ActElement.ID, DataManager.instance.GetIDTypeEquipment(ActElement.GetTypeID()));
            }
        }
    }

    /// <summary>
    /// Local re-equip with no server call. CloseButton uses it to dress the model back in the
    /// slot's original element after other items were previewed. It stores the element in _Elements
    /// and closes the popup.
    /// </summary>
    void Equipfunction()
    {
        int type = ActElement.GetTypeID();

        if (type == 5) //Weapons
        {
            EC.EquipWeapon();
        }
        else
        {
            EC.EquipElement(ActElement.GetTypeID(), ActElement.IDObject,ActElement.SET);
            EC.ChangeMaterialArmour(ActElement.GetTypeID(), ActElement.GetElementType(), ActElement.IDResources, ActElement.SET);
        }
        // Writes the element back into its slot, so _Elements stays consistent with the model
        // after previews.
        AppController.instance._Elements[type] = ActElement;
        // Rarity data is read from the inventory copy found by ID, so the element must still be in
        // _Inventory.
        ChangeIcon(type, true, AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._Rarity, AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._RarityLV.ToString());

        UpdateStatsPlayer();
        EquipmentStatsGO.SetActive(false);
        StartCoroutine(ClosePopUp());
    }

    /// <summary>
    /// Handler for the EquipWS event. Weapons use the EquipWeapon overload that takes the element,
    /// while armour gets its mesh and material. The inventory and player data are refreshed, the
    /// popup closes and CanShow is released.
    /// </summary>
    void EquipListener()
    {
        int type = ActElement.GetTypeID();

        if (type == 5) //Weapons
        {
            // Weapons are equipped with the element passed in, unlike Equipment and Equipfunction,
            // which call the parameterless overload.
            EC.EquipWeapon(ActElement);
        }
        else
        {
            EC.EquipElement(ActElement.GetTypeID(), ActElement.IDObject, ActElement.SET);
            EC.ChangeMaterialArmour(ActElement.GetTypeID(), ActElement.GetElementType(), ActElement.IDResources, ActElement.SET);
        }

        // The icon is drawn before the data refresh below, and EquipIcons at the end redraws every
        // slot again from AppController._Elements.
        ChangeIcon(type, true, AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._Rarity, AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._RarityLV.ToString());

        UpdateStatsPlayer();
        ButtonCloseCharacterBig.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(false);
        Player.GetComponent<Animator>().SetBool("bPreviewWeapon", false);
        // Refreshes AppController's inventory view and then the player data, before the popup
        // closes and the stats are recalculated.
        AppController.instance.AddElementsforInventory();
        Database.instance.FillDataPlayer();
        EquipmentStatsGO.SetActive(false);
        // StartCoroutine runs ClosePopUp up to its first yield at once. By the next line
        // ActElement is already null and CanShow false, and the assignment after this re-enables
        // CanShow while the slide-out is still running.
        StartCoroutine(ClosePopUp());
        CanShow = true;
        UpdateStatsPlayer();
        EquipIcons();
    }

    /// <summary>
    /// Fills the stats panel for ActElement and shows it. The SET label is 1-based: SET 0 is shown
    /// as "SET 1".
    /// </summary>
    void ShowElementStats()
    {
        SETText.text = "SET " + (ActElement.SET + 1);
        EquipmentStatsGO.SetActive(true);
        EquipmentStatsGO.GetComponent<GenericShowStats>().SetData(ActElement);
    }

    /// <summary>
    /// Sums DataManager's value for each selected ID, looking each element up by its inventory
    /// position. An ID listed twice is counted twice, and an empty list gives 0.
    /// </summary>
    double GetTotalValueItem()
    {
        double total = 0;
        for (int i = 0; i < id_break_list.Count; i++)
        {
            Element ele = AppController.instance._Inventory[AppController.instance.getPositionByID(id_break_list[i])];
            total += DataManager.instance.CalculateValueItem(ele);

        }
        return total;
    }

    /// <summary>
    /// Equipped elements cannot be broken from here. The current element's ID is appended, then the
    /// confirmation opens with the updated total.
    /// </summary>
    public void OpenPopUpSellIndividual()
    {
        if (!ActElement._Equipped)
        {
            id_break_list.Add(ActElement.ID);
            OpenPopUpSell();

        }
    }

    /// <summary>
    /// The total is truncated, not rounded, when cast to int: 12.9 is shown as 12. The general
    /// buttons and break-all bar are hidden while the confirmation is up.
    /// </summary>
    public void OpenPopUpSell()
    {
        TextPopUpSell.text = "Break for \n" + ((int)GetTotalValueItem()) + " ?";
        PopUpSell.SetActive(true);
        BreakAllGO.SetActive(false);
        ButtonsGeneral.SetActive(false);
    }

    /// <summary>
    /// Declining cancels the whole selection, not just the latest item, and then restores a button
    /// bar.
    /// </summary>
    public void NoSell()
    {
        CancelAllBreak();
        PopUpSell.SetActive(false);
        if (BreakingTime)
        {
            BreakAllGO.SetActive(true);
            ButtonsGeneral.SetActive(false);
        }
        else
        {
            BreakAllGO.SetActive(false);
            ButtonsGeneral.SetActive(true);
        }
    }

    /// <summary>
    /// FinishBreak leaves id_break_list intact, so Sell still sends every selected ID; the list is
    /// cleared later, by SellListener through CancelAllBreak.
    /// </summary>
    public void YesSell()
    {
        PopUpSell.SetActive(false);
        BreakAllGO.SetActive(false);
        ButtonsGeneral.SetActive(true);
        FinishBreak();
        Sell();
    }

    /// <summary>
    /// Outside break mode, selecting a button first cancels any pending sell. The button then
    /// becomes current, the element is previewed and compared, and the pages are nudged when the
    /// button sits near the right edge.
    /// </summary>
    public void ShowElement(int position ,GameObject button)
    {
        if (!BreakingTime)
        {
            NoSell();
        }
        ActiveShowElements(position, button);

        PopUpSell.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(true);
        ButtonCloseCharacterBig.SetActive(false);

        // Child 1 of the general button bar is shown for unequipped elements and hidden when the
        // selected element is equipped.
        ButtonsGeneral.transform.GetChild(1).gameObject.SetActive(true);
        if (ActElement._Equipped)
        {
            ButtonsGeneral.transform.GetChild(1).gameObject.SetActive(false);
        }

        // When the button sits past 70% of the screen width, the scroll is moved by the overshoot
        // times 5 (1.5 / 0.3). Example: width 1000 and button x 800 give (800 - 700) × 5 = 500.
        if (CurrentButtonClicked.transform.position.x > Screen.width * (0.7f))
        {
            float scale = (Screen.width * 1.5f) / (Screen.width * (0.3f));
            float x2 = (CurrentButtonClicked.transform.position.x - (Screen.width * (0.7f)));
            x2 *= scale;
            HSS.MoveElement(x2);
        }

        FillHeroStats();
    }

    /// <summary>
    /// Order matters: ActElement must be set before the preview, the stats panel and
    /// CompareElements read it. The previous current button is kept in OldButtonClicked.
    /// </summary>
    public void ActiveShowElements(int position, GameObject button)
    {
        ActPositionInv = position;
        ActElement = AppController.instance._Inventory[position];

        EC.PreviewElement(ActElement);

        ShowElementStats();
        UpdateStatsByElement();
        OldButtonClicked = CurrentButtonClicked;
        CurrentButtonClicked = button;
        CheckIsNewObjectType(ActElement.GetTypeID());

        // Runs last so the popup lands next to the newly current button and reflects the new
        // element's equipped state.
        PositioningEquipPopUp();
    }

    /// <summary>
    /// Places the equip popup beside the current button unless break mode is on. The popup's
    /// children are shown or hidden by the element's equipped state and type, and by whether its
    /// slot already holds an equipped item.
    /// </summary>
    public void PositioningEquipPopUp()
    {
        if (CurrentButtonClicked != null && !BreakingTime)
        {
            // Offsets scale with the screen: 2.5% of width to the right and 0.75% of height down.
            // At 1080 × 1920 that is +27 and -14.4.
            float x = Screen.width * (0.025f);
            float y = -(Screen.height * (0.0075f));
            EquipPopUp.SetActive(true);
            EquipPopUp.transform.position = new Vector3(CurrentButtonClicked.transform.position.x + x, CurrentButtonClicked.transform.position.y + y, CurrentButtonClicked.transform.position.z);
            // Parented to Content so it scrolls with the pages; Deleteicons detaches it again
            // before pages are destroyed.
            EquipPopUp.transform.SetParent(Content.transform);
            if (ActElement != null)
            {
                EquipPopUp.transform.GetChild(1).GetComponent<GenericMarker>().SetData(ActElement.ID);
                // For equipped elements, child 7 is shown and children 3 and 4 hidden; child 5
                // appears only when the element is not a weapon.
                EquipPopUp.transform.GetChild(7).gameObject.SetActive(ActElement._Equipped);
                if (ActElement._Equipped)
                {
                    EquipPopUp.transform.GetChild(3).gameObject.SetActive(false);
                    EquipPopUp.transform.GetChild(4).gameObject.SetActive(false);
                    if (ActElement.GetTypeID() != 5)
                    {
                        EquipPopUp.transform.GetChild(5).gameObject.SetActive(true);
                    }
                    else
                    {
                        EquipPopUp.transform.GetChild(5).gameObject.SetActive(false);
                    }
                }
                else
                {
                    // For unequipped elements, child 3 is always shown, and child 4 only when the
                    // slot already holds an equipped item.
                    EquipPopUp.transform.GetChild(3).gameObject.SetActive(true);
                    if (AppController.instance._Elements[ActElement.GetTypeID()]._Equipped)
                    {
                        EquipPopUp.transform.GetChild(4).gameObject.SetActive(true);

                    }
                    else
                    {
                        EquipPopUp.transform.GetChild(4).gameObject.SetActive(false);
                    }
                    EquipPopUp.transform.GetChild(5).gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Records the previous button before replacing it, so OldButtonClicked always trails
    /// CurrentButtonClicked by one selection.
    /// </summary>
    public void ChangeButtonPressed(GameObject button)
    {
        OldButtonClicked = CurrentButtonClicked;
        CurrentButtonClicked = button;
    }
    
    /// <summary>
    /// Creates one page per ten elements of the open slot's type, then starts the scroll in a mode
    /// chosen by the remainder. Example: 23 elements give ceil(2.3) = 3 pages and remainder 3, so
    /// the default StartScroll is used.
    /// </summary>
    public void InitPages()
    {
        // Equipped elements of the type are counted too, matching the slots InitButtons fills.
        // Zero elements give zero pages.
        int numberpages = Mathf.CeilToInt(getCalculateNumberElementsType() / (float)(10));
        for (int i = 0; i < numberpages; i++)
        {
            GameObject page = Instantiate(Page);
            page.transform.SetParent(Content.transform);
            page.transform.localPosition = new Vector3(page.transform.position.x, page.transform.position.y, 0);
            page.transform.localScale = new Vector3(1, 1f, 1);
            ListPages.Add(page);
        }

        // A count modulo 10 lies between 0 and 9. Remainder 9 passes true and remainder 0 passes
        // false to StartScroll.
        int remainder = getCalculateNumberElementsType() % 10;
        HSSContent.SetActive(true);
        if (remainder == 10 || remainder == 9)
        {
            HSS.StartScroll(true);

        }
        else if (remainder == 0)
        {
            HSS.StartScroll(false);
        }
        else
        {
            HSS.StartScroll();
        }
        // Horizontal dragging is turned off when fewer than 9 elements of the type exist.
        if (getCalculateNumberElementsType() < 9)
        {
            HSSContent.GetComponent<ScrollRect>().horizontal = false;
        }
        else
        {
            HSSContent.GetComponent<ScrollRect>().horizontal = true;
        }
        
        
    }

    /// <summary>
    /// Counts every inventory element whose type matches ActualTypePop, equipped or not.
    /// </summary>
    int getCalculateNumberElementsType()
    {
        int counter = 0;
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (AppController.instance._Inventory[i].GetTypeID() == ActualTypePop)
            {
                counter++;
            }
        }
        return counter;
    }

    /// <summary>
    /// Returns the whole inventory ordered by SET from 10 down to 0, keeping inventory order within
    /// a SET. Elements with a SET outside 0 to 10 are left out, and type filtering happens later in
    /// InitButtons.
    /// </summary>
    List<Element> GetSortBySET()
    {
        List<Element> sortedList = new List<Element>();

        // During the fuse tutorial, elements that are unequipped, of resource "12_2", rarity 1 and
        // level 1 go first. The empty branch in the loop below keeps them from being added a
        // second time.
        if (OnboardingController.instance.OBState == OnBoardingState.FuseTutorial)
        {
            for (int i = 0; i < AppController.instance._Inventory.Count; i++)
            {
                if (AppController.instance._Inventory[i].IDResources == "12_2" && !AppController.instance._Inventory[i]._Equipped && AppController.instance._Inventory[i].RarityID == 1 && AppController.instance._Inventory[i]._LVL == 1)
                {
                    sortedList.Add(AppController.instance._Inventory[i]);
                }

            }
        }
        
        for (int j = 10; j >= 0; j--)
        {
            for (int i = 0; i < AppController.instance._Inventory.Count; i++)
            {
                if (OnboardingController.instance.OBState == OnBoardingState.FuseTutorial)
                {
                    if (AppController.instance._Inventory[i].IDResources == "12_2" && !AppController.instance._Inventory[i]._Equipped && AppController.instance._Inventory[i].RarityID == 1 && AppController.instance._Inventory[i]._LVL == 1) {
                    }
                    else if (AppController.instance._Inventory[i].SET == j)
                    {
                        sortedList.Add(AppController.instance._Inventory[i]);
                    }
                }
                else
                {
                    if (AppController.instance._Inventory[i].SET == j)
                    {
                        sortedList.Add(AppController.instance._Inventory[i]);
                    }
                }


                
            }
        }
        return sortedList;

    }

    /// <summary>
    /// Rebuilds the item buttons of the open slot. The equipped element (at most one, because of
    /// the break) goes into slot 1 of page 0. The sorted unequipped ones fill slots 0, 2, 3 and so
    /// on. Selection, scrolling and the fuse warning are settled at the end.
    /// </summary>
    public IEnumerator InitButtons(bool fuse)
    {
 
        // Every object tagged ButtonTavern is destroyed, wherever it sits in the scene.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("ButtonTavern");
        for (int i = 0; i < gos.Length; i++)
        {
            Destroy(gos[i]);
        }
        // Input is held off while buttons are being created: CanShow is cleared and the footer
        // disabled until the end of the coroutine.
        CanShow = false;
        int position = 0;
        int positionPageinit = 0;
        FuseWarningText.SetActive(false);
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        bool fuseWarning = true;
        bool equiped = false;
        
        List<Element> SortList = new List<Element>();
        // The sorted list covers every type; CheckInvokeButtons drops elements of other slot
        // types.
        SortList = GetSortBySET();

        // Primerero ordeno por si hay un equipado
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            // In fuse mode the equipped element passes only when it is ActElement itself, because
            // CheckInvokeButtons turns off the equip flag for that element alone.
            if (AppController.instance._Inventory[i]._Equipped && CheckInvokeButtons(AppController.instance._Inventory[i].ID,fuse,true))
            {
                equiped = true;
                fuseWarning = false;
                position = 1;
                // Integer division makes Mathf.Floor a no-op: position 1 gives page 0, slot 1.
                int numberpage = ((int)Mathf.Floor(position / 10));

                GameObject ButtonTemp = Instantiate(ElementButton);
                ButtonTemp.transform.SetParent(ListPages[numberpage].transform.GetChild(position % 10));
                ButtonTemp.transform.position = ListPages[numberpage].transform.GetChild(position % 10).position;

                ButtonTemp.transform.localScale = new Vector3(1, 1, 1);
                ButtonTemp.GetComponent<ButtonTavernScreen>().IDObject = AppController.instance._Inventory[i].ID;
                ButtonTemp.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._Inventory[i].RarityID);
                ButtonTemp.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._Inventory[i].GetElementType() + "/Set" + AppController.instance._Inventory[i].SET + "/" + AppController.instance._Inventory[i].IDResources);

                // Without a pending fuse, the equipped button becomes current. After a fuse, only
                // the button whose ID equals IdAfterPulse does, and both fuse markers are then
                // reset.
                if (!FuseMaked)
                {
                    CurrentButtonClicked = ButtonTemp;
                }
                else if (AppController.instance._Inventory[i].ID == IdAfterPulse)
                {
                    CurrentButtonClicked = ButtonTemp;
                    FuseMaked = false;
                    IdAfterPulse = -1;
                }

                ButtonTemp.transform.GetChild(2).gameObject.SetActive(false);
                // The level text gets the colour and small rarity icon of the tier derived from
                // the level, and turns green when the element can be improved.
                int RarityID = DataManager.instance.GetRarityID_LVL(AppController.instance._Inventory[i]._LVL);

                ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = AppController.instance._Inventory[i]._LVL.ToString();
                DataManager.instance.ChangeColorText(ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>(), RarityID);
                ButtonTemp.transform.GetChild(3).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityID));
                ButtonTemp.transform.GetChild(5).gameObject.SetActive(true);
                if (DataManager.instance.CanImprove(AppController.instance._Inventory[i].ID))
                {
                    ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.green;
                }
                ButtonTemp.transform.GetChild(6).gameObject.SetActive(DataManager.instance.CanImprove(AppController.instance._Inventory[i].ID));
                ButtonTemp.transform.GetChild(7).gameObject.SetActive(DataManager.instance.CanFuse(AppController.instance._Inventory[i]));
                ButtonTemp.transform.GetChild(8).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Colors/" + AppController.instance._Inventory[i].ColorID);
                // The colour badge is hidden for ColorID 100 and for weapons.
                if (AppController.instance._Inventory[i].ColorID == 100 || AppController.instance._Inventory[i].GetTypeID() == 5)
                {
                    ButtonTemp.transform.GetChild(8).gameObject.SetActive(false);
                }

                // FC

                if (AppController.instance._Inventory[i].GetTypeID() == 5)
                {
                    // Weapons show the FullCounter name in child 9.
                    ButtonTemp.transform.GetChild(9).gameObject.SetActive(true);
                    ButtonTemp.transform.GetChild(9).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance._Inventory[i].FullCounter.name;
                }
                // The equipped element loses its new flag here. Unequipped ones keep theirs and
                // show it through child 2.
                AppController.instance._Inventory[i].IsNew = false;
                // Reset so the first unequipped button takes slot 0, ahead of the equipped one in
                // slot 1.
                position = 0;
                break;
               


            }
        }

        for (int i = 0; i < SortList.Count; i++)
        {
            if (!SortList[i]._Equipped && CheckInvokeButtons(SortList[i].ID, fuse, false))
            {
                // Skips slot 1 when the equipped element occupies it. Example: equipped at 1, then
                // unequipped at 0, 2, 3, and so on.
                if (equiped && position == 1)
                {
                    position = 2;
                }
                int numberpage = ((int)Mathf.Floor(position / 10));

                fuseWarning = false;
                GameObject ButtonTemp = Instantiate(ElementButton);
                ButtonTemp.transform.SetParent(ListPages[numberpage].transform.GetChild(position % 10));
                ButtonTemp.transform.position = ListPages[numberpage].transform.GetChild(position % 10).position;

                ButtonTemp.transform.localScale = new Vector3(1, 1, 1);
                ButtonTemp.GetComponent<ButtonTavernScreen>().IDObject = SortList[i].ID;
                ButtonTemp.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + SortList[i].RarityID);

                ButtonTemp.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + SortList[i].GetElementType() + "/Set" + SortList[i].SET + "/" + SortList[i].IDResources);

                // Only the button matching IdAfterPulse is selected in this loop; otherwise the
                // current button set by the first loop stays.
                if (FuseMaked && SortList[i].ID == IdAfterPulse)
                {
                    CurrentButtonClicked = ButtonTemp;
                    IdAfterPulse = -1;
                    FuseMaked = false;

                }
                // Unequipped buttons show the new marker from IsNew, and it is not cleared here.
                ButtonTemp.transform.GetChild(2).gameObject.SetActive(SortList[i].IsNew);
                int RarityID = DataManager.instance.GetRarityID_LVL(SortList[i]._LVL);

                ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = SortList[i]._LVL.ToString();
                DataManager.instance.ChangeColorText(ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>(), RarityID);
                ButtonTemp.transform.GetChild(3).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityID));
                if (DataManager.instance.CanImprove(SortList[i].ID))
                {
                    ButtonTemp.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.green;
                }
                ButtonTemp.transform.GetChild(6).gameObject.SetActive(DataManager.instance.CanImprove(SortList[i].ID));
                ButtonTemp.transform.GetChild(7).gameObject.SetActive(DataManager.instance.CanFuse(SortList[i]));
                ButtonTemp.transform.GetChild(8).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Colors/" + SortList[i].ColorID);
                if (SortList[i].ColorID == 100 || SortList[i].GetTypeID() == 5)
                {
                    ButtonTemp.transform.GetChild(8).gameObject.SetActive(false);
                }
                // FC

                if (SortList[i].GetTypeID() == 5)
                {
                    ButtonTemp.transform.GetChild(9).gameObject.SetActive(true);
                    ButtonTemp.transform.GetChild(9).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = SortList[i].FullCounter.name;
                }

                // In fuse mode, child 9 is also switched on for the button of the element being
                // fused.
                if (fuse)
                {
                    if (SortList[i].ID == ActElement.ID)
                    {
                        ButtonTemp.transform.GetChild(9).gameObject.SetActive(true);
                    }
                }
                // Remembers the page holding ActElement's button so the scroll can start there.
                if (ActElement != null)
                {
                    if (ButtonTemp.GetComponent<ButtonTavernScreen>().IDObject == ActElement.ID)
                    {
                        positionPageinit = numberpage;
                    }
                }
                position++;
                // Waits after each of the first twelve buttons, then once per full page.
                // WaitForSeconds resumes no earlier than the next frame, so the first page appears
                // button by button.
                if (position < 13)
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
        // Releases the screen block that ShowEquipStats turned on, and the footer input switched
        // off at the start.
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        CanvasLobbyController.instance._footer.SetInputFooter(true);

        CanShow = true;
        UC.CheckButtonAfterInitbuttons();

        // A page index of 0 means either page 0 or that ActElement had no button; both leave the
        // scroll alone and just set page visibility.
        if (positionPageinit > 0)
        {
            HSS.StartScroll(positionPageinit);
        }
        if (positionPageinit == 0)
        {
            CheckPagesVisibility();
        }

        // The fuse warning appears only in fuse mode when no button at all was created.
        if (fuseWarning && fuse)
        {
            FuseWarningText.SetActive(true);
        }
        else
        {
            FuseWarningText.SetActive(false);
        }
        // Run after selection is settled, so the popup sits beside the final current button.
        PositioningEquipPopUp();

    }

    /// <summary>
    /// Accepts an element when its type matches the open slot. In fuse mode it must also share
    /// IDResources and RarityID with ActElement and not be flagged as equipped. Example: fuse mode,
    /// same resource and rarity, equip true and not ActElement gives false.
    /// </summary>
    bool CheckInvokeButtons(double id, bool fuse, bool equip)
    {
        int pos = AppController.instance.getPositionByID(id);
        // The equip flag is cleared for ActElement itself, so in fuse mode the element being fused
        // still gets a button.
        if (ActElement != null)
        {
            if (AppController.instance._Inventory[pos].ID == ActElement.ID)
            {
                if (equip)
                {
                    equip = false;
                }
            }
        }
        if (AppController.instance._Inventory[pos].GetTypeID() == ActualTypePop)
        {
            if (fuse)
            {
                // Fuse mode reads ActElement's members, so ActElement must be set whenever fuse is
                // true.
                return (AppController.instance._Inventory[pos].IDResources == ActElement.IDResources) && !equip && (AppController.instance._Inventory[pos].RarityID == ActElement.RarityID);
            }
            else
            {
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Weapons cannot be unequipped here. For other types an Equip request is sent with ID -1 for
    /// the slot's equipment type, and UnEquipListener handles the response.
    /// </summary>
    public void Unequip()
    {
        if (AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)].GetTypeID() != 5)
        {
            ServerController.instance.Equip(-1, DataManager.instance.GetIDTypeEquipment(ActElement.GetTypeID()));
        }

    }

    /// <summary>
    /// Handler for the UnEquipWS event. It strips the model, resets the slot and icon, stops the
    /// weapon preview pose and closes the popup.
    /// </summary>
    public void UnEquipListener()
    {
        int type = ActElement.GetTypeID();
        EC.UnEquip(ActElement.GetTypeID());
        AppController.instance._Elements[type] = null;
        // The slot gets a fresh Element with an empty gem and secondary-magic list rather than
        // staying null, because EquipIcons and other readers access _Elements[type] members
        // directly.
        AppController.instance._Elements[type] = new Element();
        AppController.instance._Elements[type].GemEquipped = new Gem();
        AppController.instance._Elements[type]._MagicSecondary = new List<MagicSecondaryModel>();

        // The icon's rarity data comes from the inventory copy of the removed element, so it must
        // still be found by ID.
        ChangeIcon(type, false, AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._Rarity, AppController.instance._Inventory[AppController.instance.getPositionByID(ActElement.ID)]._RarityLV.ToString());
        Player.GetComponent<Animator>().SetBool("bPreviewWeapon", false);
        StartCoroutine(ClosePopUp());
        UpdateStatsPlayer();
        EquipmentStatsGO.SetActive(false);
    }

    /// <summary>
    /// Redraws every slot icon from AppController._Elements, so each entry must be non-null.
    /// </summary>
    public void EquipIcons()
    {
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            ChangeIcon(i, AppController.instance._Elements[i]._Equipped, AppController.instance._Elements[i]._Rarity, AppController.instance._Elements[i]._RarityLV.ToString());
        }

    }

    /// <summary>
    /// Draws one slot icon. When inactive, it shows a faded frame and a per-slot silhouette and
    /// hides the extra badges. When active, it reads level, sprite, rarity and colour from
    /// _Elements[type]; the rarity argument only decides between the rarity frame and the faded
    /// one.
    /// </summary>
    void ChangeIcon(int type, bool active, string rarity, string LVL)
    {
        if (!active)
        {
            ElementsButtons[type].transform.GetChild(3).gameObject.SetActive(false);
            ElementsButtons[type].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcEquipped");
            // Alpha 95 of 255 leaves the placeholder frame at about 37% opacity.
            ElementsButtons[type].transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 95);
            ElementsButtons[type].transform.GetChild(4).gameObject.SetActive(false);
            ElementsButtons[type].transform.GetChild(5).gameObject.SetActive(false);
            ElementsButtons[type].transform.GetChild(6).gameObject.SetActive(false);
            switch (type)
            {
                case 5:
                    ElementsButtons[type].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Weapon");
                    break;
                case 1:
                    ElementsButtons[type].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Head");
                    break;
                case 3:
                    ElementsButtons[type].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Legs");
                    break;
                case 0:
                    ElementsButtons[type].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Chest");
                    break;
                case 4:
                    ElementsButtons[type].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Arms");
                    break;
                case 2:
                    ElementsButtons[type].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/Waist");
                    break;
            }


        }
        else
        {
            ElementsButtons[type].transform.GetChild(3).gameObject.SetActive(true);
            ElementsButtons[type].transform.GetChild(3).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = AppController.instance._Elements[type]._LVL.ToString();
            ElementsButtons[type].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._Elements[type].GetElementType() + "/Set" + AppController.instance._Elements[type].SET + "/" + AppController.instance._Elements[type].IDResources);

            // An empty or null rarity string falls back to the faded placeholder frame even though
            // the slot is equipped.
            if (rarity != null && !rarity.Equals(string.Empty))
            {
                ElementsButtons[type].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._Elements[type].RarityID);
                ElementsButtons[type].transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 255);

            }
            else
            {
                ElementsButtons[type].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Tavern/MarcEquipped");
                ElementsButtons[type].transform.GetChild(1).GetComponent<Image>().color = new Color32(255, 255, 255, 95);
            }
            // Same tier colouring as the inventory buttons; the level turns green when DataManager
            // says it can be improved.
            int RarityID = DataManager.instance.GetRarityID_LVL(AppController.instance._Elements[type]._LVL);
            ElementsButtons[type].transform.GetChild(3).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = AppController.instance._Elements[type]._LVL.ToString();
            DataManager.instance.ChangeColorText(ElementsButtons[type].transform.GetChild(3).transform.GetChild(2).GetComponent<TextMeshProUGUI>(), RarityID);
            ElementsButtons[type].transform.GetChild(3).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityID));
            if (DataManager.instance.CanImprove(AppController.instance._Elements[type].ID))
            {
                ElementsButtons[type].transform.GetChild(3).transform.GetChild(2).GetComponent<TextMeshProUGUI>().color = Color.green;
            }

            ElementsButtons[type].transform.GetChild(4).gameObject.SetActive(DataManager.instance.CanImprove(AppController.instance._Elements[type].ID));
            ElementsButtons[type].transform.GetChild(5).gameObject.SetActive(DataManager.instance.CanFuse(AppController.instance._Elements[type]));
            ElementsButtons[type].transform.GetChild(6).gameObject.SetActive(true);
            // Child 6 is hidden for ColorID 100 and for weapons; otherwise it shows the colour
            // badge.
            if (AppController.instance._Elements[type].ColorID == 100 || AppController.instance._Elements[type].GetTypeID() == 5)
            {
                ElementsButtons[type].transform.GetChild(6).gameObject.SetActive(false);
            }
            else
            {
                ElementsButtons[type].transform.GetChild(6).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Colors/" + AppController.instance._Elements[type].ColorID);
            }

            // For weapons, child 6 is switched back on after the check above and carries the
            // FullCounter name, so this must stay after the colour branch.
            if (AppController.instance._Elements[type].GetTypeID() == 5)
            {
                ElementsButtons[type].transform.GetChild(6).gameObject.SetActive(true);

                ElementsButtons[type].transform.GetChild(6).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance._Elements[type].FullCounter.name;
            }
        }

        CheckIsNewObjectType(type);
    }

    /// <summary>
    /// Returns the lower bar to its default: break-all bar and sell confirmation hidden, general
    /// buttons shown. The argument has no effect.
    /// </summary>
    public void CheckButtons(bool boolean)
    {
        BreakAllGO.SetActive(false);
        PopUpSell.SetActive(false);
        ButtonsGeneral.SetActive(true);
    }

    /// <summary>
    /// The slot's new marker follows AppController.HasEquipmentTypeNewObject, and the footer icons
    /// are refreshed too.
    /// </summary>
    public void CheckIsNewObjectType(int type)
    {
        ElementsButtons[type].transform.GetChild(2).gameObject.SetActive(AppController.instance.HasEquipmentTypeNewObject(type));
        CanvasLobbyController.instance._footer.CheckNewIcons();
    }

    void UpdateStats()
    {
        // Stats are recomputed first so the eight totals below match the current equipment.
        AppController.instance.ActualizeStatsPlayer();
        StatsPlayer[0].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.GetSTRAesthetics().ToString();
        StatsPlayer[1].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.getVTGameplay().ToString();
        StatsPlayer[2].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.getDEFAesthetics().ToString();
        StatsPlayer[3].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.GetDX().ToString();
        StatsPlayer[4].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.GetPR().ToString();
        StatsPlayer[5].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.GetLCK().ToString();
        StatsPlayer[6].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.GetPW().ToString();
        StatsPlayer[7].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = AppController.instance.PlayerStats.GetBLCK().ToString();
        // Clears the delta and bonus columns afterwards, and refills the set effect unless a slot
        // popup is open.
        SetUPStatsZero();
    }
    /// <summary>
    /// Shows the set bonus only when three or more pieces of one set are worn. Example: ID 2 with
    /// quantity 4 writes "+" and the STR bonus on row 0, "Blood Set + val % Strength", and "x4"
    /// with colour icon 2. IDs outside 1 to 5 write no row text.
    /// </summary>
    void FillSetEffect()
    {
        FillHeroPower();
        SetInfo setInfo = DataManager.instance.GetisSetEffect();
        float val = DataManager.instance.GetQuantitySetEffect(setInfo.ID, setInfo.Quantity);

        // The panel's visibility depends only on quantity, so an ID outside 1 to 5 with three or
        // more pieces still shows the panel.
        if (setInfo.Quantity >= 3)
        {
            SetEffectGO.SetActive(true);
        }
        else
        {
            SetEffectGO.SetActive(false);
        }
        switch (setInfo.ID)
        {
            case 1:
                StatsPlayer[2].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
                if (setInfo.Quantity >= 3)
                {
                    StatsPlayer[2].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+" + AppController.instance.PlayerStats.GetSetEFDEF();
                }
                if (setInfo.Quantity >= 3)
                {
                    SetEffectText.text = ColorType.Wildlife + " Set + " + val + " % Defense";
                }
                break;
            case 2:
                StatsPlayer[0].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
                if (setInfo.Quantity >= 3)
                {
                    StatsPlayer[0].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+" + AppController.instance.PlayerStats.GetSetEFSTR();
                }
           
                if (setInfo.Quantity >= 3)
                {
                    SetEffectText.text = ColorType.Blood + " Set + " + val + " % Strength";
                }
                break;
            case 3:
                StatsPlayer[5].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;

                if (setInfo.Quantity >= 3)
                {
                    StatsPlayer[5].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+" + AppController.instance.PlayerStats.GetSetEFLCK();
                }
                if (setInfo.Quantity >= 3)
                {
                    SetEffectText.text = ColorType.Night + " Set + " + val + " % Luck";
                }
                break;
            case 4:
                StatsPlayer[6].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;

                if (setInfo.Quantity >= 3)
                {
                    StatsPlayer[6].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+" + AppController.instance.PlayerStats.GetSetEFPW();
                }
                if (setInfo.Quantity >= 3)
                {
                    SetEffectText.text = ColorType.Mastery + " Set + " + val + " % Power";
                }
                break;
            case 5:
                StatsPlayer[3].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
                if (setInfo.Quantity >= 3)
                {
                    StatsPlayer[3].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "+" + AppController.instance.PlayerStats.GetSetEFDX();
                }
                if (setInfo.Quantity >= 3)
                {
                    SetEffectText.text = "Wind Set + " + val + " % Dexterity";
                }
                break;
            default:
                break;
        }
        // The count and colour icon are refreshed only when the bonus applies; below three they
        // keep their last values but the panel is hidden.
        if (setInfo.Quantity >= 3)
        {
            SetEffectGO.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "x" + setInfo.Quantity;
            SetEffectGO.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Colors/" + setInfo.ID);
        }

    }

    /// <summary>
    /// Clears the delta and bonus columns, then refills the set bonus unless OpenedStats is set.
    /// </summary>
    void SetUPStatsZero()
    {
        ResetStatsZero();
        // While the popup is open, the bonus column stays blank so comparison deltas are not mixed
        // with set bonuses.
        if (!OpenedStats)
        {
            FillSetEffect();
        }
    }

    /// <summary>
    /// Clears the delta column on all eight rows, and the bonus column on rows 0, 2, 3, 5 and 6,
    /// the rows FillSetEffect writes to.
    /// </summary>
    void ResetStatsZero()
    {
        StatsPlayer[0].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[0].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[1].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[2].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[2].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[3].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[3].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[4].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[5].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[5].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[6].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[6].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
        StatsPlayer[7].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
    }


    /// <summary>
    /// Gives the change in one stat (0 to 7, same order as StatsPlayer) if ActElement were worn.
    /// Against an equipped slot, or always for weapons, it is ActElement minus the equipped value;
    /// otherwise the raw value. Example: STR 40 against equipped 25 gives 15.
    /// </summary>
    int CompareElements(int typeStat)
    {
        int type = ActElement.GetTypeID();

        // Weapons always compare against _Elements[5], even when that slot's flag says unequipped.
        if (AppController.instance._Elements[type]._Equipped || type == 5)
        {
            switch (typeStat)
            {
                case 0:
                    return (ActElement.GetSTRAesthetics() - AppController.instance._Elements[type].GetSTRAesthetics());
                case 1:
                    return (ActElement.getVTGameplay() - AppController.instance._Elements[type].getVTGameplay());
                case 2:
                    return (ActElement.getDEFAesthetics() - AppController.instance._Elements[type].getDEFAesthetics());
                case 3:
                    return (ActElement.GetDX() - AppController.instance._Elements[type].GetDX());
                case 4:
                    return (ActElement.GetPR() - AppController.instance._Elements[type].GetPR());
                case 5:
                    return (ActElement.GetLCK() - AppController.instance._Elements[type].GetLCK());
                case 6:
                    return (ActElement.GetPW() - AppController.instance._Elements[type].GetPW());
                case 7:
                    return (ActElement.GetBLCK() - AppController.instance._Elements[type].GetBLCK());

                default:
                    return 0;

            }

        }
        else //This is for the interface
        {
            // An empty slot compares against nothing, so the element's own values are returned.
            switch (typeStat)
            {
                case 0:
                    return (ActElement.GetSTRAesthetics());
                case 1:
                    return (ActElement.getVTGameplay());
                case 2:
                    return (ActElement.getDEFAesthetics());
                case 3:
                    return (ActElement.GetDX());
                case 4:
                    return (ActElement.GetPR());
                case 5:
                    return (ActElement.GetLCK());
                case 6:
                    return (ActElement.GetPW());
                case 7:
                    return (ActElement.GetBLCK());

                default:
                    return 0;

            }

        }
    }

    /// <summary>
    /// Writes the comparison for each of the eight stats into the delta column. Zero stays blank,
    /// negatives are red and positives green with a leading "+". Example: -3 is shown red as "-3"
    /// and 12 green as "+12".
    /// </summary>
    void UpdateStatsByElement()
    {
        SetUPStatsZero();

        for (int i = 0; i <= 7; i++)
        {
            int add = CompareElements(i);
            // Showing the equipped element itself yields zero everywhere, so the column stays
            // empty.
            if (add != 0)
            {
                if (add < 0)
                {
                    StatsPlayer[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.red;
                    StatsPlayer[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = add.ToString();
                }
                else
                {
                    StatsPlayer[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.green;
                    StatsPlayer[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "+" + add.ToString();

                }
            }
        }
    }

    /// <summary>
    /// Recomputes and redraws the player totals.
    /// </summary>
    void UpdateStatsPlayer()
    {
        UpdateStats();
    }

    /// <summary>
    /// Called after an upgrade: deltas are refreshed for the changed ActElement, then totals.
    /// </summary>
    public void ChangeValueAfterUpgrade()
    {
        UpdateStatsByElement();
        UpdateStatsPlayer();
    }

    /// <summary>
    /// Same redraw as UpdateStats.
    /// </summary>
    void ClearStatsPlayer()
    {
        UpdateStats();
    }

    /// <summary>
    /// Opens the popup for a slot type. The screen is blocked, the comparison columns cleared, the
    /// model moved toward the slot and the item grid built by PopUP. Both CanShow and CooldownShow
    /// must be true.
    /// </summary>
    public void ShowEquipStats(int type)
    {
        if (CanShow)
        {
            if (CooldownShow)
            {
                // Stays on until InitButtons finishes building the grid.
                PermanentCanvasController.instance.BlockScreen.SetActive(true);
                Rotating = false;
                ResetStatsZero();
                OpenedStats = true;
                // Called with whatever ActElement holds at this point, then again below with the
                // slot's own element.
                UC.CheckTabEngrave(ActElement);
                CooldownShow = false;
                // Must be set before MovePlayer, which picks the target from it.
                ActualTypePop = type;
                MovePlayer();
                EquipElements.SetActive(false);
                PopUpScroll.SetActive(true);

                StartCoroutine(PopUP(type));
                CanRotateGameObject.SetActive(false);

                if (type == 5)
                {
                    Player.GetComponent<Animator>().SetBool("bPreviewWeapon", true);
                }
                // Reopens the CooldownShow gate after half a second, which also delays CloseTavern
                // and CloseButton.
                Invoke("CooldownShowFunction", 0.5f);
                UC.CheckTabEngrave(AppController.instance._Elements[type]);

                ButtonsGeneral.transform.GetChild(1).gameObject.SetActive(true);
                if (AppController.instance._Elements[type]._Equipped)
                {
                    ButtonsGeneral.transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
    }

    void CooldownShowFunction()
    {
        CooldownShow = true;

    }
    /// <summary>
    /// Starts the popup half a screen height below its rest position and tweens it up over 0.35 s
    /// (1920 px tall gives a 960 px offset). After that, the model stops moving and ActElement
    /// becomes the slot's equipped element, or null for an empty slot. The pages and buttons are
    /// then built.
    /// </summary>
    IEnumerator PopUP(int type)
    {


        PopUpScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(InitialPositionEquipment.x, InitialPositionEquipment.y - (Screen.height * 0.5f));
        PopUpScroll.GetComponent<RectTransform>().DOAnchorPos(new Vector2(InitialPositionEquipment.x, InitialPositionEquipment.y), 0.35f);

        // Clears any previous pages before the wait, so stale buttons are not shown during the
        // slide.
        Deleteicons();
        yield return new WaitForSeconds(0.35f);
        Movement = false;

        // An equipped slot opens with its element on show and the small close button. An empty
        // slot opens with nothing selected and the big close button.
        if (AppController.instance._Elements[type]._Equipped)
        {
            ActElement = AppController.instance._Elements[type];
            ElementBeforeEquip = ActElement;
            int position = AppController.instance.getPositionByID(ActElement.ID);
            ActPositionInv = position;
            SetUPStatsZero();
            ShowElementStats();
            PopUpInfo.SetActive(true);
            ButtonCloseCharacterSmall.SetActive(true);
            ButtonCloseCharacterBig.SetActive(false);
            FillHeroStats();
        }
        else
        {
            PopUpInfo.SetActive(false);
            ButtonCloseCharacterBig.SetActive(true);
            ButtonCloseCharacterSmall.SetActive(false);
            ElementBeforeEquip = null;
            ActElement = null;
        }

        // Pages must exist before InitButtons parents buttons into them. UC's fuse-tab state
        // decides whether the grid is filtered for fusing.
        InitPages();
        StartCoroutine(InitButtons(UC.GetisFuseTab()));

    }

    /// <summary>
    /// Closes the slot popup and undoes previews. With an equipped original, Equipfunction
    /// re-dresses the model with no server call. With an empty slot, a previewed piece is stripped.
    /// </summary>
    public void CloseButton()
    {
        if (CanShow)
        {
            if (CooldownShow)
            {
                OpenedStats = false;
                HeroPower2.SetActive(false);
                CancelAllBreak();
                Player.GetComponent<Animator>().SetBool("bPreviewWeapon", false);
                PlayerGO.GetComponent<Animator>().SetBool("DirectPreview", false);
                CooldownShow = false;
                Invoke("CooldownShowFunction", 0.5f);
                ButtonCloseCharacterBig.SetActive(false);
                ButtonCloseCharacterSmall.SetActive(false);

                // ElementBeforeEquip is null when the popup was opened on an empty slot; then the
                // model is stripped of whatever was previewed for ActElement's type.
                if (ElementBeforeEquip != null)
                {
                    ActElement = ElementBeforeEquip;
                    if (ActElement._Equipped)
                    {
                        Equipfunction();
                    }
                }
                else
                {
                    if (ActElement != null)
                    {
                        EC.UnEquip(ActElement.GetTypeID());

                    }
                }
                // Icons are redrawn before ClosePopUp runs its first step, which sets ActElement
                // to null.
                EquipIcons();
                StartCoroutine(ClosePopUp());
            }
        }
    }

    /// <summary>
    /// Slides the popup out over 0.35 s and sends the model back to OriginalPosition. Movement
    /// stops after 0.25 s, and CanShow returns after about 0.3 s, before the tween ends.
    /// </summary>
    IEnumerator ClosePopUp()
    {
        OpenedStats = false;

        CanShow = false;
        HeroPower2.SetActive(false);
        PopUpSell.SetActive(false);
        ButtonCloseCharacterBig.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(false);
        PopUpInfo.SetActive(false);
        // The tween target mirrors PopUP's start: half a screen height below the rest position.
        PopUpScroll.GetComponent<RectTransform>().DOAnchorPos(new Vector2(InitialPositionEquipment.x, InitialPositionEquipment.y - (Screen.height * 0.5f)), 0.35f);
        Target = OriginalPosition;
        Movement = true;
        // Speed is computed after Target is reset, so the turn rate reflects the way back to the
        // origin.
        CalculateSpeed();
        ActElement = null;
        ElementBeforeEquip = null;
        SetUPStatsZero();
        // Closes upgrade and fuse panels without rebuilding pages; it may also restore ActElement
        // from UC.ElementBeforeFuse after the null assignment above.
        ClosePopUpEnhance(false);
        yield return new WaitForSeconds(0.25f);
        Movement = false;
        Deleteicons();
        CanRotateGameObject.SetActive(true);
        // Short extra wait before input and the slot icons come back.
        yield return new WaitForSeconds(0.05f);
        CanShow = true;
        EquipElements.SetActive(true);
        PopUpScroll.SetActive(false);

    }
    /// <summary>
    /// Removes all pages from the scroll and destroys them, one returned object per tracked page.
    /// </summary>
    public void Deleteicons()
    {
        // Detached first so the equip popup survives the destruction of the page it sits in.
        EquipPopUp.transform.SetParent(null);
        GameObject[] GOs;
        HSS.RemoveAllChildren(out GOs);
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(GOs[i]);
        }
        ListPages = new List<GameObject>();

    }
    /// <summary>
    /// Chooses the Transform for the open slot type, then starts the move. A type outside 0 to 5
    /// keeps the previous Target.
    /// </summary>
    void MovePlayer()
    {
        switch (ActualTypePop)
        {
            case 1:
                {
                    Target = HelmetPosition;
                }
                break;
            case 2:
                {
                    Target = TrousersPosition;
                }
                break;
            case 3:
                {
                    Target = LegPostion;
                }
                break;
            case 5:
                {
                    Target = WeaponPosition;
                }
                break;
            case 0:
                {
                    Target = ArmorPosition;
                }
                break;
            case 4:
                {
                    Target = ForearmPostion;
                }
                break;

        }
        Movement = true;
        CalculateSpeed();
    }
    /// <summary>
    /// Arms drag rotation until the current touch ends.
    /// </summary>
    public void RotatePlayer()
    {
        CanRotate = true;
    }
    /// <summary>
    /// Sends every selected ID in one request; SellListener handles the SellWS response.
    /// </summary>
    public void Sell()
    {
        ServerController.instance.Breakdown(id_break_list);

    }

    /// <summary>
    /// Handler for the SellWS event. It clears the selection, refreshes player data and restores
    /// the preview. ActElement is then reset to the slot's equipped element or null, and the popup
    /// is reopened so the grid is rebuilt without the sold items.
    /// </summary>
    void SellListener()
    {
        CancelAllBreak();
        Database.instance.FillDataPlayer();
        if (UC.Open)
        {
            UC.CloseUpgradePopUp();
        }
        // With no original element, the previewed piece is stripped; otherwise the original is
        // previewed again.
        if (ElementBeforeEquip == null)
        {
            if (ActElement != null)
            {
                EC.UnEquip(ActElement.GetTypeID());

            }
        }
        else
        {
            ActElement = ElementBeforeEquip;
            EC.PreviewElement(ActElement);
        }
        // Whatever was previewed, ActElement ends as the slot's current equipped element, or null.
        if (AppController.instance._Elements[ActualTypePop]._Equipped)
        {
            ActElement = AppController.instance._Elements[ActualTypePop];

        }
        else
        {
            ActElement = null;
        }
        Deleteicons();
        SetUPStatsZero();
        UpdateStats();
        // Reopening goes through ShowEquipStats, so it is skipped if CanShow or CooldownShow is
        // false at this moment.
        ShowEquipStats(ActualTypePop);
    }
    /// <summary>
    /// Shows essence and the inventory fill, for example "Inventory 37/100".
    /// </summary>
    public void InitElements()
    {
        EssenceText.text = DataManager.instance.loginModel.essence.ToString();
        InventoryText.text = "Inventory " + AppController.instance._Inventory.Count + "/" + DataManager.instance.loginModel.max_inventory_equipment;
    }
    /// <summary>
    /// Opens the upgrade panel on tab pos for ActElement, unless UC reports that same tab already
    /// open. Any break selection is cancelled first.
    /// </summary>
    public void EnhancePopUp(int pos)
    {
        if (!UC.CheckIsinTheSame(pos)) //Comprobamos si no está con el mismo tab abierto
        {
            CancelAllBreak();
            UC.OpenUpgradePopUp(ActElement, pos);
            ButtonCloseCharacterBig.SetActive(false);
            ButtonCloseCharacterSmall.SetActive(false);
        }
    }
    /// <summary>
    /// Same as EnhancePopUp with tab 1, but opened unconditionally.
    /// </summary>
    public void InitImprove()
    {
        CancelAllBreak();
        UC.OpenUpgradePopUp(ActElement, 1);
        ButtonCloseCharacterBig.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(false);
        
    }
    /// <summary>
    /// The big close button is for empty slots and the small one for equipped slots; the test uses
    /// ActElement's type.
    /// </summary>
    public void CheckCloseCharacter()
    {
        if (AppController.instance._Elements[ActElement.GetTypeID()]._Equipped)
        {
            ButtonCloseCharacterBig.SetActive(false);
            ButtonCloseCharacterSmall.SetActive(true);

        }
        else
        {
            ButtonCloseCharacterBig.SetActive(true);
            ButtonCloseCharacterSmall.SetActive(false);
        }
    }
    /// <summary>
    /// Leaves the upgrade and fuse panels, restoring ActElement from UC.ElementBeforeFuse when one
    /// was saved. With true, the pages and buttons are rebuilt in non-fuse mode.
    /// </summary>
    public void ClosePopUpEnhance(bool boolean)
    {
        CancelAllBreak();
        // UC's saved element is taken and cleared, so the restore happens once.
        if (UC.ElementBeforeFuse != null)
        {
            ActElement = UC.ElementBeforeFuse;
            UC.ElementBeforeFuse = null;
        }
        ButtonCloseCharacterBig.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(true);
        UC.ResetFuse();
        UC.CloseUpgradePopUp();
        UC.CloseFuse(boolean);

        // The rebuild adds new pages without calling Deleteicons first.
        if (boolean)
        {
            
                InitPages();
                StartCoroutine( InitButtons(false));
            
        }
    }
    /// <summary>
    /// Leaving for the map is blocked during the half-second cooldown after opening or closing a
    /// slot.
    /// </summary>
    public void CloseTavern()
    {
        if (CooldownShow)
        {
            CanvasLobbyController.instance.GoMapScreen();
        }
    }
    /// <summary>
    /// Previews the element chosen during a fuse, taking the inventory copy found by ID, and resets
    /// the lower bar.
    /// </summary>
    public void ShowActualFuseObject(Element el)
    {
        ActPositionInv = AppController.instance.getPositionByID(el.ID);
        ActElement = AppController.instance._Inventory[ActPositionInv];

        EC.PreviewElement(ActElement);

        ShowElementStats();
        BreakAllGO.SetActive(false);
        PopUpSell.SetActive(false);
        ButtonsGeneral.SetActive(true);

    }
    /// <summary>
    /// Toggles child 4 on the current button, the same child CancelAllBreak clears, and hands the
    /// button to UC.
    /// </summary>
    public void ObjectSelectedButton(bool boolean)
    {
        CurrentButtonClicked.transform.GetChild(4).gameObject.SetActive(boolean);
        UC.SetButton(CurrentButtonClicked);
    }
    public void SetFuseButtons(bool boleanadd, bool booleanremove)
    {
    }
    /// <summary>
    /// Shows the fused result and stores its ID in IdAfterPulse, so the next InitButtons selects
    /// its button.
    /// </summary>
    public void ResetTavernAfterFuse(Element ele, double id)
    {
        ActElement = ele;
        FusionTime = false;
        PopUpSell.SetActive(false);
        UpdateStatsByElement();
        // Paired with FuseMaked, which InitButtons reads.
        IdAfterPulse = id;
        ShowElementStats();
        ResetStatsImprove();
    }
    /// <summary>
    /// Swaps ActElement for the inventory copy with the same ID, redraws stats and panel, and
    /// refreshes the current button's level, improve badge and rarity icon.
    /// </summary>
    public void ResetStatsImprove()
    {
        int pos = AppController.instance.getPositionByID(ActElement.ID);
        ActElement = AppController.instance._Inventory[pos];
        ActPositionInv = pos;
        UpdateStats();
        SetUPStatsZero();
        ShowElementStats();
        UpdateStatsByElement();

        int RarityID = DataManager.instance.GetRarityID_LVL(ActElement._LVL);

        CurrentButtonClicked.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement._LVL.ToString();
        // The level colour is reset only when no further improvement is possible; otherwise the
        // colour the text already has is kept.
        if(!DataManager.instance.CanImprove(ActElement.ID))
        {
            DataManager.instance.ChangeColorText(CurrentButtonClicked.transform.GetChild(3).transform.GetChild(1).GetComponent<TextMeshProUGUI>(), RarityID);
        }
        CurrentButtonClicked.transform.GetChild(6).gameObject.SetActive(DataManager.instance.CanImprove(ActElement.ID));
        CurrentButtonClicked.transform.GetChild(3).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityID));
    }

    /// <summary>
    /// Redraws totals, stats panel and deltas after a gem change on ActElement.
    /// </summary>
    public void AfterEquipgem()
    {
        UpdateStats();
        SetUPStatsZero();
        ShowElementStats();
        UpdateStatsByElement();
    }

    /// <summary>
    /// Shows the element at inventory position pos with button as current, and hides both close
    /// buttons and the sell confirmation.
    /// </summary>
    public void CloseFuseTime(int pos, GameObject button)
    {
        ActiveShowElements(pos, button);
        ButtonCloseCharacterSmall.SetActive(false);
        ButtonCloseCharacterBig.SetActive(false);
        PopUpSell.SetActive(false);
    }
    public void AssignButtonTavern(GameObject go)
    {
        CurrentButtonClicked = go;
    }

    /// <summary>
    /// An equipped element becomes ElementBeforeEquip, so closing the popup restores it instead of
    /// stripping the slot.
    /// </summary>
    public void UpgradeWeapon(Element el)
    {
        ActElement = el;
        if (ActElement._Equipped)
        {
            ElementBeforeEquip = ActElement;
        }
        ShowElementStats();
        UpdateStatsByElement();
    }
    /// <summary>
    /// Child 4 of the current button marks it; DesactivateFuse and CancelAllBreak hide it again.
    /// </summary>
    public void ActivateFuse()
    {
        CurrentButtonClicked.transform.GetChild(4).gameObject.SetActive(true);
    }
    public void DesactivateFuse()
    {
        CurrentButtonClicked.transform.GetChild(4).gameObject.SetActive(false);
    }
    /// <summary>
    /// Small close button, as for an equipped slot.
    /// </summary>
    public void CloseCharacterAfterImprove()
    {
        ButtonCloseCharacterBig.SetActive(false);
        ButtonCloseCharacterSmall.SetActive(true);
    }
    /// <summary>
    /// Header total read from AppController.PlayerStats.
    /// </summary>
    void FillHeroPower()
    {
        HeroPower.text = "Hero power : " + AppController.instance.PlayerStats.GetHeroPower();
    }
    /// <summary>
    /// Hero power change if ActElement were worn, computed like CompareElements. Example: 120
    /// against equipped 100 gives 20; against an empty non-weapon slot, 120.
    /// </summary>
    int GetPlusHeroPower()
    {
        if (AppController.instance._Elements[ActElement.GetTypeID()]._Equipped || (ActElement.GetTypeID() == 5))
        {
            return ActElement.GetHeroPower() - AppController.instance._Elements[ActElement.GetTypeID()].GetHeroPower();
        }
        else
        {
            return ActElement.GetHeroPower();
        }
    }
    /// <summary>
    /// Shows the hero power box with the current total and the change from GetPlusHeroPower.
    /// </summary>
    public void FillHeroStats()
    {
        HeroPower2.SetActive(true);
        HeroPower2.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Hero power : " + AppController.instance.PlayerStats.GetHeroPower();
        int val = GetPlusHeroPower();
        // Zero leaves the change blank, positive is green with "+", and negative is red with its
        // own minus sign.
        if (val == 0)
        {
            HeroPower2.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
        }
        else if (val > 0)
        {
            HeroPower2.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "+" + val;
            HeroPower2.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.green;
        }
        else 
        {
            HeroPower2.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "" + val;
            HeroPower2.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.red;

        }
    }
   
    /// <summary>
    /// Enters break mode with a first ID. The equip popup is hidden, and PositioningEquipPopUp
    /// leaves it hidden while BreakingTime holds.
    /// </summary>
    public void InitBreak(double ID)
    {
        BreakingTime = true;
        id_break_list.Add(ID);
        BreakAllGO.SetActive(true);
        ButtonsGeneral.SetActive(false);
        ButtonBreakAllText();
        EquipPopUp.SetActive(false);
    }

    /// <summary>
    /// Appends an ID and refreshes the count and value shown on the break-all bar.
    /// </summary>
    public void AddBreak(double ID)
    {
        id_break_list.Add(ID);
        ButtonBreakAllText();
    }

    /// <summary>
    /// Shows the number of IDs and their truncated total value, for example "3 items selected" and
    /// 45.
    /// </summary>
    void ButtonBreakAllText()
    {
        BreakAllGO.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = id_break_list.Count + " items selected";
        BreakAllGO.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ((int)GetTotalValueItem()).ToString();
    }

    /// <summary>
    /// Removes matching IDs. An emptied list ends break mode; otherwise the bar text is refreshed.
    /// </summary>
    public void CancelBreak(double ID)
    {
        for (int i = 0; i < id_break_list.Count; i++)
        {
            if (id_break_list[i] == ID)
            {
                id_break_list.RemoveAt(i);

            }
        }
        // FinishBreak restores the general buttons and clears BreakingTime.
        if (id_break_list.Count == 0)
        {
            FinishBreak();
        }
        else
        {
            ButtonBreakAllText();
        }
    }

    /// <summary>
    /// Clears the selection and every tagged button's marker and break flag, leaves break mode and
    /// puts the equip popup back beside the current button.
    /// </summary>
    public void CancelAllBreak()
    {
        id_break_list.Clear();
        // Only objects tagged ButtonTavern are reset, the same tag InitButtons clears.
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("ButtonTavern");
        foreach (GameObject item in buttons)
        {
            item.transform.GetChild(4).gameObject.SetActive(false);
            item.GetComponent<ButtonTavernScreen>().isinBreak = false;
        }
        FinishBreak();
        PositioningEquipPopUp();
    }

    /// <summary>
    /// Leaves break mode without touching id_break_list; callers clear it themselves when needed.
    /// </summary>
    void FinishBreak()
    {
        InitElements();
        CheckButtons(true);
        BreakingTime = false;
    }
    /// <summary>
    /// Maps a stat key to a description and one of five anchors. Keys 0 and 1 use anchor 0, 2 and 3
    /// anchor 1, 4 and 5 anchor 2, 6 and 7 anchor 3, and 8 anchor 4 with ActElement's FullCounter
    /// text. Example: key 0 shows stats_description[2]. Other keys do nothing.
    /// </summary>
    public void OpenPopUpDescription(int DT)
    {
        switch (DT)
        {
            case 0:
                PopUpDescriptionPositioning(0, DataManager.instance.loginModel.stats_description[2].description);
                break;
            case 1:
                PopUpDescriptionPositioning(0, DataManager.instance.loginModel.stats_description[0].description);
                break;
            case 2:
                PopUpDescriptionPositioning(1, DataManager.instance.loginModel.stats_description[1].description);
                break;
            case 3:
                PopUpDescriptionPositioning(1, DataManager.instance.loginModel.stats_description[4].description);
                break;
            case 4:
                PopUpDescriptionPositioning(2, DataManager.instance.loginModel.stats_description[3].description);
                break;
            case 5:
                PopUpDescriptionPositioning(2, DataManager.instance.loginModel.stats_description[5].description);
                break;
            case 6:
                PopUpDescriptionPositioning(3, DataManager.instance.loginModel.stats_description[6].description);
                break;
            case 7:
                PopUpDescriptionPositioning(3, DataManager.instance.loginModel.stats_description[7].description);
                break;
            case 8:
                PopUpDescriptionPositioning(4, ActElement.FullCounter.description);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Moves the info box to the chosen anchor's local x and y, keeping its own z, and turns on
    /// StatsInfo in PopUpController.
    /// </summary>
    void PopUpDescriptionPositioning(int pos, string text)
    {
        PopUpInfoStats.SetActive(true);
        PopUpInfoStats.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = text;
        PopUpInfoStats.transform.localPosition = new Vector3(PositionsPopUpStats[pos].transform.localPosition.x, PositionsPopUpStats[pos].transform.localPosition.y, PopUpInfoStats.transform.localPosition.z);
        PopUpController.instance.StatsInfo.SetActive(true);
    }
    public void SetFalsePopUpStats()
    {
        PopUpInfoStats.SetActive(false);
    }
    /// <summary>
    /// Toggles the scroll objects; OnDisable turns them back on.
    /// </summary>
    public void PerformanceTavern(bool bol)
    {
        ScrollObjects.SetActive(bol);         
    }
    /// <summary>
    /// Points the equip popup's marker at the given element ID.
    /// </summary>
    public void ActualizeMarkerEquipPopUp(Element el)
    {
        EquipPopUp.transform.GetChild(1).GetComponent<GenericMarker>().SetData(el.ID);
    }
}
