/*
 * Shows the price and quantity of the next mons purchase and sends that purchase to the server,
 * blocking repeat requests. On enable it reads the price-list entry indexed by the attempt count
 * and disables the button once attempts reach the VIP limit. It also colours the price red when
 * magatamas fall short. BuyMonsFunction either calls the server or shows a warning. The
 * "EndBuyMons" event then clears the guard, refreshes the lobby text and hides the panel.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class BuyMons : MonoBehaviour
{
    public TextMeshProUGUI TextPriceMons;
    public TextMeshProUGUI QuantityMons;
    public GameObject ButtonMons;
    /// <summary>
    /// Set by FillTextPrice; it is false when the price is above the player's magatamas.
    /// </summary>
    private bool CanBuy;
    public UnityAction BuyMonsWS;
    /// <summary>
    /// Stays true after a server request until EndBuyAction clears it.
    /// </summary>
    bool once;

    void Start()
    {
        BuyMonsWS = new UnityAction(EndBuyAction);
        EventManager.StartListening("EndBuyMons", BuyMonsWS);
    }

    void Update()
    {

    }

    private void OnEnable()
    {
        CheckButtonsMons();
        FillTextPrice();
    }

    void FillTextPrice()
    {
        CanBuy = true;
        // The attempt count is the index, so with 0 attempts the first entry's price is shown.
        double sc = DataManager.instance.loginModel.buy_mons_price_list[DataManager.instance.loginModel.buy_mons_num_attemps].price;
        TextPriceMons.text = sc.ToString();
        if (sc > DataManager.instance.loginModel.magatamas)
        {
            TextPriceMons.color = Color.red;
            CanBuy = false;
        }
        else
            TextPriceMons.color = Color.white;

        QuantityMons.text = DataManager.instance.loginModel.buy_mons_price_list[DataManager.instance.loginModel.buy_mons_num_attemps].mons.ToString();
    }

    void CheckButtonsMons()
    {
        if (DataManager.instance.loginModel.buy_mons_num_attemps >= DataManager.instance.loginModel.vip.max_purchase_mons)
            ButtonMons.GetComponent<Button>().interactable = false;
        else
            ButtonMons.GetComponent<Button>().interactable = true;
    }

    public void BuyMonsFunction()
    {
        if (!once)
        {
            if (CanBuy)
            {
                ServerController.instance.BuyMons();
                once = true;

            }

            else
            {
                PopUpController.instance.ActivateWarningBuy(PopUpType.WarnBuy, 1, 0);
                Close();
            }
        }

    }
    private void EndBuyAction()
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
