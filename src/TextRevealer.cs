/*
 * Reveals a TextMeshPro label gradually by hiding it with a clear color, then giving three
 * characters at a time their original color every 0.02 seconds. It then restores the label color,
 * waits briefly and runs an optional callback. The Setup overloads fill in the default delay and
 * null callback.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class TextRevealer : MonoBehaviour
{
    #region Constants

    private const float DEFAULT_DELAY_START = .1f;
    private const float DEFAULT_DELAY_FINISH = .05f;

    #endregion
    public void Setup(TextMeshProUGUI label)
    {
        Setup(label, DEFAULT_DELAY_START, null);
    }
    public void Setup(TextMeshProUGUI label, Action OnFinish)
    {
        Setup(label, DEFAULT_DELAY_START, OnFinish);
    }
    public void Setup(TextMeshProUGUI label, float customDelay, Action OnFinish)
    {
        // Text with no characters skips the animation, but the callback still runs.
        if (label.textInfo.characterCount <= 0)
        {
            if (OnFinish != null)
            {
                OnFinish();
            }
            return;
        }
        StartCoroutine(AnimateVertexColors(label, customDelay, OnFinish));
    }
    private IEnumerator AnimateVertexColors(TextMeshProUGUI label, float delay, Action OnFinish)
    {
        if (label.textInfo.characterCount <= 0) yield break;

        TMP_TextInfo textInfo = label.textInfo;

        var currentCharacter = 0;
        // The label's color is saved as the reveal target before the text is hidden.
        Color32 toColor = label.color;

        label.color = Color.clear;

        yield return null;
        yield return new WaitForSeconds(delay);

        // For 7 characters, the steps reveal 0–2 and 3–5, then 6; indices 7 and 8 are dropped by
        // the bounds check in ColorCharacter.
        while (currentCharacter < textInfo.characterCount)
        {
            ColorCharacter(textInfo, currentCharacter, toColor, label);
            currentCharacter += 1;
            ColorCharacter(textInfo, currentCharacter, toColor, label);
            currentCharacter += 1;
            ColorCharacter(textInfo, currentCharacter, toColor, label);
            currentCharacter += 1;
            yield return new WaitForSeconds(0.02f);
        }
        label.color = toColor;
        yield return new WaitForSeconds(DEFAULT_DELAY_FINISH);

        if (OnFinish != null)
        {
            OnFinish();
        }
    }
    private void ColorCharacter(TMP_TextInfo textInfo, int currentCharacter, Color32 toColor, TextMeshProUGUI label)
    {
        // Ignores indices past the end that the three-per-step loop can produce.
        if (currentCharacter >= textInfo.characterCount) return;

        // Each character's quad has four vertices starting at vertexIndex in its material's color
        // array, and all four get the target color.
        var materialIndex = textInfo.characterInfo[currentCharacter].materialReferenceIndex;
        Color32[] newVertexColors = textInfo.meshInfo[materialIndex].colors32;
        var vertexIndex = textInfo.characterInfo[currentCharacter].vertexIndex;

        newVertexColors[vertexIndex + 0] = toColor;
        newVertexColors[vertexIndex + 1] = toColor;
        newVertexColors[vertexIndex + 2] = toColor;
        newVertexColors[vertexIndex + 3] = toColor;

        label.UpdateVertexData();
    }
}
