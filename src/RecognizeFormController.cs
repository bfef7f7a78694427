using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the screen points of a drawn stroke (DrawingController); when the stroke ends they
/// are let go for the next one.
/// </summary>
public class RecognizeFormController : MonoBehaviour
{
    public List<Vector2> pointList = new List<Vector2>();

    public void Final()
    {
        pointList.Clear();
    }
}
