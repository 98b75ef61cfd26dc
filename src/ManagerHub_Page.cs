/*
 * Overview page whose title is the localized "Game/Overview" string from GetPageName.
 */
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ManagerHub_Page : TalbeTo
{
       
    public override string GetPageName()
    {
        return ScriptLocalization.Get("Game/Overview");
    }
}
