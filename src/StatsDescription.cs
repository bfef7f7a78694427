using UnityEngine;

/// <summary>
/// Text shown for one stat.
/// </summary>
[System.Serializable]
public class StatsDescription
{
    public string description;
}
