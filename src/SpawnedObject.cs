using UnityEngine;

public class SpawnedObject : MonoBehaviour {
    public bool potion;
    Transform GoTo;
    // Use this for initialization
    void Start() {
        GoTo = CombatGameController.instance._UICController.CDC.BagHUDPosition.transform;
        // Potions get 1500 upward force and other loot 750; x falls between -500 and 0 and z
        // between -150 and 150.
        int segunpot = 1000;
        if (!potion) {
            segunpot = 250;
        }
        GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-500, 0), +500 + segunpot, Random.Range(-150, 150)));
    }

    // Update is called once per frame
    void Update() {
        // Applies gravity twice more per physics step on top of normal gravity, so loot falls
        // faster after the burst.
        GetComponent<Rigidbody>().AddForce(Physics.gravity * GetComponent<Rigidbody>().mass * 2 * (Time.deltaTime / Time.fixedDeltaTime));
    }
}
