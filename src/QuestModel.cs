/*
 * Describes one quest: four reward amounts, a quest type id and position, and a completion flag.
 */
using UnityEngine;

[System.Serializable]
public class QuestModel
{
    public int id;
    public string description;
    public int reward_magatamas;
    public int reward_experience;
    public int reward_mons;
    public int reward_raid_ticket_quantity;
    public int id_quest_type;
    public int pos_quest_type;
    public bool is_complete;
}
