using UnityEngine;

/// <summary>
/// The blank UI objects the scene files build the scenes' parts from.
/// </summary>
public static class SceneParts
{
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.AddComponent<RectTransform>();
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// A child that starts inactive, as a screen or popup does until it is opened.
    /// </summary>
    public static GameObject Off(GameObject parent, string name)
    {
        GameObject child = Child(parent, name);
        child.SetActive(false);
        return child;
    }
}
