using UnityEngine;

/// <summary>
/// A sphere Ayakashi charges its ultimate with: a matching slash breaks it, the release spends it.
/// </summary>
public class SphereAyakashi : MonoBehaviour
{
    public void DestroySphere()
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
        Destroy(gameObject);
    }

    public void DestroySphereUlti()
    {
        Destroy(gameObject);
    }
}
