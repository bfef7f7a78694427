/*
 * Runs the dungeon screen's canvas: pause, escape, the loot popup, and the stay-or-leave choice
 * offered between floors of a cursed dungeon. AskFinalFloor shows the choice panel and starts a
 * countdown that FixedUpdate ticks. Until Leave opens the cursed NPC, the time shows on this
 * canvas's text; after that it is forwarded to the NPC, which also receives the timeout. Stay and
 * Leave are guarded by bool latches that this class sets but never clears, and both hand control
 * to CombatGameController. Pause state is shared through Time.timeScale and CombatGameController's
 * Paused and EndDungeon flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CanvasDungeonController : MonoBehaviour
{
    public GameObject Stay_Leave;
    public GameObject Potions_Stay;
    public GameObject Combat;
    public GameObject Header;
    public GameObject YouDied;
    public GameObject Inventory;

    //Finish Cursed
    public GameObject FinishCursed;

    //NPC Cursed
    public GameObject NCPCursed;
    public NPCCursed npc;
    public GameObject AreYouSureCursed;

    public TextMeshProUGUI _TextCountdown;
    public TextMeshProUGUI _LVLStay;

    [Header("Stay")]
    public Button GoHomeButton;
    public GameObject CounterStay;
    /// <summary>
    /// Set by ActiveAskFinalFloor and cleared when the countdown passes zero, so the timer runs
    /// only while the choice panel is up.
    /// </summary>
    bool ActiveCD;
    bool inStay;
    bool CooldownStayBool;

    public GameObject ChestGoHome;
    public GameObject ChestGoDepeer;

    /// <summary>
    /// Once true, countdown ticks and the timeout go to npc instead of this canvas.
    /// </summary>
    bool OpenNPCCursed;

    [Header("Coin & Bag")]
    public Transform CoinPosition;
    public Transform EssencePosition;
    public Transform PotionPosition;
    public Transform BagHUDPosition;
    public Transform BagPosition;
    public GameObject PopUpLoot;

    [Header("Pause")]
    public GameObject PauseGameObject;

    [Header("Failed")]
    public GameObject Failed;
    public GameObject FailedCursed;

    public bool cooldown_cursed_reclaim;

    bool timeoutBool;

    /// <summary>
    /// Not reset when the panel opens; only Leave restarts it at 30 when it shows the NPC.
    /// </summary>
    float timeLeft = 30.0f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void YoudFailed()
    {
        DungeonListRowModel temporaryDungeon = Database.instance.dungeonModelTemp;
        Failed.SetActive(true);
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed step, and FixedUpdate stops while
    /// Time.timeScale is 0, so pausing freezes the countdown.
    /// </summary>
    private void FixedUpdate()
    {
        if(ActiveCD)
        {
            timeLeft -= Time.deltaTime;

            if(!OpenNPCCursed)
            {
                _TextCountdown.text = (Mathf.Round(timeLeft).ToString());
            }
            else
            {
                npc.SetTimeCountdown((Mathf.Round(timeLeft).ToString()));
            }
            

            // ActiveCD is cleared first so the timeout fires once, not on every later step.
            if (timeLeft < 0 && inStay == true)
            {
                ActiveCD = false;

                if (!OpenNPCCursed)
                {
                    TimeOut();
                }
                else
                {
                    npc.TimeOut();
                }
            }
            
        }
    }
  

    public bool CheckQuestion()
    {
        int LastFloor = DataManager.instance.getCursedDungeonModel.user_cursed_dungeon_status.account_last_cursed_dungeon_floor;
        int currentFloor = AppController.instance._DInf._Floor;
        // Amount is overwritten with 0 on the next line, so only the NPCCursedAppeared flag and
        // the dice roll decide the result.
        int Amount = Mathf.Abs(LastFloor - currentFloor);

        Amount = 0;

        if (Amount <= 2 && !DataManager.instance.NPCCursedAppeared)
        {
            // The int overload excludes the upper bound, giving 0, 1 or 2, so the NPC appears on a
            // one-in-three chance, at most once while the flag stays set.
            int randomQuestion = Random.Range(0, 3);

            if (randomQuestion == 0)
            {
                DataManager.instance.NPCCursedAppeared = true;
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Sets timeoutBool, which makes Leave ignore presses, and greys the Go Home button to show
    /// that.
    /// </summary>
    void TimeOut()
    {
        timeoutBool = true;
        GoHomeButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
        GoHomeButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
        CounterStay.SetActive(false);
    }

    public void FinishCursedDungeon()
    {
        FinishCursed.SetActive(true);
    }


    public void AskFinalFloor()
    {
        ActiveAskFinalFloor();
    }

    void ActiveAskFinalFloor()
    {
        inStay = true;
        ActiveCD = true;
        Header.SetActive(true);
        Combat.SetActive(false);
        Stay_Leave.SetActive(true);
        Potions_Stay.SetActive(true);

        // Inventory slots map to children in reverse: slot 0 toggles the fifth child and slot 4
        // the first, shown only when the slot holds an item whose type isn't None.
        for (int i = 0; i < AppController.instance.GetInventoryActive().Length; i++)
        {
            if(AppController.instance.GetInventoryActive()[i] != null && AppController.instance.GetInventoryActive()[i].IDType != ObjectType.None)
            {
                Potions_Stay.transform.GetChild(0).transform.GetChild(0).transform.GetChild(4 - i).gameObject.SetActive(true);
            }
            else
            {
                Potions_Stay.transform.GetChild(0).transform.GetChild(0).transform.GetChild(4 - i).gameObject.SetActive(false);
            }
        }

        Inventory.SetActive(false);
        // _Floor is shown plus one, so with _Floor 4 the text reads floor 5, and the deeper chest
        // below shows 6.
        _LVLStay.text = "Your current floor " + (AppController.instance._DInf._Floor+1).ToString();
        ChestGoHome.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ( (AppController.instance._DInf._Floor+1) ).ToString();

        int temporaryFloor2 = (AppController.instance._DInf._Floor + 2);
        ChestGoDepeer.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = temporaryFloor2.ToString();
    }

    public void Stay()
    {
        // The latch stays set, so repeated presses don't request the next floor twice.
        if(CooldownStayBool == false)
        {
            CooldownStayBool = true;
            CombatGameController.instance.NextDungeonCursed();
        }
        
    }

    public void Leave()
    { 
        // cooldown_cursed_reclaim is set after either branch, so only the first valid press
        // counts.
        if(timeoutBool == false && cooldown_cursed_reclaim==false)
        {
            if(!CheckQuestion())
            {
                StartCoroutine(CooldownLeave());
            }
            else
            {
                // The NPC gets a fresh 30-second countdown, and later ticks and the timeout are
                // routed to it.
                timeLeft = 30.0f;
                OpenNPCCursed = true;
                NCPCursed.SetActive(true);
            }

            cooldown_cursed_reclaim = true;
        }
        
    }

    IEnumerator CooldownLeave()
    {
        // WaitForSeconds uses scaled time, so this delay stalls while the game is paused.
        yield return new WaitForSeconds(0.25f);
        CombatGameController.instance.SetStateDungeon(3);
    }

    public void ActivatePopupLoot(int IDObject)
    {
        
        PopUpLoot.SetActive(true);
        Element elementTemp = AppController.instance._DropedElements[IDObject];
        // Sprites are loaded by path, for example the frame from "Canvas/LootScreen/" plus the
        // element's rarity; a missing asset leaves a null sprite.
        PopUpLoot.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Canvas/LootScreen/"+ elementTemp._Rarity);

        PopUpLoot.transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + elementTemp.GetElementType() + "/Set" + elementTemp.SET.ToString() + "/" + elementTemp.IDResources);
        PopUpLoot.transform.GetChild(2).transform.GetChild(1).GetComponent<Text>().text = elementTemp.Name;

        PopUpLoot.transform.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = elementTemp.GetSTRAesthetics().ToString();
        PopUpLoot.transform.GetChild(3).transform.GetChild(2).GetComponent<Text>().text = elementTemp.getDEFAesthetics().ToString();
        PopUpLoot.transform.GetChild(3).transform.GetChild(3).GetComponent<Text>().text = elementTemp.getVTGameplay().ToString();
    }

    public void ClosePopUpLot()
    {
        PopUpLoot.SetActive(false);
    }


    /// <summary>
    /// Does nothing once the dungeon has ended, so pausing can't stop time on the end screen.
    /// </summary>
    public void ActivePause()
    {
        if (CombatGameController.instance.EndDungeon == false)
        {
            Time.timeScale = 0.0f;
            PauseGameObject.SetActive(true);
            CombatGameController.instance.Paused = true;
            FmodDungeonController.instance.PlayPause(true);
        }
    }

    public void ClosePause()
    {
        Time.timeScale = 1.0f;
        PauseGameObject.SetActive(false);
        CombatGameController.instance.Paused = false;
        FmodDungeonController.instance.PlayPause(false);
    }

    /// <summary>
    /// Cursed dungeons ask for confirmation first; others restore normal time, mark the dungeon
    /// ended and switch to state 2.
    /// </summary>
    public void Escape()
    {
        if (DataManager.instance._DungeonType == DungeonType.Cursed)
        {
            AreYouSureCursed.SetActive(true);
        }
        else
        {
            Time.timeScale = 1.0f;
            PauseGameObject.SetActive(false);
            CombatGameController.instance.EndDungeon = true;
            CombatGameController.instance.SetStateDungeon(2);
        }
    }

    /// <summary>
    /// Resuming through ClosePause restores time scale, the Paused flag and the pause audio
    /// together.
    /// </summary>
    public void CloseAreYouSure()
    {
        ClosePause();
        AreYouSureCursed.SetActive(false);
    }

    public void InitCross()
    {
        
    }
}
