/*
 * Letterboxes or pillarboxes the attached camera so the rendered area keeps a 16:9 shape. The same
 * adjustment re-runs on every enabled instance whenever the static SetAspect delegate is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class AspectRatioCorrecter : MonoBehaviour
{
	
	public delegate void ResizeListener();
 
	/// <summary>
	/// Each enabled instance adds its SetRatio here and removes it on disable, so invoking
	/// SetAspect re-fits every active camera.
	/// </summary>
	public static ResizeListener SetAspect = null;

	public CanvasScaler canvasScalerForCam;

	public static float savedResolution;

	private void Start()
	{
		SetRatio();
	}

	private void OnEnable()
	{
		SetAspect += SetRatio;
	}

	private void OnDisable()
	{
		SetAspect -= SetRatio;
	}

	/// <summary>
	/// Expects a Camera on the same GameObject. A 1440x1080 screen gives scaleHeight 0.75, so the
	/// camera rect gets height 0.75 and y 0.125. A 2560x1080 screen gives scaleHeight about 1.333,
	/// so the rect gets width 0.75 and x 0.125. At exactly 16:9 the rect fills the screen.
	/// </summary>
	private void SetRatio()
	{
		savedResolution = Screen.height*Screen.width;
		float targetAspect = 16f / 9f;
		float screenAspect = (float)Screen.width / (float)Screen.height;
		float scaleHeight = screenAspect / targetAspect;
		Camera cam = GetComponent<Camera>();
		if (scaleHeight <= 1f)
		{
			if (canvasScalerForCam != null)
			{
				canvasScalerForCam.matchWidthOrHeight = 0f;
			}
			Rect rect = cam.rect;
			rect.width = 1f;
			rect.height = scaleHeight;
			rect.x = 0f;
			rect.y = (1f - scaleHeight) / 2f;
			cam.rect = rect;
		}
		else
		{
			if (canvasScalerForCam != null)
			{
				canvasScalerForCam.matchWidthOrHeight = 100f;
			}
			float scaleWidth = 1f / scaleHeight;
			Rect rect = cam.rect;
			rect.width = scaleWidth;
			rect.height = 1f;
			rect.x = (1f - scaleWidth) / 2f;
			rect.y = 0f;
			cam.rect = rect;
		}
	}
}
