using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An act of the campaign, with its chapters and the equipment set it drops.
/// </summary>
[System.Serializable]
public class ActModel
{
    public int id;
    public string name;
    public string description;
    public string act_dungeon_asset_name;
    public string recommended_level;
    public int chapter_completed_count;
    public int total_chapter_count;
    public List<EquipmentBaseModel> equipment_base_list;
    public List<ChapterListRowModel> chapter_list;
}
