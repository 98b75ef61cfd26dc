using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Letterboxes or pillarboxes this camera to 16:9.
/// </summary>
public class AspectRatioCorrecter : MonoBehaviour
{
	
	public delegate void ResizeListener();
 
	/// <summary>
	/// Invoking SetAspect re-fits every enabled instance.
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

	private void SetRatio()
	{
		savedResolution = Screen.height*Screen.width;
		float num = 16f / 9f;
		float num2 = (float)Screen.width / (float)Screen.height;
		// This is the screen aspect divided by 16:9. A 4:3 screen gives 0.75: full width, height
		// 0.75 and y 0.125. A 21:9 screen gives 1.3125: width about 0.762 and x about 0.119.
		float num3 = num2 / num;
		Camera component = GetComponent<Camera>();
		if (num3 <= 1f)
		{
			if (canvasScalerForCam != null)
			{
				canvasScalerForCam.matchWidthOrHeight = 0f;
			}
			Rect rect = component.rect;
			rect.width = 1f;
			rect.height = num3;
			rect.x = 0f;
			rect.y = (1f - num3) / 2f;
			component.rect = rect;
		}
		else
		{
			if (canvasScalerForCam != null)
			{
				canvasScalerForCam.matchWidthOrHeight = 100f;
			}
			float num4 = 1f / num3;
			Rect rect2 = component.rect;
			rect2.width = num4;
			rect2.height = 1f;
			rect2.x = (1f - num4) / 2f;
			rect2.y = 0f;
			component.rect = rect2;
		}
	}
}
