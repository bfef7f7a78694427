using UnityEngine;

/// <summary>
/// The particles drawn over the combat screen: slashes, taps, blocks and the full-counter effects.
/// Each effect is a child of this object named after it; the methods are static so the HUD can
/// call them without a reference.
/// </summary>
public class OverlayParticles : MonoBehaviour
{
    static OverlayParticles instance;

    void Awake()
    {
        instance = this;
    }

    static ParticleSystem Play(string name, Vector3 position)
    {
        Transform effect = instance.transform.Find(name);
        if (effect == null)
        {
            return null;
        }
        effect.position = position;
        effect.gameObject.SetActive(true);
        ParticleSystem particle = effect.GetComponent<ParticleSystem>();
        particle.Play();
        return particle;
    }

    public static void ShowParticles(string name, Vector3 position)
    {
        Play(name, position);
    }

    public static void FC(string name, Vector3 position)
    {
        Play(name, position);
    }

    /// <summary>
    /// The slash trail, turned to the swipe's angle.
    /// </summary>
    public static void RenderSlash(float angle, Vector3 position)
    {
        ParticleSystem slash = Play("Slash", position);
        if (slash != null)
        {
            slash.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    public static void RenderTAp(Vector3 position)
    {
        Play("Tap", position);
    }

    /// <summary>
    /// The block feedback: 0 a block, 1 a late block, 2 a full counter.
    /// </summary>
    public static void RenderBlockTap(Vector3 position, int type)
    {
        Play("BlockTap" + type, position);
    }

    public static void Stop(string name)
    {
        Transform effect = instance.transform.Find(name);
        if (effect != null)
        {
            effect.GetComponent<ParticleSystem>().Stop();
            effect.gameObject.SetActive(false);
        }
    }
}
