/*
 * Shows a side-by-side comparison of two elements in a pop-up. Each side gets an icon mark and up
 * to four progress bars, redrawn for whichever rarity entry is selected. InitCompare stores both
 * elements, resets the selection to entry 0 and asks ServerController for a comparison.
 * CompareElement runs when the "CompareScreenWS" event fires; it has DataManager build
 * _CompareData and draws from it. Rarity buttons switch entries through ChangeRarityCompare(int),
 * and the action buttons equip, add to fusion or buy, then close the pop-up.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class CompareScreen : MonoBehaviour
{

    [Header("Market")]
    private int MarketIDObject;//Esto es para el market, que compara tambien
    private int Price;
    [Header("Compare")]
    public Element ActElement;
    /// <summary>
    /// Each array needs at least four entries, since FillBarsCompare indexes slots 0 to 3 on both
    /// sides. Each bar's children are read by position (0 fill layers, 1, 3 and 4 texts, 2 icons),
    /// so reordering them in the prefab breaks the drawing.
    /// </summary>
    public GameObject[] CompareBarsEquipped;
    public GameObject[] CompareBarsActual;
    public GameObject ActualIconCompare;
    public GameObject EquippedIconCompare;
    public GameObject ComparePopUP;
    /// <summary>
    /// Index into DataManager._CompareData of the rarity entry being drawn; InitCompare resets it
    /// to 0 and ChangeRarityCompare(int) moves it.
    /// </summary>
    private int CompareID;
    /// <summary>
    /// One button per rarity entry; ChangeRarityCompare() hides those beyond the number of entries
    /// and ChangeActive highlights the selected one.
    /// </summary>
    public GameObject[] RarirtyCompare;
    public GameObject[] FCCompare;
    /// <summary>
    /// Its integer value doubles as an index into Buttons in ActivateButtons, so the enum order and
    /// the Buttons array order must match.
    /// </summary>
    private CompareType _CompareType;
    public GameObject[] Buttons;
    public TextMeshProUGUI[] PotentialText;
    public Element elEquipped;
    public UnityAction CompareWSListener;
    public Sprite purple_bar;
    public Sprite white_bar;
    
    void Start()
    {
        CompareWSListener = new UnityAction(CompareElement);
        // Whenever "CompareScreenWS" fires, CompareElement redraws the pop-up from the fields that
        // InitCompare set.
        EventManager.StartListening("CompareScreenWS", CompareWSListener);
    }

    void Update()
    {
       
    }

    public void SetCompareType(int id)
    {
        // Plain cast with no range check; ActivateButtons later uses the value as an index into
        // Buttons.
        _CompareType = (CompareType)id;
    }

    /// <summary>
    /// Element1 is drawn on the equipped side and Element2 on the current side.
    /// </summary>
    public void InitCompare(Element Element1, Element Element2)
    {
        this.elEquipped = Element1;
        this.ActElement = Element2;
        CompareID = 0;
        // Only sends the request; drawing happens in CompareElement, which reads elEquipped,
        // ActElement and CompareID as set just above.
        ServerController.instance.Compare(elEquipped.ID, ActElement.ID);
    }
    /// <summary>
    /// Compares an element against the one AppController holds for the same type, found in
    /// _Elements by GetTypeID, so _Elements needs an entry at every type ID that reaches here.
    /// </summary>
    public void InitCompare (Element Element1)
    {
        this.ActElement = Element1;
        this.elEquipped = AppController.instance._Elements[ActElement.GetTypeID()];
        CompareID = 0;
        ServerController.instance.Compare(AppController.instance._Elements[ActElement.GetTypeID()].ID, ActElement.ID);
    }
    
    public void CloseCompare()
    {
        ComparePopUP.SetActive(false);
    }

    public void ChangeRarityCompare(int id)
    {
        // Reselecting the entry already shown does nothing; id must be below _CompareData.Count,
        // which ChangeRarityCompare() keeps by showing only that many buttons.
        if (CompareID != id)
        {
            CompareID = id;
            ChangeActive(id);
            // The equipped element is taken from elEquipped, so after the two-element InitCompare
            // a rarity change keeps showing the element chosen there.
            FillElementMarks(ActElement, elEquipped, DataManager.instance._CompareData[CompareID].RarityID, DataManager.instance._CompareData[CompareID].RarityLVL, DataManager.instance._CompareData[CompareID].RarityNameWithoutLVL);//aqui acaba de llenar los elementos con sus marks
            FillBarsCompare(ActElement, elEquipped, CompareID);
        }
    }

    public void CompareElement()
    {
        // Must run first: every fill below reads the _CompareData built here from the two
        // elements.
        DataManager.instance.FillDataCompareBasics(elEquipped, ActElement); //esto es lo que llena la data con mas rarezas del otro
        ComparePopUP.SetActive(true);
        // CompareID is 0 after InitCompare, so the first entry is drawn here.
        FillElementMarks(ActElement, elEquipped, DataManager.instance._CompareData[CompareID].RarityID, DataManager.instance._CompareData[CompareID].RarityLVL, DataManager.instance._CompareData[CompareID].RarityNameWithoutLVL); //aqui lo que se llena es el array del elemento actual
        FillBarsCompare(ActElement, elEquipped, CompareID); //esto es para llenar el compare type screen
        ChangeRarityCompare();//esto es para llenar el model que esta arriba de la pantalla
        ChangeActive(0); //esto es para cambiar el mark seleccionado del elemento
        ActivateButtons();
        // Redraws only when CompareID is not already 0. After InitCompare it is 0 and the call
        // does nothing; after an earlier rarity change it resets the selection and redraws entry
        // 0.
        ChangeRarityCompare(0);

    }

    /// <summary>
    /// Hides every action button and shows the one at index (int)_CompareType unless the type is
    /// None. In market mode that button's first child gets Price, so a price of 250 reads "250".
    /// </summary>
    private void ActivateButtons() {
        for (int i = 0; i < Buttons.Length; i++)
            Buttons[i].SetActive(false);

        if (_CompareType != CompareType.None)
            Buttons[(int)_CompareType].SetActive(true);
        if (_CompareType == CompareType.Market)
            Buttons[(int)_CompareType].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = Price.ToString();
    }

    public void ActivateButton(int id)
    {
        // Looked up on every call. Cases 0 and 1 need an active object with this tag carrying
        // TavernScreen and UpgradeController; case 2 does not use it.
        GameObject TavernPopUp = GameObject.FindGameObjectWithTag("TavernCanvas");
        switch (id)
        {
             //equipar
            case 0:
                TavernPopUp.GetComponent<TavernScreen>().EquipEspecific();
                break;
            //fusion
            case 1:
                TavernPopUp.GetComponent<UpgradeController>().AddItemToFuse();
                break;
            //comprar
            case 2:
                BuyObject();
                break;
        }
        // Runs for every id, including ones the switch does not handle; in case 2 BuyObject has
        // already closed the pop-up, and this only deactivates it again.
        CloseCompare();
    }

    /// <summary>
    /// Both sides use the same rarity ID, level and name from the selected entry, so the two marks
    /// always show the same rarity. Children are read by position: 0 is the rarity name, 1/0 the
    /// marker with the rarity frame at its child 1, and 2 the potential text.
    /// </summary>
    private void FillElementMarks(Element ActEl, Element el, int rarityid, int raritylv, string rarityName) //esta funcion llena el mark del elemento
    {
        #region ElementActualCompare
        //primero llena el primero que es el actual, que se llenara despues del otro
        ActualIconCompare.transform.GetChild(1).transform.GetChild(0).GetComponent<GenericMarker>().SetData(ActEl);
        // The frame sprite is loaded from Resources by rarity ID, so a sprite named after each
        // rarity ID must exist under Icons/Rarity, or the load returns null.
        ActualIconCompare.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + rarityid);
        // A level of 3 with the name "Rare" gives "Rare +3"; zero or negative levels show the name
        // alone.
        if (raritylv > 0)
            ActualIconCompare.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = rarityName + " +" + raritylv;
        else
            ActualIconCompare.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = rarityName;
        ActualIconCompare.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Potential " + ActEl.Potential;
        DataManager.instance.ChangeColorText(ActualIconCompare.transform.GetChild(2).GetComponent<TextMeshProUGUI>(), rarityid);
        DataManager.instance.ChangeColorText(ActualIconCompare.transform.GetChild(0).GetComponent<TextMeshProUGUI>(), rarityid);
        #endregion
        #region ElementOtherCompare
        EquippedIconCompare.transform.GetChild(1).transform.GetChild(0).GetComponent<GenericMarker>().SetData(el);
        EquippedIconCompare.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + rarityid);
        if (raritylv > 0)
            EquippedIconCompare.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = rarityName + " +" + raritylv;
        else
            EquippedIconCompare.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = rarityName;
        EquippedIconCompare.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Potential " + el.Potential;
        DataManager.instance.ChangeColorText(EquippedIconCompare.transform.GetChild(0).GetComponent<TextMeshProUGUI>(), rarityid);
        DataManager.instance.ChangeColorText(EquippedIconCompare.transform.GetChild(2).GetComponent<TextMeshProUGUI>(), rarityid);
        #endregion
    }
    /// <summary>
    /// Draws four bar slots per side from entry idrarity. A slot is hidden when the entry has no
    /// bar at that index or marks that bar isHidden.
    /// </summary>
    private void FillBarsCompare(Element ActEl, Element el, int idrarity) 
    {
        // Runs first so that bar 1's sprite and tint match the current element's type before the
        // bars are filled.
        CheckColorSecondBar();
        for (int i = 0; i < 4; i++)
        {
            //itera en la cantidad de barras
            #region ElementEquippedBar
            if (DataManager.instance._CompareData[idrarity].BarDataEquipped.Count - 1 >= i) //aqui tiene que entrar con la cantidad de datos, y sino, te la ocultas
            {
                //Generales de las barras
                if (DataManager.instance._CompareData[idrarity].BarDataEquipped[i].isHidden)
                {
                    CompareBarsEquipped[i].SetActive(false);
                }
                else
                {
                    CompareBarsEquipped[i].SetActive(true);
                    int Total = DataManager.instance._CompareData[idrarity].BarDataEquipped[i].MaxExpTotal;
                    int Curr = DataManager.instance._CompareData[idrarity].BarDataEquipped[i].CurrExp;
                    int FIllstudy = DataManager.instance._CompareData[idrarity].BarDataEquipped[i].MaxExpRarity;
                    // Three stacked fill layers share Total as the denominator: layer 0 is the cap
                    // for this rarity, layer 1 the current progress and layer 2 the locked
                    // overlay. With Total 200, MaxExpRarity 150 and Curr 60, the layers get 0.75
                    // and 0.3 and the texts read "60 / 150". Division is in float, so a Total of 0
                    // gives infinity or NaN instead of throwing.
                    CompareBarsEquipped[i].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = (float)FIllstudy / Total;
                    CompareBarsEquipped[i].transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().fillAmount = (float)Curr / Total;
                    // Only locked bars get the overlay fill here; for unlocked bars
                    // CheckLockedBars below sets layer 2 to 0.
                    if (!DataManager.instance._CompareData[idrarity].BarDataEquipped[i].isenable)
                        CompareBarsEquipped[i].transform.GetChild(0).transform.GetChild(2).GetComponent<Image>().fillAmount = (float)FIllstudy / Total;

                    // All three texts carry the same value, and CheckColorText then decides which
                    // of children 1, 3 and 4 is visible. The icon set after them takes
                    // IconsBars[Idicon - 1], so Idicon is one-based and an Idicon of 0 would
                    // throw.
                    CompareBarsEquipped[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Curr + " / " + FIllstudy;
                    CompareBarsEquipped[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = Curr + " / " + FIllstudy;
                    CompareBarsEquipped[i].transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = Curr + " / " + FIllstudy;

                    //este es el icono de la barra
                    CompareBarsEquipped[i].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = PermanentCanvasController.instance.IconsBars[DataManager.instance._CompareData[idrarity].BarDataEquipped[i].Idicon - 1];
                    //esto sirve para cuando la barra esta bloqueada
                    CheckLockedBars(i, !DataManager.instance._CompareData[idrarity].BarDataEquipped[i].isenable, 0);
                    //esto sirve para quitar el texto cuando esta bloqueada la barra
                    CheckColorText(!DataManager.instance._CompareData[idrarity].BarDataEquipped[i].isenable, i, 0);
                }
            }
            else
            {
                // Slots past the data count are switched off, so bars left over from an entry with
                // more bars do not stay visible.
                CompareBarsEquipped[i].SetActive(false);
            }
            #endregion
            #region ElementActualBar
            // Same steps as the equipped side, reading BarDataActual and passing side 1 to the
            // helpers.
            if (DataManager.instance._CompareData[idrarity].BarDataActual.Count - 1 >= i) //aqui tiene que entrar con la cantidad de datos, y sino, te la ocultas
            {
                //Generales de las barras
                if (DataManager.instance._CompareData[idrarity].BarDataActual[i].isHidden)
                {
                    CompareBarsActual[i].SetActive(false);
                }
                else
                {
                    CompareBarsActual[i].SetActive(true);
                    int Total = DataManager.instance._CompareData[idrarity].BarDataActual[i].MaxExpTotal;
                    int Curr = DataManager.instance._CompareData[idrarity].BarDataActual[i].CurrExp;
                    int FIllstudy = DataManager.instance._CompareData[idrarity].BarDataActual[i].MaxExpRarity;
                    CompareBarsActual[i].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = (float)FIllstudy / Total;
                    CompareBarsActual[i].transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().fillAmount = (float)Curr / Total;
                    if (!DataManager.instance._CompareData[idrarity].BarDataActual[i].isenable)
                        CompareBarsActual[i].transform.GetChild(0).transform.GetChild(2).GetComponent<Image>().fillAmount = (float)FIllstudy / Total;

                    CompareBarsActual[i].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = Curr + " / " + FIllstudy;
                    CompareBarsActual[i].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = Curr + " / " + FIllstudy;
                    CompareBarsActual[i].transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = Curr + " / " + FIllstudy;

                    //este es el icono de la barra
                    CompareBarsActual[i].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().sprite = PermanentCanvasController.instance.IconsBars[DataManager.instance._CompareData[idrarity].BarDataActual[i].Idicon - 1];
                    //esto sirve para cuando la barra esta bloqueada
                    CheckLockedBars(i, !DataManager.instance._CompareData[idrarity].BarDataActual[i].isenable, 1);
                    //esto sirve para quitar el texto cuando esta bloqueada la barra
                    CheckColorText(!DataManager.instance._CompareData[idrarity].BarDataActual[i].isenable, i, 1);
                }
            }
            else
            {
                CompareBarsActual[i].SetActive(false);
            }
            #endregion
        }
    }

    /// <summary>
    /// Only bar slot 1 depends on the current element's type. Type ID 5 gives both sides purple_bar
    /// and a purple icon tint, and any other type gives white_bar and white, so switching types
    /// resets the look either way. The equipped side also follows ActElement's type.
    /// </summary>
    private void CheckColorSecondBar()
    {
        if (ActElement.GetTypeID() == 5)
        {
            CompareBarsEquipped[1].transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = purple_bar;
            CompareBarsActual[1].transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = purple_bar;
            CompareBarsEquipped[1].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().color = new Color32(159, 103, 168, 255);
            CompareBarsActual[1].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().color = new Color32(159, 103, 168, 255);
        }
        else
        {
            CompareBarsEquipped[1].transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = white_bar;
            CompareBarsActual[1].transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = white_bar;
            CompareBarsActual[1].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().color = Color.white;
            CompareBarsEquipped[1].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Here type 0 is the equipped side and any other value the current side. The first block
    /// always works on bar 1, whatever pos is: it shows text child 3 for type ID 5 and child 1
    /// otherwise.
    /// </summary>
    private void CheckColorText(bool locked,int pos, int type)
    {
        if (type == 0)
        {
            if(ActElement.GetTypeID() == 5)
            {
                CompareBarsEquipped[1].transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsEquipped[1].transform.GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                CompareBarsEquipped[1].transform.GetChild(1).gameObject.SetActive(true);
                CompareBarsEquipped[1].transform.GetChild(3).gameObject.SetActive(false);
            }
               
        }
        else
        {
            if (ActElement.GetTypeID() == 5)
            {
                CompareBarsActual[1].transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsActual[1].transform.GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                CompareBarsActual[1].transform.GetChild(1).gameObject.SetActive(true);
                CompareBarsActual[1].transform.GetChild(3).gameObject.SetActive(false);
            }
                
        }
            


        // This block sets bar pos. When locked, only child 4 shows. When unlocked, child 4 is
        // hidden and Returnnormal chooses between children 1 and 3; for type ID 5 and pos 1 it
        // ends with child 3 shown.
        if (type == 0)
        {
            if (locked)
            {
                CompareBarsEquipped[pos].transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsEquipped[pos].transform.GetChild(3).gameObject.SetActive(false);
                CompareBarsEquipped[pos].transform.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                CompareBarsEquipped[pos].transform.GetChild(4).gameObject.SetActive(false);
                Returnnormal(pos, type);
            }
        }
        else
        {
            if (locked)
            {
                CompareBarsActual[pos].transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsActual[pos].transform.GetChild(3).gameObject.SetActive(false);
                CompareBarsActual[pos].transform.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                CompareBarsActual[pos].transform.GetChild(4).gameObject.SetActive(false);
                Returnnormal(pos, type);
            }
                
        }


    }

    /// <summary>
    /// Shows text child 1 by default and switches to child 3 only for bar 1 of a type ID 5 element,
    /// matching the purple styling set by CheckColorSecondBar.
    /// </summary>
    private void Returnnormal(int pos, int type)
    {
        if (type == 0)
        {
            CompareBarsEquipped[pos].transform.GetChild(1).gameObject.SetActive(true);
            CompareBarsEquipped[pos].transform.GetChild(3).gameObject.SetActive(false);

            if(ActElement.GetTypeID() == 5 && pos == 1)
            {
                CompareBarsEquipped[pos].transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsEquipped[pos].transform.GetChild(3).gameObject.SetActive(true);
            }
            
           
        }
        else
        {
            CompareBarsActual[pos].transform.GetChild(1).gameObject.SetActive(true);
            CompareBarsActual[pos].transform.GetChild(3).gameObject.SetActive(false);

            if (ActElement.GetTypeID() == 5 && pos == 1)
            {
                CompareBarsActual[pos].transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsActual[pos].transform.GetChild(3).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Here type 1 is the current side and anything else the equipped side, the reverse test from
    /// CheckColorText with the same meaning. Icon child 0 is the normal icon and child 1 the lock.
    /// </summary>
    private void CheckLockedBars(int i, bool locked, int type) 
    {
        if (type == 1)
        {
            if (locked)
            {
                CompareBarsActual[i].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
                CompareBarsActual[i].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                CompareBarsActual[i].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsActual[i].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
                // Clears the overlay layer on unlocked bars; FillBarsCompare sets that layer only
                // for locked ones, so a value from an earlier draw would otherwise remain.
                CompareBarsActual[i].transform.GetChild(0).transform.GetChild(2).GetComponent<Image>().fillAmount = 0;
            }
        }
        else
        {
            if (locked)
            {
                CompareBarsEquipped[i].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
                CompareBarsEquipped[i].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                CompareBarsEquipped[i].transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
                CompareBarsEquipped[i].transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
                CompareBarsEquipped[i].transform.GetChild(0).transform.GetChild(2).GetComponent<Image>().fillAmount = 0;

            }
        }
    }

    /// <summary>
    /// Highlights the button at pos by showing its child 0 and tweening its scale to 1.25 over 0.25
    /// s. The rest lose the highlight and go back to scale 1 over 0.025 s; a pos outside the array
    /// leaves none highlighted.
    /// </summary>
    private void ChangeActive(int pos)
    {
        for(int i = 0; i < RarirtyCompare.Length; i++)
        {
            if(pos == i)
            {
                RarirtyCompare[i].transform.GetChild(0).gameObject.SetActive(true);
                RarirtyCompare[i].transform.GetComponent<RectTransform>().DOScale(1.25f,0.25f);
               
            }
            else
            {
                RarirtyCompare[i].transform.GetChild(0).gameObject.SetActive(false);
                RarirtyCompare[i].transform.GetComponent<RectTransform>().DOScale(1.00f,0.025f);
            }
                
        }
    }

    /// <summary>
    /// Shows one button per _CompareData entry, up to the number of buttons, each with the sprite
    /// for its entry's RarityID. For example, 3 entries and 5 buttons show buttons 0 to 2 and hide
    /// 3 and 4.
    /// </summary>
    public void ChangeRarityCompare() //esto es para las imagenes de las rarezas
    {
        for (int i = 0; i < RarirtyCompare.Length; i++)
        {
            if (DataManager.instance._CompareData.Count-1 >= i)
            {
                RarirtyCompare[i].SetActive(true);
                RarirtyCompare[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance._CompareData[i].RarityID);
            }
            else
                RarirtyCompare[i].SetActive(false);
        }
    }

    /// <summary>
    /// Uses the ID stored by SetMarketData; without a prior call it sends 0.
    /// </summary>
    public void BuyObject() 
    {
        CanvasLobbyController.instance._market.BuyObject(MarketIDObject);
        CloseCompare();
    }
    /// <summary>
    /// Same action as ActivateButton case 0, but reaches TavernScreen through CanvasLobbyController
    /// instead of a tag lookup.
    /// </summary>
    public void Equip()
    {
        CanvasLobbyController.instance.TavernScript.EquipEspecific();
        CloseCompare();
    }
    /// <summary>
    /// Same action as ActivateButton case 1, reaching UpgradeController through
    /// CanvasLobbyController.
    /// </summary>
    public void AddFuse()
    {
        CanvasLobbyController.instance.TavernScript.GetComponent<UpgradeController>().AddItemToFuse();
        CloseCompare();
    }
    public void SetMarketData(int IDObject, int price)
    {
        this.MarketIDObject = IDObject;
        this.Price = price;
    }
    
}
