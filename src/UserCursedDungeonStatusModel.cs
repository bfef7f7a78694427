using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's cursed dungeon record and running session.
/// </summary>
[System.Serializable]
public class UserCursedDungeonStatusModel
{
    public int account_last_cursed_dungeon_floor;
    public List<CursedDungeonSessionModel> current_session;
}
