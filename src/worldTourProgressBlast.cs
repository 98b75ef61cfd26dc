/*
 * Moves a plane icon along a horizontal travel bar while tweening the "_Progress" float on two UI
 * materials and playing the holder's "travelBarAnimation". Start caches both materials, and the
 * tween callbacks write to those cached materials. CalculateFlightRange must run after
 * countryCount is set and before click or instantFlight, because both step the plane by
 * flightRange. FlyToTheEnd and EnablePlaneAtEnd place the plane at x 575, and ResetPlane returns
 * it to x -575.7.
 */
using UnityEngine;
using UnityEngine.UI;

public class worldTourProgressBlast : MonoBehaviour {

	public GameObject holder;
	public GameObject planeHolder;
	public GameObject bars;
	public GameObject degrees;
	public GameObject plane;

	public int countryCount;
	private Material barsMat;
	private Material degreesMat;

	public int flightRange;

	void Start () {
		barsMat = bars.GetComponent<Image>().material;
		degreesMat = degrees.GetComponent<Image>().material;
	}

	public void CalculateFlightRange(){
		// countryCount must be non-zero. Truncation drops the remainder, e.g. 10 countries gives
		// 73, so ten steps cover 730 rather than 737.
		flightRange = (int)(737f/countryCount);
	}

	void UpdateBarsMaterial (float value) {
		barsMat.SetFloat("_Progress", value);
	}

	void UpdateDegreesMaterial (float value) {
		degreesMat.SetFloat("_Progress", value);
	}

	public void EnablePlane(){
		planeHolder.SetActive(true);
	}

	public void EnablePlaneAtEnd(){
		planeHolder.SetActive(true);
		planeHolder.GetComponent<RectTransform>().anchoredPosition=new Vector3(575,planeHolder.GetComponent<RectTransform>().anchoredPosition.y);
	}

	public void instantFlight(int countriesFlown){
		// The position moves relative to where the plane is, but the material values are set
		// outright. For example, 3 countries gives -120 and 6, regardless of their previous
		// values.
		float newX = planeHolder.GetComponent<RectTransform>().anchoredPosition.x + flightRange*countriesFlown;
		planeHolder.GetComponent<RectTransform>().anchoredPosition= new Vector2(newX,planeHolder.GetComponent<RectTransform>().anchoredPosition.y);
		UpdateBarsMaterial(-40*countriesFlown);
		UpdateDegreesMaterial(2*countriesFlown);
		planeHolder.SetActive(true);
	}

	public void click(){
		planeHolder.SetActive(true);
		// Both tweens start from 0, so the material values snap to 0 before easing to -40 and 2
		// over the same 3 seconds as the plane move.
		LeanTween.value(gameObject,0,-40,3).setEase(LeanTweenType.easeInOutCirc).setOnUpdate(UpdateBarsMaterial);
		LeanTween.value(gameObject,0,2,3).setEase(LeanTweenType.easeInOutCirc).setOnUpdate(UpdateDegreesMaterial);
		float tempPlaneX = planeHolder.GetComponent<RectTransform>().anchoredPosition.x;
		float moveX = tempPlaneX + flightRange;
		LeanTween.moveX(planeHolder.GetComponent<RectTransform>(),moveX,3.0f);
		holder.GetComponent<Animator>().Play("travelBarAnimation");


	}

	public void FlyToTheEnd(){
		planeHolder.SetActive(true);
		LeanTween.value(gameObject,0,-40,3).setEase(LeanTweenType.easeInOutCirc).setOnUpdate(UpdateBarsMaterial);
		LeanTween.value(gameObject,0,2,3).setEase(LeanTweenType.easeInOutCirc).setOnUpdate(UpdateDegreesMaterial);
		// Adding this offset back to x makes moveX exactly 575, whatever the start position.
		float offsetToEnd = 575 - planeHolder.GetComponent<RectTransform>().anchoredPosition.x;
		float moveX = planeHolder.GetComponent<RectTransform>().anchoredPosition.x + offsetToEnd;
		LeanTween.moveX(planeHolder.GetComponent<RectTransform>(),moveX,3.0f);
		holder.GetComponent<Animator>().Play("travelBarAnimation");
	}

	public void ResetPlane(){
		planeHolder.SetActive(true);
		LeanTween.value(gameObject,0,40,3).setEase(LeanTweenType.easeInOutCirc).setOnUpdate(UpdateBarsMaterial);
		LeanTween.value(gameObject,0,-2,3).setEase(LeanTweenType.easeInOutCirc).setOnUpdate(UpdateDegreesMaterial);
		holder.GetComponent<Animator>().Play("travelBarAnimation");
		// Flips the plane to face the return direction. The delayed flip back at 3 seconds matches
		// the 3-second move.
		LeanTween.scaleX(planeHolder,-1,0.2f);
		LeanTween.moveX(planeHolder.GetComponent<RectTransform>(),-575.7f,3.0f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.scaleX(planeHolder,1,0.2f).setDelay(3f);
	}
}
