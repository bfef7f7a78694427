/*
 * Runs the lobby's quest screen, which has a daily tab and a permanent-mission tab.
 * ChangeTypeQuest opens a tab: the daily tab is built from login data already held by DataManager,
 * while the mission tab sends a request through ServerController and is built when the reply
 * arrives as an EventManager event. Each row becomes an ElementButton configured through
 * ButtonQuest. GoButtonQuest takes a row ID and either jumps to the matching lobby activity or
 * sends a claim request. Claim replies also arrive as events, and their listeners fill
 * _rewardList, show the reclaim popup, and leave ContinueReclaim to rebuild the screen. Only one
 * single claim is in flight at a time, tracked by positionTemp and DataManager.ConectingBool.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using ManagePlayerInfo;
using UnityEngine.UI.Extensions;
using TMPro;
using DG.Tweening;

public class QuestScreen : MonoBehaviour
{
    /// <summary>
    /// Current tab, cast to int to index ListSelected and IconsImage. It stays at None while the
    /// screen is closed and changes only through ChangeTypeQuest, CloseQuest and ResetID.
    /// </summary>
    private QuestType _QuestType = QuestType.None;

    /// <summary>
    /// Rebuilt each time the daily tab opens. It holds three kinds of row: daily quests keep their
    /// server ID, energy windows store server ID + 50, and subscription rows store server ID + 100.
    /// GoButtonQuest subtracts these offsets again before sending a claim.
    /// </summary>
    public List<Daily> _Dailys;
    /// <summary>
    /// Filled from DataManager.quest_list whenever a permanent-quest reply arrives. Missions have
    /// no reclaimed flag: claiming one clears Completed and raises its target instead.
    /// </summary>
    public List<Misions> _Misions;
    /// <summary>
    /// Indexed by (int)QuestType, so the entry order must match the enum. IconsImage needs at least
    /// as many entries.
    /// </summary>
    public  GameObject[] ListSelected;
    /// <summary>
    /// Badge objects. Slot 0 is the daily badge and slot 1 the permanent badge, both toggled in
    /// CheckNewIcons.
    /// </summary>
    public  GameObject[] Icons;
    public GameObject[] IconsImage;


    [Header("ScrollOffers")]
    public GameObject ElementButton;
    public GameObject Page;
    /// <summary>
    /// Every spawned page and button is added here so that Deleteicons can destroy them all in one
    /// pass.
    /// </summary>
    public List<GameObject> ListPages;
    public GameObject Content;
    public GameObject VSSContent;
    public VerticalScrollSnap VSS;

    [Header("Data Reclaim")]
    private int EXP;
    private int Magatama;
    private int MonsQuantity;
    private int EnergyQuantity;
    private int OmamoriQuantity;
    /// <summary>
    /// Cleared and refilled before each popup. ReclaimRewardMision reads at most its first three
    /// entries.
    /// </summary>
    public List<Reward> _rewardList = new List<Reward>();

    /// <summary>
    /// Indexed by (int)RewardQuestType, so the sprite order must follow the enum order.
    /// </summary>
    public Sprite[] _rewardIcons;

    /// <summary>
    /// Used only as style sources: their color and outline are copied onto the popup's reward texts
    /// for the matching reward type.
    /// </summary>
    public TextMeshProUGUI EnergyText;
    public TextMeshProUGUI MagatamaText;
    public TextMeshProUGUI XPText;
    public TextMeshProUGUI MonsText;
    public TextMeshProUGUI OmamoriText;



    [Header("Reclaim PopUp")]
    public GameObject ReclaimPopUP;
    public GameObject ReclaimButton;

    [Header("Services")]
    public UnityAction ReclaimDaily;
    public UnityAction GetPermanentQuest;
    public UnityAction ReclaimPermanentQuest;
    public UnityAction ReclaimAllWS;

    /// <summary>
    /// Server ID of the energy window being claimed, which is the row ID minus 50. CheckDailyEnergy
    /// matches it against loginModel.
    /// </summary>
    private int IDReclaimEnergy;
    /// <summary>
    /// Set only when the pending single claim is an energy row. CheckDailyEnergy clears it after
    /// marking the slot in loginModel.
    /// </summary>
    private bool ReclamedEnergy;
    private int positionTemp;

    /// <summary>
    /// Gate for ReclaimAll. InitScreen recomputes it on every rebuild, so it reflects the rows that
    /// were last drawn.
    /// </summary>
    private bool CanReclaimAll;
    /// <summary>
    /// Links each server reply event name to its listener: "ReclaimDaily" to ReclaimListener,
    /// "GetPermanentQuest" to ListenerPermanentQuest, "ReclaimPermanentQuest" to
    /// ReclaimMisionListener and "ReclaimAll" to ReclaimAllListener. A reply that arrives before
    /// Start has run finds no listener here.
    /// </summary>
    void Start()
    {
        ReclaimDaily = new UnityAction(ReclaimListener);
        EventManager.StartListening("ReclaimDaily",ReclaimDaily);

        GetPermanentQuest = new UnityAction(ListenerPermanentQuest);
        EventManager.StartListening("GetPermanentQuest", GetPermanentQuest);

        ReclaimPermanentQuest = new UnityAction(ReclaimMisionListener);
        EventManager.StartListening("ReclaimPermanentQuest",ReclaimPermanentQuest);

        ReclaimAllWS = new UnityAction(ReclaimAllListener);
        EventManager.StartListening("ReclaimAll",ReclaimAllWS);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {

        
    }

    /// <summary>
    /// Highlights the current tab. Other tab icons are tweened back to scale 1 in 0.05 s and their
    /// child 1 marker is hidden. The current icon grows to 1.25 over 0.25 s and shows its marker.
    /// All selection panels are hidden first, so only the current one ends up active.
    /// </summary>
    void CheckSelected()
    {
        for(int i = 0;i < ListSelected.Length;i ++)
        {
            if(i != (int)_QuestType)
            {
                 IconsImage[i].GetComponent<RectTransform>().DOScale(1f,0.05f);
                 IconsImage[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            ListSelected[i].SetActive(false);
        }
        ListSelected[(int)_QuestType].SetActive(true);
        IconsImage[(int)_QuestType].GetComponent<RectTransform>().DOScale(1.25f,0.25f);
        IconsImage[(int)_QuestType].transform.GetChild(1).gameObject.SetActive(true);

        CheckNewIcons();
    }
    /// <summary>
    /// Shows the daily and permanent badges according to DataManager's flags, then asks the lobby
    /// footer to refresh its own badges.
    /// </summary>
    void CheckNewIcons()
    {
        Icons[0].transform.gameObject.SetActive(DataManager.instance.GetDailyTrue());
        Icons[1].transform.gameObject.SetActive(DataManager.instance.GetPermanentTrue());

        CanvasLobbyController.instance._footer.CheckNewIcons();
    }

    bool CheckDailysReclaim()
    {
        return DataManager.instance.loginModel.has_daily_unreclaimed;
    }
    /// <summary>
    /// Returns true on the first completed mission and false when the list is empty.
    /// </summary>
    bool CheckPermanentReclaim()
    {
        for(int i = 0 ; i < _Misions.Count;i++)
        {
            if(_Misions[i].Completed)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The enum is cast to int only because ChangeTypeQuest takes an int.
    /// </summary>
    public void OpenQuest(QuestType quest)
    {
        ChangeTypeQuest((int)quest);
    }


    /// <summary>
    /// Creates one page per five unclaimed dailies, rounded up. For example, 7 unclaimed rows give
    /// Ceil(1.4) = 2 pages, and StartScroll then receives index 1. Vertical scrolling is turned off
    /// when there is exactly one page.
    /// </summary>
    void InitPages()
    {
        int _totalPages = (int)Mathf.Ceil(GetTotalDailysNotReclaimed() / 5f);
        for(int i = 0; i < _totalPages;i++)
        {
            GameObject _pageTemp = Instantiate(Page);
            _pageTemp.transform.SetParent(Content.transform);
            // Local z is forced to 0 after parenting, so the page sits flat in the content plane.
            _pageTemp.transform.localPosition = new Vector3(_pageTemp.transform.position.x,_pageTemp.transform.position.y,0);
            _pageTemp.transform.localScale = new Vector3(1,1,1);
            ListPages.Add(_pageTemp);
        }
        VSSContent.SetActive(true);
        VSS.StartScroll(_totalPages - 1);
        if(_totalPages == 1)
        {
            VSSContent.GetComponent<ScrollRect>().vertical = false;

        }   
        else
        {
            VSSContent.GetComponent<ScrollRect>().vertical = true;
        }                               
    }

    /// <summary>
    /// Must run first when the daily tab opens, because it clears _Dailys and FillDailyEnergy and
    /// FillDailySubscription only append. Each quest's type comes from ConvertIDtoType on its
    /// server ID. Reward values are cast to int.
    /// </summary>
    void FillDailyQuest()
    {
        _Dailys.Clear();
        for(int i = 0; i < DataManager.instance.loginModel.daily_list.daily_quest_list.Count;i++)
        {
            Daily Mission = new Daily();
            Mission.ID = DataManager.instance.loginModel.daily_list.daily_quest_list[i].id;
            Mission.XP = (int)DataManager.instance.loginModel.daily_list.daily_quest_list[i].reward_experience;;
            Mission.Magatama = (int)DataManager.instance.loginModel.daily_list.daily_quest_list[i].reward_magatamas;
            Mission.Completed = DataManager.instance.loginModel.daily_list.daily_quest_list[i].is_completed;
            Mission.Reclamed = DataManager.instance.loginModel.daily_list.daily_quest_list[i].is_reclaimed;
            Mission.Title = DataManager.instance.loginModel.daily_list.daily_quest_list[i].name;
            Mission.Description = DataManager.instance.loginModel.daily_list.daily_quest_list[i].description;
            Mission.Act = DataManager.instance.loginModel.daily_list.daily_quest_list[i].progress_counter;
            Mission.Needed = DataManager.instance.loginModel.daily_list.daily_quest_list[i].min_progress_counter;
            Mission.Type = ConvertIDtoType(Mission.ID);
            Mission.Quest = true;

            _Dailys.Add(Mission);   
        }
    }

    /// <summary>
    /// Adds one claimable energy row for each window that contains the device's current local hour
    /// and is not yet reclaimed. Only the part before ':' is parsed, so minutes are ignored. For
    /// min "12:00" and max "14:00", hours 12 and 13 qualify and hour 14 does not. int.Parse throws
    /// if that part is not a number.
    /// </summary>
    void FillDailyEnergy()
    {
        for(int i = 0; i < DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list.Count; i ++)
        {
            string StringHour = DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list[i].min_hour;
            string _houMin  = StringHour.ToString();
            string[] TimeMin= _houMin.Split(':');
            int _realHourMin = int.Parse(TimeMin[0]);

            string StringHourMax = DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list[i].max_hour;
            string _houMax = StringHourMax.ToString();
            string[] TimeMax= _houMax.Split(':');
            int _realHourMax = int.Parse(TimeMax[0]); 
            if(System.DateTime.Now.Hour >= _realHourMin)
            {
                if(System.DateTime.Now.Hour < _realHourMax && !DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list[i].is_reclaimed)
                {
                     Daily Mission = new Daily();
                     // The +50 offset separates energy rows from quest IDs. GoButtonQuest removes
                     // it before sending the claim.
                     Mission.ID = DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list[i].id + 50;
                     Mission.Reclamed = false;
                     Mission.Description = "Reclaim energy between " + _realHourMin.ToString() + ":00 and " + _realHourMax.ToString() + ":00";
                     // Marked completed at once, so the row is claimable right away instead of
                     // waiting on progress.
                     Mission.Completed = true;
                     Mission.Title = "Energy";
                     Mission.Type = DailyType.Energy;
                     Mission.Quest = true;
                     Mission.Energy = 30;
     
     
                     _Dailys.Add(Mission);   
                    }
                }

            }
        }

        /// <summary>
        /// Adds one row per bought subscription, marked completed. Its reclaimed state comes from
        /// is_reclaimed_today, so a row already claimed today is kept in the list but gets no
        /// button.
        /// </summary>
        void FillDailySubscription()
        {
            for(int i = 0; i < DataManager.instance.loginModel.daily_list.daily_subscription_list.Count; i ++)
            {
                if(DataManager.instance.loginModel.daily_list.daily_subscription_list[i].is_buyed)
                {
                     Daily Mission = new Daily();
                     Mission.ID = DataManager.instance.loginModel.daily_list.daily_subscription_list[i].id + 100;
                     Mission.Reclamed = DataManager.instance.loginModel.daily_list.daily_subscription_list[i].is_reclaimed_today;
                     Mission.Completed = true;
                     Mission.Description = "Reclaim your daily magatama";
                     Mission.Title = "Magatamas";
                     Mission.Type = DailyType.VIPMagatama;
                     Mission.Quest = true;

                     Mission.XP = 0;
                     Mission.Magatama = (int)DataManager.instance.loginModel.daily_list.daily_subscription_list[i].daily_gems_quantity;

                     _Dailys.Add(Mission);   
                }
            }
        }
        /// <summary>
        /// Maps a server daily-quest ID to the type used for progress and navigation. IDs 3 and 4
        /// both give Misions, and 10 and 11 both give Jewel. ID 1 and any unknown ID give All, the
        /// aggregate row that ActualizeStatDailys fills.
        /// </summary>
        DailyType ConvertIDtoType(int ID)
        {
            switch(ID)
            {
                case 1:return DailyType.All;
                case 2 :return DailyType.Enemies;
                case 3 :return DailyType.Misions;
                case 4 :return DailyType.Misions;
                case 5 :return DailyType.Improve;
                case 6 :return DailyType.Potion;
                case 7 :return DailyType.Chests;
                case 8 :return DailyType.Cursed;
                case 9 :return DailyType.Fuse;
                case 10 :return DailyType.Jewel;
                case 11 :return DailyType.Jewel;
                case 12 :return DailyType.Tickets;
                case 13 :return DailyType.Object;
                default :return DailyType.All;
            }
        }
        int GetTotalDailysNotReclaimed()
        {
            int _total = 0;
            for(int i = 0 ; i < _Dailys.Count;i ++)
            {
                if(!_Dailys[i].Reclamed)
                {
                    _total ++;
                }
            }
            return _total;
        }

        /// <summary>
        /// Coroutine that spawns one button per unclaimed daily, waiting 0.005 s between spawns.
        /// InitScreen carries on without waiting for it. Each button is parented straight to
        /// Content and added to ListPages. Daily is a reference type, since its list elements are
        /// modified in place, so SetDaily receives the same object that later claims update.
        /// </summary>
        IEnumerator InitButtons()
        {
            int position = 0;
            for(int i = 0;i < _Dailys.Count;i++)
            {
                if(!_Dailys[i].Reclamed)
                {
                    GameObject ButtonTemp = Instantiate(ElementButton);
                    int value = (int)Mathf.Floor(position/5);

                    value = ListPages.Count - 1 - value;
                    ButtonTemp.transform.SetParent(Content.transform);
                    ButtonTemp.transform.position = Content.transform.position;
                    ButtonTemp.transform.localScale = new Vector3(1,1,1);
                   
                    ButtonTemp.GetComponent<ButtonQuest>().SetDaily(_Dailys[i]);
                    ListPages.Add(ButtonTemp);
                    position ++;
                    yield return new WaitForSeconds(0.005f);
                }
            }
            // Runs only after the last button has been spawned, and moves Content 1000 world units
            // down.
            Content.transform.position = new Vector3(Content.transform.position.x, Content.transform.position.y - 1000, Content.transform.position.z);
        }
        /// <summary>
        /// Two passes in a fixed order. The first pass sets each ordinary row's progress from the
        /// DataManager counters, capping it at Needed and marking the row completed once it is
        /// reached. The second pass then sets the All row: Needed is the row count minus one, and
        /// Act is the count of completed rows. Example: with five rows and three others completed,
        /// All shows 3 of 4. Energy and subscription rows are also Quest rows that start completed,
        /// so they count in both numbers.
        /// </summary>
        void ActualizeStatDailys()
        {
            for(int i = 0 ;i < _Dailys.Count;i ++)
            {
                if(_Dailys[i].Type != DailyType.All)
                {
                    int _current = GetActMission(_Dailys[i].Type);

                    if(_current >= _Dailys[i].Needed)
                    {
                        _current = _Dailys[i].Needed;
                        _Dailys[i].Completed = true;
                    }
                    _Dailys[i].Act = _current;
                }
            }

            for(int i = 0 ;i < _Dailys.Count;i ++)
            {
                if(_Dailys[i].Type == DailyType.All)
                {
                    _Dailys[i].Needed = _Dailys.Count - 1;
                    _Dailys[i].Act = GetTotalMisionsCompleted();
                }
            }
        }
        int GetTotalMisionsCompleted()
        {
            int _total = 0;

            for(int i = 0 ; i < _Dailys.Count;i ++)
            {
                if(_Dailys[i].Completed && _Dailys[i].Quest)
                {
                    _total ++;
                }
            }
            return _total;
        }

        /// <summary>
        /// Types without a case, such as Jewel, Tickets, Energy and VIP rows, report 0 progress.
        /// </summary>
        int GetActMission(DailyType _type)
        {
            switch(_type)
            {
                case DailyType.Misions : return DataManager.instance._DailyInfo._Missions;
                case DailyType.Enemies : return DataManager.instance._DailyInfo._Enemies;
                case DailyType.Chests : return DataManager.instance._DailyInfo._Chests;
                case DailyType.Engrave : return DataManager.instance._DailyInfo._Engrave;
                case DailyType.Cursed : return DataManager.instance._DailyInfo._CursedDungeon;
                case DailyType.Fuse : return DataManager.instance._DailyInfo._Fuse;
                case DailyType.Improve : return DataManager.instance._DailyInfo._Improve;
                case DailyType.Object : return DataManager.instance._DailyInfo._ObjectBuyed;
                case DailyType.Potion : return DataManager.instance._DailyInfo._PotionBuyed;
                default : return 0;
            }
        }


        /// <summary>
        /// Destroys the spawned pages and buttons and resets the tab to None, so the next
        /// ChangeTypeQuest rebuilds everything.
        /// </summary>
        public void CloseQuest()
        {
            Deleteicons();
            _QuestType = QuestType.None;
        }

        /// <summary>
        /// In the daily tab, an unfinished row closes the screen and switches the footer to the tab
        /// for that activity. A completed row sends one claim, but only while
        /// DataManager.ConectingBool is false. This method sets that flag and never clears it.
        /// Energy and subscription rows remove their ID offsets before the call. Any tab other than
        /// Daily takes the mission path and sends the raw ID.
        /// </summary>
        public void GoButtonQuest(int ID)
        {
            if(_QuestType == QuestType.Daily)
            {
                // GetPositionByID returns 0 for an unknown ID, so such an ID acts on the first
                // row.
                int position = GetPositionByID(ID);
                if(!_Dailys[position].Completed)
                {
                    switch(_Dailys[position].Type)
                    {
                        case DailyType.Misions : 
                        CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(2);
                        break;
                        case DailyType.Enemies : CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(2);
                        break;
                        case DailyType.Chests : CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(0);
                        break;
                        case DailyType.Engrave :CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(1);
                        break;
                        // Unlike the other cases, this one closes the screen through
                        // CloseButtonQuestScreen.
                        case DailyType.Cursed :CanvasLobbyController.instance.CloseButtonQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(2);
                        break;
                        case DailyType.Fuse : CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(1);
                        break;
                        case DailyType.Improve :CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(1);
                        break;
                        case DailyType.Object :CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(0);
                        break;
                        case DailyType.Potion : CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(0);
                        break;
                        case DailyType.VIPMagatama : CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(0);
                        break;
                        case DailyType.VIPTickets : CanvasLobbyController.instance.CloseQuestScreen();
                        CanvasLobbyController.instance._footer.PressAction(0);
                        break;
                    }
                }
                else
                {
                    if(!DataManager.instance.ConectingBool)
                    {
                        DataManager.instance.ConectingBool = true;
                        // Stored with the request so the reply listener knows which row was claimed.
                        positionTemp = position;

                        if(_Dailys[position].Type == DailyType.Energy)
                        {
                            ReclamedEnergy = true;
                            IDReclaimEnergy = _Dailys[position].ID - 50;
                            ServerController.instance.ReclaimEnergy();
                        }
                        else if(_Dailys[position].Type == DailyType.VIPMagatama)
                        {
                           ServerController.instance.ReclaimSubscription(_Dailys[position].ID - 100);
                        }
                        else
                        {
                            ServerController.instance.ReclaimDailyQuest(_Dailys[position].ID);
                        }
                    }
                }
            }
            else
            {
                if(!DataManager.instance.ConectingBool)
                {
                    DataManager.instance.ConectingBool = true;
                // The index is stored for ReclaimMisionListener. An ID that is not found gives
                // index 0.
                positionTemp = GetPositionByIDMision(ID);

            ServerController.instance.ReclaimPermanentQuest(ID);
            }
            }
        }


        /// <summary>
        /// Reply handler for a single permanent claim. It builds a reward entry for each positive
        /// reward of the row at positionTemp and shows the popup. Only then does it raise that
        /// mission's target by 5 and clear Completed, so the popup always reflects the rewards just
        /// claimed.
        /// </summary>
        void ReclaimMisionListener()
        {
            FmodLobbyController.instance.PlayChallenge();
            _rewardList.Clear();
            if(_Misions[positionTemp].XP > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = _Misions[positionTemp].XP;
                rew.Type = RewardQuestType.EXP;
                _rewardList.Add(rew);
            }

            if(_Misions[positionTemp].Magatama > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = _Misions[positionTemp].Magatama;
                rew.Type = RewardQuestType.Magatama;
                _rewardList.Add(rew);
            }

            if(_Misions[positionTemp].Mons > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = _Misions[positionTemp].Mons;
                rew.Type = RewardQuestType.Mons;
                _rewardList.Add(rew);
            }

            if(_Misions[positionTemp].Omamoris > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = _Misions[positionTemp].Omamoris;
                rew.Type = RewardQuestType.Omamoris;
                _rewardList.Add(rew);
            }
            ReclaimRewardMision(_Misions[positionTemp].Title);
           ActualizeNewMision(positionTemp);
        }

        /// <summary>
        /// Reply handler for a single daily claim. It collects positive XP, Magatama and Energy,
        /// then marks the row reclaimed so the next InitScreen leaves it out. After the popup it
        /// calls CheckDailyEnergy, which writes an energy claim back into loginModel so
        /// FillDailyEnergy skips that window on the next full rebuild.
        /// </summary>
        void ReclaimListener()
        {
            FmodLobbyController.instance.PlayChallenge();
            _rewardList.Clear();
            if(_Dailys[positionTemp].XP > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = _Dailys[positionTemp].XP;
                rew.Type = RewardQuestType.EXP;
                _rewardList.Add(rew);
            }

            if(_Dailys[positionTemp].Magatama > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = _Dailys[positionTemp].Magatama;
                rew.Type = RewardQuestType.Magatama;
                _rewardList.Add(rew);
            }

            if(_Dailys[positionTemp].Energy > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = _Dailys[positionTemp].Energy;
                rew.Type = RewardQuestType.Energy;
                _rewardList.Add(rew);
            }

           

            DeleteQuest(positionTemp);
            ReclaimRewardMision(_Dailys[positionTemp].Title);
           CheckDailyEnergy();
        }

        /// <summary>
        /// Linear search that returns the first matching index, or 0 if nothing matches.
        /// </summary>
        int GetPositionByIDMision(int id)
        {
            for(int i = 0; i < _Misions.Count;i++)
            {
                if(_Misions[i].ID == id)
                {
                    return i;
                }
            }
            return 0;
        }
        int GetPositionByID(int id)
        {
            for(int i = 0; i < _Dailys.Count;i++)
            {
                if(_Dailys[i].ID== id)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Only flags the row. It stays in _Dailys, and the button coroutine filters it out.
        /// </summary>
        void DeleteQuest(int pos)
        {
            _Dailys[pos].Reclamed = true;
        }
        /// <summary>
        /// Destroys every tracked page and button, then empties the list. Unity defers Destroy to
        /// the end of the frame, so the objects remain visible until then.
        /// </summary>
        void Deleteicons()
        {
            for(int i = 0;i < ListPages.Count;i++)
            {
                Destroy(ListPages[i]);
            }
            ListPages.Clear();
            ListPages = new List<GameObject>();
        }

        /// <summary>
        /// Dismisses the reclaim popup and refreshes the badges and lobby currency text. The daily
        /// tab is rebuilt from the in-memory _Dailys, which already carries the new reclaimed
        /// flags. The mission tab is fetched from the server again, and its reply event rebuilds
        /// the screen.
        /// </summary>
        public void ContinueReclaim()
        {
            ReclaimPopUP.SetActive(false);
            CheckNewIcons();
            CanvasLobbyController.instance.FillLobbyText();

            if(_QuestType == QuestType.Daily)
            {
                Deleteicons();
                InitScreen();
            }
            else
            {
                ServerController.instance.GetPermanentQuest();
            }
        }

        /// <summary>
        /// Starts the button coroutine for the current tab and styles the reclaim-all button. With
        /// nothing claimable it gets sprite Buttons[4], grey text and no animation. Otherwise it
        /// gets Buttons[0], white text and animation, and CanReclaimAll is set to true. It never
        /// creates pages, so callers that need pages must create them separately.
        /// </summary>
        void InitScreen()
        {
            CanReclaimAll = false;
             if(_QuestType == QuestType.Daily)
             {

                 StartCoroutine(InitButtons());
                 if(GetTotalReclaimDailys() == 0)
                 {
                        ReclaimButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
                        ReclaimButton.GetComponent<ButtonAnimation>().enabled = false;
                        ReclaimButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;

                 }
                 else
                 {
                        ReclaimButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
                        ReclaimButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
                        ReclaimButton.GetComponent<ButtonAnimation>().enabled = true;
                        CanReclaimAll = true;
                 }
                
             }
             else
             {
                 StartCoroutine(InitButtonsMissions());
                 if(GetTotalReclaimQuests() == 0)
                 {
                        ReclaimButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[4];
                        ReclaimButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.grey;
                        ReclaimButton.GetComponent<ButtonAnimation>().enabled = false;

                 }
                 else
                 {
                        ReclaimButton.GetComponent<Image>().sprite = PermanentCanvasController.instance.Buttons[0];
                        ReclaimButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = Color.white;
                        ReclaimButton.GetComponent<ButtonAnimation>().enabled = true;
                        CanReclaimAll = true;
                 }
             }
        }
        /// <summary>
        /// Counts completed missions. Because a claim clears Completed, this count is also the
        /// number of unclaimed missions.
        /// </summary>
        int GetTotalReclaimQuests()
        {
            int _total = 0;
            for(int i = 0 ; i < _Misions.Count; i++)
            {
                if(_Misions[i].Completed)
                {
                    _total ++;
                }
            }
            return _total;
        }
        int GetTotalReclaimDailys()
        {
            int _total = 0;
            for(int i = 0 ; i <  _Dailys.Count;i ++)
            {
                if(_Dailys[i].Completed && !_Dailys[i].Reclamed)
                {
                    _total ++;
                }
            }
            return _total;
        }

        /// <summary>
        /// Sends one bulk claim for the current tab. It does nothing unless the last InitScreen
        /// found something to claim. The result arrives through the "ReclaimAll" event.
        /// </summary>
        public void ReclaimAll()
        {
            if(CanReclaimAll)
            {
                 if(_QuestType == QuestType.Daily)
                 {
                    ServerController.instance.ReclaimAllDailys();
            }
            else
            {
                ServerController.instance.ReclaimAllPermanent();
            }
        }
    }

    /// <summary>
    /// Reply handler for a bulk claim, which merges all claimed rewards into one entry per type.
    /// Daily example: a quest row with 50 XP and 10 Magatama plus an energy row with 30 Energy
    /// gives three entries, so the popup uses its third layout. In the mission branch there can be
    /// four kinds of reward, and the popup shows only the first three, so Omamoris are left out
    /// when all four are present. Each mission that is claimed also gets its target raised.
    /// </summary>
    public void ReclaimAllListener()
    {
        FmodLobbyController.instance.PlayChallenge();
        if(_QuestType == QuestType.Daily)
        { 
            EXP = 0;
            Magatama = 0;
            EnergyQuantity = 0;

            for(int i = 0; i < _Dailys.Count;i++)
            {
                // Rows are marked reclaimed while they are summed, so the rebuild in
                // ContinueReclaim drops all of them. loginModel's energy flags are left unchanged
                // on this path.
                if(_Dailys[i].Completed && !_Dailys[i].Reclamed)
                {
                    EXP += _Dailys[i].XP;
                    Magatama += _Dailys[i].Magatama;
                    EnergyQuantity += _Dailys[i].Energy;
                    _Dailys[i].Reclamed = true;
                }
            }
            _rewardList.Clear();
            if(EXP > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = EXP;
                rew.Type = RewardQuestType.EXP;
                _rewardList.Add(rew);
            }

            if(Magatama > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = Magatama;
                rew.Type = RewardQuestType.Magatama;
                _rewardList.Add(rew);
            }

            if(EnergyQuantity > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = EnergyQuantity;
                rew.Type = RewardQuestType.Energy;
                _rewardList.Add(rew);
            }
            ReclaimRewardMision(String.Empty);
        }
        else
        {
            _rewardList.Clear();
            EXP = 0;
            Magatama = 0;
            MonsQuantity = 0;
            OmamoriQuantity = 0;
            for(int i = 0; i < _Misions.Count;i++)
            {
                if(_Misions[i].Completed)
                {
                    EXP += _Misions[i].XP;
                    Magatama += _Misions[i].Magatama;
                    MonsQuantity += _Misions[i].Mons;
                    OmamoriQuantity += _Misions[i].Omamoris;
                    ActualizeNewMision(i);
                }
            }
            if(EXP > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = EXP;
                rew.Type = RewardQuestType.EXP;
                _rewardList.Add(rew);
            }

            if(Magatama > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = Magatama;
                rew.Type = RewardQuestType.Magatama;
                _rewardList.Add(rew);
            }

            if(MonsQuantity > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = MonsQuantity;
                rew.Type = RewardQuestType.Mons;
                _rewardList.Add(rew);
            }

            if(OmamoriQuantity > 0)
            {
                Reward rew = new Reward();
                rew.Quantity = OmamoriQuantity;
                rew.Type = RewardQuestType.Omamoris;
                _rewardList.Add(rew);
            }
            ReclaimRewardMision(String.Empty);
        }
    }

    /// <summary>
    /// Same paging as InitPages, but it counts every mission, because missions are never filtered
    /// out.
    /// </summary>
    void InitPagesMissions()
    {
        int _totalPages = (int)Mathf.Ceil(_Misions.Count / 5f);
        for(int i = 0; i < _totalPages;i++)
        {
            GameObject _pageTemp = Instantiate(Page);
            _pageTemp.transform.SetParent(Content.transform);
            _pageTemp.transform.localPosition = new Vector3(_pageTemp.transform.position.x,_pageTemp.transform.position.y,0);
            _pageTemp.transform.localScale = new Vector3(1,1,1);
            ListPages.Add(_pageTemp);
        }
        VSSContent.SetActive(true);

        VSS.StartScroll(_totalPages - 1);
        if(_totalPages == 1)
        {
            VSSContent.GetComponent<ScrollRect>().vertical = false;

        }   
        else
        {
            VSSContent.GetComponent<ScrollRect>().vertical = true;
        }

    }

    /// <summary>
    /// Acts only after a single energy claim. It sets is_reclaimed on the loginModel slot whose
    /// server ID matches IDReclaimEnergy and then clears the pending flag. Several matching IDs
    /// would all be marked.
    /// </summary>
    public void CheckDailyEnergy()
    {
        if(ReclamedEnergy)
        {
            for(int i = 0 ;  i < DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list.Count;i++)
            {
                if(DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list[i].id == IDReclaimEnergy)
                {
                    DataManager.instance.loginModel.daily_list.daily_reclaim_energy_list[i].is_reclaimed = true;
                }
            }
            ReclamedEnergy = false;
        }
    }
    /// <summary>
    /// Spawns one button per mission with no filter, using the same pacing and final Content shift
    /// as InitButtons.
    /// </summary>
    IEnumerator InitButtonsMissions()
    {
        int position = 0;
        for(int i = 0;i < _Misions.Count;i++)
        {
                GameObject ButtonTemp = Instantiate(ElementButton);
                int value = (int)Mathf.Floor(position/5);

                value = ListPages.Count - 1 - value;
                ButtonTemp.transform.SetParent(Content.transform);
                ButtonTemp.transform.position = Content.transform.position;
                ButtonTemp.transform.localScale = new Vector3(1,1,1);
                ButtonTemp.GetComponent<ButtonQuest>().SetMision(_Misions[i]);
                ListPages.Add(ButtonTemp);
                position ++;
                yield return new WaitForSeconds(0.005f);
        }
        Content.transform.position = new Vector3(Content.transform.position.x, Content.transform.position.y - 1000, Content.transform.position.z);
    }

  /// <summary>
  /// The popup holds layouts for one, two and three rewards. Num = count - 1 picks the layout, so
  /// two rewards show child 1; past three, the third layout shows the first three rewards.
  /// </summary>
  void ReclaimRewardMision(String title)
    {
        // Children of popup child 1 are the layouts. Inside a layout, each slot's child 0 is the
        // amount text and child 1 is the icon Image.
        ReclaimPopUP.SetActive(true);
        int Num = Mathf.Min(_rewardList.Count, 3) -1;

        for(int i = 0 ; i < 3 ;i++)
        {
            ReclaimPopUP.transform.GetChild(1).transform.GetChild(i).gameObject.SetActive(false);
        }
        ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).gameObject.SetActive(true);
         for(int i = 0; i <= Num;i++)
        {
            // EXP shows text only, with its icon hidden and the amount written as "N XP". A zero
            // amount leaves the slot blank.
            if(_rewardList[i].Type == RewardQuestType.EXP)
            {
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(false);
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().text = _rewardList[i].Quantity.ToString() + " XP";
                if(_rewardList[i].Quantity == 0)
                {
                    ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().text = string.Empty;
                }
            }
            else
            {
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().text =  _rewardList[i].Quantity.ToString();
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(true);
            }
            // Set for every type, including EXP whose icon is hidden. This relies on _rewardIcons
            // following the RewardQuestType order.
            ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(1).transform.GetComponent<Image>().sprite = _rewardIcons[(int)_rewardList[i].Type];

            if(_rewardList[i].Type == RewardQuestType.Energy)
            {
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().color = EnergyText.color;
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().outlineColor = EnergyText.outlineColor;
            }
           else if(_rewardList[i].Type == RewardQuestType.Magatama)
            {
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().color = MagatamaText.color;
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().outlineColor = MagatamaText.outlineColor;
            }
            else if(_rewardList[i].Type == RewardQuestType.EXP)
            {
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().color = XPText.color;
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().outlineColor = XPText.outlineColor;
            }
            else if(_rewardList[i].Type == RewardQuestType.Mons)
            {
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().color = MonsText.color;
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().outlineColor = MonsText.outlineColor;
            }
            else if(_rewardList[i].Type == RewardQuestType.Omamoris)
            {
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().color = OmamoriText.color;
                ReclaimPopUP.transform.GetChild(1).transform.GetChild(Num).transform.GetChild(i).transform.GetChild(0).transform.GetComponent<TextMeshProUGUI>().outlineColor = OmamoriText.outlineColor;
            }


        }
    }

    /// <summary>
    /// Moves a claimed mission to its next tier: the target rises by 5 (for example, 10 becomes 15)
    /// and Completed is cleared. Act is left unchanged.
    /// </summary>
    void ActualizeNewMision(int i)
    {
        _Misions[i].Needed += 5;
        _Misions[i].Completed = false;
       
    }

    /// <summary>
    /// Sets each mission's progress from the DataManager player counters, capping it at Needed and
    /// marking the mission completed once it is reached.
    /// </summary>
    void ActualizeQuests()
    {
        int _current = 0;
        for(int i = 0; i < _Misions.Count;i ++)
        {
            _current = GetActQuest(_Misions[i].Type);
            if(_current >= _Misions[i].Needed)
            {
                _current = _Misions[i].Needed;
                _Misions[i].Completed = true;
            }
            _Misions[i].Act = _current;
        }
    }

    /// <summary>
    /// Daily opens synchronously: old buttons are destroyed, _Dailys is refilled as quests, then
    /// energy windows, then subscriptions, and the screen is built. Misions only sends a request,
    /// and ListenerPermanentQuest builds the tab when the reply arrives. Mail shows a warning
    /// popup. CheckSelected then highlights the chosen tab in every case, so the int must be a
    /// valid index into the tab arrays.
    /// </summary>
    public void ChangeTypeQuest(int Quest)
    {
        _QuestType = ((QuestType)Quest);

       
        switch(_QuestType)
        {
            case QuestType.Daily:
            Deleteicons();
            FillDailyQuest();
            FillDailyEnergy();
            FillDailySubscription();
            InitScreen();
            break;
            case QuestType.Misions:
            ServerController.instance.GetPermanentQuest();
            break;
            case QuestType.Mail:
            PopUpController.instance.ActivatePopUp(PopUpType.Warning ,"Messaging system not available",5);
            break;

        }
        CheckSelected();
    }
    /// <summary>
    /// Reply handler for the permanent-quest request. The list is filled before InitScreen because
    /// InitScreen counts completed missions to style the reclaim-all button.
    /// </summary>
    void ListenerPermanentQuest()
    {
        FillPermanentQuest();
        Deleteicons();
        InitScreen();
    }
    /// <summary>
    /// Clears and refills _Misions from DataManager.quest_list, copying ID, description, rewards,
    /// completion and quest type for each entry.
    /// </summary>
    void FillPermanentQuest()
    {
        _Misions.Clear();
        for(int i = 0;i < DataManager.instance.quest_list.Count;i++)
        {
            Misions QuestTemp = new Misions();
            QuestTemp.ID = DataManager.instance.quest_list[i].id;
            QuestTemp.Description = DataManager.instance.quest_list[i].description;
            QuestTemp.Magatama = DataManager.instance.quest_list[i].reward_magatamas;
            QuestTemp.Completed = DataManager.instance.quest_list[i].is_complete;
            QuestTemp.XP = DataManager.instance.quest_list[i].reward_experience;
            QuestTemp.QuestType = DataManager.instance.quest_list[i].id_quest_type;
            QuestTemp.Mons = DataManager.instance.quest_list[i].reward_mons;
            QuestTemp.Omamoris = DataManager.instance.quest_list[i].reward_raid_ticket_quantity;

            _Misions.Add(QuestTemp); 
        }
    }
    /// <summary>
    /// Unlike CloseQuest, this resets the tab without destroying the spawned buttons.
    /// </summary>
    public void ResetID()
    {
        _QuestType = QuestType.None;
    }

    /// <summary>
    /// Maps a mission type to the matching DataManager player counter. Types without a case report
    /// 0.
    /// </summary>
    int GetActQuest(MisionType _type)
    {
        switch(_type)
        {
            case MisionType.Chapter : return DataManager.instance._PlayerInfo._Chapters;
            case MisionType.Acto : return DataManager.instance._PlayerInfo._Actos;
            case MisionType.Set : return DataManager.instance._PlayerInfo._Set;
            case MisionType.Engrave : return DataManager.instance._PlayerInfo._Engrave;
            case MisionType.Cursed : return DataManager.instance._PlayerInfo._Cursed;
            case MisionType.EquipGem : return DataManager.instance._PlayerInfo._EquipGem;
            case MisionType.Improve : return DataManager.instance._PlayerInfo._Improve;
            case MisionType.ImproveAll : return DataManager.instance._PlayerInfo._ImproveAll;
            default : return 0;
        }
    }
}
