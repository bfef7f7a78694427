using UnityEngine;
using UnityEngine.UI;


public class ConstraintShadow : MonoBehaviour {

    public Transform Pelvis;
    public bool ConstraintZ = true;
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // The shadow always follows the pelvis on x and keeps its own y; with ConstraintZ it also
        // keeps its own z.
        if (ConstraintZ) {
            transform.position = new Vector3(Pelvis.position.x, transform.position.y, transform.position.z);
        } else {
            transform.position = new Vector3(Pelvis.position.x, transform.position.y, Pelvis.position.z);
        }
    }
}
