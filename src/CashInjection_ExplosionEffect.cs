using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Burst of cash icons and shrapnel from a start point, then icons fly to the target and the holder
/// deactivates itself.
/// </summary>
public class CashInjection_ExplosionEffect : MonoBehaviour {

	/// <summary>
	/// The tweens index icon 0 to 9 and shrapnel 0 to 6, so the arrays need at least 10 and 7
	/// entries.
	/// </summary>
	public GameObject[] icon;
	public GameObject[] shrapnel;
	public Transform target;
	public GameObject flash;
	public GameObject startPos;

    public void OnEnable() {
        InitialExplosion();
        Shrapnel();
        // Fly-out starts 0.3 s in, when the longest burst tween (0.25 s after a 0.05 s delay) has
        // ended.
        Invoke("MoveToTarget", 0.3f);
    }

    public void InitialExplosion()
    {
		// The flash fades in over 0.15 s and then out over 0.1 s starting at 0.15 s, so it is gone
		// by 0.25 s.
		LeanTween.alphaCanvas(flash.GetComponent<CanvasGroup>(), 1f, 0.15f);
		LeanTween.scale(flash, new Vector3(20f, 20f, 20f),0.2f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.alphaCanvas(flash.GetComponent<CanvasGroup>(), 0f, 0.1f).setDelay(0.15f);

		// Each run first resets position, full opacity and active state, because the last run left
		// them faded and inactive at the target.
		for (int i = 0; i < icon.Length; i++) {
			icon[i].transform.localPosition = startPos.transform.localPosition;
			icon[i].GetComponent<Image>().color = new Vector4(1,1,1,1);
			icon[i].SetActive(true);
		}

		for(int i = 0; i < shrapnel.Length; i++){
			shrapnel[i].transform.localPosition = startPos.transform.localPosition;
			shrapnel[i].GetComponent<Image>().color = new Vector4(1,1,1,1);
			shrapnel[i].SetActive(true);
		}
		//Cash - 1
		LeanTween.moveLocalY(icon[0], -70f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(icon[0], -70f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		//Cash - 2
		LeanTween.moveLocalY(icon[1],  100f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(icon[1], -70f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		//Cash - 3
		LeanTween.moveLocalY(icon[2], 75f, 0.25f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.05f);
		LeanTween.moveLocalX(icon[2], 100f, 0.25f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.05f);
		//Cash - 4
		LeanTween.moveLocalY(icon[3], -25f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(icon[3], 105f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		//Cash - 5
		LeanTween.moveLocalY(icon[4], 15f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(icon[4], 60f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		//Cash - 6
		LeanTween.moveLocalY(icon[5], -90f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(icon[5], -90f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		//Cash - 7
		LeanTween.moveLocalY(icon[6], 130f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(icon[6], 130f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		//Cash - 8
		LeanTween.moveLocalY(icon[7], -50f, 0.25f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.05f);
		LeanTween.moveLocalX(icon[7], -40f, 0.25f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.05f);
		//Cash - 9
		LeanTween.moveLocalY(icon[8], 60f, 0.25f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.05f);
		LeanTween.moveLocalX(icon[8], 15f, 0.25f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.05f);
		//Cash -10
		LeanTween.moveLocalY(icon[9], 50f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(icon[9], -80f, 0.3f).setEase(LeanTweenType.easeInOutCubic);
	}

	public void MoveToTarget()
	{
		// Icons leave in three waves: 0 and 1 at once, 2 and 3 after 0.1 s, the rest after 0.2 s
		// with a shorter 0.4 s flight so all arrive near 0.6 s.
		for (int i = 0; i < icon.Length; i++) {
			if (i < 2) 
			{
				LeanTween.move(icon[i], target, 0.5f).setEase(LeanTweenType.easeInOutCubic);
				LeanTween.color(icon[i].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.5f);
			} 
			else if(i >= 2 && i < 4)
			{
				LeanTween.move(icon[i], target, 0.5f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.1f);
				LeanTween.color(icon[i].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.5f);
			} 
			else 
			{
				LeanTween.move(icon[i], target, 0.4f).setEase(LeanTweenType.easeInOutCubic).setDelay(0.2f);
				LeanTween.color(icon[i].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.4f);
			}
		}

		// Objects hide at 0.5 s, before the 0.1 s fade finishes; the holder switches off 0.03 s
		// later, so the next enable replays the whole effect.
		Invoke("HideObjects", 0.5f);
		Invoke("HideExplosionHolder", 0.53f);
	}

    public void Shrapnel()
	{
		// Shrapnel moves out in 0.1 s and fades from 0.05 s, so it is gone before the icons fly.
		LeanTween.moveLocalY(shrapnel[0], 117f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(shrapnel[0], 46.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.color(shrapnel[0].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.05f);


        LeanTween.moveLocalY(shrapnel[1], 85.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(shrapnel[1], -66.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.color(shrapnel[1].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.05f);


        LeanTween.moveLocalY(shrapnel[2], 0f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(shrapnel[2], -123f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.color(shrapnel[2].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.05f);


        LeanTween.moveLocalY(shrapnel[3], -67f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(shrapnel[3], -64f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.color(shrapnel[3].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.05f);


        LeanTween.moveLocalY(shrapnel[4], -79.6f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(shrapnel[4], 20.8f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.color(shrapnel[4].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.05f);


        LeanTween.moveLocalY(shrapnel[5], -29.6f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(shrapnel[5], 99.2f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.color(shrapnel[5].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.05f);


        LeanTween.moveLocalY(shrapnel[6], 48.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.moveLocalX(shrapnel[6], 105.2f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
		LeanTween.color(shrapnel[6].GetComponent<RectTransform>(), new Vector4(1,1,1,0), 0.1f).setDelay(0.05f);
	}

	void HideObjects()
	{
		for (int i = 0; i < icon.Length; i++) {
			icon [i].SetActive (false);
		}

		for (int i = 0; i < shrapnel.Length; i++) {
			shrapnel [i].SetActive (false);
		}
	}

	void HideExplosionHolder()
	{
		this.gameObject.SetActive(false);
	}
}
