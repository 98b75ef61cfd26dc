/*
 * Flashes a star every four seconds, starting half a second after enable: it fades in, grows to
 * full size and spins two turns, then from 0.5 seconds shrinks to zero and fades out.
 */
using UnityEngine;

public class ShineRotation : MonoBehaviour
{
    public GameObject self;

    public void OnEnable()
    {
        InvokeRepeating("ActivateStar", 0.5f, 4f);
    }
    
   public void ActivateStar ()
    {
        LeanTween.alpha(self.GetComponent<RectTransform>(), 1, 0.5f).setEase(LeanTweenType.easeInCubic);
        LeanTween.rotate(self, new Vector3(0f, 0f, 720f), 0.7f);
        LeanTween.scale(self, new Vector3(1f, 1f, 1f), 0.5f);
        LeanTween.scale(self, new Vector3(0f, 0f, 0f), 0.4f).setDelay(0.5f);
        LeanTween.alpha(self.GetComponent<RectTransform>(), 0, 0.4f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
    }
}
