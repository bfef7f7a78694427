using UnityEngine;

/// <summary>
/// One news item shown once as a popup after login; ids rise with newer items.
/// </summary>
[System.Serializable]
public class ServerNewsModel
{
    public int id;
    public string title;
    public string description;
}
