using System.Collections;
using UnityEngine;

/// <summary>
/// The confetti spawner (PrefabsConfig.conffettiSpawn): StartEmission tints its particle systems in
/// the chosen style and lets them emit for emissionTime seconds. isEmitting stays true until then,
/// so callers can avoid restarting a burst that is still running.
/// </summary>
public class ConfettiController : MonoBehaviour
{
    /// <summary>
    /// Numbered as the rewards send them: 0 is the multicoloured default, 1 gold for a grand
    /// prize, 2 silver, 3 bronze. An unknown number falls back to the default colours.
    /// </summary>
    public enum ColorStyles
    {
        Multicolor = 0,
        Gold = 1,
        Silver = 2,
        Bronze = 3
    }

    public ColorStyles styleController = ColorStyles.Multicolor;

    /// <summary>
    /// Left empty, every particle system below this object is used.
    /// </summary>
    public ParticleSystem[] confettiParticles;
    public float emissionTime = 3f;

    public bool isEmitting { get; private set; }

    private Coroutine _emissionRoutine;

    public void StartEmission()
    {
        ParticleSystem[] particles = GetParticles();
        Color[] colors = GetStyleColors(styleController);

        gameObject.SetActive(true);
        for (int i = 0; i < particles.Length; i++)
        {
            // The systems take the style's colours in turn, so the burst shows the whole set.
            ParticleSystem.MainModule main = particles[i].main;
            main.startColor = colors[i % colors.Length];
            ParticleSystem.EmissionModule emission = particles[i].emission;
            emission.enabled = true;
            particles[i].Play(false);
        }

        isEmitting = true;
        if (_emissionRoutine != null)
        {
            StopCoroutine(_emissionRoutine);
        }
        _emissionRoutine = StartCoroutine(StopEmissionAfter(emissionTime));
    }

    /// <summary>
    /// Emission stops but confetti already in the air keeps falling.
    /// </summary>
    private IEnumerator StopEmissionAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        foreach (ParticleSystem particle in GetParticles())
        {
            particle.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        }
        isEmitting = false;
        _emissionRoutine = null;
    }

    private ParticleSystem[] GetParticles()
    {
        if (confettiParticles != null && confettiParticles.Length > 0)
        {
            return confettiParticles;
        }
        return GetComponentsInChildren<ParticleSystem>(true);
    }

    private static Color[] GetStyleColors(ColorStyles style)
    {
        switch (style)
        {
            case ColorStyles.Gold:
                return new Color[]
                {
                    new Color32(255, 215, 0, 255), new Color32(255, 236, 139, 255), new Color32(218, 165, 32, 255)
                };
            case ColorStyles.Silver:
                return new Color[]
                {
                    new Color32(192, 192, 192, 255), new Color32(235, 235, 235, 255), new Color32(150, 150, 160, 255)
                };
            case ColorStyles.Bronze:
                return new Color[]
                {
                    new Color32(205, 127, 50, 255), new Color32(230, 170, 110, 255), new Color32(140, 90, 40, 255)
                };
            default:
                return new Color[]
                {
                    new Color32(255, 70, 70, 255), new Color32(255, 200, 40, 255), new Color32(70, 200, 90, 255),
                    new Color32(60, 140, 255, 255), new Color32(200, 90, 255, 255)
                };
        }
    }
}
