/*
 * Puts normalSprite back on the Image of each listed button, undoing any highlighted sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetButtons : MonoBehaviour
{
    public GameObject[] buttons;
    public Sprite normalSprite;

    public void ClearImages()
    {
        for(int g = 0; g < buttons.Length; g++)
        {
            buttons[g].GetComponent<Image>().sprite = normalSprite;
        }
    }
}
