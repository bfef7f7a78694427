/*
 * Drives the campaign dungeon panel, where a cleared dungeon can be auto-resolved several times at
 * once. OpenDungeonScreen fills the panel from Database.instance.dungeonModelTemp. BlockAuto,
 * FillEnergyAuto and AddAutomaticLoot keep AutomaticLootQuantity within the raid tickets, the
 * current energy, 10 and, for elite dungeons, the remaining attempts. MakeAuto sends the request
 * to ServerController, and the reply comes back through the events subscribed in Start, which
 * refill the panel. IsinLootAuto records that a run was sent, so Back first returns to the select
 * view instead of closing everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;
using LitJson;
using UnityEngine.Events;

public class AutoResolveManager : MonoBehaviour
{
    [Header("Screens")]
    public GameObject SelectDungeon;
    public EnterDungeonScreen _EDS;
    public GameObject AutoResolve;
    public GameObject QuestIcon;
    public GameObject HeaderMons;
    public GameObject HeaderOmamori;

    [Header("General")]
    public TextMeshProUGUI[] CampaignTexts;
    public Image Title;
    public GameObject Stars;

    [Header("Select Dungeon")]
    public GameObject[] PosibleLoot;
    public GameObject ButtonAttempts;
    public GameObject PopUpResetAttempts;

    [Header("Automatic Loot")]
    private bool IsinLootAuto = false;
    public Image _ExpBarFinishOld;
    public Image _ExpBarFinishNew;
    public Text LVLFinish;
    public GameObject ButtonContinue;
    public GameObject RetryButton;
    public Transform PosCanvasPSLvlUP;
    public Text EXPUPText;
    public GameObject ElementButton;
    public GameObject Page;
    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject HSSContent;
    public HorizontalScrollSnap HSS;
    public GameObject ButtonAuto10;
    public Button MinusButton;
    public Button PlusButton;
    public Text EssenceAuto;
    public Text MonsAuto;
    /// <summary>
    /// Mirrors GetIsBlocked as last evaluated by BlockAuto; while true, AddAutomaticLoot and
    /// MakeAutomaticDungeon do nothing.
    /// </summary>
    private bool AutoDisabled = false;
    /// <summary>
    /// Run count for the multi-run button. FillSelectDungeon resets it to 10, the caps in BlockAuto
    /// and FillEnergyAuto lower it, and AddAutomaticLoot moves it within range.
    /// </summary>
    private int AutomaticLootQuantity = 10;

    [Header("WarningPopUp")]
    public GameObject WarningPopup;

    [Header("Events")]
    public UnityAction ResetAttemptsWSListener;

    void Update()
    {

    }
    void Start()
    {
        // Server replies to a reset come back through the "ResetAttempts" event, which refreshes
        // this screen, and those to an auto-clear through "AutoResolveWS", which refreshes it and
        // the header too.
        ResetAttemptsWSListener = new UnityAction(ListenerResetAttempts);
        EventManager.StartListening("ResetAttempts", ResetAttemptsWSListener);
        EventManager.StartListening("AutoResolveWS", () =>
        {
            EndAutoDungeon();
            FillSelectDungeon();
            SetOmamoris(true);
            CanvasLobbyController.instance.FillLobbyText();
        });
    }
    #region SelectDungeon
    /// <summary>
    /// FillSelectDungeon reads Database.instance.dungeonModelTemp, not idDungeon, so that model
    /// must already hold this dungeon; idDungeon is only stored for RetryAuto and
    /// ConfirmResetAttempts.
    /// </summary>
    public void OpenDungeonScreen(int idDungeon)
    {
        DataManager.instance._DungeonType = DungeonType.Campaign;
        DataManager.instance._DST = DungeonStateTemp.Normal;
        AutoResolve.SetActive(true);
        SelectDungeon.SetActive(true);
        DataManager.instance.DungeonID = idDungeon;
        FillSelectDungeon();
        SetOmamoris(true);
    }
    /// <summary>
    /// True shows the omamori header and hides the mons one, and Back passes false when leaving. In
    /// both cases CampaignTexts[7] gets the current raid ticket count.
    /// </summary>
    public void SetOmamoris(bool bol)
    {
        HeaderMons.SetActive(!bol);
        HeaderOmamori.SetActive(bol);
        CampaignTexts[7].text = DataManager.instance.loginModel.raid_tickets.ToString();
    }
    private void BlockAuto()
    {
        // When blocked, the controls get the index-4 sprites and the count label reads 10, but
        // AutomaticLootQuantity itself is left unchanged; AutoDisabled makes the buttons ignore
        // input.
        if (GetIsBlocked())
        {
            AutoDisabled = true;
            ButtonAuto10.GetComponent<Image>().sprite = PermanentCanvasController.instance.ButtonsLarge[4];
            PlusButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.ButtonsSmall[4];
            MinusButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.ButtonsSmall[4];
            CampaignTexts[12].text = "10";
        }
        else
        {
            AutoDisabled = false;
            ButtonAuto10.GetComponent<Image>().sprite = PermanentCanvasController.instance.ButtonsLarge[1];
            PlusButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.ButtonsSmall[1];
            MinusButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.ButtonsSmall[1];
            // The count is first capped to the tickets. FillEnergyAuto then caps it to energy and
            // elite attempts and writes the energy cost, so the labels below show the final value.
            if (DataManager.instance.loginModel.raid_tickets < AutomaticLootQuantity)
            {
                AutomaticLootQuantity = DataManager.instance.loginModel.raid_tickets;
            }
            FillEnergyAuto();
            ButtonAuto10.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = AutomaticLootQuantity.ToString();
            CampaignTexts[12].text = AutomaticLootQuantity.ToString();
            ButtonAuto10.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Auto X" + AutomaticLootQuantity.ToString();
        }
    }
    /// <summary>
    /// Auto-run is blocked in four cases: no raid tickets, too little energy for one run, id_status
    /// other than 3 (the value ChangeImageTitle shows as three stars), or, for elite dungeons, all
    /// 3 attempts used.
    /// </summary>
    private bool GetIsBlocked()
    {
        if (Database.instance.dungeonModelTemp.is_elite)
        {
            return DataManager.instance.loginModel.raid_tickets == 0 ||
                   DataManager.instance.loginModel.current_energy < Database.instance.dungeonModelTemp.energy ||
                   Database.instance.dungeonModelTemp.id_status != 3 || Database.instance.dungeonModelTemp.attempts == 3;
        }
        else
        {
            return DataManager.instance.loginModel.raid_tickets == 0 ||
                   DataManager.instance.loginModel.current_energy < Database.instance.dungeonModelTemp.energy ||
                   Database.instance.dungeonModelTemp.id_status != 3;
        }
    }

    private void FillEnergyAuto()
    {
        // If the current count costs more than current_energy, it drops to the largest affordable
        // count. Example: 6 energy per run, 40 current, count 10 gives 6, since 6 × 6 = 36 ≤ 40.
        // An elite dungeon with 1 attempt used then caps it to 2.
        if (!LimiteForEnergy())
        {
            AutomaticLootQuantity = GetMaxAutoEnergy(AutomaticLootQuantity);
        }
        if (Database.instance.dungeonModelTemp.is_elite && 3 - Database.instance.dungeonModelTemp.attempts < AutomaticLootQuantity)
        {
            AutomaticLootQuantity = 3 - Database.instance.dungeonModelTemp.attempts;
        }
        // Total energy for the chosen count, e.g. 2 runs × 6 = 12.
        CampaignTexts[8].text = (Database.instance.dungeonModelTemp.energy * AutomaticLootQuantity).ToString();
    }

    /// <summary>
    /// Clamps the count to at least 1, otherwise to at most the tickets, and then to at most 10.
    /// </summary>
    public void AddAutomaticLoot(int number)
    {
        if (!AutoDisabled)
        {
            AutomaticLootQuantity += number;
            // Example with 4 tickets: count 3 plus 1 gives 4, which hits the ticket branch and
            // stays 4. Count 3 minus 5 gives -2, which is raised to 1, and the ticket branch is
            // then skipped.
            if (AutomaticLootQuantity <= 1)
            {
                AutomaticLootQuantity = 1;
            }
            else if (AutomaticLootQuantity >= DataManager.instance.loginModel.raid_tickets)
            {
                AutomaticLootQuantity = DataManager.instance.loginModel.raid_tickets;
            }
            if (AutomaticLootQuantity > 10)
            {
                AutomaticLootQuantity = 10;
            }
            // These energy and elite caps repeat FillEnergyAuto's, so the labels below already
            // show the final count; the FillEnergyAuto call then only refreshes the energy cost
            // text.
            if (!LimiteForEnergy())
            {
                AutomaticLootQuantity = GetMaxAutoEnergy(AutomaticLootQuantity);
            }
            if (Database.instance.dungeonModelTemp.is_elite && 3 - Database.instance.dungeonModelTemp.attempts < AutomaticLootQuantity)
            {
                AutomaticLootQuantity = 3 - Database.instance.dungeonModelTemp.attempts;
            }
            ButtonAuto10.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = AutomaticLootQuantity.ToString();
            CampaignTexts[12].text = AutomaticLootQuantity.ToString();
            ButtonAuto10.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Auto X" + AutomaticLootQuantity.ToString();
            FillEnergyAuto();
        }
    }
    private bool LimiteForEnergy()
    {
        return GetMaxAutoEnergy(AutomaticLootQuantity) == AutomaticLootQuantity;
    }
    /// <summary>
    /// Counts down from autos and returns the first count whose total energy fits current_energy.
    /// It returns 0 when none fits or autos is 0 or less, and with an energy cost of 0 it returns
    /// autos at once.
    /// </summary>
    private int GetMaxAutoEnergy(int autos)
    {
        for (int i = autos; i > 0; i--)
        {
            if (i * Database.instance.dungeonModelTemp.energy <= DataManager.instance.loginModel.current_energy)
            {
                return i;
            }
        }
        return 0;
    }

    private void FillPossibleLoot()
    {
        DungeonListRowModel temp = Database.instance.dungeonModelTemp;
        // PosibleLoot needs at least 4 entries for this reset.
        for (int i = 0; i < 4; i++)
        {
            PosibleLoot[i].SetActive(false);
        }
        // x is shared by both loops, so usable items take the first slots and equipment follows.
        // The combined reward count must not exceed PosibleLoot's length, since x indexes it
        // directly.
        int x = 0;
        for (int i = 0; i < temp.reward_usable_item_list.Count; i++)
        {
            PosibleLoot[x].SetActive(true);
            PosibleLoot[x].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = (Sprite)Resources.Load<Sprite>("Icons/Potions/" + temp.reward_usable_item_list[i].id_usable_item);
            x++;
        }
        for (int i = 0; i < temp.reward_equipment_list.Count; i++)
        {
            PosibleLoot[x].SetActive(true);
            // Equipment icons sit under the type name and a Set folder numbered one below
            // equipment_set_id, e.g. set id 2 loads from Set1.
            PosibleLoot[x].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = (Sprite)Resources.Load<Sprite>("Icons/" + temp.reward_equipment_list[i].equipment_type_name + "/Set" + (temp.reward_equipment_list[i].equipment_set_id - 1).ToString() + "/" + temp.reward_equipment_list[i].id_equipment_base);
            x++;
        }
    }

    private void FillSelectDungeon()
    {
        DataManager.instance._DungeonType = DungeonType.Campaign;
        DungeonListRowModel dungeon = Database.instance.dungeonModelTemp;
        // Reset before BlockAuto so each refill caps down from 10 again, instead of keeping a
        // lower count left over from an earlier dungeon.
        AutomaticLootQuantity = 10;
        if (dungeon != null)
        {
            ChangeImageTitle(dungeon.id_status);
            CampaignTexts[1].text = dungeon.name;
            CampaignTexts[2].text = dungeon.description;
            CampaignTexts[4].text = dungeon.energy.ToString();
            CampaignTexts[0].text = dungeon.reward_experience.ToString() + " XP";
            CampaignTexts[10].text = dungeon.reward_mon.ToString();
            CampaignTexts[11].text = dungeon.reward_essence.ToString();
            if (dungeon.is_elite)
            {
                // Shows remaining attempts: attempts 1 gives "Attempts: 2/3".
                CampaignTexts[3].text = "Attempts: " + (3 - dungeon.attempts).ToString() + "/3";
            }
            else
            {
                CampaignTexts[3].text = string.Empty;
            }
            BlockAuto();
            FillPossibleLoot();
            CampaignTexts[9].text = "Recommended level " + dungeon.level.ToString();
            CheckButtonAttempts(dungeon.attempts, dungeon.total_attempts);
        }
        else
        {
            Debug.Log("No retorna Dungeon");
        }
    }

    private void CheckButtonAttempts(int attempts, int totalattempts)
    {
        // Integer division gives the number of resets already bought: total_attempts 7 gives 2.
        int totalresetattempts = Mathf.FloorToInt(totalattempts / 3);
        ButtonAttempts.SetActive(false);
        // The button only shows once all 3 attempts are used.
        if (attempts == 3)
        {
            ButtonAttempts.SetActive(true);
            int priceAttempts = 0;
            // Looks up the price whose num_attemps equals that reset count. Later matches
            // overwrite earlier ones, and with no match the price shown is 0.
            for (int i = 0; i < DataManager.instance.loginModel.dungeon_reset_price_list.Count; i++)
            {
                if (totalresetattempts == DataManager.instance.loginModel.dungeon_reset_price_list[i].num_attemps)
                {
                    priceAttempts = (int)DataManager.instance.loginModel.dungeon_reset_price_list[i].price;
                }
            }
            PopUpResetAttempts.transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Pay " + priceAttempts.ToString() + " magatama to reset attempts?";
            ButtonAttempts.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = priceAttempts.ToString();
            // Only the look changes with affordability; the button stays visible either way.
            if (priceAttempts <= DataManager.instance.loginModel.magatamas)
            {
                ButtonAttempts.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[3];
                ButtonAttempts.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
                ButtonAttempts.transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.white;

            }
            else
            {
                ButtonAttempts.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
                ButtonAttempts.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
                ButtonAttempts.transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.grey;
            }
        }
    }

    /// <summary>
    /// id_status 1 to 3 makes that many star toggles interactable; any other value leaves all three
    /// off.
    /// </summary>
    private void ChangeImageTitle(int id)
    {
        Stars.transform.GetChild(0).GetComponent<Toggle>().interactable = false;
        Stars.transform.GetChild(1).GetComponent<Toggle>().interactable = false;
        Stars.transform.GetChild(2).GetComponent<Toggle>().interactable = false;
        if (id == 1)
        {
            Stars.transform.GetChild(0).GetComponent<Toggle>().interactable = true;
        }
        else if (id == 2)
        {
            Stars.transform.GetChild(0).GetComponent<Toggle>().interactable = true;
            Stars.transform.GetChild(1).GetComponent<Toggle>().interactable = true;
        }
        else if (id == 3)
        {
            Stars.transform.GetChild(0).GetComponent<Toggle>().interactable = true;
            Stars.transform.GetChild(1).GetComponent<Toggle>().interactable = true;
            Stars.transform.GetChild(2).GetComponent<Toggle>().interactable = true;
        }
    }
    private void ShowWarningPopUp(string text)
    {
        WarningPopup.SetActive(true);
        WarningPopup.transform.GetChild(0).GetComponent<Text>().text = text;
        // Invoke finds the method by its name string, so renaming cooldownwarning stops the popup
        // from hiding after 3 seconds.
        Invoke("cooldownwarning", 3f);
    }
    private void cooldownwarning()
    {
        WarningPopup.SetActive(false);
    }
    #endregion

    #region Automatic

    public void MakeAutomaticDungeon(bool normal)
    {
        if (!AutoDisabled)
        {
            // The run only proceeds when CheckInventoryFull(6) returns true; otherwise the
            // WarnAuto popup is raised.
            if (DataManager.instance.CheckInventoryFull(6))
                MakeAuto(normal);
            else
                PopUpController.instance.ActivatePopUp(PopUpType.WarnAuto, 1);
        }
    }

    public void MakeAuto(bool normal)
    {
        // ConectingBool holds back a second request while it is set; this class only sets it.
        if (!DataManager.instance.ConectingBool)
        {
            DataManager.instance.ConectingBool = true;
            IsinLootAuto = true;
            // normal sends a single run; otherwise the request uses the current
            // AutomaticLootQuantity. NumberAutoDungeons records the count sent.
            if (normal)
            {
                ServerController.instance.AutoResolve(Database.instance.dungeonModelTemp.id, 1);
                DataManager.instance.NumberAutoDungeons = 1;
            }
            else
            {
                ServerController.instance.AutoResolve(Database.instance.dungeonModelTemp.id, AutomaticLootQuantity);
                DataManager.instance.NumberAutoDungeons = AutomaticLootQuantity;
            }
        }
    }

    private void EndAutoDungeon()
    {
        FillAutomaticScreen();
    }
    /// <summary>
    /// Shows the rewards from DataManager.instance._TempAutoData, then calls
    /// Database.instance.FillDataServer.
    /// </summary>
    private void FillAutomaticScreen()
    {
        EssenceAuto.text = DataManager.instance._TempAutoData.reward_essence.ToString();
        MonsAuto.text = DataManager.instance._TempAutoData.reward_mons.ToString();
        Database.instance.FillDataServer();
    }
    public void Back()
    {
        // After a run, the first Back reshows the select view and clears the flag. A second Back
        // closes the whole panel and switches the header back to mons.
        if (IsinLootAuto)
        {
            SelectDungeon.SetActive(true);
            IsinLootAuto = false;
        }
        else
        {
            SetOmamoris(false);
            SelectDungeon.SetActive(false);
            AutoResolve.SetActive(false);
        }
    }
    public void CloseEnterDungeon()
    {
        SelectDungeon.SetActive(true);
    }
    public void ContinueAuto()
    {
        IsinLootAuto = false;
        SelectDungeon.SetActive(false);
        AutoResolve.SetActive(false);
    }
    /// <summary>
    /// ContinueAuto closes everything, then OpenDungeonScreen reopens the same DungeonID with
    /// AutomaticLootQuantity reset. The last two calls repeat what OpenDungeonScreen already set.
    /// </summary>
    public void RetryAuto()
    {
        ContinueAuto();
        OpenDungeonScreen(DataManager.instance.DungeonID);
        AutoResolve.SetActive(true);
        SelectDungeon.SetActive(true);

    }

    public void ResetAttempts()
    {
        PopUpResetAttempts.SetActive(true);
    }

    /// <summary>
    /// The popup stays open until the "ResetAttempts" event runs ListenerResetAttempts.
    /// </summary>
    public void ConfirmResetAttempts()
    {
        ServerController.instance.ResetAttempts(DataManager.instance.DungeonID);
    }

    public void CloseResetAttempts()
    {
        PopUpResetAttempts.SetActive(false);
    }

    /// <summary>
    /// Closes the popup, then refills the panel and the lobby texts once the server confirms a
    /// reset.
    /// </summary>
    private void ListenerResetAttempts()
    {
        CloseResetAttempts();
        FillSelectDungeon();
        CanvasLobbyController.instance.FillLobbyText();
    }
    #endregion
}
