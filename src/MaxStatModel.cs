using UnityEngine;

/// <summary>
/// Highest stat values an equipment piece can reach, used to scale the stat bars.
/// </summary>
[System.Serializable]
public class MaxStatModel
{
    public float strength;
    public float defense;
    public float vitality;
    public float extra_vitality;
    public float magic_stat;
}
