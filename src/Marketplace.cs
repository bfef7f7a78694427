/*
 * Runs the lobby shop screen: it switches among four market views, builds the item lists of the
 * two seller markets from the store models in DataManager, and handles buying items and paying for
 * a market refresh. Opening a seller market either reuses the list already fetched or asks
 * ServerController for it. When the GetOldWomanWS or GetOldManWS event fires,
 * ManageMarketAfterService fills _Markets and shows the market through ChangeMarket. ChangeMarket
 * tears down the previous view and starts the InitButtons coroutine, which instantiates rows into
 * ListPages; Deleteicons destroys them again. Buy and refresh replies arrive as events, reset
 * IDActualMarket to -1 and reopen the current market so its rows are rebuilt, while a countdown to
 * 06:00 UTC, polled in FixedUpdate, reopens the market when it reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using UnityEngine.SceneManagement;

public class Marketplace : MonoBehaviour
{
    #region Variables

    #region Texts

    [Header("Texts")]
    public TextMeshProUGUI ActualizeTime;
    public TextMeshProUGUI Mons;
    public TextMeshProUGUI Magatama;

    #endregion
    //Invokings
    private bool Actualizing, ObjectsService, EquipmentService, ChestService, Invoking;

    #region GameObjects

    public GameObject Seller;
    public GameObject ConfirmBuyPopUP;
    public GameObject ConfirmBuyPopUpParent;
    public GameObject ConfirmUpdatePopUp;
    public GameObject SelectedImage;
    public GameObject[] IconsNews, Icons;
    [Header("GameObjects")]
    public GameObject[] Elements = new GameObject[6];

    #endregion

    #region Swipe

    [Header("Swipe")] private Vector2 fp;
    private Vector2 lp;
    private float angle = 0;
    /// <summary>
    /// Element chosen in BuyObject; ConfirmBuyWebService reads it to pick the purchase endpoint, so
    /// it must not change between the confirm popup and the request.
    /// </summary>
    public Element ActElementBuy;
    /// <summary>
    /// Index into the current market's Elements saved by BuyObject; EndBuy uses it to mark that
    /// entry sold, so it must still point at the bought entry when the reply arrives.
    /// </summary>
    private int ActPosBuy;

    #endregion

    #region Markets

    /// <summary>
    /// Views toggled by ChangeMarket and CloseMarkets; only BackgroundGO stays active in every
    /// case.
    /// </summary>
    [Header("Markets GameObject")] public GameObject ChestGO;
    public GameObject SellerGO;
    public GameObject ObjectsGO;
    public GameObject MagatamaGO;
    public GameObject Magatama3DGO;
    public GameObject BackgroundGO;

    [Header("Markets")]
    public List<Market> _Markets = new List<Market>();
    /// <summary>
    /// Current market; its int value indexes _Markets and is passed back to OpenMarket and
    /// CheckLastMarket after buys and refreshes, so those calls reopen or tear down the market
    /// whose id matches this value.
    /// </summary>
    private TypeMarket ActMarket = TypeMarket.Length;
    /// <summary>
    /// Id of the market last opened through OpenMarket, or -1 for none; OpenMarket ignores a
    /// request for the id stored here, so callers set -1 first to force a rebuild of the same
    /// market.
    /// </summary>
    private int IDActualMarket = -1;

    /// <summary>
    /// Both controllers are reached only through CheckLastMarket, to tear down the chest and
    /// magatama views when leaving them.
    /// </summary>
    public StoreMagatamaScreen _MSS;
    public DemoStoreController _DSC;

    [Header("Scroll")] public GameObject ElementButton;
    public GameObject Page;

    /// <summary>
    /// Rows built by InitButtons and pages built by InitPages under Content; Deleteicons destroys
    /// every entry, so any object added here is owned and cleaned up through this list.
    /// </summary>
    public List<GameObject> ListPages;

    public GameObject Content;

    public GameObject HSSContent;
    public VerticalScrollSnap HSS;

    #endregion

    #region Events

    [Header("Events")] public UnityAction GetOldWomanWSListener;
    public UnityAction GetOldManWSListener;
    public UnityAction EndBuyWSListener;
    /// <summary>
    /// Set by SetMovingScroll and consumed once by CheckMoving at the end of the next InitButtons.
    /// </summary>
    private bool Moving;

    #endregion

    /// <summary>
    /// Set by BuyObject and read by ConfirmBuy: NotAvailable blocks the purchase request, and
    /// NeedMons or NeedMagatamas picks the warning; NotAvailable is reset on each BuyObject, the
    /// two Need flags only when ConfirmBuy shows their warning.
    /// </summary>
    private bool NotAvailable, NeedMons, NeedMagatamas;

    #endregion
    #region Start

    // Use this for initialization
    void Start()
    {
        // Both store fetch events share one handler, because ManageMarketAfterService picks the
        // list to fill from IDActualMarket, not from which event fired.
        GetOldWomanWSListener = new UnityAction(ManageMarketAfterService);
        EventManager.StartListening("GetOldWomanWS", GetOldWomanWSListener);

        GetOldManWSListener = new UnityAction(ManageMarketAfterService);
        EventManager.StartListening("GetOldManWS", GetOldManWSListener);

        EndBuyWSListener = new UnityAction(EndBuy);
        EventManager.StartListening("BuyEndWS", EndBuyWSListener);

        // The same field is reused for the refresh reply, so after Start it refers to the
        // EndActualize delegate.
        EndBuyWSListener = new UnityAction(EndActualize);
        EventManager.StartListening("EndUpdateWS", EndBuyWSListener);

        InitTime();
    }

    #endregion


    #region OpenMarkets

    /// <summary>
    /// Id 3 only shows a warning; other ids proceed only when they differ from IDActualMarket and
    /// no row build is running (Invoking). Markets 0 and 1 fetch their list from the server on the
    /// first open, guarded by ObjectsService or EquipmentService; later opens call ChangeMarket
    /// straight away with the cached _Markets entry. Invoking stays true until InvokingFalse runs
    /// after InitButtons, blocking other opens meanwhile.
    /// </summary>
    public void OpenMarket(int id)
    {
        if (id == 3) PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Not available in this version", 5);
        else if (id != IDActualMarket && !Invoking)
        {
            // Badge and highlight are updated before the switch, so the selected icon shows even
            // while the server fetch is still pending.
            CheckNews();
            CheckSelected(id);
            switch (id)
            {
                case (0):
                    Invoking = true;
                    // Once ObjectsService is set, the list in _Markets[0] is reused; without it
                    // the fetch below runs and ManageMarketAfterService later fills and shows the
                    // market.
                    if (ObjectsService)
                    {
                        ChangeMarket(id);
                    }
                    else
                    {
                        // The flag is raised before the request, so opening again before the reply
                        // sends no second fetch; EndActualize and ActualizeAutomaticatly clear it
                        // to force a new one.
                        ObjectsService = true;
                        ServerController.instance.GetOldWoman(0);
                    }

                    break;

                case (1):
                    Invoking = true;
                    if (EquipmentService)
                    {
                        ChangeMarket(id);
                    }
                    else
                    {
                        ServerController.instance.GetOldMan(0);
                        EquipmentService = true;
                    }
                    break;

                // The chest market needs no fetch and does not set Invoking; ChangeMarket starts
                // no InitButtons for it.
                case (2):
                    ChangeMarket(id);
                    break;

                case (3):
                    ChangeMarket(id);
                    break;


                default:
                    break;
            }
            // Stored even while a fetch is pending, so ManageMarketAfterService knows which seller
            // list to fill when the reply comes.
            IDActualMarket = id;
            // Clearing Actualizing lets FixedUpdate resume the countdown after an automatic
            // refresh reopened the market.
            Actualizing = false;
        }
    }

    #region Actualize Market

    /// <summary>
    /// Highlights one of four market icons; id must be 0 to 3, and Icons and SelectedImage need at
    /// least four entries or children. Example: id 1 makes icons 0, 2 and 3 scale to 1 over 0.05 s
    /// and hide child 2, grows icon 1 to 1.25 over 0.25 s with child 2 shown, and leaves only
    /// SelectedImage child 1 active.
    /// </summary>
    private void CheckSelected(int id)
    {
        for (int i = 0; i < 4; i++)
        {
            SelectedImage.transform.GetChild(i).gameObject.SetActive(false);
            if (i != id)
            {
                Icons[i].GetComponent<RectTransform>().DOScale(1, 0.05f);
                Icons[i].transform.GetChild(2).gameObject.SetActive(false);
            }
        }
        Icons[id].GetComponent<RectTransform>().DOScale(1.25f, 0.25f);
        Icons[id].transform.GetChild(2).gameObject.SetActive(true);
        SelectedImage.transform.GetChild(id).gameObject.SetActive(true);
    }

    /// <summary>
    /// Forgets the current market so OpenMarket passes its same-id check, letting the footer reopen
    /// the market that is already shown.
    /// </summary>
    public void OpenMarketFooter(int id)
    {
        IDActualMarket = -1;
        OpenMarket(id);
    }
    /// <summary>
    /// Manage actualize after every service
    /// </summary>
    private void ManageMarketAfterService()
    {
        // Lobby text is refreshed first; only ids 0 and 1 have a list to fill, and ChangeMarket
        // then shows whatever IDActualMarket holds.
        CanvasLobbyController.instance.FillLobbyText();
        switch (IDActualMarket)
        {
            case (0):
                FillObjectsOldWoman();
                break;
            case (1):
                FillObjectsOldMan();
                break;

        }
        ChangeMarket(IDActualMarket);
    }

    /// <summary>
    /// Shows the first news badge only while DataManager reports a free chest; runs on each
    /// OpenMarket that passes its guard.
    /// </summary>
    private void CheckNews()
    {
        if (DataManager.instance.GetFREEChest())
        {
            IconsNews[0].SetActive(true);
        }
        else
        {
            IconsNews[0].SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Prepares the shop from data already in DataManager: timers, the old woman list, seller art
    /// for ActMarket, and the button rows.
    /// </summary>
    public void StartMarketPlace()
    {
        InitTime();
        FillObjectsOldWoman();
        ChangeInfoSeller();
        StartCoroutine(InitButtons());
    }

    /// <summary>
    /// While no refresh is pending, writes the time left as a TimeSpan, e.g. 5400 s shows 01:30:00,
    /// and checks whether it reached zero.
    /// </summary>
    private void FixedUpdate()
    {
        if (!Actualizing)
        {
            ActualizeTime.text = TimeSpan.FromSeconds(getSecondsLeft()).ToString();
            CheckCanActualize();
        }
    }

    void CheckCanActualize()
    {
        // The value stays 0 for a whole second, which spans many fixed steps; raising Actualizing
        // stops the polling so ActualizeAutomaticatly is scheduled once, 3 s later.
        if (getSecondsLeft() == 0)
        {
            Actualizing = true;
            Invoke("ActualizeAutomaticatly", 3);
        }
    }

    /// <summary>
    /// Copies both balances from loginModel into the header texts; runs after each buy or refresh
    /// reply and on each market change.
    /// </summary>
    public void FillDataMoney()
    {
        Magatama.text = DataManager.instance.loginModel.magatamas.ToString();
        Mons.text = DataManager.instance.loginModel.mons.ToString();
    }

    /// <summary>
    /// Seconds until the next 06:00 UTC, from the seconds elapsed since UTC midnight. Before 06:00
    /// the target is 6 h (21600 s); from 06:00:02 on, or any later minute, it is 30 h (108000 s),
    /// 06:00 of the next day. Example: 04:30:00 gives 21600 - 16200 = 5400; 10:00:00 gives 108000 -
    /// 36000 = 72000; 06:00:00 keeps the 6 h target and gives 0, which CheckCanActualize treats as
    /// the refresh moment.
    /// </summary>
    public int getSecondsLeft()
    {
        DateTime dt = DateTime.UtcNow;
        int Hours = 6;
        if (dt.Hour >= Hours)
        {
            if (dt.Minute > 0 || dt.Second > 1)
            {
                Hours = 30;
            }
        }
        int SecondsALL = Hours * 3600;
        int SecondsNow = dt.Hour * 3600 + dt.Minute * 60 + dt.Second;
        int secondsLeft = SecondsALL - SecondsNow;
        return secondsLeft;
    }



    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Resets IDActualMarket and destroys the rows, so the first OpenMarket after re-enabling
    /// rebuilds instead of ignoring the same id.
    /// </summary>
    private void OnDisable()
    {
        IDActualMarket = -1;
        Deleteicons();
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// Gives each market a timer of 86400 seconds, one day; called from Start and StartMarketPlace.
    /// </summary>
    private void InitTime()
    {
        for (int i = 0; i < _Markets.Count; i++)
        {
            _Markets[i].InitTime(86400f);
        }
    }

    /// <summary>
    /// Rebuilds _Markets[0] from oldwomanStoreModel in a fixed order: usable items, then raid
    /// tickets, then essences. The index of each entry in Elements is the position BuyObject
    /// receives, so this order decides what each button buys. Example: 2 usable items, 1 ticket and
    /// 3 essences take indexes 0–1, 2 and 3–5. Usable items and essences are priced in Gold,
    /// tickets in Magatama.
    /// </summary>
    private void FillObjectsOldWoman()
    {
        // Refresh price shown by ActualizeMarket and checked by ConfirmActualizeMarket; the cast
        // to int drops any fraction.
        _Markets[0].PriceActualize = (int)DataManager.instance.oldwomanStoreModel.next_reset_price;

        // Clearing first keeps repeated fills after each fetch from duplicating entries.
        _Markets[0].Elements.Clear();
        for (int i = 0; i < DataManager.instance.oldwomanStoreModel.product_usable_items_list.Count; i++)
        {

            EquipableObject _Obj = new EquipableObject();
            ElementMarket _ElementMarket = new ElementMarket();
            _Obj.Name = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].usable_item_name;
            _Obj.Quantity = (int)DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].usable_item_value;
            _Obj.ID = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].usable_item_id;
            _Obj.IDResources = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].usable_item_id.ToString();
            _Obj.IDObject = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].usable_item_id;
            _ElementMarket._Element = _Obj;
            int soldtemp = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].is_purchased;
            // Here is_purchased is an int and any value above 0 counts as sold; the ticket and
            // essence lists assign it to Sold directly.
            _ElementMarket.Sold = soldtemp > 0 ? true : false;
            _ElementMarket.quantity = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].quantity;
            _ElementMarket.Price = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].price;
            _ElementMarket.Coin = CoinType.Gold;
            _ElementMarket.slot = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].slot;
            _ElementMarket.id = DataManager.instance.oldwomanStoreModel.product_usable_items_list[i].id;
            _Markets[0].Elements.Add(_ElementMarket);
        }
        for (int i = 0; i < DataManager.instance.oldwomanStoreModel.product_raid_ticket_list.Count; i++)
        {
            // Raid tickets are stored as OmamoriObject and are the only entries of this market
            // priced in Magatama.
            OmamoriObject _Obj = new OmamoriObject();
            ElementMarket _ElementMarket = new ElementMarket();
            _Obj.Name = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].name;
            _Obj.ID = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].id;
            _Obj.IDResources = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].id.ToString();
            _Obj.IDObject = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].id;
            _ElementMarket._Element = _Obj;
            _ElementMarket.Sold = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].is_purchased;
            _ElementMarket.quantity = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].quantity;
            _ElementMarket.Price = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].price;
            _ElementMarket.Coin = CoinType.Magatama;
            _ElementMarket.slot = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].slot;
            _ElementMarket.id = DataManager.instance.oldwomanStoreModel.product_raid_ticket_list[i].id;
            _Markets[0].Elements.Add(_ElementMarket);
        }
        for (int i = 0; i < DataManager.instance.oldwomanStoreModel.product_essence_list.Count; i++)
        {
            // Essences keep their product id as ID, IDResources and IDObject alike, like the other
            // two lists.
            EssenceObject _Obj = new EssenceObject();
            ElementMarket _ElementMarket = new ElementMarket();
            _Obj.Name = DataManager.instance.oldwomanStoreModel.product_essence_list[i].name;
            _Obj.ID = DataManager.instance.oldwomanStoreModel.product_essence_list[i].id;
            _Obj.IDResources = DataManager.instance.oldwomanStoreModel.product_essence_list[i].id.ToString();
            _Obj.IDObject = DataManager.instance.oldwomanStoreModel.product_essence_list[i].id;
            _ElementMarket._Element = _Obj;
            _ElementMarket.Sold = DataManager.instance.oldwomanStoreModel.product_essence_list[i].is_purchased;
            _ElementMarket.quantity = DataManager.instance.oldwomanStoreModel.product_essence_list[i].quantity;
            _ElementMarket.Price = DataManager.instance.oldwomanStoreModel.product_essence_list[i].price;
            _ElementMarket.Coin = CoinType.Gold;
            _ElementMarket.slot = DataManager.instance.oldwomanStoreModel.product_essence_list[i].slot;
            _ElementMarket.id = DataManager.instance.oldwomanStoreModel.product_essence_list[i].id;
            _Markets[0].Elements.Add(_ElementMarket);
        }
    }

    /// <summary>
    /// Rebuilds _Markets[1] from oldmanStoreModel, one entry per wanted product, built from its
    /// first equipment record. The type name picks the Element subclass and LoadInventoryStats
    /// fills it; a name matching none of the six branches leaves the plain Element made at the
    /// start. Every entry is priced in Magatama and gets no quantity.
    /// </summary>
    private void FillObjectsOldMan()
    {
        _Markets[1].PriceActualize = (int)DataManager.instance.oldmanStoreModel.next_reset_price;
        _Markets[1].Elements.Clear();
        for (int i = 0; i < DataManager.instance.oldmanStoreModel.product_equipment_wanted_list.Count; i++)
        {
            ElementMarket _ElementMarket = new ElementMarket();
            Element _ElementTemp = new Element();
            // Only equipment[0] is read, so an entry with an empty equipment list throws here.
            string TemptType = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_type_name;
            // One empty Gem per entry becomes the piece's GemEquipped, so each shown piece starts
            // with an empty socket.
            Gem Emptysocket = new Gem();
            if (TemptType == "Breastplate")
            {
                Breastplate _BreastplateTemp = new Breastplate();
                _BreastplateTemp = LoadInventoryStats<Breastplate>(_BreastplateTemp, i);
                _BreastplateTemp.GemEquipped = new Gem();
                _BreastplateTemp.GemEquipped = Emptysocket;
                _ElementTemp = _BreastplateTemp;
            }
            else if (TemptType == "Helmet")
            {
                Helmet _HelmetTemp = new Helmet();
                _HelmetTemp = LoadInventoryStats<Helmet>(_HelmetTemp, i);
                _HelmetTemp.GemEquipped = new Gem();
                _HelmetTemp.GemEquipped = Emptysocket;
                _ElementTemp = _HelmetTemp;
            }
            else if (TemptType == "Trousers")
            {
                Trouser _TrouserTemp = new Trouser();
                _TrouserTemp = LoadInventoryStats<Trouser>(_TrouserTemp, i);
                _TrouserTemp.GemEquipped = new Gem();
                _TrouserTemp.GemEquipped = Emptysocket;
                _ElementTemp = _TrouserTemp;
            }
            else if (TemptType == "Legs")
            {
                Legs _LegTemp = new Legs();
                _LegTemp = LoadInventoryStats<Legs>(_LegTemp, i);
                _LegTemp.GemEquipped = new Gem();
                _LegTemp.GemEquipped = Emptysocket;
                _ElementTemp = _LegTemp;
            }
            else if (TemptType == "Forearm")
            {
                Forearm _ForearmTemp = new Forearm();
                _ForearmTemp = LoadInventoryStats<Forearm>(_ForearmTemp, i);
                _ForearmTemp.GemEquipped = new Gem();
                _ForearmTemp.GemEquipped = Emptysocket;
                _ElementTemp = _ForearmTemp;
            }
            else if (TemptType == "Weapon")
            {
                Weapon _WeaponTemp = new Weapon();
                _WeaponTemp = LoadInventoryStats<Weapon>(_WeaponTemp, i);
                _WeaponTemp.GemEquipped = new Gem();
                _WeaponTemp.GemEquipped = Emptysocket;
                _ElementTemp = _WeaponTemp;
            }
            // Sold, id and slot come from the product, not from the equipment record;
            // ConfirmBuyWebService buys equipment by the element's own ID instead.
            _ElementMarket._Element = _ElementTemp;
            _ElementMarket.Price = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].price;
            _ElementMarket.Coin = CoinType.Magatama;
            _ElementMarket.Sold = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].is_purchased;
            _ElementMarket.id = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].id;
            _ElementMarket.slot = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].slot;
            _Markets[1].Elements.Add(_ElementMarket);
        }
    }
    /// <summary>
    /// Fills the Element fields of piece T from equipment[0] of wanted product i and returns the
    /// same object; T is unconstrained, so each access casts with as, and a T that is not an
    /// Element throws. Level is fixed at 1, IsNew false, and SET is the set id minus 1, so set id 1
    /// becomes 0. Type id 5 takes strength and fullcounter[0], with IDResources
    /// "IDObject_fullcounterId"; any other type is cast to Armour for defense and vitality, with
    /// IDResources "IDObject_ColorID", e.g. base 12 and color 3 give "12_3".
    /// </summary>
    private T LoadInventoryStats<T>(T equipementPart, int i)
    {
        (equipementPart as Element).ID = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_id;
        (equipementPart as Element).Name = GetCorrectName(i);
        (equipementPart as Element)._LVL = 1;
        (equipementPart as Element).ColorID = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_color_type_id;
        (equipementPart as Element).IDObject = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_base_id;
        (equipementPart as Element).FullCounter = new FullcounterModel();
        // Each path reads the first child of each base stat ([0]) as its extra value; an empty
        // children or fullcounter list throws.
        if ((equipementPart as Element).GetTypeID() == 5)
        {
            (equipementPart as Weapon).SetBaseStats(DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_strength, (int)DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_strength_children[0].child_stat_quantity) ;
            (equipementPart as Element).FullCounter.id = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].fullcounter[0].id;
            (equipementPart as Element).IDResources = (equipementPart as Element).IDObject + "_" + (equipementPart as Element).FullCounter.id;
            (equipementPart as Element).FullCounter.description = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].fullcounter[0].description;
            (equipementPart as Element).FullCounter.name = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].fullcounter[0].name;
        }
        else
        {
            (equipementPart as Element).IDResources = (equipementPart as Element).IDObject + "_" + (equipementPart as Element).ColorID;
            (equipementPart as Armour).SetBaseStats(DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_defense, (int)DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_defense_children[0].child_stat_quantity, DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_vitality, (int)DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_vitality_children[0].child_stat_quantity);
        }
        (equipementPart as Element).RarityID = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_rarity_id;
        (equipementPart as Element)._Rarity = Database.instance.SplitNameRarity(DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_rarity_name);
        (equipementPart as Element).SET = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_set_id - 1;
        (equipementPart as Element).IsNew = false;
        (equipementPart as Element)._RarityLV = Database.instance.SplitLVRarity(DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_rarity_name);
        (equipementPart as Element)._MagicMain = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].magic_main_stats;
        (equipementPart as Element)._MagicSecondary = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].magic_secondary_stats;
        (equipementPart as Element).Potential = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].potential;
        // Callers reassign this to the variable they passed in; it is the same instance, now
        // filled.
        return equipementPart;
    }

    /// <summary>
    /// Display name for wanted product i: set id 1 or type id 6 uses the base name alone; any other
    /// piece appends a space and the color type name, e.g. base "A" with color "B" gives "A B".
    /// </summary>
    public string GetCorrectName(int i)
    {
        var _Temp = string.Empty;
        if (DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_set_id == 1 || DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_type_id == 6)
        {
            _Temp = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_base_name;
        }
        else
        {
            _Temp = DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_base_name + " " + DataManager.instance.oldmanStoreModel.product_equipment_wanted_list[i].equipment[0].equipment_color_type_name;
        }
        return _Temp;
    }

    /// <summary>
    /// Loads the seller portrait and backdrop from Resources by NameSeller of
    /// _Markets[(int)ActMarket]; a path with no sprite makes Resources.Load return null, leaving
    /// the Image empty.
    /// </summary>
    private void ChangeInfoSeller()
    {
        Seller.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Sellers/" + _Markets[(int)ActMarket].NameSeller);
        Seller.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Sellers/SellersBack/" + _Markets[(int)ActMarket].NameSeller);
    }

    /// <summary>
    /// ActMarket is changed first so ChangeInfoSeller reads the seller of market pos; ChangeMarket
    /// overwrites ActMarket right after.
    /// </summary>
    public void ChangeSeller(int pos)
    {
        ActMarket = (TypeMarket)pos;
        ChangeInfoSeller();
    }

    private void GetSwipe()
    {
    }

    /// <summary>
    /// Buy Object
    /// </summary>
    /// <param name="pos"></param>
    public void BuyObject(int pos)
    {
        // pos indexes the current market's Elements; the element is kept for ConfirmBuyWebService.
        ActElementBuy = _Markets[(int) ActMarket].Elements[pos]._Element;
        // Essences (6), omamori (8) and objects (9) skip the inventory check; any other type
        // proceeds only when CheckInventoryFull(1) returns true, otherwise the full inventory
        // warning appears.
        if (DataManager.instance.CheckInventoryFull(1) ||
                   ActElementBuy.GetTypeID() == 6 || //Essence
                   ActElementBuy.GetTypeID() == 8 || //Omamori
                   ActElementBuy.GetTypeID() == 9) //Object
        {
            // Reset for each attempt, then raised again below when the balance falls short.
            NotAvailable = false;

            ActPosBuy = pos;
            // The popup opens even when the player cannot pay; ConfirmBuy then shows a shortage
            // warning instead of buying.
            ConfirmBuyPopUP.SetActive(true);
            ConfirmBuyPopUP.GetComponent<ConfirmPopUp>()
                .InitConfirmPopUp(_Markets[(int) ActMarket].Elements[pos], pos);
            
            // Magatama prices are checked against magatamas and every other coin against mons.
            // Example: a Gold price of 500 with 300 mons raises NotAvailable and NeedMons.
            if (_Markets[(int) ActMarket].Elements[pos].Coin == CoinType.Magatama)
            {
                if (_Markets[(int) ActMarket].Elements[pos].Price > DataManager.instance.loginModel.magatamas)
                {
                    NotAvailable = true;
                    NeedMagatamas = true;
                }
            }
            else if (_Markets[(int) ActMarket].Elements[pos].Price > DataManager.instance.loginModel.mons)
            {
                NotAvailable = true;
                NeedMons = true;
            }
        }
        else
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Full inventory, break obejcts for more space", 5);
        }
    }
    /// <summary>
    /// Cloase Popup Market
    /// </summary>
    public void ClosePopUpBuy()
    {
        // Hides the buy popup parent and the refresh popup together, whichever is open.
        ConfirmBuyPopUpParent.SetActive(false);
        ConfirmUpdatePopUp.SetActive(false);
    }
    /// <summary>
    /// Confirm buy object
    /// </summary>
    public void ConfirmBuy()
    {
        // Sends the purchase only when BuyObject found the balance sufficient; otherwise shows one
        // warning, mons checked before magatamas, and clears that flag.
        if (!NotAvailable)
        {
            ConfirmBuyWebService();
        }
        else if (NeedMons)
        {
            PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 2);
            NeedMons = false;
        }
        else if (NeedMagatamas)
        {
            PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 0);
            NeedMagatamas = false;
        }
    }

    /// <summary>
    /// End buy webservice
    /// </summary>
    private void EndBuy()
    {
        // Handles the purchase reply: marks the bought entry sold locally instead of refetching,
        // then rebuilds the current market. IDActualMarket becomes -1 so OpenMarket accepts the
        // same id, and because the fetch flag is still set, OpenMarket goes straight to
        // ChangeMarket with the cached list.
        FillDataMoney();
        WebServiceController.instance.ConectingFalse();
        // Relies on ActMarket and ActPosBuy saved by BuyObject, so the current market must not
        // change between confirm and reply.
        _Markets[(int)ActMarket].Elements[ActPosBuy].Sold = true;
        Deleteicons();
        IDActualMarket = -1;
        OpenMarket((int)ActMarket);
        ConfirmBuyPopUpParent.SetActive(false);
        CanvasLobbyController.instance.CheckQuestIcon();
        CanvasLobbyController.instance.FillLobbyText();
    }

    private void ConfirmBuyWebService()
    {
        // ConectingBool is raised before the request, so a second confirm while one is pending
        // sends nothing. Items go out by their market id and slot, equipment by the element's own
        // ID.
        if (!DataManager.instance.ConectingBool)
        {
            DataManager.instance.ConectingBool = true;
            // The element type string picks the endpoint; anything not essence, object or omamori
            // is bought as equipment.
            if (ActElementBuy.GetElementType() == EquipType.Essence.ToString())
            {
                ServerController.instance.BuyEssence((int)_Markets[(int)ActMarket].Elements[ActPosBuy].id, _Markets[(int)ActMarket].Elements[ActPosBuy].slot);
            }
            else if (ActElementBuy.GetElementType() == EquipType.Object.ToString()) //Potion
            {
                ServerController.instance.BuyPotion((int)_Markets[(int)ActMarket].Elements[ActPosBuy].id, _Markets[(int)ActMarket].Elements[ActPosBuy].slot);
            }
            else if (ActElementBuy.GetElementType() == EquipType.Omamori.ToString()) //Omamori
            {
                ServerController.instance.BuyOmamoris((int)_Markets[(int)ActMarket].Elements[ActPosBuy].id, _Markets[(int)ActMarket].Elements[ActPosBuy].slot);
            }
            else
            {
                ServerController.instance.BuyEquipment(_Markets[(int)ActMarket].Elements[ActPosBuy]._Element.ID);
            }
        }
    }

    #region Actualize Service

    /// <summary>
    /// Actualize Market
    /// </summary>
    public void ActualizeMarket()
    {
        // Fills the refresh popup before showing it: price text at child path 1/0/0, coin icon at
        // 1/0/1. The equipment market pays in Magatama and every other market in Gold, as
        // ConfirmActualizeMarket checks; the price turns red when the balance is lower, e.g. price
        // 50 with 40 mons.
        ConfirmUpdatePopUp.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = _Markets[(int)ActMarket].PriceActualize.ToString();
        if (ActMarket == TypeMarket.Equip)
        {
            ConfirmUpdatePopUp.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/" + CoinType.Magatama.ToString());
            if (_Markets[(int)ActMarket].PriceActualize > DataManager.instance.loginModel.magatamas)
                ConfirmUpdatePopUp.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.red;
            else
                ConfirmUpdatePopUp.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
        }
        else
        {
            ConfirmUpdatePopUp.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/" + CoinType.Gold.ToString());
            if (_Markets[(int)ActMarket].PriceActualize > DataManager.instance.loginModel.mons)
                ConfirmUpdatePopUp.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.red;
            else
                ConfirmUpdatePopUp.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
        }
        ConfirmUpdatePopUp.SetActive(true);
    }

    /// <summary>
    /// Confirm buy update
    /// </summary>
    public void ConfirmActualizeMarket()
    {
        // Rechecks the balance at confirm time; a short balance shows the same warning codes as
        // ConfirmBuy, (1, 0) for magatamas and (1, 2) for mons.
        if (ActMarket == TypeMarket.Equip)
        {
            if (_Markets[(int)ActMarket].PriceActualize <= DataManager.instance.loginModel.magatamas)
                ServiceUpdate();
            else
                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 0);  
        }
        else
        {
            if (_Markets[(int)ActMarket].PriceActualize <= DataManager.instance.loginModel.mons)
                ServiceUpdate();
            else
                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 2);
        }
    }
    /// <summary>
    /// Send Service
    /// </summary>
    private void ServiceUpdate()
    {
        // Uses the same fetch calls as OpenMarket but with 1 where OpenMarket passes 0; only the
        // equipment market calls GetOldMan, every other market GetOldWoman.
        if (ActMarket == TypeMarket.Equip)
            ServerController.instance.GetOldMan(1);
        else
            ServerController.instance.GetOldWoman(1);
    }
    /// <summary>
    /// End Service
    /// </summary>
    private void EndActualize()
    {
        // Handles the refresh reply: updates balances, clears the rows, and drops the fetch flag
        // of the current seller market so OpenMarket requests the new list instead of reusing the
        // cached one.
        FillDataMoney();
        WebServiceController.instance.ConectingFalse();
        Deleteicons();
        IDActualMarket = -1;
        if (ActMarket == TypeMarket.Equip)
            EquipmentService = false;
        else
            if ((int)ActMarket == 0)
            ObjectsService = false;

        // IDActualMarket was set to -1 above, so OpenMarket accepts the same id.
        OpenMarket((int)ActMarket);
        ConfirmUpdatePopUp.SetActive(false);
    }

    /// <summary>
    /// Close actualize popup
    /// </summary>
    public void CloseActualizePopup()
    {
        ConfirmUpdatePopUp.SetActive(false);
    }

    /// <summary>
    /// Actualize market every 6 clock AM
    /// </summary>
    private void ActualizeAutomaticatly()
    {
        // Runs 3 s after the countdown reaches zero. Only while the current market is Equip or
        // index 0 does it clear both fetch flags, so both seller lists are fetched again on their
        // next open, and reopen the current market. In any other market Actualizing stays true
        // until an OpenMarket passes its guard, so the countdown text stays frozen until then.
        if (ActMarket == TypeMarket.Equip || (int)ActMarket == 0)
        {
            EquipmentService = false;
            ObjectsService = false;
            IDActualMarket = -1;
            Deleteicons();
            OpenMarket((int)ActMarket);
            Actualizing = false;
        }
    }


    #endregion


    #endregion


    #region Change markets

    /// <summary>
    /// Switches the visible market; other ids do nothing. Each case calls CheckLastMarket with the
    /// old ActMarket before anything overwrites it, so the view being left is torn down. Cases 0
    /// and 1 show the seller view and rebuild rows, 2 the chest view and 3 the magatama store.
    /// </summary>
    public void ChangeMarket(int id)
    {
        switch (id)
        {
            case 0:
                CheckLastMarket((int)ActMarket);
                // Seller art comes from _Markets[1] for this market and from _Markets[0] for the
                // next one; ActMarket is set to the shown market only afterwards.
                ChangeSeller(1);
                SellerGO.SetActive(true);
                ObjectsGO.SetActive(true);
                MagatamaGO.SetActive(false);
                Magatama3DGO.SetActive(false);
                BackgroundGO.SetActive(true);
                ActMarket = TypeMarket.Object;
                FillDataMoney();
                // ActMarket is set above because the coroutine reads _Markets[(int)ActMarket]
                // before its first yield.
                StartCoroutine(InitButtons());
                ChestGO.SetActive(false);
                break;
            case 1:
                CheckLastMarket((int)ActMarket);
                ChangeSeller(0);
                ChestGO.SetActive(false);
                SellerGO.SetActive(true);
                ObjectsGO.SetActive(true);
                MagatamaGO.SetActive(false);
                Magatama3DGO.SetActive(false);
                BackgroundGO.SetActive(true);
                ActMarket = TypeMarket.Equip;
                FillDataMoney();
                StartCoroutine(InitButtons());
                break;
            case 2:
                FillDataMoney();
                CheckLastMarket((int)ActMarket);
                ChestGO.SetActive(true);
                SellerGO.SetActive(false);
                ObjectsGO.SetActive(false);
                MagatamaGO.SetActive(false);
                Magatama3DGO.SetActive(false);
                BackgroundGO.SetActive(true);
                ActMarket = TypeMarket.Chest;
                break;
            case 3:
                FillDataMoney();
                CheckLastMarket((int)ActMarket);
                ChestGO.SetActive(false);
                SellerGO.SetActive(false);
                ObjectsGO.SetActive(true);
                MagatamaGO.SetActive(true);
                Magatama3DGO.SetActive(false);
                BackgroundGO.SetActive(true);
                ActMarket = TypeMarket.Magatama;
                break;
        }
    }

    /// <summary>
    /// Hides every market view but keeps the background; rows and IDActualMarket stay as they are.
    /// </summary>
    public void CloseMarkets()
    {
        ChestGO.SetActive(false);
        SellerGO.SetActive(false);
        ObjectsGO.SetActive(false);
        MagatamaGO.SetActive(false);
        Magatama3DGO.SetActive(false);
        BackgroundGO.SetActive(true);
    }
    /// <summary>
    /// Tears down the market being left, by its id: seller rows via Deleteicons, the chest store's
    /// icons through _DSC, the magatama store through _MSS; ids outside 0–3 do nothing.
    /// </summary>
    private void CheckLastMarket(int id)
    {
        switch (id)
        {
            case 0:
                Deleteicons();
                break;
            case 1:
                Deleteicons();
                break;
            case 2:
                _DSC.Deleteicons();
                break;
            case 3:
                _MSS.CloseMagatamaStore();
                break;
        }
    }
    /// <summary>
    /// Pool every element
    /// </summary>
    private void InitPages()
    {
        // Six elements per page, rounded up: 13 elements give 3 pages, 6 give 1; StartScroll gets
        // the last page index and vertical scrolling is off with one page. With no elements Pages
        // is 0 and StartScroll gets -1.
        int Pages = Mathf.CeilToInt(_Markets[(int)ActMarket].Elements.Count / 6f);
        for (int i = 0; i < Pages; i++)
        {
            GameObject temp = Instantiate(Page);
            temp.transform.SetParent(Content.transform);
            temp.transform.localPosition = new Vector3(temp.transform.position.x, temp.transform.position.y, 0);
            temp.transform.localScale = new Vector3(1, 1, 1);
            ListPages.Add(temp);
        }
        HSSContent.SetActive(true);
        HSS.StartScroll(Pages-1);
        if (Pages == 1)
        {
            HSSContent.GetComponent<ScrollRect>().vertical = false;
        }
        else
        {
            HSSContent.GetComponent<ScrollRect>().vertical = true;
        }
    }

    /// <summary>
    /// Builds one row per three elements, rounded up: 7 elements give 3 rows, the last filling only
    /// slot 0 because the inner loop stops when position reaches the count. Each slot gets its
    /// element, price and index, the index BuyObject later uses, and the type string picks the Init
    /// call. Footer input is off during the build, one row appears per 0.025 s, and after the loop
    /// the tutorial check, the scroll nudge and InvokingFalse follow.
    /// </summary>
    private IEnumerator InitButtons()
    {
        int valueMax = Mathf.CeilToInt(_Markets[(int)ActMarket].Elements.Count / 3f);
        int position = 0;

        bool equipment = false;
        CanvasLobbyController.instance._footer.SetInputFooter(false);
        for (int i = 0; i < valueMax; i++)
        {
            GameObject ButtonTemp = Instantiate(ElementButton);
            ButtonTemp.transform.SetParent(Content.transform);
            ButtonTemp.transform.position = Content.transform.position;
            ButtonTemp.transform.localScale = new Vector3(1, 1, 1);
            for (int j = 0; j < 3 && position < _Markets[(int)ActMarket].Elements.Count; j++)
            {
                ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().Element = _Markets[(int)ActMarket].Elements[position]._Element;
                ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().Price = _Markets[(int)ActMarket].Elements[position].Price;
                ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().Position = position;
                if (_Markets[(int)ActMarket].Elements[position]._Element.GetElementType() == EquipType.Object.ToString())
                {
                    ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().InitButtonObject(_Markets[(int)ActMarket].Elements[position]);
                }
                else if (_Markets[(int)ActMarket].Elements[position]._Element.GetElementType() == EquipType.Essence.ToString())
                {
                    ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().InitButtonEssence(_Markets[(int)ActMarket].Elements[position]);
                }
                else if (_Markets[(int)ActMarket].Elements[position]._Element.GetElementType() == EquipType.Omamori.ToString())
                {
                    ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().InitButtonOmamori(_Markets[(int)ActMarket].Elements[position]);
                }
                else
                {
                    equipment = true;
                    ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().InitButtonEquipment(_Markets[(int)ActMarket].Elements[position]);
                }
                position++;
            }
            // Rows go into ListPages so Deleteicons, directly or through CheckLastMarket, destroys
            // them.
            ListPages.Add(ButtonTemp);
            yield return new WaitForSeconds(0.025f);
        }
        
        if(equipment && OnboardingController.instance.OBState == OnBoardingState.FuseTutorial)
            OnboardingController.instance.PHC.CheckFuseTutorialState();
        CheckMoving();
        // Invoking stays true 0.25 s past the build, still blocking OpenMarket.
        Invoke("InvokingFalse", 0.25f);
        yield break;
    }
    /// <summary>
    /// Ends the guard raised in OpenMarket and restores the footer input turned off when
    /// InitButtons began.
    /// </summary>
    private void InvokingFalse()
    {
        CanvasLobbyController.instance._footer.SetInputFooter(true);
        Invoking = false;
    }

    /// <summary>
    /// Requests one scroll animation at the end of the next row build.
    /// </summary>
    public void SetMovingScroll()
    {
        Moving = true;
    }

    /// <summary>
    /// Moves Content's anchor to 20% of screen height over 0.5 s, e.g. 384 px on a 1920 px screen,
    /// then clears Moving so it runs once per request.
    /// </summary>
    private void CheckMoving()
    {
        if (Moving)
        {
            Content.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, Screen.height * 0.2f), 0.5f);
            Moving = false;
        }
    }

    #endregion
    /// <summary>
    /// Destroys every row or page and empties the list; Unity's Destroy takes effect at the end of
    /// the frame, but the references are dropped at once.
    /// </summary>
    public void Deleteicons()
    {
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(ListPages[i]);
        }
        ListPages.Clear();
        ListPages = new List<GameObject>();
    }
}
