/*
 * Shows the privacy policy. Awake wires the close button to hide the modal. Set joins the
 * localized sections into one rich-text string, with the two headings bold at size 25 and blank
 * lines between sections, and then fills in the game title.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

/// <summary>
/// Modal for showing the privacy policy
/// </summary>
public class SettingsPrivacyPolicy_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI allTextHolder;
    /// <summary>
    /// button to close modal
    /// </summary>
    public MainButton closeButton;

    private void Awake()
    {
        closeButton.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };
    }

    public void Set()
    {
        // Each call overwrites the text, so it is rebuilt from the current localized strings every
        // time.
        allTextHolder.text = "<Aabb><b><size=25>" + ScriptLocalization.Get("Users/ToU_Privacy/Data & Privacy Policy") + "</b></size></Aabb>\n" +
            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/In [gametitle] we only use") + "</Aabb>\n\n\n" +
            "<Aabb><b><size=25>" + ScriptLocalization.Get("Users/ToU_Privacy/Cookies") + "</Aabb></b></size>\n" +
            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/gametitle stores your selected language") + "</Aabb>\n" +
            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/The privacy policy of gametitle can be") + "</Aabb>";
            // Runs on the joined text, so the [gametitle] placeholder is filled in every section.
            allTextHolder.text = allTextHolder.text.Replace("[gametitle]", "<AaBb>Pro 11</AaBb>");
    }
}
