/*
 * Runs a chest store screen: it fetches the chest catalogue, builds one card per chest from
 * DataManager.instance.getChestStoreModel, counts down free-attempt timers, and carries a purchase
 * across a scene load. In the lobby, OnEnable asks ServerController for the catalogue, and the
 * "GetChestWS" event then runs FillChestInfo. BuyChest stores the chosen id and quantity in
 * DataManager. ConfirmBuy checks funds and loads the store scene with _chest_type set to Normal.
 * The instance there calls BuyChestNewScene from OnEnable, and the "GetDropBuyChestWS" event runs
 * BuyObjectsDrop, which hands three dropped elements at a time to the ShopCrateController.
 */
#pragma warning disable CS0618
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The same component serves two roles, chosen by the Lobby flag: a lobby instance lists chests and
/// starts purchases, and a store-scene instance opens the bought chests.
/// </summary>
public class DemoStoreController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null for anything that reads it before the
    /// first Start has run.
    /// </summary>
    public static DemoStoreController instance;

    /// <summary>
    /// Receives the opened chests three elements per BuyChest call. Its EndShopBool stops
    /// BuyObjectNext from opening further batches.
    /// </summary>
    public ShopCrateController SCC;

    //chest
    bool Cooldown = false;

    /// <summary>
    /// Made visible by FillChestInfo. ResetStore and CheckInitCursedReclaim hide it again.
    /// </summary>
    public GameObject ChestGO;
    public GameObject ReclaimCursedGO;

    /// <summary>
    /// Seconds taken off each free-attempt timer per FixedUpdate. It is read from
    /// Time.fixedDeltaTime once in Start, so later changes to the fixed timestep are not picked up.
    /// </summary>
    float speed;

    //UI
    bool cooldown = false;

    [Header("WebService")]
    public UnityAction GetChest;
    public UnityAction GetBuyChest;

    //Chets Info
    [Header("Chest Info")]
    bool BuyOnlyOne;
    /// <summary>
    /// Counts the batches of three elements already handed to SCC in a ten-chest purchase, and so
    /// selects the next slice of _DropedElements. It runs from 0 to 10 and is reset by
    /// BuyObjectNext and ContinueRewardFunction.
    /// </summary>
    int NumberChestOpened= 0;
    /// <summary>
    /// Skip button, shown while a ten-chest purchase is being opened batch by batch.
    /// </summary>
    public GameObject SKIP;
    public GameObject WarningGO;
    /// <summary>
    /// Written by CheckPrice and sent to the server by BuyChestNewScene, so the server learns
    /// whether this purchase uses a free attempt.
    /// </summary>
    bool IsFREE = false;

    //buttons List
    public List<GameObject> ListButtons;
    /// <summary>
    /// Confirmation panel that OpenConfirmChestBuy fills. Its child 1 holds the chest preview
    /// (child 0), the price row (child 1) and the name (child 2).
    /// </summary>
    public GameObject ConfirmChestBuy;

    //VerticalScroll
    [Header("Vertical Scroll DemoStore")]
    public GameObject Page;
    /// <summary>
    /// Tracks every object instantiated under Content, both pages and chest cards, so that
    /// Deleteicons can destroy all of them.
    /// </summary>
    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject VSSContent;
    /// <summary>
    /// The snap scroller that InitPages positions and that ResetStore empties.
    /// </summary>
    public VerticalScrollSnap VSS;
    /// <summary>
    /// Chest card prefab. Its child 0 carries the ButtonDemoStore component and the labels that
    /// InitButtons fills by child index.
    /// </summary>
    public GameObject ElementButton;

    //Reward

    [Header("Reward")]
    public GameObject RewardGO;
    /// <summary>
    /// Reward icon prefab. InitButtonsReward places one copy of it in each slot under RewardGO.
    /// </summary>
    public GameObject ElementButtonReward;
    public GameObject ContinueReward;

    /// <summary>
    /// Close button, shown again by ContinueRewardFunction once the rewards have been dismissed.
    /// </summary>
    public GameObject Close;

    //menu button
    public bool Lobby = false;
    /// <summary>
    /// Holds the isfree argument of the last BuyChest call. It affects only the price label on the
    /// confirmation panel; the free check for the actual purchase is made again by CheckPrice.
    /// </summary>
    bool tempfree;

    void Start()
    {
        // The first instance to reach Start becomes the shared instance. A later instance destroys
        // its own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy takes effect at the end of the frame, so the rest of Start still runs on
            // this duplicate.
            Destroy(gameObject);
        }
        // Other screens set _chest_type before opening this screen to say what the new instance
        // should do on arrival. Resetting it to None keeps a later Start from doing the same work
        // again.
        switch (DataManager.instance._chest_type)
        {
            // Campaign reward: the server is asked to reclaim the chapter chest. BuyOnlyOne makes
            // the resulting drop open as a single chest of three elements.
            case ChestTypeReclaim.Campaign:
                DataManager.instance._chest_type = ChestTypeReclaim.None;
                BuyOnlyOne = true;
                ServerController.instance.ReclaimChapter(DataManager.instance.ChestCampaign);
                break;
            case ChestTypeReclaim.Cursed:
                // Cursed reward is handled only outside the lobby. It opens the elements already
                // held in _DropedElements straight away, without a server request.
                if (!Lobby)
                {
                    DataManager.instance._chest_type = ChestTypeReclaim.None;
                    BuyOnlyOne = true;
                    BuyObjectsDrop();

                }
                break;
        }

        // Time.fixedDeltaTime is the step that FixedUpdate runs at, so subtracting it on each call
        // tracks real seconds.
        speed = Time.fixedDeltaTime;



        //WebService
        GetChest = FillChestInfo;
        // Listeners are registered in Start, which Unity calls after the first OnEnable. The
        // requests that OnEnable sends are therefore made before these handlers are registered.
        EventManager.StartListening("GetChestWS", GetChest);
        GetBuyChest = BuyObjectsDrop;
        // The server's drop response arrives through this event and opens chests through
        // BuyObjectsDrop.
        EventManager.StartListening("GetDropBuyChestWS", GetBuyChest);

    }

    /// <summary>
    /// Unity calls this each time the object is activated, and on the first activation it runs
    /// before Start.
    /// </summary>
    void OnEnable()
    {
        if (!Lobby)
        {
            // Hides the skip button left over from an earlier ten-chest purchase when a
            // store-scene instance is shown again.
            SKIP.SetActive(false);
        }
        if (Lobby)
        {
            // A lobby instance rebuilds its list on every activation, so prices and timers come
            // fresh from the server.
            InitChests();
        }
        else if (DataManager.instance._chest_type == ChestTypeReclaim.Normal)
        {
            // Normal means ConfirmBuy passed the price check before loading this scene. The
            // purchase is sent again from here with the stored id and quantity.
            BuyChestNewScene();
        }
    }

    /// <summary>
    /// ListButtons holds only objects that are also in ListPages. That is why the buttons are
    /// cleared here but not destroyed, which would destroy them twice. Both lists are then replaced
    /// with new empty instances.
    /// </summary>
    public void Deleteicons()
    {
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(ListPages[i]);
        }
        ListPages.Clear();
        ListButtons.Clear();
        ListPages = new List<GameObject>();
        ListButtons = new List<GameObject>();
    }

    void InitChests()
    {
        // The old cards are removed before the request, so the response builds onto an empty
        // Content.
        Deleteicons();
        ServerController.instance.GetChest();
    }
    void FixedUpdate()
    {
        // FixedUpdate does nothing until InitButtons has added at least one chest with a free
        // option.
        if (ListButtons.Count > 0)
        {
            IEUpdateTime();
        }
    }

    /// <summary>
    /// Handler for "GetChestWS". It runs once DataManager holds the new catalogue, and it shows the
    /// chest panel before the cards are built.
    /// </summary>
    void FillChestInfo()
    {
        ListButtons.Clear();

        ChestGO.SetActive(true);
        StartCoroutine(InitButtons());
    }
    /// <summary>
    /// Builds one page per two chests and starts the scroller on the last page. Vertical scrolling
    /// is turned off when there is only one page.
    /// </summary>
    void InitPages()
    {
        // The count is rounded up so an odd chest still gets a page. For example, 5 chests give
        // Ceil(2.5) = 3 pages, and StartScroll then receives 2.
        int tempPage = (int)Mathf.Ceil((float)DataManager.instance.getChestStoreModel.product_chest_list.Count / 2);
        for (int i = 0; i < tempPage; i++)
        {
            GameObject page = Instantiate(Page);
            page.transform.SetParent(Content.transform);
            // Only z is forced to 0 in local space; the page keeps the x and y it got from
            // instantiation.
            page.transform.localPosition = new Vector3(page.transform.position.x, page.transform.position.y, 0);
            page.transform.localScale = new Vector3(1, 1, 1);
            ListPages.Add(page);
        }
        VSSContent.SetActive(true);
        VSS.StartScroll((tempPage - 1));

        if (tempPage == 1)
        {
            VSSContent.GetComponent<ScrollRect>().vertical = false;

        }
        else
        {
            VSSContent.GetComponent<ScrollRect>().vertical = true;

        }
    }

    /// <summary>
    /// Builds one card per catalogue entry under Content. The only yield is the final yield break,
    /// so the whole loop runs in the same frame as StartCoroutine. Card child indices: 0 holds the
    /// name, 1 the single price (text 1, icon 2), 2 the ten-chest price, 3 the description, 4 the
    /// rarity icons, 5 the timer text and 6 the timer marker.
    /// </summary>
    IEnumerator InitButtons()
    {
        for (int i = 0; i < DataManager.instance.getChestStoreModel.product_chest_list.Count; i++)
        {
            GameObject ButtonTemp = Instantiate(ElementButton);
            ButtonTemp.transform.SetParent(Content.transform);
            ButtonTemp.transform.position = Content.transform.position;
            ButtonTemp.transform.localScale = new Vector3(1, 1, 1);
            ListPages.Add(ButtonTemp);

            ButtonTemp.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[i].name;
            ButtonTemp.transform.GetChild(0).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[i].description;
            // The catalogue id is stored on the card, so the card's button and ChangeFreeState can
            // find this chest again.
            ButtonTemp.transform.GetChild(0).GetComponent<ButtonDemoStore>().ID = DataManager.instance.getChestStoreModel.product_chest_list[i].id;

            //Precio X1
            bool gold = false;
            // A chest counts as priced in gold (mons) when mons_price is above zero. Otherwise the
            // magatama prices are shown, even if they are zero.
            if (DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price > 0)
            {

                gold = true;

            }
            if (gold)
            {
                ButtonTemp.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price.ToString();
                //Precio X10
                ButtonTemp.transform.GetChild(0).transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price_x10.ToString();

                //Icons'
                ButtonTemp.transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/Gold");
                // Both price rows use the same currency icon, so a chest shows one currency for x1
                // and x10.
                ButtonTemp.transform.GetChild(0).transform.GetChild(2).transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/Gold");
            }
            else
            {
                //Precio X1
                ButtonTemp.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price.ToString();
                //Precio X10
                ButtonTemp.transform.GetChild(0).transform.GetChild(2).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price_x10.ToString();

                //Icons'
                ButtonTemp.transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/Magatama");
                ButtonTemp.transform.GetChild(0).transform.GetChild(2).transform.GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/Magatama");
            }

            // There are three rarity slots: the first two show the minimum rarity and the third
            // shows the guaranteed rarity. Each sprite is loaded from Icons/Rarity/ followed by
            // the rarity id.
            ButtonTemp.transform.GetChild(0).transform.GetChild(4).transform.GetChild(1).
                transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance.getChestStoreModel.product_chest_list[i].min_id_equipment_rarity);
            ButtonTemp.transform.GetChild(0).transform.GetChild(4).transform.GetChild(1).
                transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance.getChestStoreModel.product_chest_list[i].min_id_equipment_rarity);
            ButtonTemp.transform.GetChild(0).transform.GetChild(4).transform.GetChild(1).
                transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance.getChestStoreModel.product_chest_list[i].guaranteed_id_equipment_rarity);

            // The frame colours follow the same rarity ids, converted by DataManager.GetColorByID.
            ButtonTemp.transform.GetChild(0).transform.GetChild(4).transform.GetChild(1).
                transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().color = DataManager.instance.GetColorByID(DataManager.instance.getChestStoreModel.product_chest_list[i].min_id_equipment_rarity);
            ButtonTemp.transform.GetChild(0).transform.GetChild(4).transform.GetChild(1).
                transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().color = DataManager.instance.GetColorByID(DataManager.instance.getChestStoreModel.product_chest_list[i].min_id_equipment_rarity);
            ButtonTemp.transform.GetChild(0).transform.GetChild(4).transform.GetChild(1).
                transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().color = DataManager.instance.GetColorByID(DataManager.instance.getChestStoreModel.product_chest_list[i].guaranteed_id_equipment_rarity);
            //Periodic
            if (DataManager.instance.getChestStoreModel.product_chest_list[i].has_free_option && DataManager.instance.getChestStoreModel.product_chest_list[i].count_daily_free_attemps < DataManager.instance.getChestStoreModel.product_chest_list[i].max_daily_free_attemps)
            {
                // The chest has a free option with attempts left. An entry in current_free_attemp
                // means the cooldown before the next free opening is still running.
                if (DataManager.instance.getChestStoreModel.product_chest_list[i].current_free_attemp.Count > 0)
                {
                    // Copies the remaining seconds onto the card; IEUpdateTime counts this copy
                    // down. The catalogue value is left unchanged here.
                    ButtonTemp.transform.GetChild(0).GetComponent<ButtonDemoStore>().Time = DataManager.instance.getChestStoreModel.product_chest_list[i].current_free_attemp[0].remaining_seconds;
                    TimeSpan t = TimeSpan.FromSeconds(DataManager.instance.getChestStoreModel.product_chest_list[i].current_free_attemp[0].remaining_seconds);
                    ButtonTemp.transform.GetChild(0).transform.GetChild(6).gameObject.SetActive(true);
                    // This first label is not zero-padded: 3725 seconds gives "1 : 2 : 5". From
                    // the first FixedUpdate on, ReturnTimeinString replaces it with the padded
                    // form.
                    if (t.Days == 0)
                    {

                        ButtonTemp.transform.GetChild(0).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = t.Hours.ToString() + " : " + t.Minutes.ToString() + " : " + t.Seconds.ToString();
                    }
                    else
                    {
                        // At one day or more only whole days are shown. For example, 90000 seconds
                        // is 1 day and 1 hour and shows "1 Days".
                        ButtonTemp.transform.GetChild(0).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = t.Days.ToString() + " Days";
                    }


                }
                else
                {
                    // No cooldown is running, so the free attempt can be used now: the timer is
                    // hidden and the single price reads "FREE".
                    ButtonTemp.transform.GetChild(0).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = string.Empty;

                    ButtonTemp.transform.GetChild(0).transform.GetChild(6).gameObject.SetActive(false);
                    ButtonTemp.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "FREE";
                    ButtonTemp.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.white;
                    // Marks the card as free; IEUpdateTime then skips it, and the store button
                    // reads the flag.
                    ButtonTemp.transform.GetChild(0).GetComponent<ButtonDemoStore>().isFree = true;

                    // During the MagatamaChestTutorial onboarding state, the label shows "100"
                    // instead of "FREE".
                    if (OnboardingController.instance.OBState == OnBoardingState.MagatamaChestTutorial)
                    {
                        ButtonTemp.transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "100";
                    }

                }
                // Only chests with a free option and attempts left are added, so only these are
                // counted down by IEUpdateTime.
                ListButtons.Add(ButtonTemp);
            }
            else
            {
                // Chests with no free attempt left get no countdown. A remaining wait is shown
                // only when it is at least one day; a shorter wait leaves the label empty.
                ButtonTemp.transform.GetChild(0).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = string.Empty;

                //Periodic timer
                if (DataManager.instance.getChestStoreModel.product_chest_list[i].current_free_attemp.Count > 0 && DataManager.instance.getChestStoreModel.product_chest_list[i].current_free_attemp.Count > 0)
                {
                    TimeSpan t = TimeSpan.FromSeconds(DataManager.instance.getChestStoreModel.product_chest_list[i].current_free_attemp[0].remaining_seconds);
                    if (t.Days != 0)
                    {
                        ButtonTemp.transform.GetChild(0).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = t.Days.ToString() + " Days";
                    }
                }
            }
        }
        // The onboarding check runs after every card exists, so it can find the cards it needs.
        OnboardingController.instance.PHC.CheckStateMagatamaChest();
        yield break;
    }
    /// <summary>
    /// Called from each FixedUpdate. With a fixed step of 0.02 s, one second of timer is used up
    /// over 50 calls. Cards already marked free are skipped.
    /// </summary>
    void IEUpdateTime()
    {


        for (int i = 0; i < ListButtons.Count; i++)
        {
            if (!ListButtons[i].transform.GetChild(0).GetComponent<ButtonDemoStore>().isFree)
            {

                ListButtons[i].transform.GetChild(0).GetComponent<ButtonDemoStore>().Time -= speed;

                // Once the copied timer drops below zero, the free attempt becomes available
                // without a new server request.
                if (ListButtons[i].transform.GetChild(0).GetComponent<ButtonDemoStore>().Time < 0)
                {
                    ChangeFreeState(i);

                }
                else
                {

                    TimeSpan t = TimeSpan.FromSeconds(ListButtons[i].transform.GetChild(0).GetComponent<ButtonDemoStore>().Time);
                    // The label is rebuilt each step from the float timer; TimeSpan drops the
                    // fractional seconds for display.
                    ListButtons[i].transform.GetChild(0).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = ReturnTimeinString(t);

                }
            }
        }
    }
    /// <summary>
    /// Clears the running cooldown for this card's chest in the catalogue, so that CheckPrice sees
    /// current_free_attemp as empty and lets the single purchase go through as free. The card is
    /// then switched to the same look InitButtons gives a free chest.
    /// </summary>
    void ChangeFreeState(int position)
    {
        //Buscar id, cambiar el #secondsremaining a 0
        int id = ListButtons[position].transform.GetChild(0).GetComponent<ButtonDemoStore>().ID;
        for (int j = 0; j < DataManager.instance.getChestStoreModel.product_chest_list.Count; j++)
        {
            // Every catalogue entry with this id is cleared, not only the first one.
            if (DataManager.instance.getChestStoreModel.product_chest_list[j].id == id)
            {
                DataManager.instance.getChestStoreModel.product_chest_list[j].current_free_attemp.Clear();
            }
        }
        ListButtons[position].transform.GetChild(0).transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = string.Empty;
        ListButtons[position].transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "FREE";
        if (OnboardingController.instance.OBState == OnBoardingState.MagatamaChestTutorial)
        {
            ListButtons[position].transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "100";
        }
        ListButtons[position].transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.white;
        ListButtons[position].transform.GetChild(0).GetComponent<ButtonDemoStore>().isFree = true;

    }

    /// <summary>
    /// Pads each part to two digits: 3725 seconds gives "01 : 02 : 05". TimeSpan.Hours runs from 0
    /// to 23, so two digits are enough. Any span of a day or more returns only the day count, such
    /// as 90061 seconds giving "1 Days".
    /// </summary>
    String ReturnTimeinString(TimeSpan t)
    {
        string Hours, Minutes, Seconds;
        if (t.Hours >= 10)
        {
            Hours = t.Hours.ToString();
        }
        else
        {
            Hours = "0" + t.Hours.ToString();
        }

        if (t.Minutes >= 10)
        {
            Minutes = t.Minutes.ToString();
        }
        else
        {
            Minutes = "0" + t.Minutes.ToString();
        }
        if (t.Seconds >= 10)
        {
            Seconds = t.Seconds.ToString();
        }
        else
        {
            Seconds = "0" + t.Seconds.ToString();
        }
        if (t.Days == 0)
        {
            return (Hours + " : " + Minutes + " : " + Seconds);
        }
        else
        {
            return (t.Days.ToString() + " Days");
        }

    }
    #region Buy From Other Scene
    /// <summary>
    /// Runs on the store-scene instance, using the id and quantity that BuyChest stored in
    /// DataManager before the scene load. The one-second Cooldown stops a second request during
    /// that time.
    /// </summary>
    void BuyChestNewScene()
    {
        if (!Cooldown)
        {
            // CheckPrice also sets IsFREE, which is sent with the request below.
            if (CheckPrice(DataManager.instance.TempIDChest, DataManager.instance.TempQuantityChest))
            {
                Cooldown = true;
                Invoke("CooldownFalse", 1);
                // BuyOnlyOne decides how BuyObjectsDrop slices the drop when the server answers:
                // the first three elements, or ten batches of three.
                if (DataManager.instance.TempQuantityChest == 1)
                {
                    BuyOnlyOne = true;
                }
                else
                {
                    BuyOnlyOne = false;
                }
                ServerController.instance.GetDropBuyChest(DataManager.instance.TempIDChest, DataManager.instance.TempQuantityChest, IsFREE);
            }
            else
            {
                // Funds are short. Only chests priced in magatama show the "Buy more magatamas"
                // popup here; a shortfall in gold shows nothing at this point.
                for (int i = 0; i < DataManager.instance.getChestStoreModel.product_chest_list.Count; i++)
                {
                    if (DataManager.instance.getChestStoreModel.product_chest_list[i].id == DataManager.instance.TempIDChest)
                    {
                        if (DataManager.instance.TempQuantityChest == 1)
                        {
                            if (DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price != 0)
                            {
                                InitWarning();

                            }
                        }
                        else if (DataManager.instance.TempQuantityChest == 10)
                        {

                            if (DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price_x10 != 0)
                            {
                                InitWarning();

                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called from a store card. The inventory check asks for quantity * 3 slots because each chest
    /// yields three elements, so a ten-chest purchase needs 30.
    /// </summary>
    public void BuyChest(int id, int quantity, bool isfree)
    {
        DataManager.instance.TempQuantityChest = quantity;
        DataManager.instance.TempIDChest = id;
        tempfree = isfree;
        if (DataManager.instance.CheckInventoryFull(DataManager.instance.TempQuantityChest * 3))
        {

            // Nothing is charged yet; the confirmation panel only shows the chosen chest and its
            // price.
            OpenConfirmChestBuy();
        }
        else
        {
            PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Full inventory, break obejcts for more space", 5);
        }

    }

    public void CloseConfirmBuy()
    {
        ConfirmChestBuy.SetActive(false);
    }

    /// <summary>
    /// Fills the shared confirmation panel for the stored id and quantity. If several entries share
    /// the id, the last one wins. If none matches, pos stays 0 and the first chest's data is shown.
    /// </summary>
    void OpenConfirmChestBuy()
    {

        ConfirmChestBuy.SetActive(true);
        int pos = 0;
        bool gold = false;
        for (int i = 0; i < DataManager.instance.getChestStoreModel.product_chest_list.Count; i++)
        {
            if (DataManager.instance.getChestStoreModel.product_chest_list[i].id == DataManager.instance.TempIDChest)
            {
                pos = i;
            }
        }


        // Price row: child 0 is the price text and child 1 the currency icon, which is switched on
        // for every opening.
        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(1).gameObject.SetActive(true);
        if (DataManager.instance.getChestStoreModel.product_chest_list[pos].mons_price > 0)
        {
            gold = true;
        }
        // The colour is reset to white first, because the panel is reused and may still be red
        // from an earlier chest.
        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;

        if (gold)
        {
            if (DataManager.instance.TempQuantityChest == 1)
            {
                ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[pos].mons_price.ToString();
                // Red marks a price above the player's balance. For example, a price of 500
                // against 400 mons turns the text red.
                if (DataManager.instance.getChestStoreModel.product_chest_list[pos].mons_price > DataManager.instance.loginModel.mons)
                {
                    ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.red;
                }
            }
            else
            {
                ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[pos].mons_price_x10.ToString();
                if (DataManager.instance.getChestStoreModel.product_chest_list[pos].mons_price_x10 > DataManager.instance.loginModel.mons)
                {
                    ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.red;
                }
            }
            ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/Gold");
        }
        else
        {
            if (DataManager.instance.TempQuantityChest == 1)
            {
                ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[pos].magatama_price.ToString();
                if (DataManager.instance.getChestStoreModel.product_chest_list[pos].magatama_price > DataManager.instance.loginModel.magatamas)
                {
                    ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.red;
                }
            }
            else
            {
                ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[pos].magatama_price_x10.ToString();
                if (DataManager.instance.getChestStoreModel.product_chest_list[pos].magatama_price_x10 > DataManager.instance.loginModel.magatamas)
                {
                    ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.red;
                }
            }
            ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/Magatama");
        }

        // A free attempt applies only to a single chest. It replaces the price text and clears any
        // red set above.
        if (tempfree && DataManager.instance.TempQuantityChest == 1)
        {
            ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
            ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "FREE";
            if (OnboardingController.instance.OBState == OnBoardingState.MagatamaChestTutorial)
            {
                ConfirmChestBuy.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "100";
            }
        }

        // Adds the "X10" marker for a ten-chest purchase and empties it for a single chest.
        if (DataManager.instance.TempQuantityChest == 1)
        {
            ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = string.Empty;
        }
        else
        {
            ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "X10";
        }

        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = DataManager.instance.getChestStoreModel.product_chest_list[pos].name;

        // The preview uses the same rarity slot layout as the store cards: minimum, minimum,
        // guaranteed.
        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance.getChestStoreModel.product_chest_list[pos].min_id_equipment_rarity);
        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance.getChestStoreModel.product_chest_list[pos].min_id_equipment_rarity);
        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance.getChestStoreModel.product_chest_list[pos].guaranteed_id_equipment_rarity);

        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().color = DataManager.instance.GetColorByID(DataManager.instance.getChestStoreModel.product_chest_list[pos].min_id_equipment_rarity);
        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(1).transform.GetChild(1).GetComponent<Image>().color = DataManager.instance.GetColorByID(DataManager.instance.getChestStoreModel.product_chest_list[pos].min_id_equipment_rarity);
        ConfirmChestBuy.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).transform.GetChild(1).GetComponent<Image>().color = DataManager.instance.GetColorByID(DataManager.instance.getChestStoreModel.product_chest_list[pos].guaranteed_id_equipment_rarity);
    }



    #region Buttons
    /// <summary>
    /// The confirm button. A two-second cooldown ignores repeated taps. On success, _chest_type is
    /// set to Normal so the newly loaded store scene runs BuyChestNewScene. On failure, a WarnBuy
    /// popup opens with 0 when the chest has a magatama price and 2 when it has a gold price, or
    /// two popups if both prices are set.
    /// </summary>
    public void ConfirmBuy()
    {
        if (!cooldown)
        {
            cooldown = true;
            Invoke("CooldownActive", 2);
            // The price check here and the one in BuyChestNewScene read the same catalogue and
            // balance.
            if (CheckPrice(DataManager.instance.TempIDChest, DataManager.instance.TempQuantityChest))
            {
                DataManager.instance._chest_type = ChestTypeReclaim.Normal;
                PermanentCanvasController.instance.LoadDemoStoreScene();
            }
            else
            {
                for (int i = 0; i < DataManager.instance.getChestStoreModel.product_chest_list.Count; i++)
                {
                    if (DataManager.instance.getChestStoreModel.product_chest_list[i].id == DataManager.instance.TempIDChest)
                    {
                        if (DataManager.instance.TempQuantityChest == 1)
                        {
                            if (DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price != 0)
                            {
                                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 0);
                            }
                            if (DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price != 0)
                            {
                                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 2);
                            }
                        }
                        else if (DataManager.instance.TempQuantityChest == 10)
                        {
                            if (DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price_x10 != 0)
                            {
                                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 0);

                            }
                            if (DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price_x10 != 0)
                            {
                                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 2);

                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Invoked two seconds after ConfirmBuy to accept taps again.
    /// </summary>
    void CooldownActive()
    {
        cooldown = false;
    }

    void InitWarning()
    {
        PopUpController.instance.ActivatePopUp(PopUpType.Warning, "Buy more magatamas", 3);
    }
    public void CloseWarning()
    {
        WarningGO.SetActive(false);
    }

    #endregion
    #endregion
    /// <summary>
    /// The free path comes first: a matching id with a free option, quantity 1, no running cooldown
    /// and attempts left sets IsFREE and passes. Otherwise the gold price is checked before the
    /// magatama price, so a non-zero gold price decides on its own. An unknown id, a quantity other
    /// than 1 or 10, or zero prices returns false.
    /// </summary>
    bool CheckPrice(int id, int quantity)
    {
        //Checar si la oferta esta en magatamas o en oro 
        IsFREE = false;

        for (int i = 0; i < DataManager.instance.getChestStoreModel.product_chest_list.Count; i++)
        {
            if (DataManager.instance.getChestStoreModel.product_chest_list[i].id == id && DataManager.instance.getChestStoreModel.product_chest_list[i].has_free_option && quantity == 1 && DataManager.instance.getChestStoreModel.product_chest_list[i].current_free_attemp.Count == 0 && DataManager.instance.getChestStoreModel.product_chest_list[i].count_daily_free_attemps < DataManager.instance.getChestStoreModel.product_chest_list[i].max_daily_free_attemps)
            {
                IsFREE = true;
                return true;
            }
        }


        for (int i = 0; i < DataManager.instance.getChestStoreModel.product_chest_list.Count; i++)
        {
            if (DataManager.instance.getChestStoreModel.product_chest_list[i].id == id)
            {
                if (quantity == 1)
                {
                    if (DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price != 0)
                    {
                        // For example, mons_price 500 against a balance of 400 returns false, and
                        // the magatama price is not checked.
                        return (DataManager.instance.loginModel.mons >= DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price);
                    }
                    if (DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price != 0)
                    {
                        return (DataManager.instance.loginModel.magatamas >= DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price);
                    }
                }
                else if (quantity == 10)
                {
                    if (DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price_x10 != 0)
                    {
                        return (DataManager.instance.loginModel.mons >= DataManager.instance.getChestStoreModel.product_chest_list[i].mons_price_x10);
                    }
                    if (DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price_x10 != 0)
                    {
                        return (DataManager.instance.loginModel.magatamas >= DataManager.instance.getChestStoreModel.product_chest_list[i].magatama_price_x10);
                    }
                }
            }
        }
        return false;
    }
    #region Chest

    /// <summary>
    /// Invoked one second after BuyChestNewScene sends a request, to allow the next one.
    /// </summary>
    void CooldownFalse()
    {
        Cooldown = false;
    }

    /// <summary>
    /// Handler for the drop response. A single chest takes elements 0 to 2 of _DropedElements. A
    /// ten-chest purchase takes a slice [n*3, n*3+3) for n = NumberChestOpened; n = 2 gives indices
    /// 6, 7 and 8. The list must hold at least that many elements.
    /// </summary>
    public void BuyObjectsDrop()
    {
        if (BuyOnlyOne)
        {
            Element[] Temp = new Element[3];
            for (int i = 0; i < Temp.Length; i++)
            {
                Temp[i] = AppController.instance._DropedElements[i];
            }
            Debug.Log("Entra al buyobjects drop");
            SCC.BuyChest(Temp);
        }
        else
        {
            // Skip lets the player end a ten-chest opening without stepping through every batch.
            SKIP.SetActive(true);

            Element[] Temp = new Element[3];
            int count = 0;
            for (int i = NumberChestOpened * 3; i < (NumberChestOpened * 3) + 3; i++)
            {
                Temp[count] = AppController.instance._DropedElements[i];
                count++;
            }
            SCC.BuyChest(Temp);

            // Advances to the next batch, which BuyObjectNext opens when it is called.
            NumberChestOpened++;
        }
    }
    /// <summary>
    /// A cursed-dungeon reward replaces the chest panel with the reclaim panel.
    /// </summary>
    public void CheckInitCursedReclaim()
    {
        if (DataManager.instance._DungeonType == DungeonType.Cursed)
        {
            ChestGO.SetActive(false);
            ReclaimCursedGO.SetActive(true);
        }
    }
    /// <summary>
    /// Opens the next batch of a ten-chest purchase and returns true, or returns false when there
    /// is nothing more to open. The first batch comes from the drop response at count 0. Calls at
    /// counts 1 to 9 open batches 2 to 10, and the call at count 10 resets the count and returns
    /// false.
    /// </summary>
    public bool BuyObjectNext()
    {
        if (!BuyOnlyOne && !SCC.EndShopBool)
        {
            if (NumberChestOpened < 10)
            {
                BuyObjectsDrop();
                return true;
            }
            else
            {
                NumberChestOpened = 0;
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Ends the opening through SCC.EndShop; the batches not yet opened are not passed to SCC.
    /// </summary>
    public void SkipBuy10Objects()
    {
        SKIP.SetActive(false);

        SCC.EndShop();
    }

    /// <summary>
    /// The reward panel is shown before the coroutine fills its slots one by one.
    /// </summary>
    public void OpenReward()
    {
        RewardGO.SetActive(true);
        StartCoroutine(InitButtonsReward());
    }

    /// <summary>
    /// Places one icon for each dropped element into slot i under RewardGO, 0.05 s apart, so 30
    /// elements take about 1.5 s. RewardGO needs at least as many child slots as there are
    /// elements.
    /// </summary>
    IEnumerator InitButtonsReward()
    {
        for (int i = 0; i < AppController.instance._DropedElements.Count; i++)
        {
            GameObject ButtonTemp = Instantiate(ElementButtonReward);
            ButtonTemp.transform.SetParent(RewardGO.transform.GetChild(i));
            ButtonTemp.transform.position = RewardGO.transform.GetChild(i).position;
            ButtonTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // The rarity frame sprite name joins the rarity name and its level, loaded from
            // Icons/Rarity/.
            ButtonTemp.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._DropedElements[i]._Rarity + AppController.instance._DropedElements[i]._RarityLV.ToString());

            // The item icon path is built from the element type, its set number and its resource
            // id.
            ButtonTemp.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._DropedElements[i].GetElementType() + "/Set" + AppController.instance._DropedElements[i].SET.ToString() + "/" + AppController.instance._DropedElements[i].IDResources.ToString());

            // The level text is coloured by rarity name. A rarity not listed here keeps the
            // prefab's colour.
            switch (AppController.instance._DropedElements[i]._Rarity)
            {
                case "Common":
                    ButtonTemp.transform.GetChild(2).GetComponent<Text>().color = Color.white;
                    break;
                case "Magic":
                    ButtonTemp.transform.GetChild(2).GetComponent<Text>().color = Color.green;
                    break;
                case "Rare":
                    ButtonTemp.transform.GetChild(2).GetComponent<Text>().color = Color.blue;
                    break;
                case "Enchanted":
                    ButtonTemp.transform.GetChild(2).GetComponent<Text>().color = new Color(1.0F, 0.6F, 0.1F, 1.0F);
                    break;
                case "Cursed":
                    ButtonTemp.transform.GetChild(2).GetComponent<Text>().color = new Color(0.3F, 0.0F, 0.5F, 1.0F);
                    break;
                case "Divine":
                    ButtonTemp.transform.GetChild(2).GetComponent<Text>().color = Color.cyan;
                    break;
                default:
                    break;
            }
            // A level label is written only for levels above zero.
            if (AppController.instance._DropedElements[i]._RarityLV > 0)
            {
                ButtonTemp.transform.GetChild(2).GetComponent<Text>().text = "+" + AppController.instance._DropedElements[i]._RarityLV.ToString();
            }
            yield return new WaitForSeconds(0.05f);
        }


        // Continue appears only after every icon is placed, so the panel cannot be closed partway
        // through.
        ContinueReward.SetActive(true);
    }

    /// <summary>
    /// Returns the store to the state it had before the purchase: it clears the shared drop list
    /// and the reward icons, resets the batch count and shows the buy and close buttons again.
    /// </summary>
    public void ContinueRewardFunction()
    {
        Debug.Log("Entra al continuerewardfunction");
        SCC.DestroyGems();
        SKIP.SetActive(false);
        RewardGO.SetActive(false);
        ContinueReward.SetActive(false);
        NumberChestOpened = 0;
        // Clearing the shared drop list means a later BuyObjectsDrop needs a new drop response
        // before it has elements to open.
        AppController.instance._DropedElements.Clear();
        Deleterewardicons();
        SCC.buyBT.SetActive(true);
        Close.SetActive(true);
    }

    void Deleterewardicons()
    {
        // The fixed 30 is the reward slot count: ten chests times three elements. A filled slot's
        // child 0 is the button InitButtonsReward placed there.
        for (int i = 0; i < 30; i++)
        {
            // An empty slot is skipped, for example when a single chest filled only three slots.
            if (RewardGO.transform.GetChild(i).childCount > 0)
            {
                Destroy(RewardGO.transform.GetChild(i).transform.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Closes the chest panel and empties the scroller, then opens the reward screen that fits the
    /// dungeon type.
    /// </summary>
    public void ResetStore()
    {
        ChestGO.SetActive(false);
        GameObject[] Temp;
        // RemoveAllChildren returns the children it detached. The first ListPages.Count of them
        // are destroyed.
        VSS.RemoveAllChildren(out Temp);
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(Temp[i]);
        }
        ListPages = new List<GameObject>();
        ListButtons.Clear();

        // A cursed dungeon gets the cursed reward screen, and any other dungeon type gets the
        // chest reward screen.
        if(DataManager.instance._DungeonType == DungeonType.Cursed)
        {
            PermanentCanvasController.instance.InitRewardScreen(RewardType.Cursed);
        }
        else
        {
            PermanentCanvasController.instance.InitRewardScreen(RewardType.Chest);
        }
        
    }
    #endregion

}
