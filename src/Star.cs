using UnityEngine;

public class Star : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Freezes the animation in place rather than stopping it; setting the speed back above zero
    /// resumes it from the same frame.
    /// </summary>
    public void StopAnimation() {
        GetComponent<Animator>().speed = 0;
    }
}
