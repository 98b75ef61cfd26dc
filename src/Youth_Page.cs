/*
 * A page with a single slide that reports its localized title as its page name.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using TMPro;
using static UtilityFunctions;

public class Youth_Page : TalbeTo
{
	[Header ("Slides")]
	public Slide youthSlide;

    public enum Slides
    {
    	firstSlide = 1,
    }

    public override Slide GetSlide(string name)
    {
        Slides enumVal =  EnumUtils.Parse<Slides>(name).Value;

        // Only firstSlide maps to a slide, and any other value returns null.
        switch (enumVal)
        {
            case Slides.firstSlide:
                return youthSlide;

            default: 
                return null;
        }
    }

    public override string GetPageName(){
    	return ScriptLocalization.Get("Players/Youth/YouthAcademy");
    }

}
