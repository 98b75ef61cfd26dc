/*
 * Names the league page and maps slide names to its four slide fields.
 */
using UnityEngine;

public class League_Page : TalbeTo
{
	public enum Slides
	{
		firstSlide = 1,
		secondSlide = 2,
		thirdSlide = 3,
		fourthslide = 4
	}

	[Header("Slides")]
	public Slide slide1;
	public Slide slide2;
	public Slide slide3;
	public Slide slide4;

	public override string GetPageName()
	{
		return I2.Loc.ScriptLocalization.Get("Tournaments/TourneyNames/League");
	}

	public override Slide GetSlide(string name)
	{
		// The name is parsed as a Slides member, so "secondSlide" returns slide2; any value
		// outside the four cases returns null.
		switch (UtilityFunctions.EnumUtils.Parse<Slides>(name).Value)
		{
			case Slides.firstSlide:
				return slide1;
			case Slides.secondSlide:
				return slide2;
			case Slides.thirdSlide:
				return slide3;
			case Slides.fourthslide:
				return slide4;
		}
		return null;
	}
}
