using UnityEngine;

/// <summary>
/// The full-counter effect of a weapon.
/// </summary>
[System.Serializable]
public class FullcounterModel
{
    public int id;
    public string name;
    public string description;
}
