using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chapters of the chosen act.
/// </summary>
[System.Serializable]
public class ChapterListModel
{
    public List<ChapterListRowModel> chapter_list;
}
