/*
 * Gathers a user's account details, currencies, energy, inventories, characters and many price and
 * catalogue lists into one serializable object with no logic. Most fields are flat values, and the
 * rest are nested models or lists of them. The constructor creates most of the lists up front, so
 * code can add to them or count them without a null check. Nested single objects are left for
 * whoever fills the instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LoginModel
{
    /// <summary>
    /// The user id is a double rather than an integer type, so comparisons and conversions must
    /// allow for that.
    /// </summary>
    public double id_user;
    public string email;
    public string username;
    public string name;
    public string lastname;
    public string locale;
    public int level;
    public double total_experience_earned;
    public string token;
    public string register_date;
    public string last_session;
    /// <summary>
    /// This played_time is a float, while CharacterModel stores its own as a double, so converting
    /// between the two can lose precision.
    /// </summary>
    public float played_time;
    public int dungeon_finished_count;
    public double mons;
    public double magatamas;
    public double essence;
    public int last_chapter_pos;
    public int last_dungeon_pos;
    public int current_energy;
    public int max_energy;
    public int raid_tickets;
    public double vip_points;
    public VipModel vip;
    public List<CharacterModel> character_list;
    public List<UsableItemModel> inventory_usable_item;
    public List<GemModel> inventory_gem;
    public List<EquipmentModel> inventory_equipment;
    public List<EquipmentEquippedModel> equipment_equipped;
    public List<EquipmentRarityModel> equipment_rarity;
    public List<ImproveCostModel> improve_cost;
    public int max_inventory_equipment;
    public int max_inventory_gem;
    public int max_inventory_usable_item;
    public List<BrewkdownReward> breakdown_reward;
    public List<UserLevelCurveModel> user_level_curve;
    public bool cursed_dungeon_has_done_today;
    public bool has_cursed_dungeon_session;
    public UserCursedDungeonStatusModel user_cursed_dungeon_status;
    public bool is_available_today_gem_dungeon;
    public List<VipModel> all_vip_list;
    public List<BuyMonsPriceModel> buy_mons_price_list;
    public List<BuyEnergyPriceModel> buy_energy_price_list;
    public int buy_mons_num_attemps;
    public int buy_energy_num_attemps;
    public List<StatsDescription> stats_description;
    public DailyListModel daily_list;
    public bool has_quest_unreclaimed;
    public bool has_daily_unreclaimed;
    public bool has_free_chest_unreclaimed;
    public List<ChapterWithChestUnreclaimedListModel> chapter_with_chest_unreclaimed_list;
    public List<DungeonResetPriceModel> dungeon_reset_price_list;
    /// <summary>
    /// The server date is kept as a string, so it must be parsed before it can be used as a number.
    /// </summary>
    public string server_date_milliseconds;
    public string timezone;
    public InAppPurchaseListModel in_app_purchase_list;
    public string server_version;
    public List<ServerNewsModel> server_news;
    public List<MaxStatModel> max_stat_list;
    public float value_conversion_essence_to_magatama;
    public TutorialFunnelModel last_tutorial_funnel;
    public List<TutorialFunnelModel> all_tutorial_funnel_list;

    /// <summary>
    /// Creates fifteen of the eighteen lists as empty. breakdown_reward, max_stat_list and
    /// all_tutorial_funnel_list stay null until they are assigned, and fields such as vip and
    /// daily_list are not set here.
    /// </summary>
    public LoginModel()
    {
        character_list = new List<CharacterModel>();
        inventory_usable_item = new List<UsableItemModel>();
        inventory_gem = new List<GemModel>();
        inventory_equipment = new List<EquipmentModel>();
        equipment_equipped = new List<EquipmentEquippedModel>();
        equipment_rarity = new List<EquipmentRarityModel>();
        improve_cost = new List<ImproveCostModel>();
        user_level_curve = new List<UserLevelCurveModel>();
        all_vip_list = new List<VipModel>();
        buy_mons_price_list = new List<BuyMonsPriceModel>();
        buy_energy_price_list = new List<BuyEnergyPriceModel>();
        stats_description = new List<StatsDescription>();
        dungeon_reset_price_list = new List<DungeonResetPriceModel>();
        chapter_with_chest_unreclaimed_list = new List<ChapterWithChestUnreclaimedListModel>();
        server_news = new List<ServerNewsModel>();
    }
}
