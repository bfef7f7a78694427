using UnityEngine;

/// <summary>
/// One piece's model on an avatar: its slot type (Element.GetTypeID), its set, and the object
/// holding its mesh.
/// </summary>
[System.Serializable]
public class EquipmentPiece
{
    public int Type;
    public int SET;
    public GameObject Element;
}
