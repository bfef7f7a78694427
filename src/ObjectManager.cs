using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon scene's record of the objects (potions) a run has dropped, as ChestController
/// spawns them.
/// </summary>
public class ObjectManager : MonoBehaviour
{
    public static ObjectManager instance;

    public List<EquipableObject> Objects = new List<EquipableObject>();

    void Awake()
    {
        instance = this;
    }

    public void AddObject(EquipableObject _Object)
    {
        Objects.Add(_Object);
    }
}
