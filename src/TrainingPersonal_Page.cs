/*
 * Supplies the page title as the localized Players/Training/PersonalTraining string.
 */
using UnityEngine;
using I2.Loc;

public class TrainingPersonal_Page : TalbeTo {

    public override string GetPageName ()
    {
        return ScriptLocalization.Get ("Players/Training/PersonalTraining");
    }
}
