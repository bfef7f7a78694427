using UnityEngine;

/// <summary>
/// An enemy's projectile: it flies to the player and, on arrival, the enemy that shot it deals
/// its hit (ApplyDmgShoot); then it is gone.
/// </summary>
public class ProjLoop : MonoBehaviour
{
    public Enemy _target;
    public float speed = 20f;

    void Update()
    {
        Vector3 goal = CombatGameController.instance._player.transform.position;
        transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, goal) < 0.1f)
        {
            if (_target != null)
            {
                _target.ApplyDmgShoot();
            }
            Destroy(gameObject);
        }
    }
}
