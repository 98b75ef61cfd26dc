/*
 * Provides the transfers page title from two localized strings. It parses a slide name into the
 * Slides enum, where only Main maps to a slide and any other value returns null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ClubTransfer_Page : TalbeTo {
    public enum Slides {
        Main = 1
    }
    public Slide main;
    
    public override string GetPageName() {
        return I2.Loc.ScriptLocalization.Get("Clubs/Club") + " - " + I2.Loc.ScriptLocalization.Get("Clubs/Transfers");
    }

    public override Slide GetSlide(string name) {
        Slides slide = UtilityFunctions.EnumUtils.Parse<Slides>(name).Value;

        switch (slide) {
            case Slides.Main: return main;
            default: return null;
        }
    }
}
