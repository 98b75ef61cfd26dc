/*
 * Page indicator: a row of dots with left and right buttons that step a shared activeDot index,
 * wrap at both ends, whiten the current dot and report the index through OnCarouselMove.
 * SetCarousel must run before the buttons are used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Carousel : MonoBehaviour 
{
	public Image image_Dot;

	public MainButton button_Left;
	public MainButton button_Right;

	public Transform panel_Center;

	private int activeDot = 0;
	private List<Image> dots = new List<Image>();

	public delegate void OnCarouselMoveDelegate(int selection);
	public OnCarouselMoveDelegate OnCarouselMove;

	public void SetCarousel(int count)
	{
		button_Left.gameObject.SetActive (count > 1);
		button_Right.gameObject.SetActive (count > 1);

		MakeDots (count);

		button_Left.ButtonClick = () => 
		{
			// Wraps around: with three dots, left from 0 gives 2 and right from 2 gives 0.
			activeDot--;
			if (activeDot < 0)
			{
				activeDot = dots.Count  - 1;
			}
		
			UpdateDots(activeDot);
			OnCarouselMove(activeDot);
		};

		button_Right.ButtonClick = () => 
		{
			activeDot++;
			if (activeDot > dots.Count - 1)
			{
				activeDot = 0;
			}
			UpdateDots(activeDot);
			OnCarouselMove(activeDot);
		};
	}

	private void MakeDots(int count)
	{
		// Below two pages the template dot is hidden and the list stays empty. Otherwise the
		// template becomes dot 0 and count - 1 dimmed clones follow it.
		if (count < 2)
		{
			image_Dot.gameObject.SetActive(false);
			return;
		}

		dots.Add(image_Dot);
		for (int i = 0; i < count - 1; i++)
		{
			Image dot = GameObject.Instantiate<Image>(image_Dot);
			dot.color = ColorSwatches.BGDarkZebraLightOverlay;
			UtilityFunctions.SetGameObjectParent(dot.transform, panel_Center);
			dots.Add(dot);
		}
	}

	private void UpdateDots(int selection)
	{
		for (int i = 0; i < dots.Count; i++)
		{
			Image dot = dots[i];

			if (selection == i)
			{
				dot.color = ColorSwatches.BGWhite;				
			}
			else
			{
				dot.color = ColorSwatches.BGDarkZebraLightOverlay;
			}
		}
	}
}
