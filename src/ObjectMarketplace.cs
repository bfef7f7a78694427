/*
 * Fills one shop tile in the lobby market and routes clicks on it. Each Init method shows exactly
 * one of four panels: weapon, potion, essence or magatama. The Init methods that take an
 * ElementMarket store that entry, and most of them fill the title, price and coin sprite through
 * InitButtonGeneral, which also marks sold entries. A click on a magatama tile opens the buy
 * screen for IDMagatama. Any other tile buys by Position through the lobby market unless its entry
 * is sold. Sprites load from Resources paths built from IDs or enum names.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ObjectMarketplace : MonoBehaviour, IPointerClickHandler
{

    /// <summary>
    /// Slot index passed to the market when buying and to the compare screen.
    /// </summary>
    public int Position;
    /// <summary>
    /// Read only by CompareElement; the price shown on the tile comes from the market entry
    /// instead.
    /// </summary>
    public int Price;
    public Element Element;
    public ButtonAnimation BA;
    /// <summary>
    /// Chooses the click path in OnPointerClick; InitMagatamaStore does not set it, so it must be
    /// set elsewhere.
    /// </summary>
    public bool Magatama;
    public int IDMagatama;

    [Header("General")]
    public TextMeshProUGUI Title;
    public TextMeshProUGUI _Price;
    public Image CoinSprite;
    public GameObject Weapon;
    public GameObject Potion;
    public GameObject Essence;
    public GameObject SOLD;
    public GameObject MagatamaGO;


    [Header("Weapon")]
    public GameObject Marker;
    public TextMeshProUGUI Potential;

    [Header("Potion")]
    public TextMeshProUGUI NumberHeal;
    public Image PotionIcon;
    public TextMeshProUGUI x10Potion;

    [Header("Essence")]
    public TextMeshProUGUI EssenceDescription;
    public Image EssenceIcon;
    public TextMeshProUGUI x10Essence;

    [Header("Magatama")]
    public TextMeshProUGUI MagatamaDescription;
    public Image MagatamaIcon;
    public GameObject isHotMagatama;

    /// <summary>
    /// Assigned only by the four Init methods that take an ElementMarket. A non-magatama click
    /// reads its Sold flag, so one of those methods must run first.
    /// </summary>
    private ElementMarket _market;


    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CompareElement()
    {
        // The element goes through a shared field, while position and price go to the compare
        // screen. Compare(2) runs only after both are set.
        PermanentCanvasController.instance.TempEl = Element;
        PermanentCanvasController.instance._compare.SetMarketData(Position, Price);
        PermanentCanvasController.instance.Compare(2);
    }

    public void BuyObject()
    {
        CanvasLobbyController.instance._market.BuyObject(Position);
    }

    public void OnPointerClick(PointerEventData p)
    {
        if (Magatama)
        {
            CanvasLobbyController.instance._SMS.OpenScreenBuy(IDMagatama);
        }
        else
        {
            // Sold tiles ignore clicks; InitButtonGeneral also disables BA for them.
            if (_market.Sold == false)
            {
                BuyObject();
            }
        }
    }

    public void InitButtonObject(ElementMarket m)
    {
        Weapon.SetActive(false);
        Potion.SetActive(true);
        Essence.SetActive(false);
        MagatamaGO.SetActive(false);
        _market = m;
        InitButtonGeneral();

        NumberHeal.text = _market._Element.GetTotalQuantity().ToString();
        PotionIcon.sprite = Resources.Load<Sprite>("Icons/Potions/" + _market._Element.IDObject);
        // The label is written only when more than one unit is sold together; with quantity 1 it
        // keeps whatever text it already had.
        if (_market.quantity > 1)
        {
            x10Potion.text = "X" + _market.quantity;
        }
    }
    public void InitButtonEssence(ElementMarket m)
    {
        Weapon.SetActive(false);
        Potion.SetActive(false);
        Essence.SetActive(true);
        MagatamaGO.SetActive(false);
        _market = m;
        InitButtonGeneral();

        EssenceDescription.text = "Buy " + _market.quantity + " of Essence";
        EssenceIcon.sprite = Resources.Load<Sprite>("Icons/EssencePack/" + _market._Element.ID);
    }

    /// <summary>
    /// Reuses the essence panel with omamori text. The essence icon is not reloaded, and the title
    /// set by InitButtonGeneral is overwritten below.
    /// </summary>
    public void InitButtonOmamori(ElementMarket m)
    {
        Weapon.SetActive(false);
        Potion.SetActive(false);
        Essence.SetActive(true);
        MagatamaGO.SetActive(false);
        _market = m;
        InitButtonGeneral();

        EssenceDescription.text = "Buy " + _market.quantity + " Omamoris";
        x10Essence.text = "X" + _market.quantity;
        Title.text = "Omamori";
    }

    public void InitButtonEquipment(ElementMarket m)
    {
        Weapon.SetActive(true);
        Potion.SetActive(false);
        Essence.SetActive(false);
        MagatamaGO.SetActive(false);
        _market = m;
        // During the fuse tutorial the first slot shows a fixed price of 100 with the magatama
        // coin and skips InitButtonGeneral. Its title, marker, potential and sold state are
        // therefore left as they were.
        if (OnboardingController.instance.OBState == OnBoardingState.FuseTutorial && Position == 0)
        {
            _Price.text = "100";
            CoinSprite.sprite = Resources.Load<Sprite>("Icons/Coins/" + CoinType.Magatama);
        }
        else
        {
            InitButtonGeneral();
            Marker.GetComponent<GenericMarker>().SetData(_market._Element);
            Potential.text = "Potential " + _market._Element.Potential;
        }        
    }

    public void InitMagatamaStore(MagatamaOffers mo)
    {
        Weapon.SetActive(false);
        Potion.SetActive(false);
        Essence.SetActive(false);
        MagatamaGO.SetActive(true);
        IDMagatama = mo.IDOffer;
        Title.text = mo.Title;
        // The offer is priced in money, so the price gets a dollar sign and the coin icon is
        // hidden.
        _Price.text = mo.Price.ToString() + "$";
        CoinSprite.gameObject.SetActive(false);
        MagatamaIcon.sprite = Resources.Load<Sprite>("Icons/Magatama/" + IDMagatama);
        MagatamaDescription.text = "Buy " + mo.NumberMagatamaTotal + " Magatamas";
        // Once an offer has been bought, the amount text is replaced by the days remaining.
        if (mo.isBuyed == true)
        {
            MagatamaDescription.text = mo.DaysRemaining.ToString() + " days remaining";
        }
        if (mo.isHot == true)
        {
            isHotMagatama.SetActive(true);
        }
        else
        {
            isHotMagatama.SetActive(false);
        }

    }


    private void InitButtonGeneral()
    {
        Title.text = _market._Element.Name;
        _Price.text = _market.Price.ToString();
        CoinSprite.sprite = Resources.Load<Sprite>("Icons/Coins/" + _market.Coin);
        // Only the sold case changes BA and SOLD; neither is reset here.
        if (_market.Sold == true)
        {
            BA.enabled = false;
            SOLD.SetActive(true);
        }
    }

}
