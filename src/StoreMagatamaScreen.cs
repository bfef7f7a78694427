/*
 * Builds the magatama store screen from the purchase lists held in DataManager.loginModel and
 * shows the player's corruption level and progress. OnEnable schedules InitStore, which merges
 * subscriptions and magatama packs into one offer list, fills scroll rows with three offers each,
 * and updates the corruption bars and texts. A button press passes an offer id to OpenScreenBuy,
 * which picks the offer and fills the confirm panel. BuyMagatama sends one server request, and the
 * BuyMagatama event rebuilds the whole store. A separate benefits panel lists per-level benefits
 * on two-entry pages, built when opened and destroyed when closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class StoreMagatamaScreen : MonoBehaviour
{
    [Header("ScrollOffers")]
    public GameObject ElementButton;
    public GameObject Page;

    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject HSSContent;

    /// <summary>
    /// Snap scroller driven with a page count (InitPages) or a starting page (InitPagesBenefits).
    /// </summary>
    public VerticalScrollSnap HSS;
    public List<GameObject> ListButtons;

    [Header("ScrollBenefits")]
    public GameObject ElementButtonBenefits;
    public GameObject PageBenefits;

    public List<GameObject> ListPagesBenefits;
    public GameObject ContentBenefits;
    public GameObject HSSContentBenefits;

    public VerticalScrollSnap HSSBenefits;

    [Header("Equipment")]
    public EquipController EC;

    [Header("MagatamaOffers")]
    public List<MagatamaOffers> _MagatamaOffers;
    public TextMeshProUGUI[] TextCorrupted;

    [Header("Benefits")]

    //List with Benefits
    bool BenefitActivate = false;
    public List<Benefits> _Benefits;

    public GameObject BenefitsGO;
    public Text _CurrentBenefits;

    [Header("BarEXP")]
    public Image CorruptedEXP;
    public Image CorruptedEXPBenefits;

    [Header("ConfirmBuy")]
    public GameObject ConfirmBuyGO;
    /// <summary>
    /// Index into _MagatamaOffers chosen by OpenScreenBuy and read by the confirm and buy methods.
    /// </summary>
    int ActualOffer;

    [Header("Bars")]
    public GameObject BarMagatamaVIP;


    public UnityAction BuyMagatamaWS;
    // Start is called before the first frame update
    void Start()
    {
        // The handler rebuilds the store once the server reports a finished purchase.
        BuyMagatamaWS = new UnityAction(EndMagatamaListener);
        EventManager.StartListening("BuyMagatama", BuyMagatamaWS);
    }

    void InitStore()
    {
        // Offers must be filled before InitButtons reads _MagatamaOffers; the coroutine then adds
        // rows over several frames while the corruption texts are set at once.
        FillMagatamaOffers();
        StartCoroutine(InitButtons());
        FillCorruptionData();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // The build is delayed 0.05 s after each enable instead of running straight away in
        // OnEnable.
        Invoke("InitStore", 0.05f);
    }

    #region ScrollOffers

    /// <summary>
    /// Rebuilds the offer list from scratch, with subscriptions first and magatama packs after
    /// them. This order fixes which button maps to which index.
    /// </summary>
    void FillMagatamaOffers()
    {
        _MagatamaOffers.Clear();

        //Crate temporal offer data list

        for (int i = 0; i < DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list.Count; i++)
        {
            MagatamaOffers offer = new MagatamaOffers();
            // Subscription ids are stored with 50 added; BuyMagatama subtracts it again for
            // Temporal offers to get the server id.
            offer.IDOffer = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].id + 50;
            offer.Description = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].description;
            offer.isHot = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].is_hot;
            offer.Title = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].name;
            offer.Price = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].price;
            // A subscription's basic amount is daily amount times days, e.g. 10 a day for 30 days
            // gives 300.
            offer.NumberMagatamaBasic = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].daily_gems_quantity * DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].days;
            offer.NumberMagatamaTotal = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].total_gems_quantity;
            offer.NumberDays = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].days;
            offer.Temporal = true;
            offer.CursedPoint = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].vip_points;
            offer.isBuyed = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].is_buyed;
            offer.DaysRemaining = DataManager.instance.loginModel.in_app_purchase_list.product_subscription_list[i].remaining_days;
            _MagatamaOffers.Add(offer);
        }
        //Crate temporal offer data list
        for (int i = 0; i < DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list.Count; i++)
        {
            MagatamaOffers offer = new MagatamaOffers();
            offer.IDOffer = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].id;
            offer.Description = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].description;
            offer.isHot = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].is_hot;
            offer.Title = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].name;
            offer.Price = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].price;
            offer.NumberMagatamaBasic = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].quantity;
            offer.NumberMagatamaTotal = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].total_quantity;
            offer.NumberDays = 0;
            offer.Temporal = false;
            offer.CursedPoint = DataManager.instance.loginModel.in_app_purchase_list.product_magatama_list[i].vip_points;
            _MagatamaOffers.Add(offer);
        }
    }

    /// <summary>
    /// Loads the equipment model and dresses it from the first five player elements. Equipped
    /// elements of type id 5 are skipped, and the weapon is equipped last.
    /// </summary>
    public void Equipment()
    {
        EC.InitEquip("Magatama");

        for (int i = 0; i < 5; i++)
        {
            if (AppController.instance._Elements[i]._Equipped && AppController.instance._Elements[i].GetTypeID() != 5)
            {
                EC.EquipElement(AppController.instance._Elements[i].GetTypeID(), AppController.instance._Elements[i].IDObject, AppController.instance._Elements[i].SET);
                EC.ChangeMaterialArmour(i, AppController.instance._Elements[i].GetElementType(), AppController.instance._Elements[i].IDResources, AppController.instance._Elements[i].SET);
            }
        }
        EC.EquipWeapon();
    }

    /// <summary>
    /// Intantiate pages
    /// </summary>
    void InitPages()
    {
        // One page per six offers, rounded up, e.g. 7 offers gives 2 pages.
        int ValueMax = Mathf.CeilToInt(_MagatamaOffers.Count / 6f);
        for (int i = 0; i < ValueMax; i++)
        {
            GameObject PageTemp = Instantiate(Page);
            PageTemp.transform.SetParent(Content.transform);
            PageTemp.transform.localPosition = new Vector3(PageTemp.transform.position.x, PageTemp.transform.position.y, 0.0f);
            PageTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            ListPages.Add(PageTemp);
        }
        HSSContent.SetActive(true);
        HSS.StartScroll(ValueMax);
    }

    /// <summary>
    /// Function that init the buttons inside the paginator with all magatama offers
    /// </summary>
    IEnumerator InitButtons()
    {
        // One row per three offers, rounded up. With 7 offers, 3 rows are created and the last row
        // shows one offer and hides two slots.
        int ValueMax = Mathf.CeilToInt(_MagatamaOffers.Count / 3f);
        int position = 0;
        for (int i = 0; i < ValueMax; i++)
        {
            GameObject ButtonTemp = Instantiate(ElementButton);
            ButtonTemp.transform.SetParent(Content.transform);
            ButtonTemp.transform.position = Content.transform.position;
            ButtonTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            ButtonTemp.GetComponent<GenericMarketButton>().InitMagatamaType(); //RowContainer
            for (int j = 0; j < 3; j++) //3 buttons per page
            {
                //Comprobar si hay offers en esa posicion
                if (position < _MagatamaOffers.Count)
                {
                    // Buttons are added in the same order as _MagatamaOffers, so a ListButtons
                    // index equals the offer index that OpenScreenBuy relies on.
                    ButtonTemp.transform.GetChild(0).transform.GetChild(j).GetComponent<ObjectMarketplace>().InitMagatamaStore(_MagatamaOffers[position]);
                    ListButtons.Add(ButtonTemp.transform.GetChild(0).transform.GetChild(j).gameObject);
                    position++;
                }
                else
                {
                    ButtonTemp.transform.GetChild(0).transform.GetChild(j).gameObject.SetActive(false);
                }
            }

            // Rows are kept in ListPages so Deleteicons can destroy them, and the buttons inside
            // them with them.
            ListPages.Add(ButtonTemp);
            // Yields between rows so a long offer list is built across frames.
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// Calcular la suma total entre las magatamas que da y las extra de VIP
    /// </summary>
    /// <param name="pos"></param>
    void CalculeTotalMagatama(int pos)
    {
        // A Temporal offer's total is basic times days; the VIP total is that total times the
        // player's bonus percentage, floored. For example, 300 with a bonus of 1.5 gives 450.
        if (_MagatamaOffers[pos].Temporal)
        {
            _MagatamaOffers[pos].NumberMagatamaTotal = _MagatamaOffers[pos].NumberMagatamaBasic * _MagatamaOffers[pos].NumberDays;
        }
        else
        {
            _MagatamaOffers[pos].NumberMagatamaTotal = _MagatamaOffers[pos].NumberMagatamaBasic;
        }

        _MagatamaOffers[pos].NumberMagatamaTotalVIP = Mathf.FloorToInt(_MagatamaOffers[pos].NumberMagatamaTotal * DataManager.instance.PlayerExp.CorruptedEXP._VIP.PercentageBonus);
    }

    void FillCorruptionData()
    {
        ChangeBarCorrupted();

        TextCorrupted[0].text = "Corruption Level : " + (DataManager.instance.PlayerExp.CorruptedEXP._LVL).ToString();
        // From level 20 on, the next-level line is left empty; below it, e.g. 150 of 200 at level
        // 3 reads "50 for corruption Level 4".
        if (DataManager.instance.PlayerExp.CorruptedEXP._LVL >= 20)
            TextCorrupted[1].text = string.Empty;
        else
            TextCorrupted[1].text = (DataManager.instance.PlayerExp.CorruptedEXP.NextEXP - (DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP)).ToString() + " for corruption Level " + (DataManager.instance.PlayerExp.CorruptedEXP._LVL + 1).ToString();
        TextCorrupted[2].text = DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP + "/" + DataManager.instance.PlayerExp.CorruptedEXP.NextEXP;
    }

    #endregion

    #region ScrollBenefits

    void InitPagesBenefits()
    {
        // One page per two benefits, rounded up, e.g. 20 benefits gives 10 pages.
        int ValueMax = Mathf.CeilToInt(_Benefits.Count / 2f);
        for (int i = 0; i < ValueMax; i++)
        {
            GameObject PageTemp = Instantiate(PageBenefits);
            PageTemp.transform.SetParent(ContentBenefits.transform);
            PageTemp.transform.localPosition = new Vector3(PageTemp.transform.position.x, PageTemp.transform.position.y, 0.0f);
            PageTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            ListPagesBenefits.Add(PageTemp);
        }
        HSSContentBenefits.SetActive(true);

        // Picks the starting page for the player's level, counted from the end because benefits
        // are laid out in reverse. With 10 pages and level 5: floor(6/2) = 3, then 10 - 1 - 2 = 7.
        // Results below zero are clamped to the first page.
        int value = Mathf.FloorToInt((DataManager.instance.PlayerExp.CorruptedEXP._LVL + 1) / 2f);
        value = ListPagesBenefits.Count - 1 - (value - 1);
        if (value < 0)
            value = 0;
        HSSBenefits.StartScroll(value);
    }

    /// <summary>
    /// Places benefit i into slot i % 2 of page Count - 1 - floor(i / 2), so the first two benefits
    /// land on the last page. This needs InitPagesBenefits to have filled ListPagesBenefits first.
    /// </summary>
    IEnumerator InitButtonsBenefits()
    {
        int position = 0;
        for (int i = 0; i < _Benefits.Count; i++)
        {
            int MagatamaPosition = Mathf.FloorToInt(position / 2f);
            MagatamaPosition = ListPagesBenefits.Count - 1 - MagatamaPosition;
            GameObject ButtonTemp = Instantiate(ElementButtonBenefits);
            ButtonTemp.transform.SetParent(ListPagesBenefits[MagatamaPosition].transform.GetChild(position % 2));
            ButtonTemp.transform.position = ListPagesBenefits[MagatamaPosition].transform.GetChild(position % 2).position;
            ButtonTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            ButtonTemp.transform.GetChild(0).GetComponent<Text>().text = " Comprar de resistencia diaria " + _Benefits[i].DailyArena.ToString() +
                                                                         "\nPases al dia Asalto: " + _Benefits[i].DailyAssault.ToString() +
                                                                         "\nReinicio de Dungeons al día: " + _Benefits[i].DailyDungeonsReset.ToString() +
                                                                         "\nUso de Toque de Midas al día: " + _Benefits[i].DailyMidas.ToString() +
                                                                         "\nReinicio Desafío Arena al día: " + _Benefits[i].DailyArena.ToString() +
                                                                         "\nAumento Estados en Arena: " + _Benefits[i].ExtraStat.ToString() + "%\n";


            ButtonTemp.transform.GetChild(1).GetComponent<Text>().text = "Corruption Level " + _Benefits[i].Level.ToString();
            // The highlight assumes benefit i belongs to level i + 1.
            if (DataManager.instance.PlayerExp.CorruptedEXP._LVL == i + 1)
                ButtonTemp.transform.GetChild(2).gameObject.SetActive(true);

            position++;
            yield return new WaitForSeconds(0.005f);
        }
    }

    /// <summary>
    /// Pages must exist before the button coroutine starts, because it parents buttons into
    /// ListPagesBenefits.
    /// </summary>
    public void OpenBenefits()
    {
        BenefitsGO.SetActive(true);
        InitPagesBenefits();
        StartCoroutine(InitButtonsBenefits());
        ActualizeCurrentBenefits();
        FillCorruptionDataBenefits();
    }

    void FillCorruptionDataBenefits()
    {
        ChangeBarCorrupted();

        TextCorrupted[3].text = "Corruption Level : " + (DataManager.instance.PlayerExp.CorruptedEXP._LVL).ToString();
        if (DataManager.instance.PlayerExp.CorruptedEXP._LVL >= 20)
            TextCorrupted[4].text = string.Empty;
        else
            TextCorrupted[4].text = (DataManager.instance.PlayerExp.CorruptedEXP.NextEXP - (DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP)).ToString() + " for corruption Level " + (DataManager.instance.PlayerExp.CorruptedEXP._LVL + 1).ToString();
        TextCorrupted[5].text = DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP + "/" + DataManager.instance.PlayerExp.CorruptedEXP.NextEXP;
    }

    public void CloseMagatamaStore()
    {
        Deleteicons();
    }

    /// <summary>
    /// Detaches every page from the benefits scroller, destroys as many as ListPagesBenefits
    /// counts, and then starts a fresh list for the next opening.
    /// </summary>
    void DeleteIconsBenefits()
    {
        GameObject[] arrayChild;
        HSSBenefits.RemoveAllChildren(out arrayChild);
        for (int i = 0; i < ListPagesBenefits.Count; i++)
        {
            Destroy(arrayChild[i]);
        }
        ListPagesBenefits = new List<GameObject>();
    }

    #endregion

    /// <summary>
    /// Destroys every row built by InitButtons. The buttons are children of those rows, so
    /// ListButtons only needs emptying.
    /// </summary>
    public void Deleteicons()
    {
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(ListPages[i]);
        }
        ListPages.Clear();
        ListPages = new List<GameObject>();

        ListButtons.Clear();
        ListButtons = new List<GameObject>();
    }

    void ChangeBarCorrupted()
    {
        // Float division gives the fill fraction, e.g. 150 of 200 gives 0.75. The same value is
        // used for both store and benefits bars.
        float percentage = ((float)DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP / (float)DataManager.instance.PlayerExp.CorruptedEXP.NextEXP);
        CorruptedEXP.fillAmount = percentage;
        CorruptedEXPBenefits.fillAmount = percentage;
    }

    void ActualizeCurrentBenefits()
    {
        // The benefit for level n is at index n - 1, e.g. level 3 reads _Benefits[2].
        int benefitID = DataManager.instance.PlayerExp.CorruptedEXP._LVL - 1;
        _CurrentBenefits.GetComponent<Text>().text = " Comprar de resistencia diaria " + _Benefits[benefitID].DailyArena.ToString() +
                                                                    "\nPases al dia Asalto: " + _Benefits[benefitID].DailyAssault.ToString() +
                                                                    "\nReinicio de Dungeons al día: " + _Benefits[benefitID].DailyDungeonsReset.ToString() +
                                                                    "\nUso de Toque de Midas al día: " + _Benefits[benefitID].DailyMidas.ToString() +
                                                                    "\nReinicio Desafío Arena al día: " + _Benefits[benefitID].DailyArena.ToString() +
                                                                    "\nAumento Estados en Arena: " + _Benefits[benefitID].ExtraStat.ToString() + "%\n";
    }

    /// <summary>
    /// Close BenefitsScreen
    /// </summary>
    public void ClosebenefitsScreen()
    {
        DeleteIconsBenefits();
        BenefitsGO.SetActive(false);
    }

    #region MagatamaStore

    void ActualizeConfirmData()
    {
        TextCorrupted[6].text = "Bonus Magatama ";
        if (_MagatamaOffers[ActualOffer].Temporal)
            TextCorrupted[7].text = "Diary Magatama x " + _MagatamaOffers[ActualOffer].NumberDays.ToString();
        else
            TextCorrupted[7].text = "Magatamas";

        TextCorrupted[8].text = (_MagatamaOffers[ActualOffer].CursedPoint).ToString();
        // The bonus shown is total minus basic, e.g. a total of 120 with a basic of 100 shows 20.
        TextCorrupted[9].text = (_MagatamaOffers[ActualOffer].NumberMagatamaTotal - _MagatamaOffers[ActualOffer].NumberMagatamaBasic).ToString();
        TextCorrupted[10].text = (_MagatamaOffers[ActualOffer].NumberMagatamaBasic).ToString();
        TextCorrupted[11].text = (_MagatamaOffers[ActualOffer].NumberMagatamaTotal).ToString();
        // Shows the experience the player would have after the purchase, with the current
        // threshold written next to it.
        TextCorrupted[13].text = (DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP + _MagatamaOffers[ActualOffer].CursedPoint).ToString();
        TextCorrupted[14].text = "/" + (DataManager.instance.PlayerExp.CorruptedEXP.NextEXP).ToString();

        CalculateNextLevel();

        TextCorrupted[15].text = _MagatamaOffers[ActualOffer].Title;

        FillBarLevelVIP();
    }

    /// <summary>
    /// The level-up line appears only when the projected experience is strictly above NextEXP, so
    /// landing exactly on it shows nothing.
    /// </summary>
    void CalculateNextLevel()
    {
        if (DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP + _MagatamaOffers[ActualOffer].CursedPoint > DataManager.instance.PlayerExp.CorruptedEXP.NextEXP)
        {
            TextCorrupted[12].text = "You will earn Cursed " + GetLevelEarned() + " !!";
        }
        else
        {
            TextCorrupted[12].text = string.Empty;
        }
    }

    /// <summary>
    /// Walks adjacent pairs of all_vip_list and returns the lower entry's level when the offer's
    /// points lie strictly between two min_vip_points. With thresholds 0, 100, 300 and 150 points,
    /// it returns the level of the entry at index 1. A value equal to a threshold, or beyond the
    /// last one, returns 0. Only the offer's points are compared, not the player's total.
    /// </summary>
    int GetLevelEarned()
    {
        for (int i = 1; i < DataManager.instance.loginModel.all_vip_list.Count; i++)
        {
            if (_MagatamaOffers[ActualOffer].CursedPoint < DataManager.instance.loginModel.all_vip_list[i].min_vip_points && _MagatamaOffers[ActualOffer].CursedPoint > DataManager.instance.loginModel.all_vip_list[i-1].min_vip_points)
            {
                return DataManager.instance.loginModel.all_vip_list[i - 1].level;
            }
        }
        return 0;
    }

    void FillBarLevelVIP()
    {
        // The first child shows the projected fill and the second the current fill, e.g. 180/200 =
        // 0.9 over 150/200 = 0.75.
        BarMagatamaVIP.transform.GetChild(0).GetComponent<Image>().fillAmount = (float)(DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP + _MagatamaOffers[ActualOffer].CursedPoint) / (float)DataManager.instance.PlayerExp.CorruptedEXP.NextEXP;
        BarMagatamaVIP.transform.GetChild(1).GetComponent<Image>().fillAmount = (float)DataManager.instance.PlayerExp.CorruptedEXP.TotalEXP / (float)DataManager.instance.PlayerExp.CorruptedEXP.NextEXP;
    }

    public void OpenScreenBuy(int id)
    {
        // The last button whose id matches wins. If none matches, ActualOffer keeps its previous
        // value.
        for (int i = 0; i < ListButtons.Count; i++)
        {
            if (ListButtons[i].GetComponent<ObjectMarketplace>().IDMagatama == id)
            {
                ActualOffer = i;
            }
        }
        ConfirmBuyGO.SetActive(true);
        ActualizeConfirmData();
    }

    public void CancelConfirm()
    {
        ConfirmBuyGO.SetActive(false);
    }

    /// <summary>
    /// Set after the first BuyMagatama call and cleared only in EndMagatamaListener, so further
    /// taps send no new request until the BuyMagatama event arrives.
    /// </summary>
    bool ConfirmMagatama;
    public void BuyMagatama()
    {
        int realIDMagatama = _MagatamaOffers[ActualOffer].IDOffer;
        if (_MagatamaOffers[ActualOffer].Temporal)
        {
            realIDMagatama -= 50;
        }

        if (!ConfirmMagatama)
        {
            if (!_MagatamaOffers[ActualOffer].Temporal)
            {
                //Buy MagatamaPackage
                ServerController.instance.BuyMagatama(realIDMagatama);
            }
            else
            {
                //Buy Subscription Package
                if (!_MagatamaOffers[ActualOffer].isBuyed)
                    ServerController.instance.BuySubscription(realIDMagatama);
                else
                    PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Subscription product already bought", 3);
            }

            ConfirmMagatama = true;
        }
    }

    /// <summary>
    /// Destroys the old rows before InitStore rebuilds them, so rows are not duplicated. It then
    /// reopens the buy path and refreshes the market's money display.
    /// </summary>
    void EndMagatamaListener()
    {
        Deleteicons();
        Database.instance.FillDataPlayer();
        InitStore();
        ConfirmMagatama = false;
        CancelConfirm();
        CanvasLobbyController.instance._market.FillDataMoney();
    }

    #endregion
}

/// <summary>
/// Plain data for one store entry, filled by FillMagatamaOffers and shown by ObjectMarketplace and
/// the confirm panel.
/// </summary>
[System.Serializable]
public class MagatamaOffers
{
    //Information Offer buyed
    public int IDOffer;
    /// <summary>
    /// isHot, Price and Description are copied from the server and passed on through
    /// InitMagatamaStore.
    /// </summary>
    public bool isHot;
    public string Title;
    public string Description;
    public float Price;
    public int CursedPoint;
    public int NumberMagatamaBasic;
    public int NumberMagatamaTotal;
    /// <summary>
    /// Only CalculeTotalMagatama sets this value.
    /// </summary>
    public int NumberMagatamaTotalVIP;
    /// <summary>
    /// True for subscription offers; it selects the -50 id offset, the subscription request and the
    /// day-based confirm text.
    /// </summary>
    public bool Temporal;
    public int NumberDays;
    /// <summary>
    /// isBuyed and DaysRemaining are filled only for subscriptions, so packs keep the defaults
    /// false and 0.
    /// </summary>
    public bool isBuyed;
    public int DaysRemaining;
}
