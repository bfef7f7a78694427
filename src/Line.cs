/*
 * A 2D segment; GetVector returns end minus start.
 */
using UnityEngine;
 
public class Line {
    public Vector2 startPoint;
    public Vector2 endPoint;
 
    public Vector2 GetVector() {
        return endPoint - startPoint;
    }
}
