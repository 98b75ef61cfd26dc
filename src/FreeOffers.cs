/*
 * Shows a localized offers page whose content holder slides in from the left each time it is
 * enabled, and logs the video and task button presses when Config.DEBUG is set. On enable, the
 * holder is placed at the stored position, shifted 1280 units left, then tweened to local x 0 over
 * 0.15 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class FreeOffers : TalbeTo
{
	#region Members
	[Header("Main Windows")]
	public GameObject headlineText;
    public GameObject specialOffers;
    public GameObject videoObjects;
    public RectTransform objectHolder;

    [Header("Frames")]
    public GameObject frame;
    public GameObject header;
    public GameObject divider;

    private Vector3 objectHolderPosition;
	#endregion

	#region Unity Calls
	public override string GetPageName()
	{
		return ScriptLocalization.Get("Page Headers/Free Offers");
	}
	void OnEnable()
	{
        ApplyStoredPosition();
        HideGUI();

		// The reset comes after the slide starts, so the start offset above uses the value held
		// before this reset.
		objectHolderPosition = new Vector3();
	}
	void OnDisable()
	{
    }
	#endregion

	#region Sliding Menu
	private void ApplyStoredPosition()
    {
        objectHolder.localPosition = objectHolderPosition;
    }

    private void HideGUI()
    {
        objectHolder.localScale = Vector3.zero;
        // For example, with a stored position of (0,0,0) the holder starts at x -1280, and
        // ShowGUI's tween brings it back to 0.
        objectHolder.transform.localPosition = new Vector3(objectHolderPosition.x - 1280, objectHolderPosition.y, objectHolderPosition.z);
        ShowGUI();
    }

    private void ShowGUI()
    {
        objectHolder.localScale = Vector3.one;
        LeanTween.moveLocalX(objectHolder.gameObject, 0, 0.15f);
    }
    #endregion

    #region Onclick Functions
    public void WatchVideo()
    {
		if(Config.DEBUG)
			Debug.Log("watch video");
    }

    public void CompleteTasks()
    {
        if (Config.DEBUG)
            Debug.Log("complete tasks");
    }
    #endregion

}
