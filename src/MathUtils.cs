using UnityEngine;
 
public class MathUtils
{
    public static float GetAngleBetween2Vectors2D (Vector2 u, Vector2 v) {
        // Takes acos of the normalized dot product in degrees, so perpendicular vectors give 90.
        return Mathf.Rad2Deg * Mathf.Acos((u.x * v.x + u.y * v.y) / (u.magnitude * v.magnitude));
    }
}
