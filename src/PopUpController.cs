/*
 * Queues pop-ups with priorities and shows one at a time. Each ActivatePopUp overload adds a PopUP
 * entry and calls CheckListPopUP. That method picks the highest-priority entry allowed to show,
 * activates the PopUpsGO object whose index equals its type, hides the rest and fills its text.
 * ClosePopUp drops entries of a type and runs the selection again, so the next queued pop-up
 * appears. Level-up pop-ups wait outside the Lobby scene or while SetLevelUP(false) holds, and the
 * login model's funnel order ties them to tutorial steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class PopUpController : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Start; a later copy destroys its own GameObject.
    /// </summary>
    public static PopUpController instance = null;

    public GameObject[] PopUpsGO;
    public GameObject PopUpError;
    public GameObject Conecting;
    public GameObject StatsInfo;
    [Header("Warning Text")]
    private string WarningText;
    /// <summary>
    /// Written by ActivateWarningBuy and read later by FillWarnBuy and BuyMore: 0 for magatamas, 1
    /// for essence, 2 for mons.
    /// </summary>
    private int typewarning;

    private string title;

    /// <summary>
    /// Pending pop-ups. An entry stays here while it is shown and is removed only by ClosePopUp for
    /// its type.
    /// </summary>
    public List<PopUP> PopUpList = new List<PopUP>();
    /// <summary>
    /// While false, level-up entries wait in the queue and are not shown.
    /// </summary>
    private bool LevelUPBool = true;

    // Use this for initialization
    void Start ()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    #region "PopUPs"

    public void ActivateWarningBuy(PopUpType typepop, int priority, int _typewarning)
    {
        // Stores the warning type that FillWarnBuy and BuyMore read, then queues the pop-up.
        typewarning = _typewarning;
        ActivatePopUp(typepop, priority);
    }

    public void ActivatePopUp(PopUpType type, int priority)
    {
        // Funnel orders 18, 20, 23 and 27 log tutorial steps 19, 21, 24 and 28 when a level-up is
        // queued; CloseLevelUp checks for those later numbers.
        if (type == PopUpType.LevelUp)
        {
            if (DataManager.instance.loginModel.last_tutorial_funnel.order == 18)
            {
                FacebookController.instance.LogAppEventTutorial(19);
            }
            if (DataManager.instance.loginModel.last_tutorial_funnel.order == 20)
            {
                FacebookController.instance.LogAppEventTutorial(21);
            }
            if (DataManager.instance.loginModel.last_tutorial_funnel.order == 23)
            {
                FacebookController.instance.LogAppEventTutorial(24);
            }
            if (DataManager.instance.loginModel.last_tutorial_funnel.order == 27)
            {
                FacebookController.instance.LogAppEventTutorial(28);
            }
        }
        PopUP pup = new PopUP();
        pup._Type = type;
        pup.Priority = priority;
        PopUpList.Add(pup);
        CheckListPopUP();
    }
    public void ActivatePopUp(PopUpType type, string text, int priority)
    {
        PopUP pup = new PopUP();
        pup.Text = text;
        // An empty title is replaced by "Information" when an info pop-up is filled.
        pup.Title = string.Empty;
        pup._Type = type;
        pup.Priority = priority;
        PopUpList.Add(pup);
        CheckListPopUP();
    }

    public void ActivatePopUp(PopUpType type, string title, string text, int priority)
    {
        PopUP pup = new PopUP();
        pup.Text = text;
        pup.Title = title;
        pup._Type = type;
        pup.Priority = priority;
        PopUpList.Add(pup);
        CheckListPopUP();
    }

    public void CheckListPopUP()
    {
        // Here -1 means nothing was chosen. PopUpsGO has no index -1, so the loop below then hides
        // every pop-up, for example on an empty queue or one holding only a blocked level-up.
        int id = -1;
        int prior = -1;
        int ActualPosition = 0;
        for (int i = 0; i < PopUpList.Count; i++)
        {
            // Strict greater-than keeps the first entry among equal priorities, and priorities
            // below 0 are never picked.
            if (PopUpList[i].Priority > prior && CheckCanActivatePopUP((int)PopUpList[i]._Type))
            {
                prior = PopUpList[i].Priority;
                id = (int)PopUpList[i]._Type;
                ActualPosition = i;
            }
        }

        if (CheckCanActivatePopUP(id))
        {
            for (int i = 0; i < PopUpsGO.Length; i++)
            {
                // PopUpsGO must be ordered like PopUpType, since the array index is compared with
                // the type value.
                if (id == i)
                {
                    PopUpsGO[i].SetActive(true);
                    // The queue position is passed so the fill methods read this entry's title and
                    // text.
                    CheckFillInfoPopUp(i, ActualPosition);
                }
                else
                {
                    PopUpsGO[i].SetActive(false);
                }
            }
        }        
    }

    private bool CheckCanActivatePopUP(int id)
    {
        // Level-up (type 0) shows only in the Lobby scene while SetLevelUP allows it; otherwise
        // it is passed over and stays queued.
        if (id == (int)PopUpType.LevelUp)
        {
            return (SceneManager.GetActiveScene().name == "Lobby" && LevelUPBool == true);
        }
        return true;
    }
    public void ClosePopUp(int type)
    {
        for (int i = 0; i < PopUpList.Count; i++)
        {
            // PopUpsGO is indexed by the type. The loop also goes on after RemoveAt, which skips
            // the next entry and removes every entry of this type.
            if (type == (int)PopUpList[i]._Type)
            {
                PopUpList.RemoveAt(i);
                PopUpsGO[type].SetActive(false);
                CheckListPopUP();
            }
        }
    }

    public void CloseLevelUp()
    {
        ClosePopUp((int)PopUpType.LevelUp);
        // Funnel order 19, 21, 24 or 28 starts the improve, omamori, fuse or cursed tutorial once
        // the level-up closes; any other order only closes it.
        if (DataManager.instance.loginModel.last_tutorial_funnel.order == 19)
        {
            OnboardingController.instance.OBState = OnBoardingState.ImproveTutorial;
            OnboardingController.instance.PHC.InitImproveTutorial();
        }
        else if (DataManager.instance.loginModel.last_tutorial_funnel.order == 21)
        {
            OnboardingController.instance.OBState = OnBoardingState.OmamorisTutorial;
            OnboardingController.instance.PHC.InitOmamoriTutorial();
        }
        else if (DataManager.instance.loginModel.last_tutorial_funnel.order == 24)
        {
            OnboardingController.instance.OBState = OnBoardingState.FuseTutorial;
            OnboardingController.instance.PHC.InitFuseTutorial();
        }
        else if (DataManager.instance.loginModel.last_tutorial_funnel.order == 28)
        {
            OnboardingController.instance.OBState = OnBoardingState.CursedDungeon;
            OnboardingController.instance.PHC.InitCursedTutorial();
        }
    }

    #endregion

    private void CheckFillInfoPopUp(int id, int pos)
    {
        switch(id)
        {
            case (int)PopUpType.LevelUp:
                FillLevelUpInfo();
                break;
            case (int)PopUpType.Warning:
                FillInfoWarning(pos);
                // Warning pop-ups close themselves after 2.5 seconds through
                // CooldownWarningActive.
                Invoke("CooldownWarningActive", 2.5f);
                break;
            case (int)PopUpType.InfoPopUp:
                FillInfoInfo(pos);
                break;
            case (int)PopUpType.WarnBuy:
                FillWarnBuy();
                break;
        }
    }

    private void FillWarnBuy()
    {
        // Any typewarning other than 0, 1 or 2 leaves the text as it was.
        if (typewarning == 0)
        {
            // These child indexes follow the pop-up's hierarchy, so reordering its children
            // changes which object is written.
            PopUpsGO[(int)PopUpType.WarnBuy].transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "You do not haver enough magatamas, buy more here";
        }
        else if (typewarning == 1)
        {
            PopUpsGO[(int)PopUpType.WarnBuy].transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "You do not haver enough essence, buy more here";
        }
        else if (typewarning == 2)
        {
            PopUpsGO[(int)PopUpType.WarnBuy].transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "You do not haver enough mons, buy more here";
        }
    }

    private void FillLevelUpInfo()
    {
        // Fills the level-up texts from _LevelUpInfo, except the last one, which shows
        // current_energy from the login model.
        PopUpsGO[(int)PopUpType.LevelUp].transform.GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._LevelUpInfo.Description;
        PopUpsGO[(int)PopUpType.LevelUp].transform.GetChild(4).transform.GetChild(0).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._LevelUpInfo.LevelAct.ToString();
        PopUpsGO[(int)PopUpType.LevelUp].transform.GetChild(4).transform.GetChild(0).transform.GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._LevelUpInfo.LevelAnt.ToString();
        PopUpsGO[(int)PopUpType.LevelUp].transform.GetChild(4).transform.GetChild(1).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._LevelUpInfo.Old_max_energy.ToString();
        PopUpsGO[(int)PopUpType.LevelUp].transform.GetChild(4).transform.GetChild(1).transform.GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._LevelUpInfo.New_max_energy.ToString();
        PopUpsGO[(int)PopUpType.LevelUp].transform.GetChild(4).transform.GetChild(2).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._LevelUpInfo.EnergyAct.ToString();
        PopUpsGO[(int)PopUpType.LevelUp].transform.GetChild(4).transform.GetChild(2).transform.GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance.loginModel.current_energy.ToString();
    }

    private void FillInfoWarning(int id)
    {
        Debug.Log("Entra aqui");
        Debug.Log(PopUpList[id].Text);
        PopUpsGO[(int)PopUpType.Warning].transform.GetChild(0).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = PopUpList[id].Text;
    }
    private void FillInfoInfo(int id)
    {
        if (PopUpList[id].Title == string.Empty)
        {
            // The default is stored back into the queued entry, not only shown.
            PopUpList[id].Title = "Information";
        }
        PopUpsGO[(int)PopUpType.InfoPopUp].transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).GetComponent<TMPro.TextMeshProUGUI>().text = PopUpList[id].Title;
        PopUpsGO[(int)PopUpType.InfoPopUp].transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = PopUpList[id].Text;
    }

    private void CooldownWarningActive()
    {
        // Runs from the Invoke set when a warning is shown; it closes every queued warning entry,
        // not only the one shown.
        ClosePopUp((int)PopUpType.Warning);
    }

    public void ContinueNormalCampaign()
    {
        ClosePopUp((int)PopUpType.WarnInventory);
        // The floor is reset to 0 before the dungeon load starts.
        AppController.instance._DInf._Floor = 0;
        CanvasLobbyController.instance.SplashScreenScript.GetComponent<SplashScreen>().LoadDungeon(DataManager.instance.CurrentDungeonID);
    }

    public void ContinueCursed()
    {
        PermanentCanvasController.instance.ClosePopUpPotions();
        ClosePopUp((int)PopUpType.WarnInventoryCursed);
        // The flag is set before the server request for the cursed dungeon starts.
        DataManager.instance.InitiatedCursed = true;
        ServerController.instance.GetCursedDungeon(1, DataManager.instance.FloorTempInit);
    }

    public void GotoTavern(int type)
    {
        PermanentCanvasController.instance.ClosePopUpPotions();
        // The caller chooses which pop-up type closes before the footer switches to the Players
        // screen.
        ClosePopUp(type);
        CanvasLobbyController.instance._footer.PressAction((int)Screens.Players);
    }

    public void SetLevelUP(bool bol)
    {
        LevelUPBool = bol;
    }

    public void ContinueAuto()
    {
        ClosePopUp((int)PopUpType.WarnAuto);
        CanvasLobbyController.instance._ARM.MakeAuto(false);
    }

    public void ContinueReclaimCampaign()
    {
        ClosePopUp((int)PopUpType.WarnCampaignChest);
        CanvasLobbyController.instance._CC.GetChapterChestFunction();
    }

    #region Stats

    public void CloseInfoStats()
    {
        // Tells the tavern its stats pop-up is closing before hiding it.
        CanvasLobbyController.instance.TavernScript.SetFalsePopUpStats();
        StatsInfo.SetActive(false);
    }

    #endregion

    public void BuyMore()
    {
        // 0 goes to magatamas, 1 to essence and any other value to mons.
        if (typewarning == 0)
        {
            BuyMoreMagatamas();
        }else if(typewarning == 1)
        {
            BuyMoreEssence();
        }
        else
        {
            BuyMoreMons();
        }
    }
    private void BuyMoreMagatamas()
    {
        ClosePopUp((int)PopUpType.WarnBuy);
        // The demo store may not exist, so its confirm screen is closed only when an instance is
        // present.
        if (DemoStoreController.instance != null)
        {
            DemoStoreController.instance.CloseConfirmBuy();
        }
        CanvasLobbyController.instance._market.ClosePopUpBuy();
        CanvasLobbyController.instance._footer.PressActionSame(0, (int)MarketScreens.Magatama);
    }
    private void BuyMoreMons()
    {
        ClosePopUp((int)PopUpType.WarnBuy);
        PermanentCanvasController.instance.BuyScreenMons.SetActive(true);
    }
    private void BuyMoreEssence()
    {
        ClosePopUp((int)PopUpType.WarnBuy);
        // Sets the market scroll before the footer switches to the essence page of the market.
        CanvasLobbyController.instance._market.SetMovingScroll();
        CanvasLobbyController.instance._footer.PressAction((int)Screens.Market, (int)MarketScreens.Essence);
    }

}
