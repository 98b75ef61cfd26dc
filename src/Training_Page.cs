/*
 * Page that lifts its overlay into the top view while enabled, and on disable destroys it and
 * lowers a raised top bar.
 */
using I2.Loc;
using UnityEngine;

public class Training_Page : TalbeTo
{
	public GameObject uiOverlay;
	private void OnEnable()
	{
		Pro11Helper.SetModalInTopView(uiOverlay, false);
	}

	private void OnDisable()
	{
		if (uiOverlay != null)
			Destroy(uiOverlay);

		// PageManager may already be gone when the page is disabled.
		if(PageManager.Instance != null)
		{
			if (PageManager.Instance.GetTopBar().isTopBarUp)
			{
				PageManager.Instance.GetTopBar().LiftTopBarDown();
			}
		}

	}

	

	public override string GetPageName()
	{
		return ScriptLocalization.Get ("Players/Training/Training");
	}
}
