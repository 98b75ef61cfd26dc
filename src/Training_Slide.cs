/*
 * Daily training screen. OnShow binds the start button and renders, which hides the loading
 * overlay and slides the frames in after 0.1 s. Pressing start shows the loading overlay and posts
 * a training request. The reply is handed to a new stats overlay placed in the top view.
 */
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using UnityEngine;


/// <summary>
/// Daily training slide.
/// </summary>
public class Training_Slide : Slide
{
    [Header("Mini Game")]
    private GameObject miniGameDribble;

    [Header("Background")]
    public RectTransform frames;
    private Vector3 framePosition;

    [Header("Button")]
    public MainButton startDailyTrainingMainButton;
    public RectTransform startDailyTraining;

    [Header("Overlay")]
    public GameObject statsOverviewObject;

    public override string GetSlideName()
    {
        return string.Empty;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnShow()
    {
        startDailyTrainingMainButton.ButtonClick = () => StartDailyTraining();
        Render();
    }

    private void Render()
    {
        startDailyTraining.gameObject.SetActive(true);

        HideLoadingOverlay();
        startDailyTraining.localScale = Vector3.one;
        // Invoked by name, so the string must stay in step with the method name.
        Invoke("AnimatePageIn", 0.1f);
    }

    private void HideGUI()
    {
        frames.localScale = Vector3.zero;
        frames.transform.localPosition = new Vector3(framePosition.x - 1280f, framePosition.y, framePosition.z);
    }

    private void AnimatePageIn()
    {
        // Full scale is restored first so that the slide to framePosition.x over 0.1 s is visible.
        frames.localScale = Vector3.one;
        LeanTween.moveLocalX(frames.gameObject, framePosition.x, 0.1f);
    }

    private void StartDailyTraining()
    {
        ShowLoadingOverlay(true);

        // Both values go in the form body as strings.
        var postData = new System.Collections.Generic.Dictionary<string, string>()
        {
            { "camp_id", "0" },
            { "minigame", "100" }
        };

        APICallManager.Instance.Post(postData, "training/use-training-camp", OnMiniGameDataSuccess);
    }

    private void OnMiniGameDataSuccess(JObject data)
    {
        GameObject statsOverview = Instantiate(statsOverviewObject);
        // overlayData is assigned before StartOverlay runs with a 0 delay.
        statsOverview.GetComponent<StatOverlayScript>().overlayData = data;
        Pro11Helper.SetModalInTopView(statsOverview, true);
        statsOverview.GetComponent<StatOverlayScript>().StartOverlay(0f);
        // The loading overlay shown in StartDailyTraining stays up until this success callback
        // runs.
        HideLoadingOverlay();
    }
}
