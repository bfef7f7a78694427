/*
 * Runs a series of step-by-step onboarding tutorials in the lobby UI: equipment, campaign,
 * magatama chest, potion, improve, omamori, fuse and cursed dungeon. Each tutorial has an Init
 * method that sets OBC.OBState and the tutorial's own step field. It also has a Check method that,
 * only while OBC.OBState still names that tutorial, moves the step forward one stage and either
 * opens the next conversation through OBC.NDC or shows the next PressHere overlay while hiding the
 * real control underneath. Press handlers restore the hidden control, perform its action, raise
 * PermanentCanvasController's BlockScreen and usually schedule the Check method by name with
 * Invoke. BlockScreen, the footer icons and OBC's state are shared by every tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// All tutorial progress lives in the fields below, so only one tutorial can be in progress at a
/// time: starting another one overwrites OBC.OBState and silences the previous Check method.
/// </summary>
public class PressHereController : MonoBehaviour
{
    /// <summary>
    /// InitTutorial is what GetIsInTutorial returns. The improve, omamori and fuse tutorials set it
    /// on start and on every step, the cursed tutorial sets it from its second conversation on, and
    /// each of those four clears it when it ends. TransitionCampaign is true only between
    /// InitCampaignTutorial and the delayed Init, and while it is true Update raises BlockScreen
    /// every frame.
    /// </summary>
    private bool InitTutorial, TransitionCampaign;
    /// <summary>
    /// Public toggle that the inspector can set: the next Update clears it and calls
    /// InitOmamoriTutorial, so each time it is switched on the tutorial starts exactly once.
    /// </summary>
    public bool PROVA;
    /// <summary>
    /// Shared onboarding state: OBState decides which Check method responds, NDCGO is switched on
    /// around each conversation and off before each overlay, and NDC receives the conversation list
    /// to play.
    /// </summary>
    public OnboardingController OBC;

    /// <summary>
    /// Step fields, one per tutorial. Each Init writes the first step and its Check method advances
    /// it one case per call; because every Check method first compares OBC.OBState, a step value
    /// left over from an earlier tutorial never fires on its own.
    /// </summary>
    EquipmentTutorialState ETS;
    CampaignTutorialState CTS;
    /// <summary>
    /// MCS, TPS, OT and FT are public and so appear in the inspector and can be written by other
    /// classes, unlike the other four step fields; their Init methods still overwrite them when a
    /// tutorial starts.
    /// </summary>
    public MagatamaChestState MCS;
    ImproveTutorial ITS;
    public TutorialPotionState TPS;
    public OmamoriTutorial OT;
    public FuseTutorial FT;
    CursedTutorial CDT;

    /// <summary>
    /// Real controls hidden while an overlay stands in for them. buttonKatana is assigned by
    /// GetButtonKatana and reassigned by PressObjectFuse; buttonCampaign is assigned in the
    /// campaign Conversation3 step and by checkPressHereDungeonOmamoris. PressKatana,
    /// PressButtonDungeon and PressHereDungeonOmamoris dereference them, so the assigning step must
    /// have run first.
    /// </summary>
    GameObject buttonKatana, buttonCampaign;

    /// <summary>
    /// Overlay objects, one per press step, numbered in the order their tutorial shows them. Most
    /// are switched on by a Check case and switched off by the matching press handler;
    /// PressHere_Improve_4 is instead switched off by the next Check case.
    /// </summary>
    [Header("GameObject Press")]
    public GameObject PressHere_Equipment_1;
    public GameObject PressHere_Equipment_2;
    public GameObject PressHere_Equipment_3;
    public GameObject PressHere_Equipment_4;

    public GameObject PressHere_Campaign_1;
    public GameObject PressHere_Campaign_2;
    public GameObject PressHere_Campaign_3;
    public GameObject PressHere_Campaign_4;

    public GameObject PressHere_MagatamaChest_1;
    public GameObject PressHere_MagatamaChest_2;
    public GameObject PressHere_MagatamaChest_3;
    public GameObject PressHere_MagatamaChest_4;
    public GameObject PressHere_MagatamaChest_5;
    public GameObject PressHere_MagatamaChest_6;
    public GameObject PressHere_MagatamaChest_7;
    public GameObject PressHere_MagatamaChest_8;

    public GameObject PressHere_Potion_1;
    public GameObject PressHere_Potion_2;
    public GameObject PressHere_Potion_3;
    public GameObject PressHere_Potion_4;
    public GameObject PressHere_Potion_5;
    public GameObject PressHere_Potion_6;
    public GameObject PressHere_Potion_7;
    public GameObject PressHere_Potion_8;
    public GameObject PressHere_Potion_9;
    public GameObject PressHere_Potion_10;
    public GameObject PressHere_Potion_11;
    public GameObject PressHere_Potion_12;
    public GameObject PressHere_Potion_13;

    public GameObject PressHere_Improve_1;
    public GameObject PressHere_Improve_2;
    public GameObject PressHere_Improve_3;
    public GameObject PressHere_Improve_4;

    public GameObject PressHere_Omamoris_1;
    public GameObject PressHere_Omamoris_2;
    public GameObject PressHere_Omamoris_3;
    public GameObject PressHere_Omamoris_4;
    public GameObject PressHere_Omamoris_5;
    public GameObject PressHere_Omamoris_6;
    public GameObject PressHere_Omamoris_7;
    /// <summary>
    /// Two alternative overlays for the same omamori step: checkPressHereDungeonOmamoris shows 8_4
    /// or 8_1 depending on a dungeon's status, and PressHereDungeonOmamoris hides both because it
    /// does not record which one is up.
    /// </summary>
    public GameObject PressHere_Omamoris_8_1;
    public GameObject PressHere_Omamoris_8_4;
    public GameObject PressHere_Omamoris_9;

    public GameObject PressHere_Fuse_1;
    public GameObject PressHere_Fuse_2;
    public GameObject PressHere_Fuse_3;
    public GameObject PressHere_Fuse_4;
    public GameObject PressHere_Fuse_5;
    public GameObject PressHere_Fuse_6;
    public GameObject PressHere_Fuse_7;
    public GameObject PressHere_Fuse_8;
    public GameObject PressHere_Fuse_9;
    public GameObject PressHere_Fuse_10;
    public GameObject PressHere_Fuse_11;
    public GameObject PressHere_Fuse_12;
    public GameObject PressHere_Fuse_13;
    public GameObject PressHere_Fuse_14;
    public GameObject PressHere_Fuse_15;
    public GameObject PressHere_Fuse_16;
    public GameObject PressHere_Fuse_17;
    public GameObject PressHere_Fuse_18;

    public GameObject PressHere_Cursed_1;
    public GameObject PressHere_Cursed_2;
    public GameObject PressHere_Cursed_3;

    /// <summary>
    /// Dialogue lists, public and serialized so they are filled in the inspector. Each is assigned
    /// to OBC.NDC.Conversation immediately before SetConversation in the Init or Check case that
    /// opens it; the assignment must come first so SetConversation works on the new list.
    /// </summary>
    [Header("Converses")]
    public List<EventConversation> Conversation1_Equipment = new List<EventConversation>();
    public List<EventConversation> Conversation2_Equipment = new List<EventConversation>();
    public List<EventConversation> Conversation3_Equipment = new List<EventConversation>();
    public List<EventConversation> Conversation4_Equipment = new List<EventConversation>();

    public List<EventConversation> Conversation1_Campaign = new List<EventConversation>();
    public List<EventConversation> Conversation2_Campaign = new List<EventConversation>();
    public List<EventConversation> Conversation3_Campaign = new List<EventConversation>();
    public List<EventConversation> Conversation4_Campaign = new List<EventConversation>();

    public List<EventConversation> Conversation1_MagatamaChest = new List<EventConversation>();
    public List<EventConversation> Conversation2_MagatamaChest = new List<EventConversation>();
    public List<EventConversation> Conversation3_MagatamaChest = new List<EventConversation>();
    public List<EventConversation> Conversation4_MagatamaChest = new List<EventConversation>();
    public List<EventConversation> Conversation5_MagatamaChest = new List<EventConversation>();
    public List<EventConversation> Conversation6_MagatamaChest = new List<EventConversation>();
    public List<EventConversation> Conversation7_MagatamaChest = new List<EventConversation>();

    public List<EventConversation> Conversation1_Potion = new List<EventConversation>();
    public List<EventConversation> Conversation2_Potion = new List<EventConversation>();
    public List<EventConversation> Conversation3_Potion = new List<EventConversation>();
    public List<EventConversation> Conversation4_Potion = new List<EventConversation>();
    public List<EventConversation> Conversation5_Potion = new List<EventConversation>();
    public List<EventConversation> Conversation6_Potion = new List<EventConversation>();

    public List<EventConversation> Conversation1_Improve = new List<EventConversation>();
    public List<EventConversation> Conversation2_Improve = new List<EventConversation>();
    public List<EventConversation> Conversation3_Improve = new List<EventConversation>();

    public List<EventConversation> Conversation1_Omamoris = new List<EventConversation>();
    public List<EventConversation> Conversation2_Omamoris = new List<EventConversation>();
    public List<EventConversation> Conversation3_Omamoris = new List<EventConversation>();

    public List<EventConversation> Conversation1_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation2_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation3_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation4_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation5_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation6_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation7_Fuse = new List<EventConversation>();
    public List<EventConversation> Conversation1_Cursed = new List<EventConversation>();
    public List<EventConversation> Conversation2_Cursed = new List<EventConversation>();
    public List<EventConversation> Conversation3_Cursed = new List<EventConversation>();


    // Start is called before the first frame update

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // During the campaign transition BlockScreen is forced on every frame, overriding anything
        // that lowers it, until Init clears TransitionCampaign one second after
        // InitCampaignTutorial.
        if (TransitionCampaign)
        {
            PermanentCanvasController.instance.BlockScreen.SetActive(true);
        }

        // PROVA is cleared before the call so the omamori tutorial starts once rather than on
        // every frame.
        if (PROVA)
        {
            PROVA = false;
            InitOmamoriTutorial();
        }
    }


    #region equipment

    /// <summary>
    /// Entry point of the equipment tutorial: the first conversation opens at once, and the first
    /// overlay only appears when CheckStateEquipmentTutorial runs while the step is Conversation1.
    /// </summary>
    public void InitEquipmentTutorial()
    {
        OBC.OBState = OnBoardingState.EquipmentTutorial;
        ETS = EquipmentTutorialState.Conversation1;
        OBC.NDCGO.SetActive(true);
        OBC.NDC.Conversation = Conversation1_Equipment;
        OBC.NDC.SetConversation();
    }

    /// <summary>
    /// Moves the equipment tutorial forward one step per call. Conversation cases hide the dialog
    /// and show an overlay; Press cases, reached when a handler schedules this method, lower
    /// BlockScreen and open the next dialog. Example: GotoArmery schedules this call 1.15 s later,
    /// it finds PressArmory and opens Conversation2_Equipment. Within this class nothing calls it
    /// while a conversation is showing, so the Conversation cases advance only through a call from
    /// elsewhere.
    /// </summary>
    public void CheckStateEquipmentTutorial()
    {
        if (OBC.OBState == OnBoardingState.EquipmentTutorial)
        {
            switch (ETS)
            {
                // Footer icon 1 is hidden so that only the overlay sits in its place; GotoArmery
                // shows it again before pressing it.
                case EquipmentTutorialState.Conversation1:
                    ETS = EquipmentTutorialState.PressArmory;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Equipment_1.SetActive(true);
                    CanvasLobbyController.instance._footer._Icons[1].SetActive(false);
                    break;

                // Reached 1.15 s after GotoArmery, once footer action 1 has had time to change
                // screens.
                case EquipmentTutorialState.PressArmory:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ETS = EquipmentTutorialState.Conversation2;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_Equipment;
                    OBC.NDC.SetConversation();
                    break;

                case EquipmentTutorialState.Conversation2:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ETS = EquipmentTutorialState.PressUnequip;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Equipment_2.SetActive(true);
                    break;

                // Reached 1.45 s after OpenStats.
                case EquipmentTutorialState.PressUnequip:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ETS = EquipmentTutorialState.Conversation3;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation3_Equipment;
                    OBC.NDC.SetConversation();

                    break;

                // GetButtonKatana must run before the overlay appears so that the matching list
                // button is found while it is still active, then stored and hidden for
                // PressKatana.
                case EquipmentTutorialState.Conversation3:
                    GetButtonKatana();
                    ETS = EquipmentTutorialState.PressKatana;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Equipment_3.SetActive(true);
                    break;

                // Reached directly from PressKatana with no delay. EquipPopUp is hidden here so
                // overlay 4 takes its place; EquipKatana switches it back on with its fifth child
                // turned off.
                case EquipmentTutorialState.PressKatana:
                    ETS = EquipmentTutorialState.PressEquip;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Equipment_4.SetActive(true);
                    CanvasLobbyController.instance.TavernScript.EquipPopUp.SetActive(false);
                    break;

                // No method in this class schedules the step after EquipKatana, so this case runs
                // only when the method is called again from elsewhere.
                case EquipmentTutorialState.PressEquip:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ETS = EquipmentTutorialState.Conversation4;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation4_Equipment;
                    OBC.NDC.SetConversation();

                    break;

                // Hands over to the campaign tutorial, which changes OBC.OBState and so makes this
                // method stop responding.
                case EquipmentTutorialState.Conversation4:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(false);
                    InitCampaignTutorial();
                    break;
            }
        }
    }

    /// <summary>
    /// Finds the tavern list button for an unequipped inventory item of type ID 5 and hides it. The
    /// inventory loop overwrites katanaID on every match, so the last unequipped item of that type
    /// wins; if nothing matches, katanaID keeps its starting value of 0 and is compared as it is.
    /// </summary>
    private void GetButtonKatana()
    {
        double katanaID = 0;
        for (int i = 0; i < AppController.instance._Inventory.Count; i++)
        {
            if (AppController.instance._Inventory[i].GetTypeID() == 5)
            {
                if (AppController.instance._Inventory[i]._Equipped == false)
                {
                    katanaID = AppController.instance._Inventory[i].ID;
                }
            }
        }

        // FindGameObjectsWithTag returns only active objects, so the tavern list buttons must
        // already be showing when this runs.
        GameObject[] objects = GameObject.FindGameObjectsWithTag("ButtonTavern");

        foreach (GameObject obj in objects)
        {
            // GetComponent is called on every tagged object, so each must carry a
            // ButtonTavernScreen. If several buttons share the ID, every one of them is hidden and
            // the last one found is the one kept.
            if (obj.GetComponent<ButtonTavernScreen>().IDObject == katanaID)
            {
                buttonKatana = obj;
                buttonKatana.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handler for the first equipment overlay: restores the footer icon that the Conversation1
    /// step hid, presses footer action 1 and raises BlockScreen until the next step runs.
    /// </summary>
    public void GotoArmery()
    {
        CanvasLobbyController.instance._footer._Icons[1].SetActive(true);
        PressHere_Equipment_1.SetActive(false);
        CanvasLobbyController.instance._footer.PressAction(1);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        // Invoke looks the method up by its name string, so renaming CheckStateEquipmentTutorial
        // would stop this step from firing without any compile error.
        Invoke("CheckStateEquipmentTutorial", 1.15f);
    }

    /// <summary>
    /// Handler for the second overlay: opens the equipment stats for type 5 and schedules the next
    /// step 1.45 s later.
    /// </summary>
    public void OpenStats()
    {
        PressHere_Equipment_2.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance.TavernScript.ShowEquipStats(5);

        Invoke("CheckStateEquipmentTutorial", 1.45f);
    }

    /// <summary>
    /// Handler for the third overlay. The stored list button is switched on only long enough to
    /// call its ShowStats and is then hidden again, and the next step runs immediately instead of
    /// through Invoke.
    /// </summary>
    public void PressKatana()
    {
        PressHere_Equipment_3.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        buttonKatana.SetActive(true);
        buttonKatana.GetComponent<ButtonTavernScreen>().ShowStats();
        buttonKatana.SetActive(false);
        CheckStateEquipmentTutorial();
    }

    /// <summary>
    /// Handler for the fourth overlay: restores the EquipPopUp hidden by the PressKatana step,
    /// switches off its child at index 4 and calls EquipEspecific. It does not schedule the next
    /// step.
    /// </summary>
    public void EquipKatana()
    {
        CanvasLobbyController.instance.TavernScript.EquipPopUp.SetActive(true);
        CanvasLobbyController.instance.TavernScript.EquipPopUp.transform.GetChild(4).gameObject.SetActive(false);
        PressHere_Equipment_4.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance.TavernScript.EquipEspecific();
    }
    #endregion

    #region campaign tutorial

    /// <summary>
    /// Starts the campaign tutorial by pressing footer action 2 with BlockScreen raised;
    /// TransitionCampaign makes Update hold the screen up until Init runs one second later and
    /// opens the first conversation.
    /// </summary>
    public void InitCampaignTutorial()
    {
        OBC.OBState = OnBoardingState.CampaignTutorial;
        TransitionCampaign = true;
        CanvasLobbyController.instance._footer.PressAction(2);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("Init", 1);
    }

    /// <summary>
    /// Called only by name through Invoke from InitCampaignTutorial. The flag is cleared before
    /// BlockScreen is lowered; otherwise Update would raise it again on the next frame.
    /// </summary>
    void Init()
    {
        TransitionCampaign = false;
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        CTS = CampaignTutorialState.Conversation1;
        OBC.NDCGO.SetActive(true);
        OBC.NDC.Conversation = Conversation1_Campaign;
        OBC.NDC.SetConversation();
    }

    /// <summary>
    /// Campaign counterpart of CheckStateEquipmentTutorial, with the same alternation between
    /// dialog and overlay. Only PressButtonDungeon schedules it: PressCampaign and PressStartAct
    /// raise BlockScreen without scheduling anything, so the Press cases that follow them need a
    /// call from elsewhere. PressStartDungeon has no case, so after overlay 4 this method has
    /// nothing left to do.
    /// </summary>
    public void CheckStateCampaignController()
    {
        if (OBC.OBState == OnBoardingState.CampaignTutorial)
        {
            switch (CTS)
            {
                case CampaignTutorialState.Conversation1:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CTS = CampaignTutorialState.PressCampaign;
                    OBC.NDCGO.SetActive(false);
                    // CampaignButton is hidden while overlay 1 covers it; PressCampaign restores
                    // it.
                    PressHere_Campaign_1.SetActive(true);
                    CanvasLobbyController.instance.CampaignButton.SetActive(false);
                    break;

                case CampaignTutorialState.PressCampaign:
                    PressHere_Campaign_1.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CTS = CampaignTutorialState.Conversation2;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_Campaign;
                    OBC.NDC.SetConversation();
                    break;

                case CampaignTutorialState.Conversation2:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CTS = CampaignTutorialState.PressStartAct;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Campaign_2.SetActive(true);
                    // The first act row's button is hidden until PressStartAct loads that row's
                    // chapter list and shows the button again.
                    CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().Button.SetActive(false);
                    break;

                case CampaignTutorialState.PressStartAct:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CTS = CampaignTutorialState.Conversation3;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation3_Campaign;
                    OBC.NDC.SetConversation();
                    break;

                case CampaignTutorialState.Conversation3:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CTS = CampaignTutorialState.PressIconDungeon;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Campaign_3.SetActive(true);
                    // Stores and hides the first map marker (first child, three levels down the
                    // first campaign content entry) so that PressButtonDungeon can show it again
                    // and call its GotoCampaign.
                    buttonCampaign = CanvasLobbyController.instance.CampaignContent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject;
                    buttonCampaign.SetActive(false);
                    break;

                case CampaignTutorialState.PressIconDungeon:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CTS = CampaignTutorialState.Conversation4;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation4_Campaign;
                    OBC.NDC.SetConversation();
                    break;

                // Last step this method handles: PlayDungeon is hidden under overlay 4 and
                // PressPlayDungeon takes over from there.
                case CampaignTutorialState.Conversation4:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CTS = CampaignTutorialState.PressStartDungeon;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Campaign_4.SetActive(true);
                    CanvasLobbyController.instance.PlayDungeon.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Handler for overlay 1: restores CampaignButton and opens act selection; no step is scheduled
    /// here.
    /// </summary>
    public void PressCampaign()
    {
        CanvasLobbyController.instance.CampaignButton.SetActive(true);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Campaign_1.SetActive(false);
        CanvasLobbyController.instance.OpenActSelection();
    }

    /// <summary>
    /// Handler for overlay 2: loads the first act row's chapter list and restores its button. No
    /// step is scheduled.
    /// </summary>
    public void PressStartAct()
    {
        PressHere_Campaign_2.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);

        CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().LoadChapterList();
        CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().Button.SetActive(true);
    }

    /// <summary>
    /// Handler for overlay 3: shows the stored marker again, calls its GotoCampaign and runs the
    /// next step 0.75 s later.
    /// </summary>
    public void PressButtonDungeon()
    {
        buttonCampaign.SetActive(true);
        buttonCampaign.GetComponent<MapMarker>().GotoCampaign();
        PressHere_Campaign_3.SetActive(false);
        Invoke("CheckStateCampaignController", 0.75f);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
    }

    /// <summary>
    /// Handler for overlay 4. Switching OBC.OBState to MagatamaChestTutorial before entering the
    /// dungeon stops CheckStateCampaignController from answering; InitMagatamaChest later sets the
    /// same state again and resets MCS.
    /// </summary>
    public void PressPlayDungeon()
    {
        CanvasLobbyController.instance.PlayDungeon.SetActive(true);
        OBC.OBState = OnBoardingState.MagatamaChestTutorial;
        PressHere_Campaign_4.SetActive(false);
        CanvasLobbyController.instance.GotoCampaignDungeon();
    }

    #endregion

    #region magatama chest

    /// <summary>
    /// Starts the magatama chest tutorial with its first conversation. OBC.inTutorial is set here
    /// and cleared only in the final Conversation7 step.
    /// </summary>
    public void InitMagatamaChest()
    {
        OBC.inTutorial = true;
        OBC.OBState = OnBoardingState.MagatamaChestTutorial;
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        MCS = MagatamaChestState.Conversation1;
        OBC.NDCGO.SetActive(true);
        OBC.NDC.Conversation = Conversation1_MagatamaChest;
        OBC.NDC.SetConversation();
    }

    /// <summary>
    /// Magatama chest steps: daily footer, quest tab, quest reclaim and confirm, then marketplace,
    /// chest tab, buy and confirm. The handlers that schedule this method wait between 0.5 s and
    /// 1.75 s. PressChestIcon and ConfirmBuyChest schedule nothing, so the PressChest and
    /// PressConfirm cases need a call from elsewhere.
    /// </summary>
    public void CheckStateMagatamaChest()
    {
        if (OBC.OBState == OnBoardingState.MagatamaChestTutorial)
        {
            switch (MCS)
            {
                case MagatamaChestState.Conversation1:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressDaily;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_1.SetActive(true);
                    // Footer icon 3 is hidden under overlay 1; PressDailyFooterIcon restores it.
                    CanvasLobbyController.instance._footer._Icons[3].SetActive(false);
                    break;

                case MagatamaChestState.PressDaily:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.Conversation2;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_MagatamaChest;
                    OBC.NDC.SetConversation();
                    break;

                case MagatamaChestState.Conversation2:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressQuest;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_2.SetActive(true);
                    break;


                case MagatamaChestState.PressQuest:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.Conversation3;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation3_MagatamaChest;
                    OBC.NDC.SetConversation();
                    break;


                case MagatamaChestState.Conversation3:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressReclaim;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_3.SetActive(true);
                    // Hides the first quest entry's button; PressReclaimMagatamaChest shows it
                    // again and triggers it.
                    CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(false);
                    break;

                // Two press steps in a row, reclaim then confirm, with no dialog between them.
                case MagatamaChestState.PressReclaim:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressConfirmReclaim;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_4.SetActive(true);
                    // ConfirmQuestButton stays hidden under overlay 4 until
                    // ConfirmMagatamaChestReclaim restores it.
                    CanvasLobbyController.instance.ConfirmQuestButton.SetActive(false);
                    break;

                case MagatamaChestState.PressConfirmReclaim:
                    // Sets the flag again after the reclaim; InitMagatamaChest already set it at
                    // the start.
                    OBC.inTutorial = true;

                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.Conversation4;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation4_MagatamaChest;
                    OBC.NDC.SetConversation();
                    break;

                case MagatamaChestState.Conversation4:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressMarketplace;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_5.SetActive(true);
                    // Footer icon 0 is hidden under overlay 5; PressMarketPlaceFooter restores it.
                    CanvasLobbyController.instance._footer._Icons[0].SetActive(false);
                    break;

                case MagatamaChestState.PressMarketplace:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.Conversation5;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation5_MagatamaChest;
                    OBC.NDC.SetConversation();
                    break;

                case MagatamaChestState.Conversation5:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressChest;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_6.SetActive(true);
                    // Market tab icon 2 is hidden under overlay 6; PressChestIcon restores it and
                    // opens tab 2.
                    CanvasLobbyController.instance._market.Icons[2].SetActive(false);
                    break;

                case MagatamaChestState.PressChest:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.Conversation6;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation6_MagatamaChest;
                    OBC.NDC.SetConversation();
                    break;

                case MagatamaChestState.Conversation6:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressBuyChest;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_7.SetActive(true);
                    // Moves child 2 of overlay 7 onto the world position of the chest entry's buy
                    // button before that button is hidden, so the highlight lines up with it
                    // wherever the list lays it out. PressBuyChest restores the button.
                    PressHere_MagatamaChest_7.transform.GetChild(2).transform.position = CanvasLobbyController.instance.ContentChestList.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).transform.position;
                    CanvasLobbyController.instance.ContentChestList.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
                    break;

                case MagatamaChestState.PressBuyChest:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.PressConfirm;
                    OBC.NDCGO.SetActive(false);
                    PressHere_MagatamaChest_8.SetActive(true);
                    // ConfirmButtonChest is hidden under overlay 8; ConfirmBuyChest restores it.
                    CanvasLobbyController.instance.ConfirmButtonChest.SetActive(false);
                    break;

                case MagatamaChestState.PressConfirm:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    MCS = MagatamaChestState.Conversation7;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation7_MagatamaChest;
                    OBC.NDC.SetConversation();
                    break;

                // Ends the tutorial: with OBState None every Check method ignores calls until
                // another Init runs, and inTutorial is cleared.
                case MagatamaChestState.Conversation7:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.OBState = OnBoardingState.None;
                    OBC.NDCGO.SetActive(false);
                    OBC.inTutorial = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Handler for overlay 1: restores footer icon 3, presses it and advances 1.25 s later.
    /// </summary>
    public void PressDailyFooterIcon()
    {
        CanvasLobbyController.instance._footer._Icons[3].SetActive(true);
        PressHere_MagatamaChest_1.SetActive(false);
        CanvasLobbyController.instance._footer.PressAction(3);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckStateMagatamaChest", 1.25f);
    }

    /// <summary>
    /// Handler for overlay 2: switches the quest screen to type 1 and waits 1.75 s before
    /// advancing.
    /// </summary>
    public void PressQuestIcon()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ChangeTypeQuest(1);
        PressHere_MagatamaChest_2.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckStateMagatamaChest", 1.75f);
    }

    /// <summary>
    /// Restores the first quest's button, calls its ButtonGO and advances 0.5 s later.
    /// </summary>
    public void PressReclaimMagatamaChest()
    {
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(true);
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().ButtonGO();
        PressHere_MagatamaChest_3.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckStateMagatamaChest", 0.5f);
    }

    /// <summary>
    /// Restores ConfirmQuestButton, continues the reclaim on QuestScreen and advances 0.5 s later.
    /// </summary>
    public void ConfirmMagatamaChestReclaim()
    {
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_MagatamaChest_4.SetActive(false);
        CanvasLobbyController.instance.ConfirmQuestButton.SetActive(true);
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ContinueReclaim();
        Invoke("CheckStateMagatamaChest", 0.5f);
    }

    /// <summary>
    /// Handler for overlay 5: restores footer icon 0, presses it and advances after 1.15 s.
    /// </summary>
    public void PressMarketPlaceFooter()
    {
        CanvasLobbyController.instance._footer._Icons[0].SetActive(true);
        PressHere_MagatamaChest_5.SetActive(false);
        CanvasLobbyController.instance._footer.PressAction(0);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckStateMagatamaChest", 1.15f);

    }

    /// <summary>
    /// Handler for overlay 6: reveals market tab icon 2 and opens market tab 2. No step is
    /// scheduled.
    /// </summary>
    public void PressChestIcon()
    {
        CanvasLobbyController.instance._market.Icons[2].SetActive(true);
        CanvasLobbyController.instance._market.OpenMarket(2);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_MagatamaChest_6.SetActive(false);
    }

    /// <summary>
    /// Handler for overlay 7: restores the buy button hidden by the Conversation6 step and calls
    /// BuyChest(1) on the second chest entry, then advances 0.5 s later.
    /// </summary>
    public void PressBuyChest()
    {
        CanvasLobbyController.instance.ContentChestList.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
        PressHere_MagatamaChest_7.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance.ContentChestList.transform.GetChild(1).transform.GetChild(0).GetComponent<ButtonDemoStore>().BuyChest(1);
        Invoke("CheckStateMagatamaChest", 0.5f);
    }

    /// <summary>
    /// Handler for overlay 8. Unlike most handlers it lowers BlockScreen instead of raising it, and
    /// it schedules nothing before DSC.ConfirmBuy runs.
    /// </summary>
    public void ConfirmBuyChest()
    {
        CanvasLobbyController.instance.ConfirmButtonChest.SetActive(true);
        PressHere_MagatamaChest_8.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        CanvasLobbyController.instance.DSC.ConfirmBuy();

    }
    #endregion

    #region Potion tutorial
    /// <summary>
    /// Starts the potion tutorial straight on an overlay with no opening conversation; the first
    /// dialog only appears after the quest reclaim is confirmed.
    /// </summary>
    public void InitPotionTutorial()
    {
        OBC.OBState = OnBoardingState.TutorialPotion;
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        TPS = TutorialPotionState.PressHereDailyFooter;
        OBC.NDCGO.SetActive(false);
        PressHere_Potion_1.SetActive(true);
        CanvasLobbyController.instance._footer._Icons[3].SetActive(false);
    }

    /// <summary>
    /// Potion steps: daily footer, quest tab, reclaim and confirm, then marketplace purchase, then
    /// the campaign footer, act selection and potion equipping. PressCampaignPotionTutorial,
    /// PressStartActPotionTutorial and PressAddPotion schedule nothing, so the PressCampaign,
    /// PressStartAct and PressPotionAdd cases need a call from elsewhere.
    /// </summary>
    public void CheckPotionTutorialState()
    {
        if (OBC.OBState == OnBoardingState.TutorialPotion)
        {
            switch (TPS)
            {
                // The first three cases go straight from one overlay to the next, lowering
                // BlockScreen each time the delayed call arrives.
                case TutorialPotionState.PressHereDailyFooter:

                    TPS = TutorialPotionState.PressHereQuest;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_2.SetActive(true);
                    break;

                case TutorialPotionState.PressHereQuest:

                    TPS = TutorialPotionState.PressReclaim;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_3.SetActive(true);
                    CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(false);
                    break;

                case TutorialPotionState.PressReclaim:
                    // ConfirmQuestButton is hidden before overlay 4 appears; ConfirmReclaimPotion
                    // shows it again.
                    CanvasLobbyController.instance.ConfirmQuestButton.SetActive(false);
                    TPS = TutorialPotionState.PressConfirmReclaim;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_4.SetActive(true);
                    break;

                case TutorialPotionState.PressConfirmReclaim:
                    TPS = TutorialPotionState.Conversation1;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation1_Potion;
                    OBC.NDC.SetConversation();
                    break;

                case TutorialPotionState.Conversation1:
                    TPS = TutorialPotionState.PressMarket;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_5.SetActive(true);
                    // Footer icon 0 is hidden under overlay 5; PressMarketPotion restores it after
                    // pressing footer action 0.
                    CanvasLobbyController.instance._footer._Icons[0].SetActive(false);
                    break;

                case TutorialPotionState.PressMarket:
                    TPS = TutorialPotionState.Conversation2;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_Potion;
                    OBC.NDC.SetConversation();
                    break;

                case TutorialPotionState.Conversation2:
                    TPS = TutorialPotionState.PressBuyPotion;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_6.SetActive(true);

                    // Hides a nested child (three levels down the first marketplace entry) so
                    // overlay 6 stands in for it; BuyPotionTutorial shows it again.
                    CanvasLobbyController.instance.ListMarketPlaceObjects.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
                    break;

                case TutorialPotionState.PressBuyPotion:
                    TPS = TutorialPotionState.PressConfirmBuyPotion;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_7.SetActive(true);
                    // ConfirmBuyMarketPlacePotion is hidden under overlay 7;
                    // ConfirmBuyPotionMarketplace restores it.
                    CanvasLobbyController.instance.ConfirmBuyMarketPlacePotion.SetActive(false);
                    break;

                case TutorialPotionState.PressConfirmBuyPotion:
                    TPS = TutorialPotionState.Conversation3;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation3_Potion;
                    OBC.NDC.SetConversation();
                    break;

                case TutorialPotionState.Conversation3:
                    TPS = TutorialPotionState.PressCampaignFooter;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_8.SetActive(true);
                    // Footer icon 2 is hidden under overlay 8; CampaignFooterPotionTutorial
                    // restores it.
                    CanvasLobbyController.instance._footer._Icons[2].SetActive(false);
                    break;

                case TutorialPotionState.PressCampaignFooter:
                    TPS = TutorialPotionState.PressCampaign;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_9.SetActive(true);
                    CanvasLobbyController.instance.CampaignButton.SetActive(false);
                    break;

                case TutorialPotionState.PressCampaign:
                    TPS = TutorialPotionState.PressStartAct;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_10.SetActive(true);
                    CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().Button.SetActive(false);
                    break;

                case TutorialPotionState.PressStartAct:
                    TPS = TutorialPotionState.Conversation4;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation4_Potion;
                    OBC.NDC.SetConversation();
                    break;

                case TutorialPotionState.Conversation4:
                    TPS = TutorialPotionState.PressEquipPotion;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_11.SetActive(true);
                    // IconPotionEquip is hidden under overlay 11; PressEquipPotion restores it
                    // after opening the potions popup.
                    CanvasLobbyController.instance.IconPotionEquip.SetActive(false);
                    break;

                case TutorialPotionState.PressEquipPotion:
                    TPS = TutorialPotionState.Conversation5;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation5_Potion;
                    OBC.NDC.SetConversation();
                    break;

                case TutorialPotionState.Conversation5:
                    TPS = TutorialPotionState.PressPlusPotion;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_12.SetActive(true);
                    // Hides the first potion slot image on the permanent canvas;
                    // PressPlusEquipPotion reveals it and opens slot 0's popup.
                    PermanentCanvasController.instance._EDS.ImageSlots[0].gameObject.SetActive(false);
                    break;

                case TutorialPotionState.PressPlusPotion:
                    TPS = TutorialPotionState.PressPotionAdd;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Potion_13.SetActive(true);
                    // ListPotions is hidden under overlay 13; PressAddPotion restores it.
                    PermanentCanvasController.instance.ListPotions.SetActive(false);
                    break;

                case TutorialPotionState.PressPotionAdd:
                    TPS = TutorialPotionState.Conversation6;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation6_Potion;
                    OBC.NDC.SetConversation();
                    break;

                // After the sixth conversation the tutorial ends; no further step exists.
                case TutorialPotionState.Conversation6:
                    EndTutorialPotion();
                    break;
            }
        }
    }

    /// <summary>
    /// Resets only BlockScreen, the dialog and OBState, because this tutorial never sets
    /// InitTutorial.
    /// </summary>
    private void EndTutorialPotion()
    {
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        OBC.NDCGO.SetActive(false);
        OBC.OBState = OnBoardingState.None;
    }

    /// <summary>
    /// Handler for overlay 1: restores and presses footer icon 3, advancing after 0.75 s.
    /// </summary>
    public void PressDailyFooterIconPotion()
    {
        CanvasLobbyController.instance._footer._Icons[3].SetActive(true);
        PressHere_Potion_1.SetActive(false);
        CanvasLobbyController.instance._footer.PressAction(3);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckPotionTutorialState", 0.75f);
    }

    /// <summary>
    /// Switches the quest screen to type 1 and advances after 0.95 s.
    /// </summary>
    public void PressQuestIconPotion()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ChangeTypeQuest(1);
        PressHere_Potion_2.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckPotionTutorialState", 0.95f);
    }

    /// <summary>
    /// Restores the first quest's button before calling its ButtonGO, then advances after 0.5 s.
    /// </summary>
    public void PressReclaimPotion()
    {
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(true);
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().ButtonGO();
        PressHere_Potion_3.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckPotionTutorialState", 0.5f);
    }

    /// <summary>
    /// Restores ConfirmQuestButton, continues the reclaim and advances after 0.5 s.
    /// </summary>
    public void ConfirmReclaimPotion()
    {
        CanvasLobbyController.instance.ConfirmQuestButton.SetActive(true);
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ContinueReclaim();
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Potion_4.SetActive(false);
        Invoke("CheckPotionTutorialState", 0.5f);
    }

    /// <summary>
    /// Presses footer action 0 before restoring its icon, then advances after 0.75 s.
    /// </summary>
    public void PressMarketPotion()
    {
        CanvasLobbyController.instance._footer.PressAction(0);
        CanvasLobbyController.instance._footer._Icons[0].SetActive(true);
        PressHere_Potion_5.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckPotionTutorialState", 0.75f);
    }

    /// <summary>
    /// Restores the marketplace child hidden in the Conversation2 step and buys object 0 through
    /// the market, advancing after 0.5 s.
    /// </summary>
    public void BuyPotionTutorial()
    {
        CanvasLobbyController.instance.ListMarketPlaceObjects.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Potion_6.SetActive(false);
        CanvasLobbyController.instance._market.BuyObject(0);
        Invoke("CheckPotionTutorialState", 0.5f);
    }

    /// <summary>
    /// Calls ConfirmBuy before restoring the confirm button, and waits 1.15 s before the next step.
    /// </summary>
    public void ConfirmBuyPotionMarketplace()
    {
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance._market.ConfirmBuy();
        CanvasLobbyController.instance.ConfirmBuyMarketPlacePotion.SetActive(true);
        PressHere_Potion_7.SetActive(false);
        Invoke("CheckPotionTutorialState", 1.15f);
    }

    /// <summary>
    /// Restores and presses footer icon 2, advancing after 0.75 s.
    /// </summary>
    public void CampaignFooterPotionTutorial()
    {
        CanvasLobbyController.instance._footer._Icons[2].SetActive(true);
        PressHere_Potion_8.SetActive(false);
        CanvasLobbyController.instance._footer.PressAction(2);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckPotionTutorialState", 0.75f);
    }

    /// <summary>
    /// Opens act selection and restores CampaignButton; no step is scheduled.
    /// </summary>
    public void PressCampaignPotionTutorial()
    {
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance.OpenActSelection();
        CanvasLobbyController.instance.CampaignButton.SetActive(true);
        PressHere_Potion_9.SetActive(false);
    }

    /// <summary>
    /// Loads the first act row's chapter list and restores its button; no step is scheduled.
    /// </summary>
    public void PressStartActPotionTutorial()
    {
        CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().LoadChapterList();
        CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().Button.SetActive(true);
        PressHere_Potion_10.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
    }

    /// <summary>
    /// Opens the potions popup, restores IconPotionEquip and advances after 0.5 s.
    /// </summary>
    public void PressEquipPotion()
    {
        CanvasLobbyController.instance.OpenPotionsPopup();
        PressHere_Potion_11.SetActive(false);
        CanvasLobbyController.instance.IconPotionEquip.SetActive(true);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckPotionTutorialState", 0.5f);
    }

    /// <summary>
    /// Restores slot 0's image, opens its popup through _EDS and advances after 0.5 s.
    /// </summary>
    public void PressPlusEquipPotion()
    {
        PermanentCanvasController.instance._EDS.ImageSlots[0].gameObject.SetActive(true);
        PermanentCanvasController.instance._EDS.OpenPopUp(0);
        PressHere_Potion_12.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckPotionTutorialState", 0.5f);
    }

    /// <summary>
    /// Restores ListPotions, equips potion 1 through _EDS and passes 18 to
    /// ServerController.CompleteTutorial. No step is scheduled, so Conversation6 opens only when
    /// the Check method is called again from elsewhere.
    /// </summary>
    public void PressAddPotion()
    {
        PermanentCanvasController.instance.ListPotions.SetActive(true);
        PermanentCanvasController.instance._EDS.EquippedPotion(1);
        PressHere_Potion_13.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);

        ServerController.instance.CompleteTutorial(18);
    }
    #endregion

    #region Improve tutorial

    /// <summary>
    /// Hides the quest reclaim popup (the same call made twice), sets InitTutorial and opens the
    /// first improve conversation.
    /// </summary>
    public void InitImproveTutorial()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ReclaimPopUP.SetActive(false);
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ReclaimPopUP.SetActive(false);
        InitTutorial = true;
        OBC.OBState = OnBoardingState.ImproveTutorial;
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        ITS = ImproveTutorial.Conversation1;
        OBC.NDCGO.SetActive(true);
        OBC.NDC.Conversation = Conversation1_Improve;
        OBC.NDC.SetConversation();
    }

    /// <summary>
    /// Improve steps: the armory footer, a weapon marker, the improve button and one more overlay.
    /// Every case sets InitTutorial again, and only Conversation3 clears it. The PressMakeImprove
    /// case hides overlay 4 itself, because no handler here hides PressHere_Improve_4.
    /// </summary>
    public void CheckImproveTutorialState()
    {
        if (OBC.OBState == OnBoardingState.ImproveTutorial)
        {
            switch (ITS)
            {
                case ImproveTutorial.Conversation1:
                    InitTutorial = true;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ITS = ImproveTutorial.PressArmory;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Improve_1.SetActive(true);
                    // Footer icon 1 is hidden under overlay 1; PressFooterArmory restores it.
                    CanvasLobbyController.instance._footer._Icons[1].SetActive(false);
                    break;

                case ImproveTutorial.PressArmory:
                    InitTutorial = true;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ITS = ImproveTutorial.Conversation2;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_Improve;
                    OBC.NDC.SetConversation();
                    break;

                case ImproveTutorial.Conversation2:
                    InitTutorial = true;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ITS = ImproveTutorial.PressHereKatana;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Improve_2.SetActive(true);
                    // The marker on overlay 2 is filled right after the overlay is switched on.
                    SetDataWeaponTutorial();
                    break;

                case ImproveTutorial.PressHereKatana:
                    InitTutorial = true;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ITS = ImproveTutorial.PressImprove;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Improve_3.SetActive(true);

                    break;

                case ImproveTutorial.PressImprove:
                    InitTutorial = true;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ITS = ImproveTutorial.PressMakeImprove;

                    // Reached 0.95 s after PressImprove opens EnhancePopUp(1).
                    PressHere_Improve_4.SetActive(true);
                    break;

                case ImproveTutorial.PressMakeImprove:
                    InitTutorial = true;
                    PressHere_Improve_4.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    ITS = ImproveTutorial.Conversation3;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation3_Improve;
                    OBC.NDC.SetConversation();
                    break;

                case ImproveTutorial.Conversation3:
                    // The only case that clears InitTutorial, so GetIsInTutorial stays true for
                    // the whole improve tutorial.
                    InitTutorial = false;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.OBState = OnBoardingState.None;
                    OBC.NDCGO.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Passes the ID of the element at index 5 of AppController's _Elements to the GenericMarker on
    /// overlay 2 (first child of its second child), so _Elements must hold at least six entries.
    /// </summary>
    private void SetDataWeaponTutorial()
    {
        PressHere_Improve_2.transform.GetChild(1).transform.GetChild(0).GetComponent<GenericMarker>().SetData(AppController.instance._Elements[5].ID);
    }

    /// <summary>
    /// Handler for overlay 1: presses footer action 1, restores its icon and advances after 0.75 s.
    /// </summary>
    public void PressFooterArmory()
    {
        CanvasLobbyController.instance._footer.PressAction(1);
        CanvasLobbyController.instance._footer._Icons[1].SetActive(true);
        PressHere_Improve_1.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckImproveTutorialState", 0.75f);
    }
    /// <summary>
    /// Opens the stats for type 5, as OpenStats does in the equipment tutorial, and waits 1.5 s.
    /// </summary>
    public void PressKatanaImprove()
    {
        CanvasLobbyController.instance.TavernScript.ShowEquipStats(5);
        PressHere_Improve_2.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckImproveTutorialState", 1.5f);
    }
    /// <summary>
    /// Opens EnhancePopUp(1) and advances after 0.95 s.
    /// </summary>
    public void PressImprove()
    {
        CanvasLobbyController.instance.TavernScript.EnhancePopUp(1);
        PressHere_Improve_3.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckImproveTutorialState", 0.95f);
    }
    #endregion

    #region omamoris tutorial
    /// <summary>
    /// Starts the omamori tutorial on an overlay with no opening conversation. Footer action 2 is
    /// pressed first and footer icon 3 is then hidden under overlay 1. Update also calls this when
    /// PROVA is set.
    /// </summary>
    public void InitOmamoriTutorial()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ReclaimPopUP.SetActive(false);
        InitTutorial = true;
        OBC.OBState = OnBoardingState.OmamorisTutorial;
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        OT = OmamoriTutorial.PressHereDailyFooter;
        OBC.NDCGO.SetActive(false);
        PressHere_Omamoris_1.SetActive(true);
        CanvasLobbyController.instance._footer.PressAction(2);
        CanvasLobbyController.instance._footer._Icons[3].SetActive(false);
    }

    /// <summary>
    /// Omamori steps, ending at a dungeon's auto button. PressCampaignOmamori and
    /// PressStartActOmamori schedule nothing, so the PressCampaign and PressStartAct cases need a
    /// call from elsewhere. The final PressAuto step has no case, because PressAutoDungeonOmamoris
    /// ends the tutorial directly. The log line runs on every call, even when OBState does not
    /// match.
    /// </summary>
    public void CheckOmamoriTutorialState()
    {
        Debug.Log("Entra");
        if (OBC.OBState == OnBoardingState.OmamorisTutorial)
        {
            switch (OT)
            {
                case OmamoriTutorial.PressHereDailyFooter:
                    InitTutorial = true;
                    OT = OmamoriTutorial.PressHereQuest;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Omamoris_2.SetActive(true);
                    break;

                case OmamoriTutorial.PressHereQuest:
                    InitTutorial = true;
                    OT = OmamoriTutorial.PressReclaim;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Omamoris_3.SetActive(true);
                    // Hides the first quest entry's button; PressReclaimOmamori restores and
                    // triggers it.
                    CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(false);
                    break;

                case OmamoriTutorial.PressReclaim:
                    InitTutorial = true;
                    CanvasLobbyController.instance.ConfirmQuestButton.SetActive(false);
                    OT = OmamoriTutorial.PressConfirmReclaim;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Omamoris_4.SetActive(true);
                    break;

                case OmamoriTutorial.PressConfirmReclaim:
                    InitTutorial = true;
                    OT = OmamoriTutorial.Conversation1;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation1_Omamoris;
                    OBC.NDC.SetConversation();
                    break;

                case OmamoriTutorial.Conversation1:
                    InitTutorial = true;
                    OT = OmamoriTutorial.PressHereCampaignFooter;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Omamoris_5.SetActive(true);
                    // Footer icon 2 is hidden under overlay 5; CampaignFooterOmamori restores it.
                    CanvasLobbyController.instance._footer._Icons[2].SetActive(false);
                    break;

                case OmamoriTutorial.PressHereCampaignFooter:
                    InitTutorial = true;
                    OT = OmamoriTutorial.PressCampaign;
                    OBC.NDCGO.SetActive(false);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Omamoris_6.SetActive(true);
                    CanvasLobbyController.instance.CampaignButton.SetActive(false);
                    break;

                case OmamoriTutorial.PressCampaign:
                    CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().Button.SetActive(false);
                    InitTutorial = true;
                    OT = OmamoriTutorial.PressStartAct;
                    OBC.NDCGO.SetActive(false);
                    PressHere_Omamoris_7.SetActive(true);
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    break;

                case OmamoriTutorial.PressStartAct:
                    InitTutorial = true;
                    OT = OmamoriTutorial.Conversation2;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_Omamoris;
                    OBC.NDC.SetConversation();
                    break;

                // checkPressHereDungeonOmamoris chooses which of the two dungeon overlays to show
                // and which marker to store in buttonCampaign.
                case OmamoriTutorial.Conversation2:
                    InitTutorial = true;
                    OT = OmamoriTutorial.PressHereDungeon;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(false);
                    checkPressHereDungeonOmamoris();
                    break;

                // Reached through ShowAutoButton, 0.45 + 0.75 = 1.2 s after
                // PressHereDungeonOmamoris. Here the conversation is set before the panel is
                // switched on, the reverse of the other conversation cases.
                case OmamoriTutorial.PressHereDungeon:
                    InitTutorial = true;
                    OT = OmamoriTutorial.Conversation3;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDC.Conversation = Conversation3_Omamoris;
                    OBC.NDC.SetConversation();
                    OBC.NDCGO.SetActive(true);

                    break;

                // AutoButtonGO, which ShowAutoButton switched on, is hidden again under overlay 9;
                // EndTutorialOmamoris restores it.
                case OmamoriTutorial.Conversation3:
                    InitTutorial = true;
                    OT = OmamoriTutorial.PressAuto;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(false);
                    PressHere_Omamoris_9.SetActive(true);
                    CanvasLobbyController.instance.AutoButtonGO.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Reads the fourth dungeon (index 3) of the first chapter in Database's chapter list, so both
    /// lists must reach those indexes. When its id_status is 3, overlay 8_4 and the fourth marker
    /// are used; otherwise overlay 8_1 and the first marker. The chosen marker is hidden while its
    /// overlay is shown.
    /// </summary>
    private void checkPressHereDungeonOmamoris()
    {
        if (Database.instance.chapterListModel.chapter_list[0].dungeon_list[3].id_status == 3)
        {
            PressHere_Omamoris_8_4.SetActive(true);
            buttonCampaign = CanvasLobbyController.instance.CampaignContent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(3).gameObject;
        }
        else
        {
            PressHere_Omamoris_8_1.SetActive(true);
            buttonCampaign = CanvasLobbyController.instance.CampaignContent.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject;
        }
        buttonCampaign.SetActive(false);
    }

    /// <summary>
    /// Called by name from PressHereDungeonOmamoris: restores the auto button and chains the next
    /// step after a further 0.75 s.
    /// </summary>
    void ShowAutoButton()
    {
        CanvasLobbyController.instance.AutoButtonGO.SetActive(true);
        Invoke("CheckOmamoriTutorialState", 0.75f);
    }

    /// <summary>
    /// Handler for overlay 1: restores and presses footer icon 3, advancing after 0.75 s.
    /// </summary>
    public void PressDailyFooterIconOmamori()
    {
        CanvasLobbyController.instance._footer._Icons[3].SetActive(true);
        PressHere_Omamoris_1.SetActive(false);
        CanvasLobbyController.instance._footer.PressAction(3);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckOmamoriTutorialState", 0.75f);
    }

    /// <summary>
    /// Switches the quest screen to type 1 and waits 1.85 s, longer than the other tutorials wait
    /// for the same action.
    /// </summary>
    public void PressQuestIconOmamori()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ChangeTypeQuest(1);
        PressHere_Omamoris_2.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckOmamoriTutorialState", 1.85f);
    }

    /// <summary>
    /// Restores the first quest's button, calls its ButtonGO and advances after 0.5 s.
    /// </summary>
    public void PressReclaimOmamori()
    {
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(true);
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().ButtonGO();
        PressHere_Omamoris_3.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckOmamoriTutorialState", 0.5f);
    }

    /// <summary>
    /// Continues the reclaim, restores ConfirmQuestButton and advances after 0.5 s.
    /// </summary>
    public void ConfirmReclaimOmamori()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ContinueReclaim();
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Omamoris_4.SetActive(false);
        CanvasLobbyController.instance.ConfirmQuestButton.SetActive(true);
        Invoke("CheckOmamoriTutorialState", 0.5f);
    }

    /// <summary>
    /// Restores footer icon 2, presses it and advances after 0.5 s.
    /// </summary>
    public void CampaignFooterOmamori()
    {
        CanvasLobbyController.instance._footer._Icons[2].SetActive(true);
        CanvasLobbyController.instance._footer.PressAction(2);
        PressHere_Omamoris_5.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckOmamoriTutorialState", 0.5f);
    }

    /// <summary>
    /// Opens act selection and restores CampaignButton; no step is scheduled.
    /// </summary>
    public void PressCampaignOmamori()
    {
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance.OpenActSelection();
        CanvasLobbyController.instance.CampaignButton.SetActive(true);
        PressHere_Omamoris_6.SetActive(false);
    }

    /// <summary>
    /// Loads the first act row's chapter list and restores its button; no step is scheduled.
    /// </summary>
    public void PressStartActOmamori()
    {
        CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().LoadChapterList();
        CanvasLobbyController.instance.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().Button.SetActive(true);
        PressHere_Omamoris_7.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
    }

    /// <summary>
    /// Handler for the dungeon overlay. Either 8_1 or 8_4 may be showing, so both are hidden. The
    /// method uses the buttonCampaign chosen by checkPressHereDungeonOmamoris, then schedules
    /// ShowAutoButton.
    /// </summary>
    public void PressHereDungeonOmamoris()
    {
        buttonCampaign.SetActive(true);
        buttonCampaign.GetComponent<MapMarker>().GotoCampaign();
        PressHere_Omamoris_8_1.SetActive(false);
        PressHere_Omamoris_8_4.SetActive(false);
        Invoke("ShowAutoButton", 0.45f);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
    }

    /// <summary>
    /// Handler for overlay 9: starts an automatic dungeon with the argument false and ends the
    /// tutorial without going through the Check method.
    /// </summary>
    public void PressAutoDungeonOmamoris()
    {
        CanvasLobbyController.instance._ARM.MakeAutomaticDungeon(false);
        EndTutorialOmamoris();
    }

    /// <summary>
    /// Restores AutoButtonGO and clears the shared state. Unlike the other end methods, it does not
    /// touch BlockScreen or the dialog panel.
    /// </summary>
    private void EndTutorialOmamoris()
    {
        CanvasLobbyController.instance.AutoButtonGO.SetActive(true);
        PressHere_Omamoris_9.SetActive(false);
        InitTutorial = false;
        OBC.OBState = OnBoardingState.None;
    }

    /// <summary>
    /// True while an improve, omamori or fuse tutorial runs, and during the cursed tutorial from
    /// its second conversation until its end. The equipment, campaign, magatama and potion
    /// tutorials never change it.
    /// </summary>
    public bool GetIsInTutorial()
    {
        return InitTutorial;
    }
    #endregion

    #region fuse tutorial
    /// <summary>
    /// Fuse tutorial start: hides the reclaim popup, presses footer action 2, sets InitTutorial and
    /// shows overlay 1 with footer icon 3 hidden beneath it.
    /// </summary>
    public void InitFuseTutorial()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ReclaimPopUP.SetActive(false);
        CanvasLobbyController.instance._footer.PressAction(2);
        InitTutorial = true;
        OBC.OBState = OnBoardingState.FuseTutorial;
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        FT = FuseTutorial.PressHereDailyFooter;
        OBC.NDCGO.SetActive(false);
        PressHere_Fuse_1.SetActive(true);
        CanvasLobbyController.instance._footer._Icons[3].SetActive(false);
    }

    /// <summary>
    /// Fuse steps: quest reclaim, a marketplace equipment purchase, the armory, then the fusion
    /// screen where two items are picked and fused. Most handlers schedule this method 0.25 to 0.75
    /// s later; OpenStatsFuse waits 1.75 s and FuseObjects 3.5 s. PressEquipmentIconFuse and
    /// ConfirmBuyFuseEquip schedule nothing, so the PressEquipmentMarket and PressConfirmBuyEquip
    /// cases need a call from elsewhere.
    /// </summary>
    public void CheckFuseTutorialState()
    {
        if (OBC.OBState == OnBoardingState.FuseTutorial)
        {
            switch (FT)
            {
                case FuseTutorial.PressHereDailyFooter:
                    InitTutorial = true;
                    FT = FuseTutorial.PressHereQuest;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_2.SetActive(true);
                    break;

                case FuseTutorial.PressHereQuest:
                    InitTutorial = true;
                    FT = FuseTutorial.PressReclaim;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_3.SetActive(true);
                    // Hides the first quest entry's button; PressReclaimFuse triggers it and shows
                    // it again.
                    CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(false);
                    break;

                case FuseTutorial.PressReclaim:
                    InitTutorial = true;
                    CanvasLobbyController.instance.ConfirmQuestButton.SetActive(false);
                    FT = FuseTutorial.PressConfirmReclaim;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_4.SetActive(true);
                    break;

                case FuseTutorial.PressConfirmReclaim:
                    InitTutorial = true;
                    FT = FuseTutorial.Conversation1;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation1_Fuse;
                    OBC.NDC.SetConversation();
                    break;

                case FuseTutorial.Conversation1:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    FT = FuseTutorial.PressMarketplace;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_5.SetActive(true);
                    CanvasLobbyController.instance._footer._Icons[0].SetActive(false);
                    break;

                case FuseTutorial.PressMarketplace:
                    InitTutorial = true;
                    FT = FuseTutorial.PressEquipmentMarket;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_6.SetActive(true);
                    // Market tab icon 1 is hidden under overlay 6; PressEquipmentIconFuse restores
                    // it.
                    CanvasLobbyController.instance._market.Icons[1].SetActive(false);
                    break;

                case FuseTutorial.PressEquipmentMarket:
                    InitTutorial = true;
                    FT = FuseTutorial.Conversation2;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_Fuse;
                    OBC.NDC.SetConversation();
                    break;

                case FuseTutorial.Conversation2:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    FT = FuseTutorial.PressBuyEquip;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_7.SetActive(true);
                    // Hides the same nested marketplace child that the potion tutorial uses;
                    // BuyFuseEquipTutorial shows it again.
                    CanvasLobbyController.instance.ListMarketPlaceObjects.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(false);
                    break;

                case FuseTutorial.PressBuyEquip:
                    // ConfirmBuyMarketPlacePotion is switched on before overlay 8 appears; the
                    // next case switches it on again.
                    CanvasLobbyController.instance.ConfirmBuyMarketPlacePotion.SetActive(true);
                    InitTutorial = true;
                    FT = FuseTutorial.PressConfirmBuyEquip;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_8.SetActive(true);
                    break;

                case FuseTutorial.PressConfirmBuyEquip:
                    CanvasLobbyController.instance.ConfirmBuyMarketPlacePotion.SetActive(true);
                    InitTutorial = true;
                    FT = FuseTutorial.Conversation3;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation3_Fuse;
                    OBC.NDC.SetConversation();
                    break;

                case FuseTutorial.Conversation3:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    FT = FuseTutorial.PressHereArmory;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_9.SetActive(true);
                    // Footer icon 1 is hidden under overlay 9; GotoArmeryFuse restores it.
                    CanvasLobbyController.instance._footer._Icons[1].SetActive(false);
                    break;

                // Fills overlay 10's marker with element 0. If element 0 is not equipped, overlay
                // 10 then swaps its second child for its third. The data is written to the second
                // child even when that child ends up hidden.
                case FuseTutorial.PressHereArmory:
                    SetDataWeaponTutorialFuse();

                    InitTutorial = true;
                    FT = FuseTutorial.PressHereType;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_10.SetActive(true);

                    // _Elements must have at least one entry here, as in
                    // SetDataWeaponTutorialFuse.
                    if (AppController.instance._Elements[0]._Equipped == false)
                    {
                        PressHere_Fuse_10.transform.GetChild(1).gameObject.SetActive(false);
                        PressHere_Fuse_10.transform.GetChild(2).gameObject.SetActive(true);
                    }

                    break;

                case FuseTutorial.PressHereType:
                    InitTutorial = true;
                    FT = FuseTutorial.PressObjectArmory;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_11.SetActive(true);

                    break;

                case FuseTutorial.PressObjectArmory:
                    InitTutorial = true;
                    FT = FuseTutorial.Conversation4;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation4_Fuse;
                    OBC.NDC.SetConversation();
                    break;

                case FuseTutorial.Conversation4:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    FT = FuseTutorial.PressFuse;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_12.SetActive(true);
                    break;
                case FuseTutorial.PressFuse:
                    InitTutorial = true;
                    FT = FuseTutorial.Conversation5;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation5_Fuse;
                    OBC.NDC.SetConversation();
                    break;
                case FuseTutorial.Conversation5:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    FT = FuseTutorial.PressAddItem;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_13.SetActive(true);
                    break;
                // Four press steps follow in a row: first item, add, second item, add, each
                // advanced 0.5 s after its handler.
                case FuseTutorial.PressAddItem:
                    InitTutorial = true;
                    FT = FuseTutorial.PressItem1;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_14.SetActive(true);
                    break;
                case FuseTutorial.PressItem1:
                    InitTutorial = true;
                    FT = FuseTutorial.PressAdd1;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_15.SetActive(true);
                    break;
                case FuseTutorial.PressAdd1:
                    InitTutorial = true;
                    FT = FuseTutorial.PressItem2;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_16.SetActive(true);
                    break;
                case FuseTutorial.PressItem2:
                    InitTutorial = true;
                    FT = FuseTutorial.PressAdd2;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_17.SetActive(true);
                    break;
                case FuseTutorial.PressAdd2:
                    InitTutorial = true;
                    FT = FuseTutorial.Conversation6;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation6_Fuse;
                    OBC.NDC.SetConversation();
                    break;
                // After the last add, one more overlay covers the fuse button before the closing
                // conversation.
                case FuseTutorial.Conversation6:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    FT = FuseTutorial.PressFusion;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Fuse_18.SetActive(true);
                    break;
                case FuseTutorial.PressFusion:
                    InitTutorial = true;
                    FT = FuseTutorial.Conversation7;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation7_Fuse;
                    OBC.NDC.SetConversation();
                    break;
                case FuseTutorial.Conversation7:
                    EndTutorialFuse();
                    break;
            }
        }
    }

    /// <summary>
    /// Same as SetDataWeaponTutorial, but with the element at index 0 and overlay 10's marker.
    /// </summary>
    private void SetDataWeaponTutorialFuse()
    {
        PressHere_Fuse_10.transform.GetChild(1).transform.GetChild(0).GetComponent<GenericMarker>().SetData(AppController.instance._Elements[0].ID);
    }
    /// <summary>
    /// Presses footer action 3 before restoring its icon, then advances after 0.55 s.
    /// </summary>
    public void PressDailyFooterIconFuse()
    {
        CanvasLobbyController.instance._footer.PressAction(3);
        CanvasLobbyController.instance._footer._Icons[3].SetActive(true);
        PressHere_Fuse_1.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckFuseTutorialState", 0.55f);
    }
    /// <summary>
    /// Switches the quest screen to type 1 and advances after 0.75 s.
    /// </summary>
    public void PressQuestIconFuse()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ChangeTypeQuest(1);
        PressHere_Fuse_2.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckFuseTutorialState", 0.75f);
    }
    /// <summary>
    /// Calls ButtonGO before showing the button again, the reverse of the potion and omamori
    /// handlers, then advances after 0.25 s.
    /// </summary>
    public void PressReclaimFuse()
    {
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().ButtonGO();
        CanvasLobbyController.instance.QuestListContent.transform.GetChild(0).GetComponent<ButtonQuest>().Button.SetActive(true);
        PressHere_Fuse_3.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckFuseTutorialState", 0.25f);
    }

    /// <summary>
    /// Continues the reclaim, restores ConfirmQuestButton and advances after 0.25 s.
    /// </summary>
    public void ConfirmReclaimFuse()
    {
        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ContinueReclaim();
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_4.SetActive(false);
        CanvasLobbyController.instance.ConfirmQuestButton.SetActive(true);
        Invoke("CheckFuseTutorialState", 0.25f);
    }

    /// <summary>
    /// Presses footer action 0, restores its icon and advances after 0.75 s.
    /// </summary>
    public void PressMarketFuse()
    {
        CanvasLobbyController.instance._footer.PressAction(0);
        CanvasLobbyController.instance._footer._Icons[0].SetActive(true);
        PressHere_Fuse_5.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckFuseTutorialState", 0.75f);
    }

    /// <summary>
    /// Opens market tab 1 and restores its icon; no step is scheduled.
    /// </summary>
    public void PressEquipmentIconFuse()
    {
        CanvasLobbyController.instance._market.OpenMarket(1);
        CanvasLobbyController.instance._market.Icons[1].SetActive(true);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_6.SetActive(false);
    }

    /// <summary>
    /// Restores the marketplace child hidden in the Conversation2 step and advances after 0.25 s,
    /// without buying anything itself.
    /// </summary>
    public void BuyFuseEquipTutorial()
    {
        CanvasLobbyController.instance.ListMarketPlaceObjects.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_7.SetActive(false);
        Invoke("CheckFuseTutorialState", 0.25f);
    }

    /// <summary>
    /// Switches on the child at index 6 of the first listing's nested entry and asks
    /// ServerController to buy the tutorial equipment. No step is scheduled.
    /// </summary>
    public void ConfirmBuyFuseEquip()
    {
        CanvasLobbyController.instance.ListMarketPlaceObjects.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(6).gameObject.SetActive(true);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_8.SetActive(false);
        ServerController.instance.BuyEquipmentTutorial();
    }

    /// <summary>
    /// Presses footer action 1 and restores the icon hidden by the Conversation3 step, advancing
    /// 0.75 s later.
    /// </summary>
    public void GotoArmeryFuse()
    {
        CanvasLobbyController.instance._footer.PressAction(1);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance._footer._Icons[1].SetActive(true);
        PressHere_Fuse_9.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckFuseTutorialState", 0.75f);
    }

    /// <summary>
    /// Opens the stats for type 0 and waits 1.75 s before showing overlay 11.
    /// </summary>
    public void OpenStatsFuse()
    {
        CanvasLobbyController.instance.TavernScript.ShowEquipStats(0);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_10.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckFuseTutorialState", 1.75f);
    }

    /// <summary>
    /// Reassigns buttonKatana to the first tavern list entry (three levels down ContentTavern) and
    /// shows its stats; any button stored by the equipment tutorial is replaced.
    /// </summary>
    public void PressObjectFuse()
    {
        buttonKatana = CanvasLobbyController.instance.ContentTavern.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).gameObject;
        buttonKatana.GetComponent<ButtonTavernScreen>().ShowStats();
        PressHere_Fuse_11.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        Invoke("CheckFuseTutorialState", 0.5f);
    }

    /// <summary>
    /// Opens EnhancePopUp(2) and advances after 0.5 s.
    /// </summary>
    public void OpenFuse()
    {
        CanvasLobbyController.instance.TavernScript.EnhancePopUp(2);
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_12.SetActive(false);
        Invoke("CheckFuseTutorialState", 0.5f);
    }

    /// <summary>
    /// Opens the item picker through _UC.AddItem and advances after 0.5 s.
    /// </summary>
    public void AddItemButtonFuse()
    {
        CanvasLobbyController.instance._UC.AddItem();
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_13.SetActive(false);
        Invoke("CheckFuseTutorialState", 0.5f);
    }

    /// <summary>
    /// Shows stats for the first ListFuse entry, which AddFuse1 then adds through
    /// _UC.AddItemToFuse.
    /// </summary>
    public void Item1Fuse(){
        CanvasLobbyController.instance.ListFuse.transform.GetChild(0).GetComponent<ButtonTavernScreen>().ShowStats();
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_14.SetActive(false);
        Invoke("CheckFuseTutorialState", 0.5f);
    }

    /// <summary>
    /// Adds whichever item ShowStats last selected and advances after 0.5 s.
    /// </summary>
    public void AddFuse1(){
        CanvasLobbyController.instance._UC.AddItemToFuse();
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_15.SetActive(false);
        Invoke("CheckFuseTutorialState", 0.5f);
    }
    /// <summary>
    /// Selects the second ListFuse entry, the first having already been added by AddFuse1.
    /// </summary>
    public void Item2Fuse(){
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_16.SetActive(false);
        CanvasLobbyController.instance.ListFuse.transform.GetChild(1).GetComponent<ButtonTavernScreen>().ShowStats();
        Invoke("CheckFuseTutorialState", 0.5f);
    }

    /// <summary>
    /// Adds the second selected item and advances after 0.5 s.
    /// </summary>
    public void AddFuse2(){
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_17.SetActive(false);
        CanvasLobbyController.instance._UC.AddItemToFuse();
        Invoke("CheckFuseTutorialState", 0.5f);
    }

    /// <summary>
    /// Waits 3.5 s, the longest delay in this class, before the PressFusion step opens the final
    /// conversation.
    /// </summary>
    public void FuseObjects(){
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Fuse_18.SetActive(false);
        CanvasLobbyController.instance._UC.FuseObjects();
        Invoke("CheckFuseTutorialState", 3.5f);
    }
    /// <summary>
    /// Clears BlockScreen, the dialog, OBState and InitTutorial.
    /// </summary>
    private void EndTutorialFuse()
    {
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        OBC.NDCGO.SetActive(false);
        OBC.OBState = OnBoardingState.None;
        InitTutorial = false;
    }
    #endregion

    #region cursedTutorial
    /// <summary>
    /// Starts the cursed dungeon tutorial: closes the potions popup and the quest reclaim popup,
    /// resets footer position 2 and opens the first conversation. InitTutorial is not set until the
    /// Conversation2 step.
    /// </summary>
    public void InitCursedTutorial(){
        PermanentCanvasController.instance.ClosePopUpPotions();

        CanvasLobbyController.instance.QuestScreen.GetComponent<QuestScreen>().ReclaimPopUP.SetActive(false);
        CanvasLobbyController.instance._footer.PressActionReset(2);
        OBC.OBState = OnBoardingState.CursedDungeon;
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        CDT = CursedTutorial.Conversation1;
        OBC.NDCGO.SetActive(true);
        OBC.NDC.Conversation = Conversation1_Cursed;
        OBC.NDC.SetConversation();
    }
    /// <summary>
    /// Cursed steps. Conversation1 raises BlockScreen and moves to footer position 2, and after the
    /// delays in CheckMovingToLobby and Activatecursed the MovingToLobby case opens the second
    /// conversation. Example: from another footer position 0.75 + 0.75 = 1.5 s pass; when already
    /// on 2, 0.25 + 0.75 = 1.0 s. CursedDungeonTutorial schedules nothing, so the PressHereCursed
    /// case needs a call from elsewhere.
    /// </summary>
    public void CheckCursedTutorialState(){
        if (OBC.OBState == OnBoardingState.CursedDungeon)
        {
            switch (CDT)
            {
                // The only Check case in this class that raises BlockScreen instead of lowering
                // it, covering the screen change that CheckMovingToLobby starts.
                case CursedTutorial.Conversation1:
                    PermanentCanvasController.instance.BlockScreen.SetActive(true);
                    OBC.NDCGO.SetActive(false);
                    CDT = CursedTutorial.MovingToLobby;
                    CheckMovingToLobby();
                    break;
                case CursedTutorial.MovingToLobby:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CDT = CursedTutorial.Conversation2;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation2_Cursed;
                    OBC.NDC.SetConversation();
                    break;
                case CursedTutorial.Conversation2:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    CDT = CursedTutorial.PressHereCursed;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Cursed_1.SetActive(true);
                    break;
                case CursedTutorial.PressHereCursed:
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    CDT = CursedTutorial.Conversation3;
                    OBC.NDCGO.SetActive(true);
                    OBC.NDC.Conversation = Conversation3_Cursed;
                    OBC.NDC.SetConversation();
                    break;
                case CursedTutorial.Conversation3:
                    OBC.NDCGO.SetActive(false);
                    InitTutorial = true;
                    CDT = CursedTutorial.PressHereStartHere;
                    PermanentCanvasController.instance.BlockScreen.SetActive(false);
                    PressHere_Cursed_2.SetActive(true);
                    break;
                // Reached 0.5 s after StartHereCursedTutorial.
                case CursedTutorial.PressHereStartHere:
                    EndTutorialCursed();
                    break;
            }
        }
    }

    /// <summary>
    /// When the footer's LastPos is not 2, footer action 2 is pressed and Activatecursed waits 0.75
    /// s for the change; otherwise it runs after 0.25 s.
    /// </summary>
    private void CheckMovingToLobby(){
        if(CanvasLobbyController.instance._footer.LastPos!=2){
            CanvasLobbyController.instance._footer.PressAction(2);
            Invoke("Activatecursed",0.75f);
        }else{
            Invoke("Activatecursed",0.25f);
        }
    }

    /// <summary>
    /// Unlocks the cursed button: clears LockedCursed, gives it the first sprite in
    /// PermanentCanvasController.Buttons, turns its label white and hides its second child. It then
    /// schedules the next step 0.75 s later.
    /// </summary>
    private void Activatecursed()
    {
        CanvasLobbyController.instance.LockedCursed = false;
        CanvasLobbyController.instance.CursedButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
        CanvasLobbyController.instance.CursedButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
        CanvasLobbyController.instance.CursedButton.transform.GetChild(1).gameObject.SetActive(false);
        Invoke("CheckCursedTutorialState", 0.75f);
    }

    /// <summary>
    /// Hides overlay 3 and clears BlockScreen, the dialog, OBState and InitTutorial.
    /// </summary>
    private void EndTutorialCursed()
    {
        PressHere_Cursed_3.SetActive(false);
        PermanentCanvasController.instance.BlockScreen.SetActive(false);
        OBC.NDCGO.SetActive(false);
        OBC.OBState = OnBoardingState.None;
        InitTutorial = false;
    }
    /// <summary>
    /// Handler for overlay 1: opens the cursed dungeon service with BlockScreen raised. No step is
    /// scheduled.
    /// </summary>
    public void CursedDungeonTutorial(){
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        CanvasLobbyController.instance.OpenCursedDungeonService();
        PressHere_Cursed_1.SetActive(false);
    }
    /// <summary>
    /// Handler for overlay 2: sets DataManager's FloorTempInit to 1 before opening the cursed
    /// potions popup, then ends the tutorial 0.5 s later through the Check method.
    /// </summary>
    public void StartHereCursedTutorial(){
        DataManager.instance.FloorTempInit = 1;
        PermanentCanvasController.instance.OpenPopUpPotionsCursed();
        PermanentCanvasController.instance.BlockScreen.SetActive(true);
        PressHere_Cursed_2.SetActive(false);
        Invoke("CheckCursedTutorialState",0.5f);
    }
    #endregion
}
