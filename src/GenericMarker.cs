/*
 * Displays one inventory item in a tile: a rarity frame, an icon, a level badge coloured by
 * rarity, improve and fuse flags, a colour chip or full-counter label, and an equipped flag in
 * popups. SetData takes an element directly or looks it up in AppController's inventory by ID, and
 * then calls FillData. SetDataUsableObject and ConfigureMagatama hide the extra overlays and set
 * only a basic frame and an icon.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GenericMarker : MonoBehaviour {

    double IDObject;
    int position;

    public Element _el;

    [Header("Elements To Fill")]
    public Image IconObject;
    public Image Marker;
    public GameObject MarkerLVL;
    public GameObject Improve;
    public GameObject Fuse;
    public GameObject _Color;
    public GameObject FC;
    public TextMeshProUGUI Quantity;
    public bool Popup;
    public GameObject Equipped;


    void Start() {
        
    }


    void Update()
    {
        
    }

    /// <summary>
    /// Sprite paths are built from the element's fields under Resources/Icons, for example
    /// "Icons/Rarity/" followed by the RarityID.
    /// </summary>
    void FillData() {

        if (Quantity != null) {
            Quantity.text = "";
        }

        Marker.sprite = Resources.Load<Sprite>("Icons/Rarity/" + _el.RarityID);
        IconObject.sprite = Resources.Load<Sprite>("Icons/" + _el.GetElementType() + "/Set" + _el.SET + "/" + _el.IDResources);

        // The level's rarity ID drives both the level text colour and the small rarity sprite
        // behind it.
        int RarityTempID = DataManager.instance.GetRarityID_LVL(_el._LVL);

        MarkerLVL.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = _el._LVL.ToString();

        DataManager.instance.ChangeColorText(MarkerLVL.transform.GetChild(1).GetComponent<TextMeshProUGUI>(), RarityTempID);

        MarkerLVL.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(RarityTempID));

        // When the item can be improved, the green set here overrides the rarity colour applied
        // just above.
        if (DataManager.instance.CanImprove(_el.ID)) {
            MarkerLVL.transform.GetChild(1).GetComponent<TextMeshProUGUI>().color = Color.green;
        }

        Improve.SetActive(DataManager.instance.CanImprove(_el.ID));

        Fuse.SetActive(DataManager.instance.CanFuse(_el));

        FC.SetActive(false);
        // The colour chip is enabled and given a sprite first, then hidden again when ColorID is
        // 100 or the element type ID is 5.
        _Color.gameObject.SetActive(true);
        _Color.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Colors/" + _el.ColorID);

        if (_el.ColorID == 100 || _el.GetTypeID() == 5) {
            _Color.gameObject.SetActive(false);
        }

        // Type ID 5 shows the FC label with FullCounter's name in place of the colour chip.
        if (_el.GetTypeID() == 5) {
            FC.SetActive(true);
            FC.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = _el.FullCounter.name;
        }

        // Equipped is only updated on popup tiles and keeps its current state elsewhere.
        if (Popup) {
            Equipped.SetActive(_el._Equipped);
        }


    }

    /// <summary>
    /// The inventory index is resolved from the ID and stored, and _el is then taken from
    /// AppController.instance._Inventory at that index.
    /// </summary>
    public void SetData(double ID) {
        IDObject = ID;
        position = AppController.instance.getPositionByID(IDObject);
        _el = AppController.instance._Inventory[position];

        FillData();
    }

    public void SetData(Element el) {
        _el = el;
        FillData();
    }

    public void SetDataUsableObject(Element el) {
        _el = el;
        FillDataUsableObject();
    }

    /// <summary>
    /// The level badge and all overlays are hidden, and the frame always uses rarity sprite 1.
    /// </summary>
    void FillDataUsableObject() {
        Improve.SetActive(false);
        Fuse.SetActive(false);
        _Color.SetActive(false);
        FC.SetActive(false);
        MarkerLVL.SetActive(false);
        Marker.sprite = Resources.Load<Sprite>("Icons/Rarity/1");

     
        IconObject.sprite = Resources.Load<Sprite>("Icons/Potions/" + _el.IDObject);
        

    }



    /// <summary>
    /// The icon is loaded from "Icons/Magatama/" using the offer ID. _el is not touched.
    /// </summary>
    public void ConfigureMagatama(int IDOffer)
    {
        Improve.SetActive(false);
        Fuse.SetActive(false);
        _Color.SetActive(false);
        FC.SetActive(false);
        MarkerLVL.SetActive(false);
        Marker.sprite = Resources.Load<Sprite>("Icons/Rarity/1");


        IconObject.sprite = Resources.Load<Sprite>("Icons/Magatama/" + IDOffer);
    }
}
