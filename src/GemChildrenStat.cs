/*
 * Gives one child stat's id, name and float quantity.
 */
using UnityEngine;

[System.Serializable]
public class GemChildrenStat
{
    public int child_stat_id;
    public string child_stat_name;
    public float child_stat_quantity;
}
