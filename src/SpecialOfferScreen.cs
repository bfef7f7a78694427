/*
 * Runs a special-offer shop screen. It builds three hard-coded offer groups of five offers each
 * and shows the selected offer's main item as a 3D mesh. It also fills up to eight reward buttons,
 * shows the price and discount, ticks a countdown, and lets a one-finger swipe spin the shown
 * mesh. All the display methods read _SpecialOffers[(int)OfType]._Offers[ActualOffer]. FillOffer
 * must therefore fill the list before any of them runs, and a group's list index must equal its
 * OfferType value. Every change of selection then refreshes in the same order: mesh, main element,
 * reward buttons, price, toggles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferScreen : MonoBehaviour
{
    /// <summary>
    /// Maps an element's type ID and SET to an index in EC._ElementsList, which supplies the
    /// skinned mesh for every non-weapon item.
    /// </summary>
    public EquipController EC;

    [Header("Timer")]
    public Text TimerHours;
    public Text TimerMinutes;
    public Text TimerSeconds;

    /// <summary>
    /// FillOffer appends the three groups, so they land at indices 0–2 and match OfferType only if
    /// the inspector list starts empty.
    /// </summary>
    [Header("Offers")]
    public List<SpecialOffers> _SpecialOffers;
    public GameObject MainOffer;

    /// <summary>
    /// The group on screen; it starts as Object because that is the enum's first value, 0.
    /// </summary>
    OfferType OfType;

    /// <summary>
    /// One display object per element type ID. Slot 5 holds two child meshes (weapon at child 0,
    /// sheath at child 1), and RestoreRotationMeshes expects at least six slots.
    /// </summary>
    [Header("Meshes")]
    public GameObject[] _Meshes;

    /// <summary>
    /// Slot 0 shows the main element and slots 1–8 show rewards. Each button's children are, in
    /// order: icon holder (image in its child 0), rarity frame, level text, title text, quantity
    /// text.
    /// </summary>
    [Header("Elements Buttons")]
    public GameObject[] Elements;
    public GameObject BuyButton;
    public Text TitleMainElement;

    /// <summary>
    /// One toggle per offer in the group; SetToggle turns on only the one at ActualOffer.
    /// </summary>
    [Header("Toggle")]
    public Toggle[] Toggle;

    /// <summary>
    /// CanRotate is set by RotateObject and cleared when the touch ends. Rotating makes
    /// RotateObjects spin the mesh at speedR degrees per second, turning about Vector3.back when
    /// SignR is true and about Vector3.forward otherwise.
    /// </summary>
    [Header("Rotate")]
    bool CanRotate;
    bool Rotating;
    float speedR;
    bool SignR;
    public GameObject CanRotateGameObject;

    /// <summary>
    /// Where the current touch began; swipe speed is measured from here, not from the previous
    /// frame.
    /// </summary>
    Vector2 _oldPos;

    /// <summary>
    /// Seven saved rotations: 0–4 for meshes 0–4, and 5 and 6 for the weapon and sheath children of
    /// mesh 5.
    /// </summary>
    public Transform[] OriginalRotation;

    // Start is called before the first frame update
    void Start()
    {

        // FillOffer must come first because every later call indexes into the groups it creates.
        // SetToggle(0) matches ActualOffer, which starts at 0.
        FillOffer();
        InitTime();
        ChangeMeshOffer();
        FillMainElement();
        FillElements();
        ChangeInfoPrice();
        SetToggle(0);
    }

    void Update()
    {
        // Runs once per rendered frame, so every touch phase is seen. Both the countdown and the
        // rotation advance by Time.deltaTime.
        IEUpdateTime();
        RotateObjects();
    }

    private void OnDisable()
    {
        // Resets the group being left to its first offer and returns to Object. Object's own
        // ActualOffer is left as it was, and SetToggle shows that value.
        _SpecialOffers[(int)OfType].ActualOffer = 0;
        OfType = OfferType.Object;
        ChangeMeshOffer();
        FillMainElement();
        FillElements();
        ChangeInfoPrice();
        SetToggle(_SpecialOffers[(int)OfType].ActualOffer);

        // Undoes any swipe rotation so the meshes face forward next time the screen opens.
        RestoreRotationMeshes();
    }


    void InitTime()
    {
        for (int i = 0; i < _SpecialOffers.Count; i++)
        {
            // 3600 × 24 = 86400 seconds, a 24-hour countdown for every group.
            _SpecialOffers[i].InitTime(3600f * 24f );
        }
    }

    void ChangeMeshOffer()
    {
        int ActualOffer = _SpecialOffers[(int)OfType].ActualOffer;

        // pos is computed for every item but is only used on the non-weapon path below.
        int pos = EC.ObtainPosition((_SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.GetTypeID()), _SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.SET);

        // The type ID picks which display slot in _Meshes shows the item.
        int Stick = _SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.GetTypeID();


        ActivateMeshes(Stick);
        // Type ID 5 takes the path that loads separate Weapon and Sheath prefabs; every other ID
        // reuses a skinned mesh from EC.
        if (Stick != 5)
        {
            GameObject El = EC._ElementsList[pos].Element;
            // The SkinnedMeshRenderer's mesh is copied into a plain MeshFilter, so it renders as a
            // static model without a skeleton.
            _Meshes[Stick].GetComponent<MeshFilter>().sharedMesh = El.GetComponent<SkinnedMeshRenderer>().sharedMesh;
            // Renderer.materials returns a copy of the array, so the edited array has to be
            // assigned back. The material path has the form "Armory/<type>/SET<n>/<IDResources>".
            Material[] Mat1 = _Meshes[Stick].GetComponent<MeshRenderer>().materials;
            Mat1[0] = Resources.Load("Armory/" + _SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.GetElementType() + "/SET" + _SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.SET.ToString() + "/" + _SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.IDResources, typeof(Material)) as Material;
            _Meshes[Stick].GetComponent<MeshRenderer>().materials = Mat1;

        }
        else
        {
            // The prefab is instantiated only so its mesh and material can be read. The instance
            // is destroyed once those shared assets are assigned to the display children.
            GameObject le = Instantiate(Resources.Load("Armory/Weapon/" + _SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.IDResources + "/Weapon", typeof(GameObject))) as GameObject;
            _Meshes[Stick].transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh = le.GetComponent<MeshFilter>().sharedMesh;
            _Meshes[Stick].transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial = le.GetComponent<MeshRenderer>().sharedMaterial;
            Destroy(le);
            GameObject ge = Instantiate(Resources.Load("Armory/Weapon/" + _SpecialOffers[(int)OfType]._Offers[ActualOffer].MainElement.IDResources + "/Sheath", typeof(GameObject))) as GameObject;
            _Meshes[Stick].transform.GetChild(1).GetComponent<MeshFilter>().sharedMesh = ge.GetComponent<MeshFilter>().sharedMesh;
            _Meshes[Stick].transform.GetChild(1).GetComponent<MeshRenderer>().sharedMaterial = ge.GetComponent<MeshRenderer>().sharedMaterial;
            Destroy(ge);
        }

    }
    void ActivateMeshes(int PoleStick)
    {
        // Only the slot for the current type stays active, so switching offers hides the previous
        // model.
        for (int i = 0; i < _Meshes.Length; i++)
        {
            if (i == PoleStick)
            { _Meshes[i].SetActive(true); }
            else
            { _Meshes[i].SetActive(false); }
        }
    }

    void FillElements()
    {
        // Slots 1–8 are hidden first so buttons left over from the previous offer do not stay
        // visible.
        FalseButtons();
        int pos = 0;

        int LengList = _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Elements.Count;

        // Slot 0 belongs to the main element. Currency buttons follow in the order Magatama, Gold,
        // Essence, each only when its amount is above zero. For example, FillOffer's first offer
        // has Magatama 100, Gold 1000 and Essence 0, so Magatama goes to slot 1, Gold to slot 2,
        // and items start at 3.
        int ButtonPos = 1;
        //IF MONEY > 0
        if (_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Magatama > 0)
        {
            FillMoneyButton(ButtonPos,"Magatama");
            FillTextButton(ButtonPos, "Magatama", _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Magatama);
            ButtonPos++;
        }

        if (_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Gold > 0)
        {
            FillMoneyButton(ButtonPos, "Gold");
            FillTextButton(ButtonPos, "Mon", _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Gold);
            ButtonPos++;
        }

        if (_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Essence > 0)
        {
            FillMoneyButton(ButtonPos, "Essence");
            FillTextButton(ButtonPos, "Essence", _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Essence);
            ButtonPos++;
        }

        // Up to five items fill the slots after the currencies. Slots beyond the item count stay
        // hidden, and items past the fifth are not shown. Three currencies plus five items reach
        // slot 8, the last slot FalseButtons covers.
        for (int i = ButtonPos; i < ButtonPos + 5; i++)
        {
            if (pos < LengList)
            {
                FillButton(i, _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Elements[pos]._Element);
                FillTextButton(i, _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Elements[pos]._Element.Name, _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].Elements[pos].Quantity);
            }
            pos++;
        }


    }

    void FillMainElement()
    {
        FillButton(0, _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement);
        ChangeTitle(_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.Name);

    }

    void FalseButtons()
    {
        for (int i = 1; i < 9; i++)
        {
            Elements[i].gameObject.SetActive(false);
        }

    }

    void FillMoneyButton(int pos, string name)
    {   
        //LVL Invis
        Elements[pos].gameObject.SetActive(true);
        // Currency buttons never show a level, and they always use the Normal0 rarity frame.
        Elements[pos].transform.GetChild(2).gameObject.SetActive(false);
        Elements[pos].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Coins/" + name);
        Elements[pos].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Normal0");
    }
    void FillButton(int pos, Element el)
    {
        Elements[pos].gameObject.SetActive(true);
        // Equipment icons are looked up by type, set and resource ID. The rarity frame path is
        // rarity name plus level, for example "Icons/Rarity/Cursed1".
        if (el.GetElementType() != EquipType.Object.ToString())
        {
            Elements[pos].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + el.GetElementType() + "/Set" + el.SET.ToString() + "/" + el.IDResources);
            Elements[pos].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + el._Rarity + el._RarityLV.ToString());

            // The "+ n" label appears only above level 0 and is coloured by rarity. A rarity not
            // listed keeps whatever colour the label already had.
            if (el._RarityLV > 0)
            {
                Elements[pos].transform.GetChild(2).gameObject.SetActive(true);
                Elements[pos].transform.GetChild(2).GetComponent<Text>().text = "+ " + el._RarityLV.ToString();
                switch (el._Rarity)
                {
                    case "Normal":
                        Elements[pos].transform.GetChild(2).GetComponent<Text>().color = Color.white;
                        break;
                    case "Magic":
                        Elements[pos].transform.GetChild(2).GetComponent<Text>().color = Color.green;
                        break;
                    case "Rare":
                        Elements[pos].transform.GetChild(2).GetComponent<Text>().color = Color.blue;
                        break;
                    case "Encanted":
                        Elements[pos].transform.GetChild(2).GetComponent<Text>().color = new Color(1f, 0.6f, 0.1f);
                        break;
                    case "Cursed":
                        Elements[pos].transform.GetChild(2).GetComponent<Text>().color = new Color(0.3f, 0f, 0.5f);
                        break;
                    case "Divine":
                        Elements[pos].transform.GetChild(2).GetComponent<Text>().color = Color.cyan;
                        break;
                }

            }
            else
            {
                Elements[pos].transform.GetChild(2).gameObject.SetActive(false);
            }

        }
        else
        {
            Elements[pos].transform.GetChild(2).gameObject.SetActive(false);
            // Object-type elements are drawn as potions looked up by Name, with the plain Normal0
            // frame.
            Elements[pos].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Potions/" + el.Name);
            
            Elements[pos].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Normal0");
        }

        // Hands the element and the button's anchored y position to its ButtonMarket component.
        Elements[pos].GetComponent<ButtonMarket>().ActElement = el;
        Elements[pos].GetComponent<ButtonMarket>().PositionParent = Elements[pos].GetComponent<RectTransform>().anchoredPosition.y;
    }
    void FillTextButton(int pos, string Title, int Quantity)
    {
        Elements[pos].transform.GetChild(3).GetComponent<Text>().text = Title;
        // For example, a quantity of 5 shows as "x5".
        Elements[pos].transform.GetChild(4).GetComponent<Text>().text = "x" + Quantity.ToString();

    }



    /// <summary>
    /// Builds three groups in order: Object (Cursed weapon), Special (Cursed +1 breastplate), Event
    /// (Enchanted +3 helmet). Because of this order each group's list index equals its OfferType
    /// value.
    /// </summary>
    void FillOffer()
    {
        SpecialOffers TempSO = new SpecialOffers();
        for (int i = 0; i < 5; i++)
        {
            Offer TempOffer = new Offer();
            // For i = 2 in this group: Gold 101000, Essence 2000000, Magatama 500, OfferPrice 50,
            // and OriginalPrice 50 × 16 = 800. At i = 0 Essence is 0, so its button is skipped.
            TempOffer.Gold = 1000 + (5 * i) * (10000);
            TempOffer.Essence = (10 * i) * 100000;
            TempOffer.Magatama = 100 + (2 * i) * (100);
            TempOffer.OfferPrice = 10 + i * 2 * 10;
            TempOffer.MainElement = InvokeElement("Cursed", 0, EquipType.Weapon.ToString());
            for (int j = 0; j < 5; j++)
            {
                ElementOffer TempEO = new ElementOffer();
                // Item quantities come out as 1, 3, 5, 7, 9.
                TempEO.Quantity = 1 + j * 2;
                TempEO._Element = InvokeElement("Magic", 0, EquipType.Weapon.ToString());
                TempOffer.Elements.Add(TempEO);
            }
            TempOffer.OriginalPrice = TempOffer.OfferPrice * (12 + 2 * i);
            TempSO._Offers.Add(TempOffer);
        }
        TempSO.OfType = OfferType.Object;
        _SpecialOffers.Add(TempSO);

        SpecialOffers TempSO2 = new SpecialOffers();
        for (int i = 0; i < 5; i++)
        {
            Offer TempOffer = new Offer();
            TempOffer.Gold = 1000 + (5 * i) * (10000);
            TempOffer.Essence = (10 * i) * 100000;
            TempOffer.Magatama = 100 + (2 * i) * (100);
            TempOffer.OfferPrice = 10 + i * 2 * 10;
            TempOffer.MainElement = InvokeElement("Cursed", 1, EquipType.Breastplate.ToString());
            for (int j = 0; j < 5; j++)
            {
                ElementOffer TempEO = new ElementOffer();
                TempEO.Quantity = 1 + j * 2;
                TempEO._Element = InvokeElement("Magic", 0, EquipType.Breastplate.ToString());
                TempOffer.Elements.Add(TempEO);
            }
            TempOffer.OriginalPrice = TempOffer.OfferPrice * (12 + 2 * i);
            TempSO2._Offers.Add(TempOffer);
        }
        TempSO2.OfType = OfferType.Special;
        _SpecialOffers.Add(TempSO2);

        SpecialOffers TempSO3 = new SpecialOffers();
        for (int i = 0; i < 5; i++)
        {
            Offer TempOffer = new Offer();
            TempOffer.Gold = 2000 + (5 * i) * (10000);
            // Largest case, i = 4: 40 × 200000 = 8000000, which still fits in an int.
            TempOffer.Essence = (10 * i) * 200000;
            TempOffer.Magatama = 200 + (2 * i) * (100);
            TempOffer.OfferPrice = 10 + i * 2 * 10;
            TempOffer.MainElement = InvokeElement("Encanted", 3, EquipType.Helmet.ToString());
            for (int j = 0; j < 5; j++)
            {
                ElementOffer TempEO = new ElementOffer();
                TempEO.Quantity = 1 + j * 2;
                TempEO._Element = InvokeElement("Rare", 1, EquipType.Breastplate.ToString());
                TempOffer.Elements.Add(TempEO);
            }
            TempOffer.OriginalPrice = TempOffer.OfferPrice * (12 + 2 * i);
            TempSO3._Offers.Add(TempOffer);
        }
        TempSO3.OfType = OfferType.Event;
        _SpecialOffers.Add(TempSO3);
    }

    Element InvokeElement(string rarity, int lvlrarity, string type)
    {
        // The offered piece: the equipment class of that type, at that rarity and rarity level.
        Element TempElement = (Element)System.Activator.CreateInstance(System.Type.GetType(type));
        // Type.GetType resolves the EquipType name as a class name, so the enum names must match
        // Element subclasses. If no class is found, it returns null and CreateInstance throws.
        TempElement._Rarity = rarity;
        TempElement._RarityLV = lvlrarity;

        return TempElement;
    }

    public void ChangeTypeOffer(int type)
    {
        // Only the group being left is reset to its first offer. The new group keeps its own
        // ActualOffer, and the toggles are not updated here.
        _SpecialOffers[(int)OfType].ActualOffer = 0;
        // type must be 0–2 to index _SpecialOffers.
        OfType = (OfferType)type;
        ChangeMeshOffer();
        FillMainElement();
        FillElements();
        ChangeInfoPrice();
    }

    public void ChangeOfferActual(int pos)
    {
        // Clamps the index to 0–4, the five offers FillOffer creates. For example, from 3 with pos
        // +2 the sum 5 gives 4; from 0 with pos −1 it stays 0.
        if (_SpecialOffers[(int)OfType].ActualOffer + pos < 0)
        { _SpecialOffers[(int)OfType].ActualOffer = 0; }
        else if (_SpecialOffers[(int)OfType].ActualOffer + pos >= 4)
        { _SpecialOffers[(int)OfType].ActualOffer = 4; }
        else
        { _SpecialOffers[(int)OfType].ActualOffer += pos; }
        ChangeMeshOffer();
        FillMainElement();
        FillElements();
        ChangeInfoPrice();
        SetToggle(_SpecialOffers[(int)OfType].ActualOffer);

    }


    void ChangeInfoPrice()
    {

        // For example "120 $ -> 10 $".
        BuyButton.transform.GetChild(0).GetComponent<Text>().text = _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].OriginalPrice.ToString() + " $ -> " + _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].OfferPrice.ToString() + " $";
        int OriginalPrice = _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].OriginalPrice;
        int OfferPrice = _SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].OfferPrice;
        // Uses float division. For the first offer, 1 − 10/120 ≈ 0.9167, which floors to 91 and
        // shows "SAVE 91 %".
        float percentage = 1f - ((float)OfferPrice / OriginalPrice);
        int decimals = Mathf.FloorToInt(percentage * 100);
        BuyButton.transform.GetChild(2).GetComponent<Text>().text = "SAVE " + decimals.ToString() + " %";
    }
    void SetToggle(int pos)
    {
        // A pos outside the array leaves every toggle off.
        for (int i = 0; i < Toggle.Length; i++)
        {
            if (i == pos) { Toggle[i].isOn = true; }
            else { Toggle[i].isOn = false; }
        }
    }

    void ChangeTitle(string ChangeTitle)
    {
        TitleMainElement.text = ChangeTitle;
    }



    void IEUpdateTime()
    {
        // Every group counts down, but only the current one is displayed.
        for (int i = 0; i < _SpecialOffers.Count; i++)
        {
            _SpecialOffers[i].AddTime(-Time.deltaTime);
        }

        // Worked example: ActTime 3725.4 gives Minutes 62, Hours 1, Seconds 5. These display as
        // "01", "02", "05".
        float Minutes = Mathf.Floor(_SpecialOffers[(int)OfType].ActTime / 60);
        float Hours = Mathf.Floor(Minutes / 60);
        float Seconds = Mathf.FloorToInt(_SpecialOffers[(int)OfType].ActTime % (60));

        string HoursS = (Hours % (60)).ToString();
        if (Hours % (60) < 10) { HoursS = "0" + (Hours % (60)).ToString(); }

        string MinutesS = (Minutes % (60)).ToString();
        if (Minutes % (60) < 10) { MinutesS = "0" + (Minutes % (60)).ToString(); }

        string SecondsS = (Seconds % (60)).ToString();
        if (Seconds < 10) { SecondsS = "0" + (Seconds % (60)).ToString(); }

        TimerHours.text = HoursS;
        TimerMinutes.text = MinutesS;
        TimerSeconds.text = SecondsS;
    }

    void RotateObjects()
    {


        // Only the first touch is read.
        if (Input.touchCount > 0)
        {
            Touch Tou = Input.touches[0];
            switch (Tou.phase)
            {
                case TouchPhase.Began:
                    _oldPos = new Vector2(Tou.position.x, Tou.position.y);
                    // Invoke finds the method by name, so renaming CooldownRotating breaks it. It
                    // clears Rotating one second after the touch begins, and later Moved frames
                    // set it again.
                    Invoke("CooldownRotating", 1f);
                    break;
                case TouchPhase.Moved:
                    if (CanRotate)
                    {

                        // The speed is 0.75 × the horizontal distance from the touch start. For
                        // example, a 200 px swipe right gives 150 degrees per second about
                        // Vector3.back. With no horizontal movement the previous state is kept.
                        float actual = Mathf.Abs(Tou.position.x - _oldPos.x);
                        float Dif = Mathf.Sign(Tou.position.x - _oldPos.x);


                        if (Dif > 0)
                        {
                            Rotating = true;
                            speedR = (actual * .75f);
                            SignR = true;
                        }
                        else if (Dif < 0)
                        {
                            Rotating = true;
                            speedR = (actual * .75f);
                            SignR = false;
                        }


                    }
                    break;
                // Ending the touch also clears CanRotate, so RotateObject must be called again
                // before the next swipe turns anything.
                case TouchPhase.Ended:
                    Rotating = false;
                    CanRotate = false;
                    break;
            }
        }

        if (Rotating)
        {

            // Type 5 spins its weapon and sheath children in the same direction instead of
            // rotating the parent slot.
            if (_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.GetTypeID() != 5)
            {
                if (SignR)
                {
                    _Meshes[_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.GetTypeID()].transform.Rotate(Vector3.back * Time.deltaTime * speedR);
                }
                else
                {
                    _Meshes[_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.GetTypeID()].transform.Rotate(Vector3.forward * Time.deltaTime * speedR);
                }
            }
            else
            {
                if (SignR)
                {
                    _Meshes[_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.GetTypeID()].transform.GetChild(0).transform.Rotate(Vector3.back * Time.deltaTime * speedR);
                }
                else
                {
                    _Meshes[_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.GetTypeID()].transform.GetChild(0).transform.Rotate(Vector3.forward * Time.deltaTime * speedR);

                }
                if (SignR)
                {
                    _Meshes[_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.GetTypeID()].transform.GetChild(1).transform.Rotate(Vector3.back * Time.deltaTime * speedR);
                }
                else
                {
                    _Meshes[_SpecialOffers[(int)OfType]._Offers[_SpecialOffers[(int)OfType].ActualOffer].MainElement.GetTypeID()].transform.GetChild(1).transform.Rotate(Vector3.forward * Time.deltaTime * speedR);

                }

            }
        }
    }
    
    void CooldownRotating()
    {
        Rotating = false;
    }
    /// <summary>
    /// Public entry point that arms rotation; touch movement has no effect until it is called.
    /// </summary>
    public void RotateObject()
    {
        CanRotate = true;
    }

    void RestoreRotationMeshes()
    {
        // Slots 0–4 are restored as whole objects. Slot 5 is restored through its two children,
        // which is why OriginalRotation needs seven entries.
        for (int i = 0; i < 5; i++)
        {
            _Meshes[i].transform.rotation = OriginalRotation[i].rotation;

        }
        _Meshes[5].transform.GetChild(0).transform.rotation = OriginalRotation[5].rotation;
        _Meshes[5].transform.GetChild(1).transform.rotation = OriginalRotation[6].rotation;
    }
}
[Serializable]
public class SpecialOffers
{
    /// <summary>
    /// ActualOffer indexes _Offers and is kept within 0–4 by ChangeOfferActual. ActTime is the
    /// remaining seconds.
    /// </summary>
    public int ActualOffer;
    public OfferType OfType;
    public float ActTime;
    public List<Offer> _Offers = new List<Offer>();

    public void InitTime(float time)
    {
        ActTime = time;
        
    }
    /// <summary>
    /// The screen passes −Time.deltaTime each frame, so ActTime counts down.
    /// </summary>
    public void AddTime(float time)
    {
        ActTime += time;
    }

}

[Serializable]
public class Offer
{
    /// <summary>
    /// The main element decides which mesh is displayed. The currency amounts and the Elements
    /// entries fill the reward buttons.
    /// </summary>
    [SerializeField]
    public Element MainElement;
    public int Gold;
    public int Essence;
    public int Magatama;
    public int OriginalPrice;
    public int OfferPrice;
    [SerializeField]
    public List<ElementOffer> Elements = new List<ElementOffer>();
}

[Serializable]
public class ElementOffer
{
    public Element _Element;
    public int Quantity;

}

[Serializable]
public enum OfferType
{
    /// <summary>
    /// The values 0, 1 and 2 are used directly as indices into the screen's group list.
    /// </summary>
    Object,
    Special,
    Event
}
