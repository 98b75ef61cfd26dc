/*
 * Rocks a shirt about its Y axis forever from Start, toward 190 degrees for the right shirt or 170
 * otherwise, so it swings around facing 180. RotateToCenter stops the swing and eases the shirt to
 * 180 in half a second.
 */
using UnityEngine;

public class MatchPreAnimation_ShirtRotate : MonoBehaviour {

	public bool rightShirt;
	
	void Start ()
	{
		
		if ( rightShirt ) {
			LeanTween.rotateY( this.gameObject, 190, 5f ).setLoopPingPong( -1 ).setEase( LeanTweenType.easeInOutSine );
		} else {
			LeanTween.rotateY( this.gameObject, 170, 5f ).setLoopPingPong( -1 ).setEase( LeanTweenType.easeInOutSine );
		}
	}
	
	public void RotateToCenter()
	{
		// The endless ping-pong tween has to be cancelled first, or it would keep fighting the
		// centering tween.
		LeanTween.cancel( this.gameObject );
		LeanTween.rotateY( this.gameObject, 180, 0.5f ).setEase( LeanTweenType.easeInOutSine );
	}
}
