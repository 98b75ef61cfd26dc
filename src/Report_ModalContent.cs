/*
 * Shows a report-user modal that collects a reason of at most 100 characters. It posts the reason
 * with the reported club id to club/report-club and hides the modal when the request succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Privelia;
using I2.Loc;
using TMPro;

public class Report_ModalContent : MonoBehaviour
{
    [Header("Modal Defalults")]
    public TextMeshProUGUI header;
    public MainButton report;
    public MainButton close;
    [Header("Report Input")]
    public TMP_InputField inputField;

    public void SetContent(long reportedClubId)
    {
        header.text = "Report User";
        inputField.characterLimit = 100;
        inputField.contentType = TMP_InputField.ContentType.Standard;
        // The prefilled text counts as content, so submitting it unchanged still posts it.
        inputField.text = "reason for report";
        inputField.ActivateInputField();

        report.ButtonClick = delegate
        {
            PostReport(reportedClubId);
        };

        close.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };
    }

    private void PostReport(long reportedClubId)
    {
        // Text that is empty or only whitespace sends nothing and just closes the modal.
        if (inputField.text.Trim() != string.Empty)
        {
            var param = new Dictionary<string, string>();
            param["message"] = inputField.text;
            param["club_id"] = reportedClubId.ToString();
            APICallManager.Instance.Post(param, "club/report-club", OnSuccess);
        } else
        {
            Modal.Instance.Hide();
        }
    }

    private void OnSuccess(Newtonsoft.Json.Linq.JObject data)
    {
        Modal.Instance.Hide();
    }
}
