using UnityEngine;
using TMPro;

/// <summary>
/// The pop-up text box of the minigames: a main line (the praise or instruction) and an
/// optional second line (the bonus). The end-of-run box also shows its celebration effects.
/// Sponsor_Slide takes textBoxText over from the final deal box.
/// </summary>
public class MiniGameTextBoxSystem : MonoBehaviour
{
    public TextMeshProUGUI textBoxText;

    /// <summary>
    /// Second line, hidden when there is nothing to show on it.
    /// </summary>
    public TextMeshProUGUI secondText;

    /// <summary>
    /// Celebration particles shown with the end-of-run box.
    /// </summary>
    public GameObject effectsHolder;

    public void SetBoxInfo(string text1, string text2, bool showSfxEffects)
    {
        textBoxText.text = text1;

        bool hasSecond = !string.IsNullOrEmpty(text2);
        secondText.text = hasSecond ? text2 : string.Empty;
        secondText.gameObject.SetActive(hasSecond);

        if (effectsHolder != null)
        {
            effectsHolder.SetActive(showSfxEffects);
            if (showSfxEffects)
            {
                ParticleSystem[] effects = effectsHolder.GetComponentsInChildren<ParticleSystem>(true);
                for (int i = 0; i < effects.Length; i++)
                {
                    effects[i].Play();
                }
            }
        }
    }
}
