/*
 * Builds the cursed-dungeon reward screen once, from Start, using the shared DataManager and
 * AppController singletons. FillText and InitPages run right away. Two coroutines then run side by
 * side. One places one button per looted equipment entry onto four-slot pages of a
 * HorizontalScrollSnap. The other fills the fixed Items slots from AppController's dropped-element
 * list. ContinueRewardToLobby clears that list and loads the lobby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class CursedRewardScreen : MonoBehaviour {

    /// <summary>
    /// Fill3ItemsChests walks every slot here, and each slot reads its entry by the same index from
    /// AppController.instance._DropedElements, so that list needs at least Items.Length entries.
    /// Each slot needs children 0 to 3 in the layout used below.
    /// </summary>
    public GameObject[] Items;
    /// <summary>
    /// FillText writes indexes 0 to 3, so four Text references are required.
    /// </summary>
    public Text[] Texts;

    [Header("Snap Scroll")]
    public GameObject Page;
    /// <summary>
    /// InitPages appends to this list and InitButtons looks up pages in it by index, so its order
    /// matches page order.
    /// </summary>
    public List<GameObject> ListPages;

    public GameObject Content;
    public GameObject HSSContent;
    public HorizontalScrollSnap HSS;

    public GameObject ElementButton;

    // Start is called before the first frame update
    void Start() {

        InitReclaimReward();
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// InitPages runs synchronously first, so every page already exists in ListPages before
    /// InitButtons places its first button after its opening half-second wait.
    /// </summary>
    void InitReclaimReward() {
        FillText();
        InitPages();
        StartCoroutine(InitButtons());
        StartCoroutine(Fill3ItemsChests());
    }


    void InitPages() {

        // Rounds up to whole four-slot pages: 9 looted items give Ceil(2.25) = 3 pages, and 0
        // items give no pages.
        float value = Mathf.Ceil(DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest.Count / 4.0f);
        for (int i = 0; i < (int)value; i++) {
            GameObject pageTemp = GameObject.Instantiate(Page);
            pageTemp.transform.SetParent(Content.transform);
            // Keeps x and y from the new instance's transform position and sets local z to 0, so
            // the page sits flat in the scroll content.
            pageTemp.transform.localPosition = new Vector3(pageTemp.transform.position.x, pageTemp.transform.position.y, 0);
            pageTemp.transform.localScale = new Vector3(1f, 1f, 1f);
            ListPages.Add(pageTemp);
        }

        // The snap scroller is activated and started after all pages are parented, so its page
        // count covers them.
        HSSContent.SetActive(true);
        HSS.StartScroll();
    }



    /// <summary>
    /// Each item takes 0.6 seconds in total: a 0.5 second wait before placing it and 0.1 seconds
    /// after.
    /// </summary>
    IEnumerator InitButtons() {
        int position = 0;
        for (int i = 0; i < DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest.Count; i++) {

            yield return new WaitForSeconds(0.5f);

            // position advances with i, so item 5 lands on page 1 (Floor(5/4)) in child slot 1 (5
            // % 4) of that page.
            int temp = (int)(Mathf.Floor(position / 4.0f));
            GameObject ButtonTemp = GameObject.Instantiate(ElementButton);
            ButtonTemp.transform.SetParent(ListPages[temp].transform.GetChild(position % 4));
            ButtonTemp.transform.position = ListPages[temp].transform.GetChild(position % 4).position;
            ButtonTemp.transform.localScale = new Vector3(1f, 1f, 1f);

            // The icon folder uses the set id minus one, so an equipment_set_id of 2 loads from
            // "Set1".
            int setid = DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_set_id - 1;

            ButtonTemp.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_type_name + "/Set" + setid + "/" + DataManager.instance.GetIDResources(DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i]));
            ButtonTemp.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + DataManager.instance.SplitNameRarity(DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_rarity_name) + DataManager.instance.SplitLVRarity(DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_rarity_name));
            // The "+ N" label is only turned on for a positive rarity level. Otherwise it keeps
            // whatever active state the prefab has.
            if (DataManager.instance.SplitLVRarity(DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_rarity_name) > 0) {
                ButtonTemp.transform.GetChild(2).gameObject.SetActive(true);
                ButtonTemp.transform.GetChild(2).GetComponent<Text>().text = "+ " + DataManager.instance.SplitLVRarity(DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_rarity_name);
                DataManager.instance.ChangeColorText(ButtonTemp.transform.GetChild(2).GetComponent<Text>(), DataManager.instance.SplitNameRarity(DataManager.instance.reclaimCursedDungeonModel.equipment_looted_by_dungeon_chest[i].equipment_rarity_name));
            }


            // Scrolls to the next page when the first slot of any page after the first is filled,
            // for example at positions 4 and 8, so the newest button stays in view.
            if ((position % 4) == 0 && temp > 0) {
                HSS.NextScreen();
            }

            position++;

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Fills one slot every 0.5 seconds, running alongside InitButtons.
    /// </summary>
    IEnumerator Fill3ItemsChests() {

        for (int i = 0; i < Items.Length; i++) {
            Items[i].SetActive(true);
            int setid = AppController.instance._DropedElements[i].SET;

            // Any SET above 2 loads its icon from "Set1". Values of 2 or less are used unchanged.
            if (setid > 2) {
                setid = 1;
            }

            Items[i].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/Rarity/" + AppController.instance._DropedElements[i]._Rarity + AppController.instance._DropedElements[i]._RarityLV);
            Items[i].transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + AppController.instance._DropedElements[i].GetElementType() + "/Set" + setid + "/" + AppController.instance._DropedElements[i].IDResources);

            if (AppController.instance._DropedElements[i]._RarityLV > 0) {
                Items[i].transform.GetChild(2).gameObject.SetActive(true);
                Items[i].transform.GetChild(2).GetComponent<Text>().text = "+ " + AppController.instance._DropedElements[i]._RarityLV;
                DataManager.instance.ChangeColorText(Items[i].transform.GetChild(2).GetComponent<Text>(), AppController.instance._DropedElements[i]._Rarity);
            } else {
                Items[i].transform.GetChild(2).gameObject.SetActive(false);
            }

            // Child 1 of child 3 shows the element's level as plain text.
            Items[i].transform.GetChild(3).transform.GetChild(1).GetComponent<Text>().text = AppController.instance._DropedElements[i]._LVL.ToString();

            yield return new WaitForSeconds(0.5f);
        }

    }

    private void FillText() {

        Texts[0].text = DataManager.instance.reclaimCursedDungeonModel.cursed_dungeon_session_essence.ToString();
        Texts[1].text = DataManager.instance.reclaimCursedDungeonModel.cursed_dungeon_session_mon.ToString();
        Texts[2].text = "You reached \n LVL " + (AppController.instance._DInf._Floor + 1);
        // The stored best floor is shown only when it is above zero. Otherwise the current floor
        // plus one is used, so with nothing stored and _Floor = 4 the text reads "Your best score
        // : 5".
        if (DataManager.instance.getCursedDungeonModel.user_cursed_dungeon_status.account_last_cursed_dungeon_floor > 0) {
            Texts[3].text = "Your best score : " + DataManager.instance.getCursedDungeonModel.user_cursed_dungeon_status.account_last_cursed_dungeon_floor;

        } else {
            Texts[3].text = "Your best score : " + (AppController.instance._DInf._Floor + 1);
        }
            
    }

    /// <summary>
    /// Emptying the dropped-element list before leaving means later screens that read it find no
    /// entries left over from this run.
    /// </summary>
    public void ContinueRewardToLobby() {
        AppController.instance._DropedElements.Clear();
        PermanentCanvasController.instance.LoadLobbyScene();
    }

}
