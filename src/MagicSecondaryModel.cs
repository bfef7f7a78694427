using UnityEngine;

/// <summary>
/// A secondary magic stat of an equipment piece.
/// </summary>
[System.Serializable]
public class MagicSecondaryModel
{
    public int magic_secondary_stat_id;
    public float quantity;
    public bool is_enable;
}
