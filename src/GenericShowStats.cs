/*
 * Fills a card view from an Element, switching between a stats panel (child 1) and an item panel
 * (child 2) of this transform. SetData either shows the element straight away or shows a hidden
 * bag that displays only its rarity. RevealItem later shows the element's data if Victory is set.
 * FillData writes the name, potential, rarity and level-cap texts, then FillBarNormalStat turns on
 * stat bars in a fixed order, each scaled by DataManager's per-rarity maximum. Every layout step
 * relies on fixed child indices, so reordering children in the prefab breaks the view.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class GenericShowStats : MonoBehaviour
{
    [Header("Elements")]
    public GenericMarker _genericMarker;
    /// <summary>
    /// Bars filled from index 0 upward. In each bar, child 0/0 is the fill Image, child 1 the value
    /// text, child 2/0 the icon, and child 3 a second value text that only bar 1 uses.
    /// </summary>
    public GameObject[] BarsStats;
    /// <summary>
    /// Read by every fill method, by RevealItem and by Compare, so one of the SetData overloads
    /// must run first.
    /// </summary>
    Element ActElement;
    /// <summary>
    /// When false, hidden cards show child 2/1 and RevealItem does nothing.
    /// </summary>
    public bool Victory = true;
    public TextMeshProUGUI[] EquipStats;
    /// <summary>
    /// Shown only for type 5 elements, with the FullCounter name in its child 1, and hidden for all
    /// others.
    /// </summary>
    public GameObject FCGO;
    public GameObject CompareButton;
    /// <summary>
    /// Optional: when null, FillData skips the small rarity icon.
    /// </summary>
    public GameObject LevelMarker;
    /// <summary>
    /// When null, CheckBars leaves bar 1's styling as it is.
    /// </summary>
    public Sprite Bar_purple;
    public Sprite Bar_white;

    [Header("Item Elements")]

    public TextMeshProUGUI TitleItem;
    public TextMeshProUGUI DescriptionItem;
    public TextMeshProUGUI NumberItems;
    public Image Icon;
    public Sprite[] Bags;

    /// <summary>
    /// Set by both SetData(el, bol, quantity) and RevealItem, and gates CheckPerformance.
    /// </summary>
    bool Revealed;
    public bool isnew;

private void Start()
    {
      
    }

    void Update()
    {

    }


    /// <summary>
    /// bol true shows the element at once: type 6 uses the item panel and the rest use the stats
    /// panel. bol false shows the bag. Quantity 3 sets NumberItems to "x3".
    /// </summary>
    public void SetData(Element el, bool bol,int quantity)
    {
        
            ActElement = el;
            Revealed= bol;
        if (bol)
        {
            if (ActElement.GetTypeID() == 6)
                SetItem(true);
            else
                FillData();
        }
        else
        {
            SetItem(false);
            if (!Victory)
            {
                // SetItem(false) has just turned on child 2/4, so a loss swaps it for child 2/1.
                transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(2).transform.GetChild(4).gameObject.SetActive(false);
            }
            else
                transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);
        }

        // A quantity of 1 leaves NumberItems with whatever text it already had.
        if (quantity != 1)
            NumberItems.text = "x" + quantity.ToString();

    }

    /// <summary>
    /// Always hides the stats panel and shows the item panel. Child 2/4 is visible only in the
    /// hidden (bol false) case.
    /// </summary>
    void SetItem(bool bol)
    {
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(2).transform.GetChild(4).gameObject.SetActive(!bol);

        if (bol)
            FillDataObject();
        else
        {
            transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = ActElement._Rarity + " Item";
            transform.GetChild(2).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = string.Empty;
            // Bags is indexed by the rarity type of RarityID, so it needs an entry for every type
            // that lookup can return.
            Icon.sprite = Bags[DataManager.instance.GetRarityTypeByID(ActElement.RarityID)];
        }
    }

    /// <summary>
    /// Fills the stats only and changes neither the panel visibility nor Revealed.
    /// </summary>
    public void SetData(Element el)
    {

        ActElement = el;
        FillData();
    }

    void FillDataObject()
    {
        transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text =ActElement.Name.ToUpper();
        // Resources.Load returns null when no sprite exists at this path, leaving the icon empty.
        Icon.sprite = Resources.Load<Sprite>("Icons/Potions/" + ActElement.IDObject);
        transform.GetChild(2).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text ="Use in combat and health " + ActElement.GetTotalQuantity().ToString()+ " points";
    }

    /// <summary>
    /// Uses no data from ActElement, and unlike SetData it writes the count even when quantity is
    /// 1.
    /// </summary>
    public void FillDataOmamori(int quantity)
    {
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(2).transform.GetChild(4).gameObject.SetActive(false);

        // Same Victory rule as the hidden path of SetData.
        if (!Victory)
        {
            transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(true);
        }
        else
            transform.GetChild(2).transform.GetChild(1).gameObject.SetActive(false);

        transform.GetChild(2).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "Use it to pass a finished dungeon";
        NumberItems.text = "x" + quantity.ToString();
        transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "Omamori";

    }

    void FillData()
    {

        _genericMarker.SetData(ActElement);
        //Fill Equip Stats
        EquipStats[0].text = ActElement.Name.ToUpper();


        EquipStats[1].text = "Potential " + ActElement.Potential.ToString();

        // With _RarityLV 2 the text becomes the rarity followed by " +2"; with level 0 only the
        // rarity is shown.
        if (ActElement._RarityLV > 0)
            EquipStats[2].text = ActElement._Rarity + " +" + ActElement._RarityLV.ToString();
        else
            EquipStats[2].text = ActElement._Rarity.ToString();

        DataManager.instance.ChangeColorText(EquipStats[0], ActElement.RarityID);
        DataManager.instance.ChangeColorText(EquipStats[1], ActElement.RarityID);
        DataManager.instance.ChangeColorText(EquipStats[2], ActElement.RarityID);



        // GetActTier is called twice. The tier's level cap is shown as text and then mapped back
        // to a rarity ID, which picks the small rarity icon.
        EquipStats[3].text = DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap.ToString();
        int ID = DataManager.instance.GetRarityID_LVL(DataManager.instance.GetActTier(ActElement._RarityLV, ActElement._Rarity).LVLCap);

        if (LevelMarker != null)
            LevelMarker.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/Little/" + DataManager.instance.GetRarityTypeByID(ID));
        //Barras
        FillBarNormalStat();
    }

    void FillBarNormalStat()
    {
        //Primera barra Ofensiva o Defensiva
        //Barras Basicas
        for (int i = 0; i < BarsStats.Length; i++)
            BarsStats[i].SetActive(false);

        //Stats Basicos...Primeras dos barras
        int i2 = 0;
        // Type 5 gets one strength bar and the rest get defense and vitality bars, so magic bars
        // start at index 1 or 2. BarsStats needs room for up to four bars.
        if (ActElement.GetTypeID() == 5)
        {

            BarsStats[i2].SetActive(true);
            // Fill is value divided by the maximum for this rarity, e.g. 50 over 200 gives 0.25.
            // max_stat_list is indexed by RarityID - 1, so RarityID starts at 1.
            BarsStats[i2].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = ActElement.GetSTRCompare() / DataManager.instance.loginModel.max_stat_list[ActElement.RarityID - 1].strength;
            BarsStats[i2].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement.GetSTRCompare().ToString();

            if (!isnew)
                ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), 3);
            else
                ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), 3);
            i2++;
            FCGO.SetActive(true);
            FCGO.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement.FullCounter.name;
        }
        else
        {
            BarsStats[i2].SetActive(true);
            BarsStats[i2].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = ActElement.GetDEFCompare() / DataManager.instance.loginModel.max_stat_list[ActElement.RarityID - 1].defense;
            BarsStats[i2].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement.GetDEFCompare().ToString();
            if (!isnew)
                ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(),2);
            else
                ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(),2);
            i2++;

            BarsStats[i2].SetActive(true);
            BarsStats[i2].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = ActElement.GetVTBasic() / DataManager.instance.loginModel.max_stat_list[ActElement.RarityID - 1].vitality;
            BarsStats[i2].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ActElement.GetVTBasic().ToString();
            if (!isnew)
                ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(),1);
            else
                ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(),1);
            i2++;
            FCGO.SetActive(false);
        }
        //Magics
        for (int i = 0; i < 2; i++)
        {
            if (ActElement._MagicMain[i].is_enable)
            {
                // Restyles bar 1 before each enabled magic bar.
                CheckBars();

                BarsStats[i2].SetActive(true);

                // Stat id 1 takes its value from the first child entry against extra_vitality. Any
                // other id uses quantity against magic_stat, and also picks the icon, so IconsBars
                // must cover every id.
                if (ActElement._MagicMain[i].magic_main_stat_id == 1)
                {
                    //Life
                    BarsStats[i2].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = (float)ActElement._MagicMain[i].children[0].child_stat_quantity / DataManager.instance.loginModel.max_stat_list[ActElement.RarityID - 1].extra_vitality;
                    BarsStats[i2].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ((int)ActElement._MagicMain[i].children[0].child_stat_quantity).ToString();
                    // Only bar 1 has the extra text at child 3, which CheckBars shows for type 5.
                    if (i2 == 1)
                        BarsStats[i2].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = ((int)ActElement._MagicMain[i].children[0].child_stat_quantity).ToString();
                    if (!isnew)
                        ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(),1);
                    else
                        ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), 1);
                }
                else
                {
                    //Magic

                    BarsStats[i2].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().fillAmount = (float)ActElement._MagicMain[i].quantity / DataManager.instance.loginModel.max_stat_list[ActElement.RarityID - 1].magic_stat;
                    BarsStats[i2].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = ((int)ActElement._MagicMain[i].quantity).ToString();
                    if (i2 == 1)
                        BarsStats[i2].transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = ((int)ActElement._MagicMain[i].quantity).ToString();
                    if (!isnew)
                        ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), ActElement._MagicMain[i].magic_main_stat_id);
                    else
                        ChangeIcon(BarsStats[i2].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>(), ActElement._MagicMain[i].magic_main_stat_id);
                }
                i2++;
            }
        }
    }
    /// <summary>
    /// For type 5, bar 1 holds a magic stat: it gets the purple sprite, its value moves from child
    /// 1 to child 3, and its icon is tinted. Any other type restores the white style.
    /// </summary>
    void CheckBars()
    {

        if (Bar_purple != null)
        {
            if (ActElement.GetTypeID() == 5)
            {
                BarsStats[1].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Bar_purple;
                BarsStats[1].transform.GetChild(1).gameObject.SetActive(false);
                BarsStats[1].transform.GetChild(3).gameObject.SetActive(true);
                BarsStats[1].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().color = new Color((float)159 / (float)255, (float)103 / (float)255, (float)168 / (float)255);
            }
            else
            {
                BarsStats[1].transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Bar_white;
                BarsStats[1].transform.GetChild(1).gameObject.SetActive(true);
                BarsStats[1].transform.GetChild(3).gameObject.SetActive(false);
                BarsStats[1].transform.GetChild(2).transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }
        }
    }



    /// <summary>
    /// Hands the element over through the shared TempEl field before calling Compare(3), so the
    /// order of these two lines matters.
    /// </summary>
    public void Compare()
    {
        PermanentCanvasController.instance.TempEl = ActElement;
        PermanentCanvasController.instance.Compare(3);
    }

    /// <summary>
    /// Ids start at 1: id 1 selects IconsBars[0].
    /// </summary>
    void ChangeIcon(Image image, int id)
    {
        image.sprite = PermanentCanvasController.instance.IconsBars[id - 1];
    }

    /// <summary>
    /// Type 6 goes back through SetItem(true), which hides child 1 again and shows child 2 with the
    /// potion text.
    /// </summary>
    public void RevealItem()
    {
        if (Victory)
        {
            Revealed = true;
            transform.GetChild(2).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            if (ActElement.GetTypeID() == 6)
                SetItem(true);
            else
                FillData();
        }
    }

    /// <summary>
    /// Has no effect until the card has been revealed.
    /// </summary>
    public void CheckPerformance(bool bol)
    {
        if (Revealed)
        {
            transform.GetChild(1).gameObject.SetActive(bol);
        }
    }
}
