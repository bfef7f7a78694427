/*
 * Fills and runs the end-of-run reward panel. InitReward picks one of five reward kinds and shows
 * the matching panel. It wraps the run's dropped elements, held in AppController lists, as
 * RewardElement entries in ListReward, then starts InitButtons, which spawns one button per entry
 * with a short delay each. Update watches the scroll content and switches distant buttons through
 * CheckPerformance. Continue and Retry empty the shared drop lists, ListReward and the spawned
 * buttons, hide the panel, record a dungeon state in DataManager and go back to the lobby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

public class RewardScreen : MonoBehaviour
{
    /// <summary>
    /// Decides the cursed panel's title and amounts and is handed to every spawned button.
    /// InitReward sets it to true for chest, auto and dungeon rewards but leaves cursed and code
    /// rewards on whatever value it already holds, so a cursed defeat depends on it being false
    /// beforehand.
    /// </summary>
    [SerializeField] public bool Victory=true;
    /// <summary>
    /// Only appended to while a reward is built; SumPotions swaps in a merged copy.
    /// </summary>
    public List<RewardElement> ListReward= new List<RewardElement>();
    [Header("Rewards")]
    [SerializeField] public GameObject ChestReward;
    [SerializeField] public GameObject CursedReward;
    [SerializeField] public GameObject AutoLootReward;
    [SerializeField] public GameObject DungeonReward;
    [SerializeField] public GameObject CodeReward;
    [Header("Scroll")]
    [SerializeField] public GameObject ElementButton;
    [SerializeField] public GameObject Page;
    /// <summary>
    /// Every spawned button lands here, so CheckChangePage can toggle it and Deleteicons can
    /// destroy it.
    /// </summary>
    [SerializeField] public List<GameObject> ListPages;
    [SerializeField] public GameObject Content;
    [SerializeField] public GameObject HSSContent;
    [SerializeField] public VerticalScrollSnap HSS;
    int _currpage=0;
    [Header("BarsExp")]
    [SerializeField] public GameObject BarAuto;
    [SerializeField] public GameObject BarDungeon;
    [SerializeField] public GameObject[] Stars;
    [SerializeField] public GameObject RetryButton;
    [Header("Cross")]
    [SerializeField] public GameObject CrossMon;
    [SerializeField] public GameObject CrossEsence;

    /// <summary>
    /// Content's y at the last page check, so Update only rescans after real scrolling.
    /// </summary>
    private float LasPosY;

    private void Start()
    {
        // Baseline for the first movement check.
        LasPosY= Content.GetComponent<RectTransform>().anchoredPosition.y;
    }

    private void Update()
    {
        CheckChangePage();
    }

    /// <summary>
    /// Acts only once the content has moved at least 0.25 units since the last scan. Each tracked
    /// object whose absolute y differs from the content's absolute y by 2000 or more gets
    /// CheckPerformance(false), the rest true. Example: content at -3000 and a button at -500
    /// differ by 2500, so that button gets false.
    /// </summary>
    void CheckChangePage()
    {
        if (Mathf.Abs(Content.GetComponent<RectTransform>().anchoredPosition.y - LasPosY)>=0.25f)
        {
            LasPosY = Content.GetComponent<RectTransform>().anchoredPosition.y;
            for (int i = 0; i < ListPages.Count; i++)
            {
                if (Mathf.Abs(Mathf.Abs(Content.GetComponent<RectTransform>().anchoredPosition.y) - Mathf.Abs(ListPages[i].GetComponent<RectTransform>().anchoredPosition.y))>=2000f)
                {
                    ListPages[i].GetComponent<GenericShowStats>().CheckPerformance(false);
                }
                else
                {
                    ListPages[i].GetComponent<GenericShowStats>().CheckPerformance(true);
                }
            }
        }
    }
    /// <summary>
    /// The crosses are only turned on by a cursed defeat, so each new reward starts without them.
    /// </summary>
    void RestartCross() {
        CrossMon.SetActive(false);
        CrossEsence.SetActive(false);
}
    /// <summary>
    /// SetLevelUP(false) here is undone by SetLevelUP(true) in Continue, Retry or a cursed defeat.
    /// Every case fills ListReward before StartCoroutine, because InitButtons reads
    /// ListReward.Count as soon as it starts. For Auto and Dungeon, SumPotions runs first so merged
    /// quantities reach the buttons.
    /// </summary>
    public void InitReward(RewardType rt)
    {
        PermanentCanvasController.instance.LoadingScreen.SetActive(false);
        PopUpController.instance.SetLevelUP(false);
        _currpage = 0;
        RestartCross();
        RetryButton.SetActive(false); 
        switch (rt)
        {
            case RewardType.Chest:
                Victory = true;
                ReorganizeDropedElements(true);
                SetChestReward();
                StartCoroutine(InitButtons());
                break;
            // Defeat placeholders must exist before InitRewardCursed queues the cursed list;
            // Victory keeps its current value in this case.
            case RewardType.Cursed:
                SetElementsLoseCursed();
                InitRewardCursed();
                SetCursedReward();
                StartCoroutine(InitButtons());
                DataManager.instance.once_cursed_reclaim = false;
                break;
            // StartCoroutine runs InitButtons up to its first yield at once, so the first button
            // exists before ActualizeAuto and the lobby refresh run.
            case RewardType.Auto:
                Victory = true;
                AddedListDroped(AppController.instance._DropedElements, true);
                SetAutoData();
                SumPotions();
                StartCoroutine(InitButtons());
                ActualizeAuto();
                CanvasLobbyController.instance.FillLobbyText();
                CanvasLobbyController.instance.CloseCampaign();
                CanvasLobbyController.instance.LoadChapterList();
                break;
            // Dungeon drops start undiscovered, apart from type id 6 elements, which InitButtons
            // marks discovered.
            case RewardType.Dungeon:
                CombatGameController.instance.HideElements ();
                Victory = true;
                AddedListDroped(AppController.instance._DropedElements,false);
                SetDungeonRewardData();
                SumPotions();
                StartCoroutine(InitButtons());
                break;
            case RewardType.Code:
                AddedListDroped(AppController.instance._DropedElements, false);
                SetDataCodeReward();
                StartCoroutine(InitButtons());
                break;
        }

    }

    /// <summary>
    /// Scans every chapter's dungeon list for the id in TempIDDungeonEnter and stores the match as
    /// dungeonModelTemp. With several matches the last one wins; with none the old value stays. The
    /// lobby then reopens the enter screen for that id.
    /// </summary>
    void ActualizeAuto()
    {
        for (int i = 0; i < Database.instance.chapterListModel.chapter_list.Count; i++)
        {
            for (int c = 0; c < Database.instance.chapterListModel.chapter_list[i].dungeon_list.Count; c++)
            {
                if (Database.instance.chapterListModel.chapter_list[i].dungeon_list[c].id == DataManager.instance.TempIDDungeonEnter)
                {
                    Database.instance.dungeonModelTemp = Database.instance.chapterListModel.chapter_list[i].dungeon_list[c];
                }
            }
        }
        CanvasLobbyController.instance.ShowEnterDungeon(DataManager.instance.TempIDDungeonEnter);
    }

    /// <summary>
    /// Shows only the cursed panel and fills it by child index: child 0 is the title, children 1
    /// and 2 hold essence and mons in their second child, and child 3 is the floor line. A win
    /// shows the reclaim model's session totals, a defeat the _CursedInfo values.
    /// </summary>
    void SetCursedReward()
    {
        AutoLootReward.SetActive(false);
        ChestReward.SetActive(false);
        DungeonReward.SetActive(false);
        CodeReward.SetActive(false);
        CursedReward.SetActive(true);
        if (Victory)
        {
            CursedReward.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = "CONGRATULATIONS";
        }
        else
        {
            CursedReward.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text = "DEFEAT";
        }

        if (Victory)
        {
            CursedReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance.reclaimCursedDungeonModel.cursed_dungeon_session_essence.ToString();
            CursedReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance.reclaimCursedDungeonModel.cursed_dungeon_session_mon.ToString();
        }
        else
        {
            CursedReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._CursedInfo._Essence.ToString();
            CursedReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._CursedInfo._Mons.ToString();
        }
        int auxFloor= AppController.instance._DInf._Floor;
        // A floor of 0 is shown as floor 1.
        if (auxFloor == 0) auxFloor = 1;
        CursedReward.transform.GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().text = "You reached floor " + auxFloor.ToString();
        // On defeat the floor line is blanked, the crosses cover both amounts, and level-up is
        // turned back on straight away.
        if (!Victory)
        {
            PopUpController.instance.SetLevelUP(true);
            CrossMon.SetActive(true);
            CrossEsence.SetActive(true);
            CursedReward.transform.GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().text = string.Empty;

        }
    }

    void SetChestReward()
    {

        DungeonReward.SetActive(false);
        ChestReward.SetActive(true);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(false);
        CodeReward.SetActive(false);
    }

    /// <summary>
    /// Moves the first highest-rarity drop to the front of AppController._DropedElements, then
    /// appends the list to ListReward with the given discovered flag. The search starts at 0 with a
    /// strict &gt;, so ties keep the earliest drop and rarity 0 or below never wins. Example:
    /// rarities 2, 5, 5 with distinct IDs give the order second, first, third. Any other drop
    /// sharing the picked drop's ID is left out of the rebuilt list. If no drop has rarity above 0,
    /// or the list is empty, nothing changes and nothing is queued.
    /// </summary>
    void ReorganizeDropedElements(bool bol)
    {
        List<Element> listElement = new List<Element>();
        int mayor = 0;
        int index = -1;

        for (int i = 0; i < AppController.instance._DropedElements.Count; i++)
        {
            if (AppController.instance._DropedElements[i].RarityID>mayor)
            {
                mayor = AppController.instance._DropedElements[i].RarityID;
                index = i;
            }
        }
        if (index!=-1)
        {
            listElement.Add(AppController.instance._DropedElements[index]);
        }
        for (int i = 0; i < AppController.instance._DropedElements.Count; i++)
        {
            if (index != -1 && AppController.instance._DropedElements[i].ID != AppController.instance._DropedElements[index].ID)
            {
                listElement.Add(AppController.instance._DropedElements[i]);
            }
        }
        if (index != -1)
        {
            AppController.instance._DropedElements = listElement;
            AddedListDroped(AppController.instance._DropedElements,bol);
        }

    }

    /// <summary>
    /// Only on defeat, each dropped bag becomes a new Element carrying just the bag's rarity and
    /// goes into _DropedElementsCursed, which InitRewardCursed then shows. A win adds nothing.
    /// </summary>
    void SetElementsLoseCursed()
    {

        if (Victory==false)
        {

            for (int i = 0; i < AppController.instance._DropedBags.Count; i++)
            {
                Element _elementTemp = new Element();
                _elementTemp.RarityID = AppController.instance._DropedBags[i].RarityID;
                AppController.instance._DropedElementsCursed.Add(_elementTemp);
            }
        }
        
    }

    /// <summary>
    /// Normal drops are queued first, as discovered and with the top rarity first, so the
    /// undiscovered cursed placeholders come after them.
    /// </summary>
    void InitRewardCursed()
    {
        ReorganizeDropedElements(true);
        AddedListDroped(AppController.instance._DropedElementsCursed, false);

    }

    /// <summary>
    /// Each element is wrapped in a new RewardElement with the given flag; nothing is cleared here,
    /// so entries pile up until Continue or Retry clear ListReward.
    /// </summary>
    void AddedListDroped(List<Element> list,bool bol)
    {

        for (int i = 0; i < list.Count; i++)
        {
            RewardElement _temp = new RewardElement();
            _temp.element = list[i];
            _temp._discovered = bol;
            ListReward.Add(_temp);
        }
    }

    void InitPages()
    {
        if (ListReward.Count>0)
        {
            int CountPages = Mathf.CeilToInt(ListReward.Count / 2f);
            for (int i = 0; i < CountPages; i++)
            {
                GameObject _Page = Instantiate(Page);
                _Page.transform.SetParent(Content.transform);
                _Page.transform.localPosition= new Vector3(_Page.transform.position.x, _Page.transform.position.y, 0f);
                _Page.transform.localScale = new Vector3(1f,1f,1f);
                ListPages.Add(_Page);
            }
            HSSContent.SetActive(true);
            HSS.StartScroll(CountPages-1);
        }
    }

    /// <summary>
    /// Spawns one button per ListReward entry, plus one more for the raid ticket loot when its
    /// first entry has a positive quantity, pausing between spawns so the rewards appear one by
    /// one.
    /// </summary>
    IEnumerator InitButtons()
    {
        
        // Spreads the reveal over about 2 seconds, at most 0.25 s per button. With 4 entries 0.5
        // is capped to 0.25; with 16 it is 0.125. With no entries the division gives infinity,
        // which the cap also turns into 0.25.
        float timetotal =2f /ListReward.Count;
        if (timetotal > 0.25f)
        {
            timetotal = 0.25f;
        }

        int addedomamori = 0;
        if (DataManager.instance.new_items_loot.new_raid_ticket_loot.Count>0 &&DataManager.instance.new_items_loot.new_raid_ticket_loot[0].quantity>0)
        {
            addedomamori = 1;
        }

        // With nothing to show, no button is spawned and the shared lists below are not cleared.
        if (ListReward.Count+addedomamori > 0)
        {
            int valueMax = Mathf.CeilToInt(ListReward.Count / 2f);
            valueMax--;
            if (valueMax<0)
            {
                valueMax = 0;
            }
            int posicion= 0;
            for (int i = 0; i < ListReward.Count+ addedomamori; i++)
            {
                int value = (int)Mathf.Floor(posicion/2f);
                value = valueMax-value;

                GameObject ButtonTemp=Instantiate(ElementButton);
                ButtonTemp.transform.SetParent(Content.transform);
                ButtonTemp.transform.position = Content.transform.position;
                ButtonTemp.transform.localScale = new Vector3(1f, 1f, 1f);
                ButtonTemp.GetComponent<GenericShowStats>().Victory = Victory;
                // The extra button always comes last: indices below ListReward.Count show rewards,
                // and the final index shows the raid ticket quantity.
                if (addedomamori == 1)
                {
                    if (i < ListReward.Count)
                    {
                        // Type id 6 elements are always shown as discovered, and the flag is
                        // written back to the entry.
                        if (ListReward[i].element.GetTypeID() == 6)
                        {
                            ListReward[i]._discovered = true;
                        }
                        ButtonTemp.GetComponent<GenericShowStats>().SetData(ListReward[i].element, ListReward[i]._discovered, ListReward[i].quantity);
                    }
                    else 
                    {
                        ButtonTemp.GetComponent<GenericShowStats>().FillDataOmamori(DataManager.instance.new_items_loot.new_raid_ticket_loot[0].quantity);
                    }
                }
                else
                {
                    if (ListReward[i].element.GetTypeID() == 6)
                    {
                        ListReward[i]._discovered = true;
                    }
                    ButtonTemp.GetComponent<GenericShowStats>().SetData(ListReward[i].element, ListReward[i]._discovered, ListReward[i].quantity);
                }

                posicion++;
                ListPages.Add(ButtonTemp);
                yield return new WaitForSeconds(timetotal);
            }

            // Cleared only after the loop, because its last step still reads the raid ticket list.
            AppController.instance._DropedElements.Clear();
            AppController.instance._DropedElementsCursed.Clear();
            DataManager.instance.new_items_loot.new_raid_ticket_loot.Clear();

        }
    }

    /// <summary>
    /// Merges type id 6 entries that share an IDObject into the first one found, adding 1 to the
    /// kept entry's quantity for each later repeat, and keeps every other entry in its place.
    /// Example: A, X, A, A with A of type 6 becomes A with its quantity raised by 2, then X. The
    /// kept entries are the same objects as before.
    /// </summary>
    void SumPotions()
    {
        List<int> TemporalIDListPotionsAdded = new List<int>();
        List<RewardElement> TemporalListReward = new List<RewardElement>();
        for (int i = 0; i < ListReward.Count; i++)
        {
            if (ListReward[i].element.GetTypeID() == 6)
            {
                if (TemporalIDListPotionsAdded.Count > 0)
                {
                    bool found = false;
                    for (int p = 0; p < TemporalIDListPotionsAdded.Count; p++)
                    {
                        if ((int)ListReward[i].element.IDObject == TemporalIDListPotionsAdded[p])
                        {
                            for (int a = 0; a < TemporalListReward.Count; a++)
                            {
                                if ((int)TemporalListReward[a].element.IDObject == TemporalIDListPotionsAdded[p])
                                {
                                    TemporalListReward[a].quantity+= 1;
                                }
                            }
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        TemporalListReward.Add(ListReward[i]);
                        TemporalIDListPotionsAdded.Add((int)ListReward[i].element.IDObject);
                    }
                }
                else
                {
                    TemporalListReward.Add(ListReward[i]);
                    TemporalIDListPotionsAdded.Add((int)ListReward[i].element.IDObject);
                }
            }
            else
            {
                TemporalListReward.Add(ListReward[i]);
            }
        }
        // Clearing the old list leaves TemporalListReward intact, since it holds its own
        // references to the entries.
        ListReward.Clear();
        ListReward = TemporalListReward;
    }

    /// <summary>
    /// Destroys every tracked object and starts a fresh list, so the next reward begins with no
    /// leftover buttons.
    /// </summary>
    public void Deleteicons()
    {
        for (int i = 0; i < ListPages.Count; i++)
        {
            Destroy(ListPages[i]);
        }
        ListPages.Clear();
        ListPages = new List<GameObject>();
    }

    /// <summary>
    /// Empties the drop lists and ListReward, destroys the buttons, hides the panel, and calls
    /// SetLevelUP(true) and CheckListPopUP. When BGW is false, a cursed run falls back to the
    /// campaign type. Outside Lobby the dungeon state is recorded, Victory is reset and the lobby
    /// loads; inside Lobby only _ARM.Back() runs.
    /// </summary>
    public void Continue()
    {

        AppController.instance._DropedBags.Clear();
        PopUpController.instance.SetLevelUP(true);
        PopUpController.instance.CheckListPopUP();
        AppController.instance._DropedElements.Clear();
        AppController.instance._DropedElementsCursed.Clear();
        Deleteicons();
        gameObject.SetActive(false);
        ListReward.Clear();
        if (!OnboardingController.instance.BGW)
        {
            if (DataManager.instance._DungeonType == DungeonType.Cursed)
            {
                DataManager.instance._DungeonType = DungeonType.Campaign;
            }
            if (SceneManager.GetActiveScene().name != "Lobby")
            {
                // Continue is recorded only for a win in the Dungeon scene; a defeat or any other
                // scene records Normal.
                if (SceneManager.GetActiveScene().name == "Dungeon" && Victory)
                {
                    DataManager.instance._DST = DungeonStateTemp.Continue;
                }
                else
                {
                    DataManager.instance._DST = DungeonStateTemp.Normal;
                }
                Victory = true;
                PermanentCanvasController.instance.LoadLobbyScene();
            }
            else
            {
                Victory = true;
                CanvasLobbyController.instance._ARM.Back();
            }
        }
        else
        {
            // With BGW set, combat tabs are reset and RepeatDungeon is set before the lobby loads.
            CombatGameController.instance.ResetAllTabs();
            DataManager.instance.RepeatDungeon = true;
            PermanentCanvasController.instance.LoadLobbyScene();
        }
    }

    /// <summary>
    /// Same teardown as Continue, except dropped bags are kept and BGW is not checked; a
    /// Dungeon-scene win records Retry. In Lobby nothing follows the teardown and Victory is left
    /// as it is.
    /// </summary>
    public void Retry()
    {
        PopUpController.instance.SetLevelUP(true);
        PopUpController.instance.CheckListPopUP();
        AppController.instance._DropedElements.Clear();
        AppController.instance._DropedElementsCursed.Clear();
        Deleteicons();
        gameObject.SetActive(false);
        ListReward.Clear();
        if (DataManager.instance._DungeonType == DungeonType.Cursed)
        {
            DataManager.instance._DungeonType = DungeonType.Campaign;
        }
        if (SceneManager.GetActiveScene().name != "Lobby")
        {
            if (SceneManager.GetActiveScene().name == "Dungeon" && Victory)
            {
                DataManager.instance._DST = DungeonStateTemp.Retry;
            }
            else
            {
                DataManager.instance._DST = DungeonStateTemp.Normal;
            }
            Victory = true;
            PermanentCanvasController.instance.LoadLobbyScene();
        }
    }

    /// <summary>
    /// Shows the retry button and only the auto-loot panel, starts its experience bar and refreshes
    /// player data. It then fills the panel by child index: child 2 essence, child 3 mons, child 0
    /// the dungeon count, each in that child's second child.
    /// </summary>
    void SetAutoData()
    {
        RetryButton.SetActive(true);
        BarAuto.GetComponent<PlayerBarExperience>().InitBar();
        Database.instance.FillDataPlayer();
        ChestReward.SetActive(false);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(true);
        DungeonReward.SetActive(false);
        CodeReward.SetActive(false);
        AutoLootReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._TempAutoData.reward_essence.ToString();
        AutoLootReward.transform.GetChild(3).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance._TempAutoData.reward_mons.ToString();
        AutoLootReward.transform.GetChild(0).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text ="You've passed "+DataManager.instance.NumberAutoDungeons.ToString()+" dungeons";
    }

    /// <summary>
    /// Works like SetAutoData, but the bar starts with InitBar(true) and the amounts come from
    /// DungeonCombatController totals. Stars are hidden and their animators set back to speed 1
    /// before StarCooldown reveals them.
    /// </summary>
    void SetDungeonRewardData()
    {
        RetryButton.SetActive(true);
        BarDungeon.GetComponent<PlayerBarExperience>().InitBar(true);
        Database.instance.FillDataPlayer();
        ChestReward.SetActive(false);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(false);
        DungeonReward.SetActive(true);
        CodeReward.SetActive(false);
        DungeonReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DungeonCombatController.instance.GetTotalEssence().ToString();
        DungeonReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DungeonCombatController.instance.GetTotalMoney().ToString();
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(false);
            Stars[i].GetComponent<Animator>().speed = 1f;
        }
        StartCoroutine(StarCooldown());
    }


    /// <summary>
    /// Shows star 0 at once, star 1 after 0.75 s for a two- or three-star result, and star 2 after
    /// another 0.75 s only for three stars. StatusD is read again at each step.
    /// </summary>
    IEnumerator StarCooldown()
    {
        Stars[0].SetActive(true);
        yield return new WaitForSeconds(0.75f);
        if (CombatGameController.instance.StatusD == StatusDungeon.TwoStar || CombatGameController.instance.StatusD == StatusDungeon.ThreeStar)
        {
            Stars[1].SetActive(true);
        }
        yield return new WaitForSeconds(0.75f);
        if (CombatGameController.instance.StatusD == StatusDungeon.ThreeStar)
        {
            Stars[2].SetActive(true);
        }
    }

    /// <summary>
    /// Shows only the code panel. Each of essence, mons and magatamas in rcm fills and shows its
    /// row, children 1 to 3, only when the amount is above 0; zero or a negative amount hides the
    /// row.
    /// </summary>
    void SetDataCodeReward()
    {
        DungeonReward.SetActive(false);
        ChestReward.SetActive(false);
        CursedReward.SetActive(false);
        AutoLootReward.SetActive(false);
        CodeReward.SetActive(true);

        if (DataManager.instance.rcm.reward_essence>0)
        {
            CodeReward.transform.GetChild(1).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance.rcm.reward_essence.ToString();
            CodeReward.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
        {
            CodeReward.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (DataManager.instance.rcm.reward_mons>0)
        {
            CodeReward.transform.GetChild(2).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance.rcm.reward_mons.ToString();
            CodeReward.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            CodeReward.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (DataManager.instance.rcm.reward_magatamas>0)
        {
            CodeReward.transform.GetChild(3).transform.GetChild(1).GetComponent<TMPro.TextMeshProUGUI>().text = DataManager.instance.rcm.reward_magatamas.ToString();
            CodeReward.transform.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            CodeReward.transform.GetChild(3).gameObject.SetActive(false);
        }
    }
}
