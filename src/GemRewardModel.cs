using UnityEngine;

/// <summary>
/// A gem a gem dungeon gives.
/// </summary>
[System.Serializable]
public class GemRewardModel
{
    public string name;
}
