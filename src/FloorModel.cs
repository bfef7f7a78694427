/*
 * Groups a floor number with its enemies. The enemy list starts empty, not null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FloorModel
{
    public int floor_number;
    public List<EnemyModel> enemies;

    public FloorModel()
    {
        enemies = new List<EnemyModel>();
    }
        
}
