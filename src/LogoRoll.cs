/*
 * Spins this object two full turns about z on doButton.
 */
using UnityEngine;

public class LogoRoll : MonoBehaviour
{

    public void doButton()
    {
        LeanTween.rotate(this.gameObject, new Vector3(0f, 0f, 720.0f), 0.4f).setEase(LeanTweenType.easeOutQuad);
    }
}
