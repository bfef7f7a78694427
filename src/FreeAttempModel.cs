using UnityEngine;

/// <summary>
/// A free chest claim waiting for its cooldown.
/// </summary>
[System.Serializable]
public class FreeAttempModel
{
    public float remaining_seconds;
}
