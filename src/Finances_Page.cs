/*
 * Maps slide names to the three slides assigned in the inspector.
 */
using UnityEngine;
using I2.Loc;

public class Finances_Page : TalbeTo
{
    [Header("Slides")]
    public Slide slide1;
    public Slide slide2;
    public Slide slide3;

    public override string GetPageName()
    {
        return string.Empty;
    }

    public override Slide GetSlide(string name)
    {
        // The name must match a Slides member; for example, "secondSlide" returns slide2.
        Finances_Page.Slides? slideName = UtilityFunctions.EnumUtils.Parse<Finances_Page.Slides>(name);
        switch (slideName.Value)
        {
            case Finances_Page.Slides.firstSlide:
                return slide1;
            case Finances_Page.Slides.secondSlide:
                return slide2;
            case Finances_Page.Slides.thirdSlide:
                return slide3;
        }
        return null;
    }

    public enum Slides
    {
        /// <summary>
        /// Values start at 1; only the member names are used for lookup here.
        /// </summary>
        firstSlide = 1,
        secondSlide = 2,
        thirdSlide = 3
    }
}
