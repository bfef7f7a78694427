/*
 * Describes one enemy: its name and asset name, float stat values, difficulty given as both id and
 * name, level and a boss flag.
 */
using UnityEngine;

[System.Serializable]
public class EnemyModel
{
    public int id;
    public string name;
    public string asset_name;
    public float child_strength;
    public float child_vitality;
    public float child_defense;
    public float range_attack_time;
    public float critic_percentage;
    public float evasion_percentage;
    public int id_difficulty;
    public string name_difficulty;
    public int level;
    public bool is_boss;
}
