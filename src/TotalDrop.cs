using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a run has dropped so far for the reward lists: equipment bags (base and rarity), gems and
/// potions (usable item ids).
/// </summary>
[System.Serializable]
public class TotalDrop
{
    public List<RewardEquipmentListPostModel> DropedEquipment = new List<RewardEquipmentListPostModel>();
    public List<int> Gems = new List<int>();
    public List<int> UsableItem = new List<int>();
}
