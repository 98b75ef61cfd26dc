/*
 * Maps slide names to slides for the offers page: only the name OFFERS resolves, to offersSlide,
 * and the page reports an empty name.
 */
using UnityEngine;
using TMPro;
using System;

public class Offers_Page : TalbeTo
{
	[Header("Slides")]
	public Slide offersSlide;

	public enum Slides
	{
		OFFERS = 1
	}

	public override String GetPageName ()
	{
		return String.Empty;
	}

	public override Slide GetSlide (string name)
	{
		Slides slide = UtilityFunctions.EnumUtils.Parse<Slides>(name).Value;

		switch (slide) {
		case Slides.OFFERS:
				return offersSlide;

		default:
			break;
		}

		return null;
	}
}
