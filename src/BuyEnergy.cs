/*
 * Energy purchase popup that prices the next purchase from the login model and asks the server to
 * buy it. On each enable it allows the buy button only while today's attempt count is below the
 * VIP daily limit. It also shows the price and energy of the price-list entry indexed by that
 * count, in red when the price exceeds the player's magatamas. The popup closes when the
 * "EndBuyAction" event fires, or at once with a warning when the player cannot pay.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class BuyEnergy : MonoBehaviour
{
    public TextMeshProUGUI TextPriceEnergy;
    public TextMeshProUGUI QuantityEnergy;
    public GameObject ButtonEnergy;
    bool CanBuy;

    public UnityAction BuyEnergyWS;


    // Start is called before the first frame update
    void Start()
    {

        BuyEnergyWS = new UnityAction(EndBuyAction);
        EventManager.StartListening("EndBuyAction", BuyEnergyWS);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        CheckButtonsEnergy();
        FillTextPrice();
    }

    void FillTextPrice()
    {
        CanBuy = true;
        // The attempt count indexes the price list, so with count 2 entry 2 sets the price. The
        // count must stay below the list length.
        var price = DataManager.instance.loginModel.buy_energy_price_list[DataManager.instance.loginModel.buy_energy_num_attemps].price;
        TextPriceEnergy.text = price.ToString();
        if (price > DataManager.instance.loginModel.magatamas)
        {
            TextPriceEnergy.color = Color.red;
            CanBuy = false;
        }
        else
        {
            
            TextPriceEnergy.color = Color.white;
        }
        QuantityEnergy.text = DataManager.instance.loginModel.buy_energy_price_list[DataManager.instance.loginModel.buy_energy_num_attemps].energy.ToString();
    }

    void CheckButtonsEnergy()
    {
        if (DataManager.instance.loginModel.buy_energy_num_attemps >= DataManager.instance.loginModel.vip.max_purchase_daily_energy )
        {
            ButtonEnergy.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else
        {
            ButtonEnergy.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
    }

    /// <summary>
    /// Blocks repeat server requests until EndBuyAction resets it.
    /// </summary>
    bool once;
    public void BuyEnergyFunction()
    {
        if (!once)
        {
            if (CanBuy)
            {
                ServerController.instance.BuyEnergy();
                once = true;
            }
            else
            {
                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 0);
                Close();
            }

        }

    }

    void EndBuyAction()
    {
        once = false;
        CanvasLobbyController.instance.FillLobbyText();
        Close();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
