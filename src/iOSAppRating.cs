/*
 * Empty rating hook: the constructor and RequestReview do nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using DraroLin.AppRatingLanguage;

public class iOSAppRating {

	public iOSAppRating()
	{
	}

	public static void RequestReview()
	{
	}
}
