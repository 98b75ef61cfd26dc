/*
 * Animates a burst of ten UI particles. Enabling the object fades its canvas in and flings each
 * particle from the centre to its own fixed offset. RetractParticles pulls them back and fades the
 * canvas out. Both methods target absolute local positions, so repeated bursts do not drift.
 */
using UnityEngine;

public class ParticleSystemScript : MonoBehaviour {

    public GameObject theSystem;
    public GameObject particle1;
    public GameObject particle2;
    public GameObject particle3;
    public GameObject particle4;
    public GameObject particle5;
    public GameObject particle6;
    public GameObject particle7;
    public GameObject particle8;
    public GameObject particle9;
    public GameObject particle10;

    /// <summary>
    /// Particles are not reset to the centre here, so the burst starts from wherever
    /// RetractParticles or the scene left them. Each move lasts 0.1 s with a cubic ease-out, so the
    /// particles slow down as they reach their offsets.
    /// </summary>
    public void OnEnable()
    {
        LeanTween.alphaCanvas(theSystem.GetComponent<CanvasGroup>(), 0f, 0f);
        LeanTween.alphaCanvas(theSystem.GetComponent<CanvasGroup>(), 1f, 0.05f);
        LeanTween.moveLocal(particle1, new Vector3(0, -100, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle2, new Vector3(0, 100, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle3, new Vector3(100, 0, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle4, new Vector3(-100, 0, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle5, new Vector3(50, -100, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle6, new Vector3(-100, 70, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle7, new Vector3(80, 80, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle8, new Vector3(-70, -70, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle9, new Vector3(70, -70, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.moveLocal(particle10, new Vector3(-40, 40, 0), 0.1f).setEase(LeanTweenType.easeOutCubic);
    }
    
    /// <summary>
    /// Returns particles one through eight to local origin over 0.2 s. The canvas fade is delayed
    /// 0.2 s so it starts only once that motion has finished, and it ends at 0.25 s.
    /// </summary>
    public void RetractParticles() {
        LeanTween.moveLocal(particle1, new Vector3(0, 0, 0), 0.2f);
        LeanTween.moveLocal(particle2, new Vector3(0, 0, 0), 0.2f);
        LeanTween.moveLocal(particle3, new Vector3(0, 0, 0), 0.2f);
        LeanTween.moveLocal(particle4, new Vector3(0, 0, 0), 0.2f);
        LeanTween.moveLocal(particle5, new Vector3(0, 0, 0), 0.2f);
        LeanTween.moveLocal(particle6, new Vector3(0, 0, 0), 0.2f);
        LeanTween.moveLocal(particle7, new Vector3(0, 0, 0), 0.2f);
        LeanTween.moveLocal(particle8, new Vector3(0, 0, 0), 0.2f);
        LeanTween.alphaCanvas(theSystem.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.2f);
    }
}
