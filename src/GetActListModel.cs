using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to ActList: every act of the campaign.
/// </summary>
[System.Serializable]
public class GetActListModel
{
    public List<ActModel> act_list;
}
