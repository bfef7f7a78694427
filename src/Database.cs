using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes. Holds the dungeon data the server's replies bring.
/// </summary>
public class Database : MonoBehaviour
{
    public static Database instance;

    public DungeonModel dungeonModel;
    public DungeonListRowModel dungeonModelTemp;
    public ChapterListModel chapterListModel;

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

    /// <summary>
    /// The floors a run plays: a cursed dungeon's current floor, or every floor of a campaign
    /// dungeon, whose map holds them all with the boss at the end.
    /// </summary>
    public List<FloorModel> GetFloorsPlayed()
    {
        if (DataManager.instance._DungeonType == DungeonType.Cursed)
        {
            return new List<FloorModel> { dungeonModel.floor_list[AppController.instance._DInf._Floor] };
        }
        return dungeonModel.floor_list;
    }

    /// <summary>
    /// The model of an enemy of the floors played by its asset name (an enemy prefab's
    /// NameEnemy), the boss or not.
    /// </summary>
    public EnemyModel GetEnemyModel(string name, bool isBoss)
    {
        foreach (FloorModel floor in GetFloorsPlayed())
        {
            foreach (EnemyModel enemy in floor.enemies)
            {
                if (enemy.asset_name == name && enemy.is_boss == isBoss)
                {
                    return enemy;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Deaths in dungeons, kept in PlayerPrefs ("total_deaths").
    /// </summary>
    public void AddTotalDeaths()
    {
        PlayerPrefs.SetInt("total_deaths", PlayerPrefs.GetInt("total_deaths", 0) + 1);
    }

    /// <summary>
    /// Keeps which potions fill the dungeon's potion slots, in PlayerPrefs ("inventory_active_" and
    /// the slot; -1 for an empty one), so the next run starts with the same slots.
    /// </summary>
    public void SaveConfigurationInventory()
    {
        EquipableObject[] slots = AppController.instance.GetInventoryActive();
        for (int i = 0; i < slots.Length; i++)
        {
            PlayerPrefs.SetInt("inventory_active_" + i, slots[i] != null ? (int)slots[i].ID : -1);
        }
    }

    /// <summary>
    /// The player's level and experience from the profile the last reply brought.
    /// </summary>
    public void FillDataPlayer()
    {
        DataManager.instance.PlayerExp.Fill(DataManager.instance.loginModel);
        // The pieces, gems, essence and mons the profile holds; the slots take the equipped pieces.
        LoginModel login = DataManager.instance.loginModel;
        AppController.instance._Inventory.Clear();
        AppController.instance.InventoryGems.Clear();
        foreach (GemModel g in login.inventory_gem)
        {
            Gem gem = new Gem();
            gem.ID = g.id_gem;
            gem.LVL = g.level;
            gem.Equipped = g.id_equipment != -1;
            if (g.children_stat != null && g.children_stat.Count > 0)
            {
                gem.IDType = g.children_stat[0].child_stat_id;
                gem.TypeName = g.children_stat[0].child_stat_name;
            }
            AppController.instance.InventoryGems.Add(gem);
        }
        foreach (EquipmentModel model in login.inventory_equipment)
        {
            AppController.instance._Inventory.Add(NewElement(model));
        }
        AppController.instance.AddElementsforInventory();
        DataManager.instance._Essence = login.essence;
        AppController.instance._MoneyTotal = login.mons;
    }

    /// <summary>
    /// The inventory's element of one piece of the profile: its slot's class, its stats, magic,
    /// full counter and gem, whether it is equipped and whether it is new (not looked at yet).
    /// </summary>
    public Element NewElement(EquipmentModel model)
    {
        LoginModel login = DataManager.instance.loginModel;
        Element el;
        switch (DataManager.instance.GetIDTypeEquipmentLocal(model.equipment_type_id))
        {
            case 0: el = new Breastplate(); break;
            case 1: el = new Helmet(); break;
            case 2: el = new Trouser(); break;
            case 3: el = new Legs(); break;
            case 4: el = new Forearm(); break;
            default: el = new Weapon(); break;
        }
        el.ID = model.equipment_id;
        el.IDObject = model.equipment_base_id;
        el.Name = model.equipment_base_name;
        el.RarityID = model.equipment_rarity_id;
        el._Rarity = SplitNameRarity(model.equipment_rarity_name);
        el._RarityLV = SplitLVRarity(model.equipment_rarity_name);
        el.ColorID = model.equipment_color_type_id;
        el.SET = model.equipment_set_id - 1;
        el.Potential = (int)model.potential;
        el.FullCounter = model.fullcounter != null && model.fullcounter.Count > 0 ? model.fullcounter[0] : new FullcounterModel();
        el.IDResources = DataManager.instance.GetIDResources(model);
        el._MagicMain = new List<MagicMainStatsModel>();
        el._MagicSecondary = model.magic_secondary_stats ?? new List<MagicSecondaryModel>();
        DataManager.instance.ActualizeDataElement(el, model);
        el._EXPAct = model.current_experience;
        el.GemEquipped = new Gem();
        foreach (GemModel g in login.inventory_gem)
        {
            if (g.id_equipment == el.ID)
            {
                el.GemEquipped = AppController.instance.InventoryGems[login.inventory_gem.IndexOf(g)];
                el.GemEquipped.SetGemEffect(g);
            }
        }
        foreach (EquipmentEquippedModel slot in login.equipment_equipped)
        {
            if (slot.id_equipment == el.ID)
                el._Equipped = true;
        }
        el.IsNew = PlayerPrefs.GetInt("equipment_seen_" + el.ID, 0) == 0;
        return el;
    }

    /// <summary>
    /// Keeps which pieces have been looked at, in PlayerPrefs ("equipment_seen_" and the id).
    /// </summary>
    public void SaveIsNew()
    {
        foreach (Element el in AppController.instance._Inventory)
        {
            PlayerPrefs.SetInt("equipment_seen_" + el.ID, el.IsNew ? 0 : 1);
        }
    }

    /// <summary>
    /// The rarity's name and its level within it, from a rarity name as "Rare_1" ("Rare", 1).
    /// </summary>
    public string SplitNameRarity(string rarityName)
    {
        return rarityName.Split('_')[0];
    }

    public int SplitLVRarity(string rarityName)
    {
        string[] parts = rarityName.Split('_');
        return parts.Length > 1 ? int.Parse(parts[1]) : 0;
    }

    /// <summary>
    /// What the login and the act list brought, into the lobby's data: the player, and the
    /// chapters (with their dungeons' progress) of the act chosen, if one is.
    /// </summary>
    public void FillDataServer()
    {
        FillDataPlayer();
        if (DataManager.instance.currentActId > 0)
            chapterListModel = new ChapterListModel { chapter_list = DataManager.instance.getActListModel.act_list[DataManager.instance.currentActId - 1].chapter_list };
    }
}
