/*
 * Fills a purchase confirmation pop-up for one market element, with one of three panels: weapon,
 * potion or essence. InitConfirmPopUp picks a setup method from the element's type id. Each setup
 * shows its panel, stores the market entry, and then calls InitButtonGeneral for title, price and
 * coin. Omamori reuses the essence panel. The stored entry and position are later used by Compare,
 * so Compare relies on an earlier InitConfirmPopUp call.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmPopUp : MonoBehaviour
{
    int position;

    [Header ("General")]
    public TextMeshProUGUI Title;
    public TextMeshProUGUI _Price;
    public Image CoinSprite;
    public GameObject Weapon;
    public GameObject Potion;    
    public GameObject Essence;

    public Sprite OmamoriReference;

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
    public ElementMarket _market;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitConfirmPopUp(ElementMarket m, int pos)
    {
        position = pos;

        // Type id 9 goes to the omamori setup, 8 to essence, 6 to potions; any other id is treated
        // as equipment.
        if (m._Element.GetTypeID() == 9)
        {
            InitButtonOmamori(m);
        }
        else if(m._Element.GetTypeID() == 8)
        {
            InitButtonEssence(m);
        }
        else if (m._Element.GetTypeID() == 6)
        {
            InitButtonObject(m);
        }
        else
        {
            InitButtonEquipment(m);
        }
    }

    public void InitButtonObject(ElementMarket m)
    {
        Weapon.SetActive(false);
        Potion.SetActive(true);
        Essence.SetActive(false);       

        _market = m;

        InitButtonGeneral();

        NumberHeal.text = _market._Element.GetTotalQuantity().ToString();
        PotionIcon.sprite = Resources.Load<Sprite>("Icons/Potions/" +(m._Element.IDObject).ToString());

        // The quantity tag shows only for multi-packs; for example, quantity 10 shows "X10", and
        // quantity 1 shows nothing.
        if (_market.quantity > 1)
        {
            x10Potion.text = "X" + _market.quantity.ToString();
        }
        else
        {
            x10Potion.text = string.Empty;
        }
    }

    public void InitButtonEssence(ElementMarket m)
    {
        Weapon.SetActive(false);
        Potion.SetActive(false);
        Essence.SetActive(true);

        _market = m;

        InitButtonGeneral();

        EssenceDescription.text = "Buy "+ _market.quantity + " of Essence";
        EssenceIcon.sprite = Resources.Load<Sprite>("Icons/EssencePack/"+ (m._Element.ID).ToString());
        x10Essence.text = string.Empty; 
    } 
    /// <summary>
    /// Uses the essence panel, and replaces the element-name title that InitButtonGeneral set.
    /// </summary>
    public void InitButtonOmamori(ElementMarket m)
    {
        Weapon.SetActive(false);
        Potion.SetActive(false);
        Essence.SetActive(true);

        _market = m;

        InitButtonGeneral();

        EssenceIcon.sprite = OmamoriReference;
        EssenceDescription.text = "Buy " + _market.quantity.ToString() + " Omamoris";
        x10Essence.text = "X"+ _market.quantity.ToString();
        Title.text = "Omamori";
    }

    public void InitButtonEquipment(ElementMarket m)
    {
        Weapon.SetActive(true);
        Potion.SetActive(false);
        Essence.SetActive(false);

        _market = m;

        InitButtonGeneral();

        Marker.GetComponent<GenericMarker>().SetData(_market._Element);
        Potential.text = "Potential " + _market._Element.Potential;
    }

    /// <summary>
    /// Needs _market already set. The price turns red when it is higher than the player's balance
    /// in the matching coin. For example, a price of 500 with 300 mons is red. Coins other than
    /// Gold and Magatama always stay white.
    /// </summary>
    void InitButtonGeneral()
    {
        _Price.color = Color.white;

        Title.text = _market._Element.Name;
        _Price.text = _market.Price.ToString();
        CoinSprite.sprite = Resources.Load<Sprite>("Icons/Coins/"+_market.Coin.ToString());

        if (_market.Coin == CoinType.Gold)
        {
            if (_market.Price > (int)DataManager.instance.loginModel.mons)
            {
                _Price.color = Color.red;
            }
        }
        else if (_market.Coin == CoinType.Magatama) //Magatamas
        {            
            if (_market.Price >(int)DataManager.instance.loginModel.magatamas)
            {
                _Price.color = Color.red;
            }
        }
    }

    /// <summary>
    /// Passes the element, plus the stored position and price, to the shared canvas controller
    /// before opening the compare view in mode 2.
    /// </summary>
    public void Compare()
    {
        PermanentCanvasController.instance.TempEl = _market._Element;
        PermanentCanvasController.instance._compare.SetMarketData(position, _market.Price);
        PermanentCanvasController.instance.Compare(2);
    }
}
