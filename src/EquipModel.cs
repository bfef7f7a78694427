/*
 * Pairs one equipment entry with a flag for an unreclaimed quest.
 */
using UnityEngine;

[System.Serializable]
public class EquipModel
{
    public EquipmentModel equipment;
    public bool has_quest_unreclaimed;
}
