/*
 * Handles one inventory item button on the tavern screen, finding the screen each time through the
 * "TavernCanvas" tag. A short tap shows the item's stats, or its fusion view when the screen is in
 * fusion mode. A press held past MaxTime seconds starts a break selection with this item instead.
 * While the screen is in breaking mode, taps toggle the item in and out of the break list, and
 * equipped items are left untouched by both hold and toggle. Keeped makes the click that follows a
 * hold do nothing, and child 2 and child 4 of the button are the new marker and the break marker.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonTavernScreen : MonoBehaviour, IPointerClickHandler,IPointerDownHandler, IPointerExitHandler
{

    /// <summary>
    /// Item id, turned into an inventory slot by AppController.getPositionByID before each
    /// inventory access.
    /// </summary>
    public double IDObject;

    public bool Added;

    private float _Time;
    private bool Calculatingtime;
    private float MaxTime = 1;
    public bool isinBreak;
    private bool Keeped = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Calculatingtime)
        {
            _Time += Time.deltaTime;
            if (_Time > MaxTime)
            {
                Calculatingtime = false;
                _Time = 0;
                KeepTap();
                Keeped = true;
            }
        }



    }

    public void OnPointerDown(PointerEventData eventData)
    {
        GameObject can = GameObject.FindGameObjectWithTag("TavernCanvas");
        // No timing starts while breaking mode is on, so there a press can only end as a toggle
        // tap.
        if (!can.GetComponent<TavernScreen>().BreakingTime)
        {
            Calculatingtime = true;
            _Time = 0;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Calculatingtime)
        {
            _Time = 0;
            Calculatingtime = false;
        }
    }

    private void KeepTap()
    {


        GameObject can = GameObject.FindGameObjectWithTag("TavernCanvas");
        int Position = AppController.instance.getPositionByID(IDObject);
        if (!AppController.instance._Inventory[Position]._Equipped)
        {
            // Outside fusion mode the hold clears the item's new flag, saves it, shows the item
            // and opens the break selection with this id. In fusion mode it shows stats instead.
            if (!can.GetComponent<TavernScreen>().FusionTime)
            {
                AppController.instance._Inventory[Position].IsNew = false;
                Database.instance.SaveIsNew();
                this.transform.GetChild(2).gameObject.SetActive(false);
                can.GetComponent<TavernScreen>().ShowElement(Position, this.gameObject);
                can.GetComponent<TavernScreen>().InitBreak(this.IDObject);
                this.transform.GetChild(4).gameObject.SetActive(true);
                isinBreak = true;
            }
            else
            {
                ShowStats();
            }
        }

    }

    public void OnPointerClick(PointerEventData p)
    {
        if (!Keeped)
        {
            GameObject can = GameObject.FindGameObjectWithTag("TavernCanvas");


            if (!can.GetComponent<TavernScreen>().BreakingTime)
            {
                if (_Time > MaxTime && Calculatingtime)
                {
                    Calculatingtime = false;
                    _Time = 0;
                    KeepTap();
                }
                else
                {
                    ShowStats();
                }

            }
            else
            {
                int Position = AppController.instance.getPositionByID(IDObject);
                if (!AppController.instance._Inventory[Position]._Equipped)
                {
                    // isinBreak records whether this item is in the break list, so a second tap
                    // removes it with CancelBreak and a first tap adds it with AddBreak, each time
                    // flipping the break marker.
                    if (isinBreak)
                    {
                        can.GetComponent<TavernScreen>().ShowElement(Position, this.gameObject);
                        can.GetComponent<TavernScreen>().CancelBreak(this.IDObject);
                        this.transform.GetChild(4).gameObject.SetActive(false);
                        isinBreak = false;
                    }
                    else
                    {

                        isinBreak = true;
                        can.GetComponent<TavernScreen>().ShowElement(Position, this.gameObject);
                        this.transform.GetChild(4).gameObject.SetActive(true);
                        can.GetComponent<TavernScreen>().AddBreak(this.IDObject);
                    }

                }

            }
        }
        else
        {
            Keeped = false;
        }

    }

    public void ShowStats()
    {
        // Stops any running hold, so showing stats is not followed by a hold action.
        Calculatingtime = false;
        _Time = 0;
        GameObject can = GameObject.FindGameObjectWithTag("TavernCanvas");


        // Normal mode saves the cleared new flag and shows the item. Fusion mode clears the flag
        // without calling SaveIsNew and opens the fusion view through the UpgradeController on the
        // same canvas.
        if (!can.GetComponent<TavernScreen>().FusionTime)
        {
            int Position  = AppController.instance.getPositionByID(IDObject);
            AppController.instance._Inventory[Position].IsNew = false;
            Database.instance.SaveIsNew();
            this.transform.GetChild(2).gameObject.SetActive(false);
            can.GetComponent<TavernScreen>().ShowElement(Position, this.gameObject);
        }
        else
        {
            int Position = AppController.instance.getPositionByID(IDObject);

            AppController.instance._Inventory[Position].IsNew = false;
            this.transform.GetChild(2).gameObject.SetActive(false);
            can.GetComponent<UpgradeController>().ShowFusion(Position, this.gameObject);
        }
    }


    public void AssignObject()
    {
        GameObject can = GameObject.FindGameObjectWithTag("TavernCanvas");
        // Hands this button object to the tavern screen.
        can.GetComponent<TavernScreen>().AssignButtonTavern(this.gameObject);
    }

    public void ActivatePopUpLootScreen()
    {
    }

    public void ActivatePopUpLootStoreScreen()
    {
    }
}
