/*
 * Enemy subclass whose Start and Update only call Enemy's versions.
 */
using UnityEngine;

public class Yamata : Enemy
{
    void Start()
    {
        base.Start();
    }

    void Update()
    {
        base.Update();
    }
}
