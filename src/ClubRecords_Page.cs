/*
 * Declares a serializable set of record labels and a shade image, plus a page that returns the
 * localized records title as its name.
 */
using I2.Loc;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ClubRecord
{
    public TextMeshProUGUI header;
    public TextMeshProUGUI stat1;
    public TextMeshProUGUI stat2;
    public Image backGroundShade;
}

public class ClubRecords_Page : TalbeTo
{
    public override string GetPageName()
    {
        return ScriptLocalization.Get("Clubs/Records");
    }
}
