using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks a kit colour from the swatch buttons and hands its hex code and the pallet number back
/// to the kit panel that asked.
/// </summary>
public class ColorPicker_ModalContent : MonoBehaviour
{
    public Image currentColor;
    public Button[] swatches;
    public MainButton closeButton;

    private Action<string, int> _colorCallback;
    private int _palletNum;

    public void SetData(Action<string, int> colorCallback, Color initColor, int palletNum, KitSelectonPanel.KIT_PANEL_TYPE type, Privelia.Player p)
    {
        _colorCallback = colorCallback;
        _palletNum = palletNum;
        currentColor.color = initColor;
        closeButton.ButtonClick = () => Modal.Instance.Hide();
        foreach (Button swatch in swatches)
        {
            Image image = swatch.GetComponent<Image>();
            swatch.onClick.AddListener(() => PickColor(image != null ? image.color : Color.white));
        }
    }

    public void PickColor(Color color)
    {
        currentColor.color = color;
        _colorCallback("#" + ColorUtility.ToHtmlStringRGB(color), _palletNum);
        Modal.Instance.Hide();
    }
}
