using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the screen points of a drawn stroke (DrawingController) and, when it ends, keeps the
/// stroke's angle in degrees from its first point to its last.
/// </summary>
public class RecognizeFormController : MonoBehaviour
{
    public List<Vector2> pointList = new List<Vector2>();
    public float Angle;

    public void Final()
    {
        if (pointList.Count > 1)
        {
            Vector2 stroke = pointList[pointList.Count - 1] - pointList[0];
            Angle = Mathf.Atan2(stroke.y, stroke.x) * Mathf.Rad2Deg;
        }
        pointList.Clear();
    }
}
