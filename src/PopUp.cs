/*
 * Serializable record of one popup's type, priority, title and text.
 */
using UnityEngine;

[System.Serializable]
public class PopUP
{
    public PopUpType _Type;
    public int Priority;
    public string Text;
    public string Title;
}
