/*
 * Flips the radio indicator object's active state on each call.
 */
using UnityEngine;

public class TransferRadioButton : MonoBehaviour
{
    public GameObject radioObj;

    public void ToggleRadio()
    {
        radioObj.SetActive(!radioObj.activeSelf);
    }
}
