/*
 * Supplies the localized title for the training report page.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class TrainingReport_Page : TalbeTo
{
    public override string GetPageName()
    {
        return I2.Loc.ScriptLocalization.Get("Players/TrainingTrainingReport");
    }
}
