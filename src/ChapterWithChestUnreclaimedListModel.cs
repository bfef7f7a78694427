using UnityEngine;

/// <summary>
/// A chapter whose star chest is waiting to be claimed.
/// </summary>
[System.Serializable]
public class ChapterWithChestUnreclaimedListModel
{
    public int chapter_id;
}
