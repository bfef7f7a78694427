/*
 * Holds the reward totals as doubles and each kind of new loot in its own list: equipment, usable
 * items, gems and raid tickets.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a finished or auto-cleared dungeon gave.
/// </summary>
[System.Serializable]
public class NewItemsLootModel
{
    public double reward_experience;
    public double reward_mons;
    public double reward_essence;
    public List<EquipmentModel> new_reward_equipment_loot;
    public List<UsableItemModel> new_reward_usable_items_loot;
    public List<GemLootModel> new_reward_gems_loot;
    public List<RaidTicketLootModel> new_raid_ticket_loot;
}
