/*
 * Pauses or destroys its particle object on timers set up in Start. DestroyParticle schedules one
 * delayed destroy, and the once flag then stops a pending pause from running.
 */
using UnityEngine;

public class ParticleDestroyer : MonoBehaviour {

    bool once = false;
    public bool Stop;
    public bool DestroyThis;
    void Start() {
        if (Stop) {
            Invoke("StopParticle", 0.75f);
        }
        if (DestroyThis) {
            Invoke("Destroy", 3f);
        }
    }

    void StopParticle() {
        if (!once) {
            GetComponent<ParticleSystem>().Pause();
        }
    }
    // Update is called once per frame
    void Update() {

    }
    public void Move(float move) {
        transform.localPosition = new Vector3((transform.localPosition.x - move), transform.localPosition.y, transform.localPosition.z);
    }

    /// <summary>
    /// Repeat calls are ignored, so DestroyParticle schedules its destroy only once.
    /// </summary>
    public void DestroyParticle() {
        if (!once) {
            once = true;
            Invoke("Destroy", 3f);
        }
    }

    public void Destroy() {
        Destroy(gameObject);
    }

}
