/*
 * Holds one level's description and two energy figures.
 */
using UnityEngine;

[System.Serializable]
public class LevelUpModel{
    public int level;
    public string description;
    public int max_energy;
    public int energy_to_add;
}
