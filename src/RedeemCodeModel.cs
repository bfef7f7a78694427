using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to RedeemCode: what the code gave.
/// </summary>
[System.Serializable]
public class RedeemCodeModel
{
    public double reward_mons;
    public double reward_magatamas;
    public double reward_essence;
    public List<EquipmentModel> equipment_looted;
}
