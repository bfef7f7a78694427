using UnityEngine;

/// <summary>
/// Hides its own object once the particle system stops playing, so the effect can be turned on
/// again later.
/// </summary>
public class ParticleSystemDesactivate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (this.GetComponent<ParticleSystem>().isPlaying == false)
        {
            this.gameObject.SetActive(false);
        }
    }
	
}
