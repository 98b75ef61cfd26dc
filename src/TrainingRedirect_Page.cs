/*
 * Overrides GetPageName to return an empty string rather than a localized title.
 */
using I2.Loc;
using UnityEngine;

public class TrainingRedirect_Page : TalbeTo {
    
    public override string GetPageName ()
    {
        return string.Empty;
    }

}
