/*
 * Describes one usable item: its float value, its level, its type given as both id and name, and a
 * quantity.
 */
using UnityEngine;

[System.Serializable]
public class UsableItemModel
{
    public int id_usable_item;
    public string name;
    public string description;
    public float value;
    public int level;
    public int id_usable_item_type;
    public string name_usable_item_type;
    public int quantity;
}
