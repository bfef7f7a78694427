/*
 * Holds one character's stats, level and progress as public fields with no behaviour. Each integer
 * base stat is followed by double fields named after it: one each for strength, vitality, defense,
 * precision and dexterity, and two each for luck, power and block.
 */
using UnityEngine;

[System.Serializable]
public class CharacterModel
{
    public int id_character;
    public string class_name;
    public int base_strength;
    public double base_child_strength;
    public int base_vitality;
    public double base_child_vitality;
    public int base_defense;
    public double base_child_defense;
    public int base_precision;
    public double base_child_precision_fullcounter_time;
    public int base_dexterity;
    public double base_child_dexterity_attack_cd;
    public int base_luck;
    public double base_child_luck_critical;
    public double base_child_luck_evasion;
    public int base_power;
    public double base_child_power_fullcounter_multiply;
    public double base_child_power_critic_multiply;
    public int base_block;
    public double base_child_block_block_time;
    public double base_child_block_spike;
    public int level;
    public double total_experience_earned;
    public double played_time;
}
