using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's daily quests, energy gifts and subscription claims.
/// </summary>
[System.Serializable]
public class DailyListModel
{
    public List<DailyQuestModel> daily_quest_list;
    public List<DailyReclaimEnergyModel> daily_reclaim_energy_list;
    public List<ProductSubscriptionModel> daily_subscription_list;
}
