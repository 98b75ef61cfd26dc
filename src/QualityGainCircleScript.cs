/*
 * Plays a one-shot highlight: the circle's CanvasGroup fades in while the flare spins a turn and a
 * half, fades in, then fades out. OnEnable plays it automatically unless playOnlyViaActiveCall is
 * set, StartParticle plays it on demand, and ResetSkillGainEffects cancels tweens, restores alpha
 * and rotation and deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityGainCircleScript : MonoBehaviour {
public GameObject flareEffect;
bool hasBeenActivated;
public bool playOnlyOnce;
public bool playOnlyViaActiveCall;
/// <summary>
/// Counts automatic plays and is never reset, so with playOnlyOnce the effect plays on the first
/// enable only: the count goes from 0 to 1, and later enables skip.
/// </summary>
int playAmount;
	public void OnEnable(){
	if (!playOnlyViaActiveCall)
			if (hasBeenActivated == false && playOnlyOnce == false || hasBeenActivated == false && playOnlyOnce == true && playAmount <= 0) {
			playAmount=playAmount+1;

			LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup> (), 1, 0.2f).setEase(LeanTweenType.easeInSine);

			LeanTween.rotateLocal (flareEffect, new Vector3 (0, 0, 540), 0.6f);
			// hasBeenActivated becomes true only when this 0.4 s fade-in finishes, so calls made
			// before then can start the effect again.
			LeanTween.alphaCanvas(flareEffect.gameObject.GetComponent<CanvasGroup> (), 1, 0.4f).setEase(LeanTweenType.easeInSine).onComplete=()=>{
				LeanTween.alphaCanvas(flareEffect.gameObject.GetComponent<CanvasGroup> (), 0, 0.2f).setEase(LeanTweenType.easeInSine);
				hasBeenActivated=true;	
			};
			}
	}
	public void StartParticle ()
	{
		if(hasBeenActivated==false){
			LeanTween.alphaCanvas(gameObject.GetComponent<CanvasGroup> (), 1, 0.2f).setEase(LeanTweenType.easeInSine);
			
			LeanTween.rotateLocal (flareEffect, new Vector3 (0, 0, 540), 0.6f);
			LeanTween.alphaCanvas(flareEffect.gameObject.GetComponent<CanvasGroup> (), 1, 0.4f).setEase(LeanTweenType.easeInSine).onComplete=()=>{
				LeanTween.alphaCanvas(flareEffect.gameObject.GetComponent<CanvasGroup> (), 0, 0.2f).setEase(LeanTweenType.easeInSine);
				hasBeenActivated=true;	
			};
			}
		 }
	public void OnDisable(){
		hasBeenActivated = false;
	ResetSkillGainEffects ();
	}
	
	public void ResetSkillGainEffects(){
		// Stops Invoke calls and cancels running LeanTween tweens on the circle and flare.
		CancelInvoke ();
		LeanTween.cancel (gameObject);
		LeanTween.cancel (flareEffect);
		gameObject.GetComponent<CanvasGroup>().alpha=0;
		flareEffect.transform.eulerAngles=Vector3.zero;
		hasBeenActivated = false;	
		gameObject.SetActive (false);
	}
}
