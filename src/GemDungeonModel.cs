using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gem dungeon and whether it was done today.
/// </summary>
[System.Serializable]
public class GemDungeonModel
{
    public bool its_done;
    public List<GemRewardModel> reward_gems_list;
}
