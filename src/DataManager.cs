using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes. Holds what the server's replies bring, where the screens read it.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager instance;

    public LoginModel loginModel = new LoginModel();
    public GetActListModel getActListModel;
    public OldmanStoreModel oldmanStoreModel;
    public OldwomanStoreModel oldwomanStoreModel;
    public GetChestStoreModel getChestStoreModel;
    public GetCursedDungeonModel getCursedDungeonModel;
    public GetGemDungeonListModel getGemDungeonListModel;
    public PreviewImproveModel previewImproveModel;
    public PreviewFuseModel previewFuseModel;
    public ReclaimCursedDungeonModel reclaimCursedDungeonModel;
    public List<QuestModel> quest_list = new List<QuestModel>();
    public RedeemCodeModel rcm;
    public NewItemsLootModel new_items_loot;
    public NewItemsLootModel _TempAutoData;
    /// <summary>
    /// The player's level and experience within it, as the experience bar runs them.
    /// </summary>
    public PlayerExperience PlayerExp = new PlayerExperience();

    /// <summary>
    /// Set while a request that must not be sent twice is under way; cleared when it ends.
    /// </summary>
    public bool ConectingBool;

    /// <summary>
    /// Set while the lobby's start chain runs (act list, chest store, permanent quests), so the
    /// chest store and quest replies raise their "Init" events.
    /// </summary>
    public bool GetChestTemp;

    /// <summary>
    /// The chest store's pending purchase: the offer id and 1 or 10 chests.
    /// </summary>
    public int TempIDChest;
    public int TempQuantityChest;
    /// <summary>
    /// Which chest the chest scene opens with, and the chapter whose chest it claims.
    /// </summary>
    public ChestTypeReclaim _chest_type = ChestTypeReclaim.None;
    public int ChestCampaign;

    /// <summary>
    /// True while the equipment inventory has room for that many more pieces.
    /// </summary>
    public bool CheckInventoryFull(int quantity)
    {
        return loginModel.inventory_equipment.Count + quantity <= loginModel.max_inventory_equipment;
    }

    /// <summary>
    /// True when a chest offer can be opened for free now: it has a free option, no countdown
    /// running and daily uses left.
    /// </summary>
    public bool GetFREEChest()
    {
        for (int i = 0; i < getChestStoreModel.product_chest_list.Count; i++)
        {
            ProductChestList chest = getChestStoreModel.product_chest_list[i];
            if (chest.has_free_option && chest.current_free_attemp.Count == 0 && chest.count_daily_free_attemps < chest.max_daily_free_attemps)
                return true;
        }
        return false;
    }

    public ProductChestList GetProductChest(int id)
    {
        for (int i = 0; i < getChestStoreModel.product_chest_list.Count; i++)
        {
            if (getChestStoreModel.product_chest_list[i].id == id)
                return getChestStoreModel.product_chest_list[i];
        }
        return null;
    }

    /// <summary>
    /// The colour of a rarity id, by its tier (the chest reveal's tiers): common, rare, grand,
    /// supreme, divine, legendary.
    /// </summary>
    public Color GetColorByID(int rarityID)
    {
        if (rarityID >= 14) return new Color(0.4f, 0.4f, 0.9f);
        if (rarityID >= 11) return new Color(0.8f, 0.3f, 0.8f);
        if (rarityID >= 7) return new Color(0.75f, 0.6f, 0.3f);
        if (rarityID >= 4) return Color.blue;
        if (rarityID >= 2) return Color.green;
        return Color.white;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    #region Campaign and cursed dungeon

    public DungeonType _DungeonType;
    public DungeonStateTemp _DST;
    /// <summary>
    /// The act whose chapters are shown (ActModel.id, counted from 1).
    /// </summary>
    public int currentActId;
    /// <summary>
    /// The dungeon on the dungeon screen, and the one entered for an auto-clear.
    /// </summary>
    public int DungeonID;
    public int TempIDDungeonEnter;
    public int NumberAutoDungeons;

    public CursedInfo _CursedInfo = new CursedInfo();
    /// <summary>
    /// The floor (counted from 1) the cursed dungeon starts at.
    /// </summary>
    public int FloorTempInit = 1;
    public bool InitiatedCursed;
    public bool CursedMoreFloor;
    public bool NPCCursedAppeared;
    public bool BoosActive;
    public TypeMagicMain TypeBoost;
    public bool once_cursed_reclaim;
    /// <summary>
    /// Set when a run ends to be played again (the onboarding's retry, the reward screen's retry).
    /// </summary>
    public bool RepeatDungeon;

    /// <summary>
    /// The dungeon of that id in any chapter of any act; null when there is none.
    /// </summary>
    public DungeonListRowModel GetDungeonFromActList(int idDungeon)
    {
        foreach (ActModel act in getActListModel.act_list)
            foreach (ChapterListRowModel chapter in act.chapter_list)
                foreach (DungeonListRowModel dungeon in chapter.dungeon_list)
                    if (dungeon.id == idDungeon)
                        return dungeon;
        return null;
    }

    /// <summary>
    /// Leaving the cursed dungeon claims its session once: the reply opens the chest scene, which
    /// shows the cursed rewards.
    /// </summary>
    public void ReclaimCursedChest()
    {
        if (once_cursed_reclaim)
            return;
        once_cursed_reclaim = true;
        _chest_type = ChestTypeReclaim.Cursed;
        EventManager.StopListening("ReclaimCursedWS", PermanentCanvasController.instance.LoadDemoStoreScene);
        EventManager.StartListening("ReclaimCursedWS", PermanentCanvasController.instance.LoadDemoStoreScene);
        ServerController.instance.ReclaimCursed();
    }

    #endregion

    #region Quests

    /// <summary>
    /// Today's counters that the daily quests count, and the player's totals that the permanent
    /// missions count.
    /// </summary>
    public ManagePlayerInfo.DailyInfo _DailyInfo = new ManagePlayerInfo.DailyInfo();
    public ManagePlayerInfo.PlayerInfo _PlayerInfo = new ManagePlayerInfo.PlayerInfo();

    /// <summary>
    /// A daily quest, energy gift or subscription waits to be claimed (from the profile).
    /// </summary>
    public bool GetDailyTrue()
    {
        return loginModel.has_daily_unreclaimed;
    }

    /// <summary>
    /// A permanent mission waits to be claimed (from the profile).
    /// </summary>
    public bool GetPermanentTrue()
    {
        return loginModel.has_quest_unreclaimed;
    }

    public bool GetAnyQuest()
    {
        return GetDailyTrue() || GetPermanentTrue();
    }

    /// <summary>
    /// The server's time of the last reply (milliseconds since 1970, UTC) in the device's local time.
    /// </summary>
    public System.DateTime getCurrentServerDate_Local()
    {
        return System.DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(loginModel.server_date_milliseconds)).LocalDateTime;
    }

    #endregion

    #region Lobby start

    /// <summary>
    /// The dungeon being played, and the one last asked for (SplashScreen.LoadDungeon).
    /// </summary>
    public int CurrentDungeonID;
    public int LastIdDungeon;

    /// <summary>
    /// What the level-up popup shows.
    /// </summary>
    public LevelUpInfo _LevelUpInfo = new LevelUpInfo();

    #endregion

    #region Equipment and upgrade

    /// <summary>
    /// The essence held, spent locally while an improve is held down (the profile's essence at the
    /// last reply).
    /// </summary>
    public double _Essence;

    /// <summary>
    /// The rarity ladder from the profile: each rarity step with its level cap, in order.
    /// </summary>
    public Tier[] _Tiers
    {
        get
        {
            Tier[] tiers = new Tier[loginModel.equipment_rarity.Count];
            for (int i = 0; i < tiers.Length; i++)
            {
                EquipmentRarityModel rarity = loginModel.equipment_rarity[i];
                tiers[i] = new Tier { ID = rarity.id, Rarity = SplitNameRarity(rarity.name), Lvl = SplitLVRarity(rarity.name), LVLCap = rarity.max_level };
            }
            return tiers;
        }
    }

    public Tier GetActTier(int lvl, string rarity)
    {
        Tier[] tiers = _Tiers;
        for (int i = 0; i < tiers.Length; i++)
        {
            if (tiers[i].Lvl == lvl && tiers[i].Rarity == rarity)
                return tiers[i];
        }
        return null;
    }

    /// <summary>
    /// The step after the given one; the last step is its own next.
    /// </summary>
    public Tier getNextTier(int lvl, string rarity)
    {
        Tier[] tiers = _Tiers;
        for (int i = 0; i < tiers.Length; i++)
        {
            if (tiers[i].Lvl == lvl && tiers[i].Rarity == rarity)
                return tiers[i == tiers.Length - 1 ? i : i + 1];
        }
        return null;
    }

    /// <summary>
    /// The rarity of a level: the first step whose cap reaches it.
    /// </summary>
    public int GetRarityID_LVL(int lvl)
    {
        Tier[] tiers = _Tiers;
        for (int i = 0; i < tiers.Length; i++)
        {
            if (lvl <= tiers[i].LVLCap)
                return tiers[i].ID;
        }
        return tiers.Length > 0 ? tiers[tiers.Length - 1].ID : 0;
    }

    /// <summary>
    /// The rarity (0 the first, as Common) of a rarity step id, without its level.
    /// </summary>
    public int GetRarityTypeByID(int rarityID)
    {
        List<string> names = new List<string>();
        foreach (Tier tier in _Tiers)
        {
            if (!names.Contains(tier.Rarity))
                names.Add(tier.Rarity);
            if (tier.ID == rarityID)
                return names.IndexOf(tier.Rarity);
        }
        return 0;
    }

    public void ChangeColorText(TMPro.TextMeshProUGUI text, int rarityID)
    {
        text.color = GetColorByID(rarityID);
    }

    /// <summary>
    /// By the rarity's name ("Rare"): the colour of its first level.
    /// </summary>
    public void ChangeColorText(UnityEngine.UI.Text text, string rarityName)
    {
        EquipmentRarityModel rarity = loginModel.equipment_rarity.Find(r => SplitNameRarity(r.name) == rarityName);
        text.color = GetColorByID(rarity != null ? rarity.id : 1);
    }

    public string SplitNameRarity(string rarityName)
    {
        return Database.instance.SplitNameRarity(rarityName);
    }

    public int SplitLVRarity(string rarityName)
    {
        return Database.instance.SplitLVRarity(rarityName);
    }

    /// <summary>
    /// The server's equipment type ids follow EquipType's order from 1; the slots here from 0.
    /// </summary>
    public int GetIDTypeEquipment(int localType)
    {
        return localType + 1;
    }

    public int GetIDTypeEquipmentLocal(int serverType)
    {
        return serverType - 1;
    }

    /// <summary>
    /// A piece's art: its base and colour ("12_2"), for a weapon its base and full counter.
    /// </summary>
    public string GetIDResources(EquipmentModel model)
    {
        if (GetIDTypeEquipmentLocal(model.equipment_type_id) == (int)EquipType.Weapon)
        {
            int fullcounter = model.fullcounter != null && model.fullcounter.Count > 0 ? model.fullcounter[0].id : 0;
            return model.equipment_base_id + "_" + fullcounter;
        }
        return model.equipment_base_id + "_" + model.equipment_color_type_id;
    }

    /// <summary>
    /// The essence a piece gives when broken, by its rarity.
    /// </summary>
    public double CalculateValueItem(Element el)
    {
        foreach (BrewkdownReward reward in loginModel.breakdown_reward)
        {
            if (reward.equipment_rarity_id == el.RarityID)
                return reward.essence;
        }
        return 0;
    }

    /// <summary>
    /// The essence (experience) from a level to the next, and the mons that engrave a gem of that
    /// level.
    /// </summary>
    public double GetPriceImprove(int lvl)
    {
        foreach (ImproveCostModel cost in loginModel.improve_cost)
        {
            if (cost.level == lvl)
                return cost.essence;
        }
        return 0;
    }

    public double GetPriceEngrave(int lvl)
    {
        foreach (ImproveCostModel cost in loginModel.improve_cost)
        {
            if (cost.level == lvl)
                return cost.engrave_mons;
        }
        return 0;
    }

    /// <summary>
    /// The magatamas that buy that much essence, rounded up.
    /// </summary>
    public int ReturnPriceMagatamaEssence(double essence)
    {
        return Mathf.CeilToInt((float)(essence * loginModel.value_conversion_essence_to_magatama));
    }

    /// <summary>
    /// A piece can go up a level when its rarity's cap and the player's level allow it and the
    /// essence held pays what the level still needs.
    /// </summary>
    public bool CanImprove(double id)
    {
        int pos = AppController.instance.getPositionByID(id);
        if (pos < 0)
            return false;
        Element el = AppController.instance._Inventory[pos];
        Tier tier = GetActTier(el._RarityLV, el._Rarity);
        if (tier == null || el._LVL + 1 > Mathf.Min(tier.LVLCap, loginModel.level))
            return false;
        return loginModel.essence >= GetPriceImprove(el._LVL) - el._EXPAct;
    }

    /// <summary>
    /// A piece can be fused when it is below the last rarity and enough free duplicates (same art
    /// and rarity) are in the inventory: two when the next step changes rarity, else one.
    /// </summary>
    public bool CanFuse(Element el)
    {
        Tier act = GetActTier(el._RarityLV, el._Rarity);
        Tier next = getNextTier(el._RarityLV, el._Rarity);
        if (act == null || act.ID == next.ID)
            return false;
        int needed = act.Rarity != next.Rarity ? 2 : 1;
        int found = 0;
        foreach (Element other in AppController.instance._Inventory)
        {
            if (other.ID != el.ID && !other._Equipped && other.IDResources == el.IDResources && other.RarityID == el.RarityID)
                found++;
        }
        return found >= needed;
    }

    /// <summary>
    /// Asks the server for a piece's stats at each level (OpenUpgradeWS) or at each rarity
    /// (OpenUpgradeFuseWS).
    /// </summary>
    public void FillImproveStats(double id)
    {
        ServerController.instance.PreviewImprove(id);
    }

    public void FillFuseStats(double id)
    {
        ServerController.instance.PreviewFuse(id);
    }

    /// <summary>
    /// The row of the improve preview for that level; -2 when there is none.
    /// </summary>
    public int GetPositionActualImprove(int lvl)
    {
        List<EquipmentModel> list = previewImproveModel.preview_equipment_improve_list;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].equipment_level == lvl)
                return i;
        }
        return -2;
    }

    /// <summary>
    /// The row of the fuse preview for that rarity; -1 when there is none.
    /// </summary>
    public int GetPositionFuse(int rarityID)
    {
        List<EquipmentModel> list = previewFuseModel.preview_equipment_with_current_level.preview_equipment_fuse_list;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].equipment_rarity_id == rarityID)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// A piece's stats as a preview row gives them (after a level gained while improving).
    /// </summary>
    public Element ActualizeDataElement(Element el, EquipmentModel model)
    {
        el.ResetStats();
        el._LVL = model.equipment_level;
        if (el is Weapon)
            ((Weapon)el).SetBaseStats((int)model.equipment_strength, (int)ChildrenSum(model.equipment_strength_children));
        else
            ((Armour)el).SetBaseStats((int)model.equipment_defense, (int)ChildrenSum(model.equipment_defense_children), (int)model.equipment_vitality, (int)model.child_vitality);
        if (model.magic_main_stats != null)
            el._MagicMain = model.magic_main_stats;
        el.FillMagicMainStats();
        return el;
    }

    static float ChildrenSum(List<GemChildrenStat> children)
    {
        float sum = 0;
        if (children != null)
            foreach (GemChildrenStat child in children)
                sum += child.child_stat_quantity;
        return sum;
    }

    /// <summary>
    /// The colour set with the most equipped pieces (the weapon has none) and their number.
    /// </summary>
    public SetInfo GetisSetEffect()
    {
        SetInfo best = new SetInfo();
        foreach (Element el in AppController.instance._Elements)
        {
            if (el == null || !el._Equipped || el.GetTypeID() == (int)EquipType.Weapon)
                continue;
            int count = 0;
            foreach (Element other in AppController.instance._Elements)
            {
                if (other != null && other._Equipped && other.GetTypeID() != (int)EquipType.Weapon && other.ColorID == el.ColorID)
                    count++;
            }
            if (count > best.Quantity)
            {
                best.ID = el.ColorID;
                best.Quantity = count;
            }
        }
        return best;
    }

    /// <summary>
    /// The set's bonus in percent: its pieces' five-piece effect from five on, three-piece effect
    /// from three on.
    /// </summary>
    public float GetQuantitySetEffect(int id, int quantity)
    {
        foreach (Element el in AppController.instance._Elements)
        {
            if (el != null && el._Equipped && el.ColorID == id)
                return quantity >= 5 ? el.Quantity5Effect : quantity >= 3 ? el.Quantity3Effect : 0;
        }
        return 0;
    }

    /// <summary>
    /// The compare screen's data (CompareScreenWS): the rarity of the compared piece, with the
    /// bars of the equipped piece and of the compared one.
    /// </summary>
    public List<CompareData> _CompareData = new List<CompareData>();

    public void FillDataCompareBasics(Element equipped, Element actual)
    {
        _CompareData.Clear();
        CompareData data = new CompareData();
        data.RarityID = actual.RarityID;
        data.RarityLVL = actual._RarityLV;
        data.RarityNameWithoutLVL = actual._Rarity;
        data.BarDataEquipped = CompareBars(equipped);
        data.BarDataActual = CompareBars(actual);
        _CompareData.Add(data);
    }

    /// <summary>
    /// A piece's bars: strength for a weapon, defence and vitality for the rest, then its two main
    /// magic stats (a stat not enabled shows locked). An empty slot has none.
    /// </summary>
    List<CompareBarData> CompareBars(Element el)
    {
        List<CompareBarData> bars = new List<CompareBarData>();
        if (el == null || !el._Equipped && el.RarityID == 0)
            return bars;
        MaxStatModel max = loginModel.max_stat_list[el.RarityID - 1];
        MaxStatModel total = loginModel.max_stat_list[loginModel.max_stat_list.Count - 1];
        if (el.GetTypeID() == (int)EquipType.Weapon)
        {
            bars.Add(new CompareBarData { CurrExp = el.GetSTRCompare(), MaxExpRarity = (int)max.strength, MaxExpTotal = (int)total.strength, Idicon = 3 });
        }
        else
        {
            bars.Add(new CompareBarData { CurrExp = el.GetDEFCompare(), MaxExpRarity = (int)max.defense, MaxExpTotal = (int)total.defense, Idicon = 2 });
            bars.Add(new CompareBarData { CurrExp = el.GetVTBasic(), MaxExpRarity = (int)max.vitality, MaxExpTotal = (int)total.vitality, Idicon = 1 });
        }
        for (int i = 0; i < el._MagicMain.Count && i < 2; i++)
        {
            MagicMainStatsModel magic = el._MagicMain[i];
            bars.Add(new CompareBarData { CurrExp = (int)magic.quantity, MaxExpRarity = (int)max.magic_stat, MaxExpTotal = (int)total.magic_stat, Idicon = magic.magic_main_stat_id, isenable = magic.is_enable });
        }
        return bars;
    }

    #endregion

    #region Analytics

    /// <summary>
    /// The inventory's element with that equipment id; null when there is none.
    /// </summary>
    public Element GetElementFromInventory(double id_equipment)
    {
        int position = AppController.instance.getPositionByID(id_equipment);
        return position == -1 ? null : AppController.instance._Inventory[position];
    }

    /// <summary>
    /// The profile's piece of equipment with that id; null when there is none.
    /// </summary>
    public EquipmentModel GetEquipmentFromInventory(double id_equipment)
    {
        return loginModel.inventory_equipment.Find(x => x.equipment_id == id_equipment);
    }

    #endregion
}
