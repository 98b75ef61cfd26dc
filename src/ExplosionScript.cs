/*
 * Plays a one-shot UI burst animation using LeanTween tweens. Start schedules three phases by
 * method name. A flash and seven shrapnel pieces burst out and are destroyed within a quarter
 * second. Ten icons scatter to fixed local offsets, then fly to a shared target and are destroyed
 * on arrival. Nothing is looped, so each instance plays the sequence once.
 */
using UnityEngine;

public class ExplosionScript : MonoBehaviour
{
	/// <summary>
	/// Each icon is tweened twice: first to a local scatter offset, then toward target, after which
	/// it is destroyed.
	/// </summary>
	public GameObject icon1;
	public GameObject icon2;
	public GameObject icon3;
	public GameObject icon4;
	public GameObject icon5;
	public GameObject icon6;
	public GameObject icon7;
	public GameObject icon8;
	public GameObject icon9;
	public GameObject icon10;
	/// <summary>
	/// Each shrapnel object, like flash, must carry a CanvasGroup, because its alpha is tweened
	/// through that component.
	/// </summary>
	public GameObject shrapnel1;
	public GameObject shrapnel2;
	public GameObject shrapnel3;
	public GameObject shrapnel4;
	public GameObject shrapnel5;
	public GameObject shrapnel6;
	public GameObject shrapnel7;
	/// <summary>
	/// Destination every icon flies to in MoveToTarget.
	/// </summary>
	public Transform target;
	public GameObject flash;

	public void Start ()
	{
		// Invoke looks methods up by their string name, so renaming InitialExplosion, Shrapnel or
		// MoveToTarget silently stops that phase from running.
		Invoke ("InitialExplosion", 0f);
		Invoke ("Shrapnel", 0.0f);
		// The 0.3 s delay matches the scatter: every icon tween in InitialExplosion ends at 0.3 s,
		// including the 0.05 s delay plus 0.25 s ones.
		Invoke ("MoveToTarget", 0.3f);
		if (Config.DEBUG)
			Debug.Log ("Explosion!");
	}
	
	public void InitialExplosion ()
	{

		// The flash fades in over 0.15 s while growing to 20x scale over 0.2 s.
		LeanTween.alphaCanvas (flash.GetComponent<CanvasGroup> (), 1f, 0.15f); 
		LeanTween.scale (flash, new Vector3 (20f, 20f, 20f), 0.2f).setEase (LeanTweenType.easeInOutCubic);
		// The fade-out starts as the fade-in ends and finishes at 0.25 s, when the flash object is
		// destroyed. Tweening flash after that point would fail.
		LeanTween.alphaCanvas (flash.GetComponent<CanvasGroup> (), 0f, 0.1f).setDelay (0.15f).setDestroyOnComplete (true);

		// Offsets are local to each icon's parent, so the same numbers scatter correctly wherever
		// the explosion is placed. Expressions like 0f - 70f are simply -70.
		LeanTween.moveLocalY (icon1, -70f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (icon1, (0f - 70f), 0.3f).setEase (LeanTweenType.easeInOutCubic);

		LeanTween.moveLocalY (icon2, 100f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (icon2, (0f - 70f), 0.3f).setEase (LeanTweenType.easeInOutCubic);

		// Icons 3, 8 and 9 start 0.05 s late but run 0.05 s shorter, so they land at 0.3 s with
		// the rest.
		LeanTween.moveLocalY (icon3, 75f, 0.25f).setEase (LeanTweenType.easeInOutCubic).setDelay (0.05f);
		LeanTween.moveLocalX (icon3, 100f, 0.25f).setEase (LeanTweenType.easeInOutCubic).setDelay (0.05f);
		
		LeanTween.moveLocalY (icon4, -25f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (icon4, 105f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		
		LeanTween.moveLocalY (icon5, 15f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (icon5, 60f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		
		LeanTween.moveLocalY (icon6, (0f - 90f), 0.3f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (icon6, (0f - 90f), 0.3f).setEase (LeanTweenType.easeInOutCubic);
		
		LeanTween.moveLocalY (icon7, 130f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (icon7, 130f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		
		LeanTween.moveLocalY (icon8, (0f - 50f), 0.25f).setEase (LeanTweenType.easeInOutCubic).setDelay (0.05f);
		LeanTween.moveLocalX (icon8, (0f - 40f), 0.25f).setEase (LeanTweenType.easeInOutCubic).setDelay (0.05f);
		
		LeanTween.moveLocalY (icon9, 60f, 0.25f).setEase (LeanTweenType.easeInOutCubic).setDelay (0.05f);
		LeanTween.moveLocalX (icon9, 15f, 0.25f).setEase (LeanTweenType.easeInOutCubic).setDelay (0.05f);
		
		LeanTween.moveLocalY (icon10, 50f, 0.3f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (icon10, (0f - 80f), 0.3f).setEase (LeanTweenType.easeInOutCubic);

	}

	public void MoveToTarget ()
	{

		// Icons leave in three waves, and the first wave arrives 0.8 s after Start (0.3 + 0.5).
		LeanTween.move (icon1, target, 0.5f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.move (icon2, target, 0.5f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.move (icon3, target, 0.5f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		// The second wave arrives at 0.9 s (0.3 + 0.1 + 0.5).
		LeanTween.move (icon4, target, 0.5f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true).setDelay (0.1f);
		LeanTween.move (icon5, target, 0.5f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true).setDelay (0.1f);
		LeanTween.move (icon6, target, 0.5f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true).setDelay (0.1f);
		// The third wave starts later but runs only 0.4 s, so it also arrives at 0.9 s (0.3 + 0.2
		// + 0.4).
		LeanTween.move (icon7, target, 0.4f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true).setDelay (0.2f);
		LeanTween.move (icon8, target, 0.4f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true).setDelay (0.2f);
		LeanTween.move (icon9, target, 0.4f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true).setDelay (0.2f);
		LeanTween.move (icon10, target, 0.4f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true).setDelay (0.2f);

	}

	/// <summary>
	/// Runs at the same moment as InitialExplosion and is fully over after 0.1 s.
	/// </summary>
	public void Shrapnel ()
	{
		LeanTween.moveLocalY (shrapnel1, 117f, 0.1f).setEase (LeanTweenType.easeInOutCubic);
		// Only the X tween destroys the piece. The Y tween has the same 0.1 s length, so both
		// movements reach their end together.
		LeanTween.moveLocalX (shrapnel1, 46.4f, 0.1f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		// The fade runs from 0.05 s to 0.1 s, so the piece is already invisible when it is
		// destroyed.
		LeanTween.alphaCanvas (shrapnel1.GetComponent<CanvasGroup> (), 0f, 0.05f).setDelay (0.05f); 
		
		LeanTween.moveLocalY (shrapnel2, 85.4f, 0.1f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (shrapnel2, -66.4f, 0.1f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.alphaCanvas (shrapnel2.GetComponent<CanvasGroup> (), 0f, 0.05f).setDelay (0.05f); 

		LeanTween.moveLocalY (shrapnel3, 0f, 0.1f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (shrapnel3, -123f, 0.1f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.alphaCanvas (shrapnel3.GetComponent<CanvasGroup> (), 0f, 0.05f).setDelay (0.05f); 
		
		LeanTween.moveLocalY (shrapnel4, (0f - 67f), 0.1f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (shrapnel4, (0f - 64f), 0.1f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.alphaCanvas (shrapnel4.GetComponent<CanvasGroup> (), 0f, 0.05f).setDelay (0.05f); 

		LeanTween.moveLocalY (shrapnel5, (0f - 79.6f), 0.1f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (shrapnel5, 20.8f, 0.1f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.alphaCanvas (shrapnel5.GetComponent<CanvasGroup> (), 0f, 0.05f).setDelay (0.05f); 

		LeanTween.moveLocalY (shrapnel6, (0f - 29.6f), 0.1f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (shrapnel6, 99.2f, 0.1f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.alphaCanvas (shrapnel6.GetComponent<CanvasGroup> (), 0f, 0.05f).setDelay (0.05f); 

		LeanTween.moveLocalY (shrapnel7, 48.4f, 0.1f).setEase (LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX (shrapnel7, 105.2f, 0.1f).setEase (LeanTweenType.easeInOutCubic).setDestroyOnComplete (true);
		LeanTween.alphaCanvas (shrapnel7.GetComponent<CanvasGroup> (), 0f, 0.05f).setDelay (0.05f); 

	}

}
