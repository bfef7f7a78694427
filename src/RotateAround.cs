using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public GameObject root;
    public float angle;
    public Vector3 vector;

    Vector3 InitPos;

    // Start is called before the first frame update
    void Start()
    {
        // The centre is read once, so later moves of root are ignored.
        InitPos = root.transform.position;
    }

    void FixedUpdate()
    {
        // Angle is degrees per second around vector.
        transform.RotateAround(InitPos, vector, angle * Time.deltaTime);
    }
}
