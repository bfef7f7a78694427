using UnityEngine;

/// <summary>
/// A particle of the combo effect that plays once the combo finishes.
/// </summary>
public class ComboParticle : MonoBehaviour
{
    public void ActivateFinishParticle()
    {
        gameObject.SetActive(true);
        GetComponent<ParticleSystem>().Play();
    }
}
