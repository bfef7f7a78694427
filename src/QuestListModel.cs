using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to GetPermanentQuest: the permanent missions.
/// </summary>
[System.Serializable]
public class QuestListModel
{
    public List<QuestModel> quest_list;
}
