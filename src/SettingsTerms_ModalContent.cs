/*
 * Shows the terms of use. Awake wires the close button to hide the modal once, and Set rebuilds
 * the full text on every call. The text joins localized paragraphs in a fixed order: headings are
 * bold at size 25, list items start with a dash, and sections are separated by blank lines. The
 * [gametitle], [email], [cvr] and [companyname] placeholders are filled in after the text is
 * joined.
 */
using UnityEngine;
using TMPro;
using I2.Loc;

/// <summary>
/// Modal for showing the terms of use
/// </summary>
public class SettingsTerms_ModalContent : MonoBehaviour
{
    /// <summary>
    /// header
    /// </summary>
    public TextMeshProUGUI modalHeader;
    /// <summary>
    /// textfield
    /// </summary>
    public TextMeshProUGUI textField;
    /// <summary>
    /// button to close modal
    /// </summary>
    public MainButton closeButton;

    /// <summary>
    /// Awake runs once per object, so this handler is set a single time, unlike the modals that
    /// assign handlers in OnEnable.
    /// </summary>
    private void Awake()
    {
        closeButton.ButtonClick = () =>
        {
            Modal.Instance.Hide();
        };
    }

    public void Set()
    {
        // Assigning rather than appending means repeated calls to Set replace the whole text with
        // the current localized strings. The paragraph order here is the order shown to the
        // player.
        textField.text = "<Aabb><b><size=25>" + ScriptLocalization.Get("Users/ToU_Privacy/Introduction & Agreement") + "</b></size>\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/This webGame and app (\"Game\") is owned by") + "</Aabb>\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/By shopping or browsing in this Game, you:") + "</Aabb>\n" +

            "<Aabb>- " + ScriptLocalization.Get("Users/ToU_Privacy/represent and warrant that you have read and understood") + "</Aabb>\n" +

            "<Aabb>- " + ScriptLocalization.Get("Users/ToU_Privacy/agree to be bound by these terms and conditions") + "</Aabb>\n\n\n" +

            "<b><size=25><Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/PLEASE DO NOT USE THIS GAME IF YOU DO") + "</Aabb></b></size>\n\n\n" +

            "<b><size=25><Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/Intellectual Property") + "</b></size>\n" +

            "</Aabb><Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/Unless otherwise expressly specified all intellectual") + "</Aabb>\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/All third party trade names and trademarks are") + "</Aabb>\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/All Real World Data and all rights in Real World Data") + "</Aabb>\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/Real World Data is included in the Game for the purpose") + "</Aabb>\n\n\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/The Company grants you permission to view, electronically") + "</Aabb>\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/Any use of materials on the Game other than for the purpose noted") + "</Aabb>\n\n" +

            "<b><size=25><Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/Unlawful use") + "</b></size>\n" +

            "</Aabb><Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/You shall not use this Game to send or post any message or material") + "</Aabb>\n\n" +

            "<b><size=25><Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/Refund policy") + "</b></size>\n" +

            "</Aabb><Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/Credits cannot be refunded after a purchase.") + "</Aabb>\n" +

            "<Aabb>" + ScriptLocalization.Get("Users/ToU_Privacy/If you accidentally purchased more packages than you wanted") + "</Aabb>";

        // Each replacement runs on the whole joined text, so a placeholder in any paragraph is
        // filled. The title and company name are wrapped in an <AaBb> tag.
        textField.text = textField.text.Replace("[gametitle]", "<AaBb>Pro 11</AaBb>");
        // The contact address and the [cvr] value are set here in code, not taken from
        // localization, so changing them means editing these lines.
        textField.text = textField.text.Replace("[email]", "payments@game.example");
        textField.text = textField.text.Replace("[cvr]", "00000000");
        textField.text = textField.text.Replace("[companyname]", "<AaBb>Sample Studio</AaBb>");
    }
}
