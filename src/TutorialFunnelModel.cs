using UnityEngine;

/// <summary>
/// One step of the tutorial funnel; order is the step the server has reached.
/// </summary>
[System.Serializable]
public class TutorialFunnelModel
{
    public int order;
}
