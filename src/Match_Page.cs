/*
 * Hosts the match centre page: it maps slide names to the five slides and drives them from a
 * MatchController on the same object. Start reads the match id and tutorial flag from the page
 * options, wires the controller's callbacks to this page, and asks the controller to load the
 * match. The controller then calls back to show the finale countdown, the intro animation, the
 * filled slides at kick-off, and the report at the end. A static reload counter on MatchController
 * is shared by every stall check.
 */
using Privelia;
using System.Collections;
using UnityEngine;
using System;
using System.Reflection;

public class Match_Page : TalbeTo
{
	public enum Slides
	{
		MATCH, PLAYERS, INFO, STATS, REPORT
	}

	public const string OPTS_MATCH_ID_LONG = "matchId";
	public const string OPTS_MATCH_IS_TUT = "isTutorial";

	[Header("Slide")]
	public Match_Slide matchSlide;
	public MatchInfo_Slide matchInfoSlide;
	public Match_Players_Slide playersSlide;
	public Match_Report_Slide matchReportSlide;
	public Match_Stats_Slide matchStatsSlide;
	public MatchBar bar;
    public MatchPreAnimation preAnimation;
    public GameObject FinalePrepared;
    public GameObject NodeServerError;
    public GameObject ReliveTextHolder;
    public GameObject SkipErrorTextHolder;
    public TMPro.TextMeshProUGUI SkipErrorText;
    public GameObject tempObj;
    MatchController _matchController;

    public override string GetPageName()
	{
		return I2.Loc.ScriptLocalization.Get("Matches/Match Center");
	}

	public override Slide GetSlide(string name)
	{
		switch (UtilityFunctions.EnumUtils.Parse<Slides>(name).Value)
		{
			case Slides.MATCH:
				return matchSlide;
			case Slides.PLAYERS:
				return playersSlide;
			case Slides.INFO:
				return matchInfoSlide;
			case Slides.STATS:
				return matchStatsSlide;
			case Slides.REPORT:
				return matchReportSlide;
		}

		return null;
	}

	/// <summary>
	/// The report slide stays hidden until the controller raises OnEndMatch, which makes
	/// ShowReportSlideAgain show it again.
	/// </summary>
	protected override void OnShow()
	{
		PageManager.BlockSliding(false);
		HideSlide(matchReportSlide);
	}
    
    /// <summary>
    /// Pairs with the subscription made in Start.
    /// </summary>
    public void OnDisable()
    {
        if (_matchController != null)
        {
            _matchController.OnEndMatch -= ShowReportSlideAgain;
        }
    }

	IEnumerator Start()
	{
        PageOptions opts = PageManager.Instance.GetPageOptions();
        
		long matchId = opts.GetLong(OPTS_MATCH_ID_LONG, 0);
		bool isTutorial = opts.GetInt(OPTS_MATCH_IS_TUT, 0) > 0;

        _matchController = GetComponent<MatchController>();
        _matchController.OnEndMatch += ShowReportSlideAgain;

        // For tutorials, the MatchController component is replaced by a TutorialMatchController.
        // Public field values are copied into a plain intermediate instance, the original
        // component is destroyed, and the values are then copied onto a newly added component. Any
        // field that fails to copy is logged and skipped.
        if (isTutorial)
        {
            TutorialMatchController copy = new TutorialMatchController();
            System.Type type = _matchController.GetType();
            FieldInfo[] fields = type.GetFields();

            foreach (var field in fields)
            {
                try
                {
                    field.SetValue(copy, field.GetValue(_matchController));
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }

            Destroy((MonoBehaviour)_matchController);

            TutorialMatchController tutCon = gameObject.AddComponent<TutorialMatchController>();

            foreach (var field in fields)
            {
                try
                {
                    field.SetValue(tutCon, field.GetValue(copy));
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }

            _matchController = tutCon;

            // The callbacks are wired after the swap so they land on the tutorial controller.
            // Plain assignment replaces any earlier handler, while OnEndMatch and OnFinaleWait are
            // added to.
            _matchController.OnMatchLoadSkipAnim = SkipAnim;
            _matchController.OnMatchLoad = ShowAnim;
            _matchController.OnMatchAvailable = MatchAvailable;
            _matchController.OnMatchStart = SetPages;
            _matchController.OnEndMatch += RemoveMatchSlide;
            _matchController.OnFinaleWait += MatchFinalePrepared;
            _matchController.OnNodeError = PopNodeError;
            _matchController.OnRelive = OnRelive;
            _matchController.OnSkipError = OnSkipError;

            // With page data present, the hand-over waits one frame; without it, the tutorial
            // starts on this frame with null data.
            if (opts.Data != null)
            {
                yield return null;
                tutCon.InitTutMatch(opts.Data);
            }
            else
            {
                tutCon.InitTutMatch(null);
            }
        }
        else
        {
            _matchController.OnMatchLoadSkipAnim = SkipAnim;
            _matchController.OnMatchLoad = ShowAnim;
            _matchController.OnMatchAvailable = MatchAvailable;
            _matchController.OnMatchStart = SetPages;
            _matchController.OnEndMatch += RemoveMatchSlide;
            _matchController.OnFinaleWait += MatchFinalePrepared;
            _matchController.OnNodeError = PopNodeError;
            _matchController.OnRelive = OnRelive;
            _matchController.OnSkipError = OnSkipError;
        }

        // Regular matches load from the page data when it is present, again after one frame, or
        // otherwise by id alone; a missing id option is read as 0.
        if (!isTutorial)
        {
            if (opts.Data != null)
            {
                yield return null;
                _matchController.SetMatch(opts.Data, matchId);
            }
            else
            {
                _matchController.SetMatch(matchId);
            }
        }

        // Subscribed only after the match load has been requested, and removed in OnDestroy.
        PageManager.Instance.OnSwipeStarted += CheckOnSwipe;
    }

    void ShowReportSlideAgain()
    {
        ShowSlide(matchReportSlide);
    }

    /// <summary>
    /// A rightward swipe while the match slide is visible ends any running effect on the
    /// controller's effects presenter.
    /// </summary>
    void CheckOnSwipe(bool swipeRight)
    {
        if (matchSlide.IsVisible && swipeRight && _matchController.effectsPresenter != null)
        {
            _matchController.effectsPresenter.EndEffect();
        }
    }

    void RemoveMatchSlide()
    {
        if((this) == null)
        {
            return;
        }
    }

    /// <summary>
    /// The error banner stays up for five seconds; each call starts its own hide timer, so the
    /// earliest timer hides it.
    /// </summary>
    void PopNodeError()
    {
        Debug.Log("POP NODE ERROR");
        NodeServerError.SetActive(true);
        StartCoroutine(HideNodeError());
    }

    IEnumerator HideNodeError()
    {
        Debug.Log("HIDE NODE ERROR 1");
        yield return new WaitForSeconds(5);
        NodeServerError.SetActive(false);
    }

    /// <summary>
    /// The holder is active only while it is cloned, so the single cached clone starts active; the
    /// template is then hidden again and the clone is moved to the effect layer. Later skip errors
    /// reuse that clone and only change its text, and an unlisted reason keeps the previous text.
    /// HideOnSkip takes the clone off the effect layer after five seconds.
    /// </summary>
    void OnSkipError(MatchController.MatchSkip skipError)
    {
        SkipErrorTextHolder.SetActive(true);
        if (tempObj == null)
        {
            tempObj = Instantiate(SkipErrorTextHolder, SkipErrorTextHolder.transform);
            tempObj.transform.localPosition = new Vector3(0, 0);
        }
        SkipErrorTextHolder.SetActive(false);
        PageManager.Instance.MoveObjectToEffectLayer(tempObj);

        switch (skipError)
        {
            case MatchController.MatchSkip.BOOSTERORSUB :
                tempObj.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = I2.Loc.ScriptLocalization.Get("Matches/skip_block_tactical");
                break;
            case MatchController.MatchSkip.BOTHONLINE:
                tempObj.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = I2.Loc.ScriptLocalization.Get("Matches/skip_block_online");
                break;

            case MatchController.MatchSkip.NOTSTARTER:
                tempObj.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = I2.Loc.ScriptLocalization.Get("Matches/skip_block_notstarter");
                break;

            case MatchController.MatchSkip.ORDERINPROGRESS:
                tempObj.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = I2.Loc.ScriptLocalization.Get("Matches/MatchText/manager_changes1");
                break;

            default: 
                break;
        }

        StartCoroutine(HideOnSkip());
    }

    IEnumerator HideOnSkip()
    {
        yield return new WaitForSeconds(5);
        if (tempObj != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(tempObj);
        }
    }

    void OnRelive()
    {
        Debug.Log("POP ONRELIVE");
        ReliveTextHolder.SetActive(true);
        StartCoroutine(HideOnRelive());
    }

    IEnumerator HideOnRelive()
    {
        Debug.Log("HIDE ONRELIVE 1");
        yield return new WaitForSeconds(5);
        ReliveTextHolder.SetActive(false);
        Debug.Log("HIDE ONRELIVE 2");
    }

    /// <summary>
    /// Called on OnFinaleWait. It passes the controller's current match id so the countdown panel
    /// can start that match itself when it reaches zero.
    /// </summary>
    void MatchFinalePrepared(Club home, Club away, long timeToStart)
    {
        FinalePrepared.GetComponent<MatchFinalePreparation>().SetupFinale(home, away, timeToStart, _matchController.matchId, _matchController);
        FinalePrepared.SetActive(true);
    }

    /// <summary>
    /// Unlike ShowAnim, this clears OnMatchLoad, so the controller no longer calls ShowAnim once a
    /// match becomes available.
    /// </summary>
    void MatchAvailable(Club home, Club away)
    {
        FinalePrepared.SetActive(false);
        preAnimation.gameObject.SetActive(true);

        preAnimation.SetTShirtsForMatchIntro(home, away, _matchController);

        StartCoroutine(StartStallCheckTimer());
        _matchController.OnMatchLoad = null;
    }

    void ShowAnim(Club home, Club away)
    {
        FinalePrepared.SetActive(false);
        preAnimation.gameObject.SetActive(true);
        
		preAnimation.SetTShirtsForMatchIntro(home, away, _matchController);
        StartCoroutine(StartStallCheckTimer());
    }

    /// <summary>
    /// Guards against a stalled load. Because reloadTime is static, the delay grows across calls.
    /// Traced from 8, the waits are 8 s, then 13, then 18; each time, if loading is still running
    /// and the match is live or the load API has not returned, a log is sent and the redirect page
    /// opens for the same match id. A call that finds 23 resets the value to 8 and does nothing
    /// else.
    /// </summary>
    public IEnumerator StartStallCheckTimer()
    {
        _matchController.loadMatchRunning = true;
      
        if (MatchController.reloadTime <= 18)
        {
            yield return new WaitForSeconds(MatchController.reloadTime);
            MatchController.reloadTime += 5;
            if (_matchController.loadMatchRunning)
            {
                if (_matchController.matchRunningType == MatchController.MatchRunningType.LIVEMATCH || _matchController.loadAPICallReturned == false)
                {
                    string wsState = _matchController._con.LiveMatchGetConnectionState();
                    bool apiSuccess = _matchController.loadAPICallReturned;
                    string matchDetails = "API call returned success: " + apiSuccess +
                               "\nWebSocket state: " + wsState +
                               "\nWS subscribe : " + _matchController.loadWSSubscribeReceied +
                               "\nRunning type : " + _matchController.matchRunningType +
                               "\nMatch id: " + _matchController.matchId;
                    AppManager.SendErrorLogSimple("MATCH RELOAD", matchDetails);
                    PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance(OPTS_MATCH_ID_LONG, _matchController.matchId), false);
                }
            }
        }
        else
        {
            MatchController.reloadTime = 8;
            yield break;
        }
    }

    /// <summary>
    /// Used when the intro is skipped: the shirts are placed at once, three atmosphere clips are
    /// faded out, and the stall check still runs.
    /// </summary>
    void SkipAnim(Club home, Club away)
    {
        preAnimation.gameObject.SetActive(true);
        preAnimation.ShowShirtsInFinalPositionWithoutAnimation(home, away, _matchController);

        SoundManager.Instance.PlayClipWithFadeOut(SoundManager.Instance.SoundSource, SoundManager.Instance.soundConfig.matchNoChanceAtmosphere.clips[1], 0.4f, 3f, 2f);
        SoundManager.Instance.PlayClipWithFadeOut(SoundManager.Instance.SoundSource, SoundManager.Instance.soundConfig.matchNoChanceAtmosphere.clips[4], 0.4f, 3f, 2f);
        SoundManager.Instance.PlayClipWithFadeOut(SoundManager.Instance.SoundSource, SoundManager.Instance.soundConfig.matchNoChanceAtmosphere.clips[3], 0.4f, 3f, 2f, 1f);

        StartCoroutine(StartStallCheckTimer());
    }

    /// <summary>
    /// Called at match start. A forfeit shows only the match slide, removes the other four, ends
    /// the intro with a delay and never calls Play. Otherwise each assigned slide is filled before
    /// Play starts the match and the intro ends.
    /// </summary>
    void SetPages()
    {
        FinalePrepared.SetActive(false);
        bar.SetMatchBar(_matchController);

        if (_matchController.forfeit)
        {
            if (matchSlide != null)
            {
                matchSlide.gameObject.SetActive(true);
                matchSlide.OnData(_matchController);
            }
            RemoveSlides(matchInfoSlide, playersSlide, matchStatsSlide, matchReportSlide);
            preAnimation.EndAnimationDelay();
            return;
        }

        if (matchSlide != null)
        {
            matchSlide.gameObject.SetActive(true);
            matchSlide.OnData(_matchController);
        }

        if (matchInfoSlide != null)
        {
            matchInfoSlide.gameObject.SetActive(true);
            matchInfoSlide.OnData(_matchController);
        }

        if (playersSlide != null)
        {
            playersSlide.gameObject.SetActive(true);
            playersSlide.OnData(_matchController);
        }

        if (matchStatsSlide != null)
        {
            matchStatsSlide.gameObject.SetActive(true);
            matchStatsSlide.OnData(_matchController);
        }

        _matchController.Play();

        preAnimation.EndAnimation();
    }

    void OnDestroy()
    {
        PageManager.Instance.OnSwipeStarted -= CheckOnSwipe;
        if (tempObj != null)
        {
            PageManager.Instance.RemoveObjectFromEffectLayer(tempObj);
        }
    }

    /// <summary>
    /// Called from the report slide's OnMatchEnd; does nothing if no report slide is assigned.
    /// </summary>
    public void ActivateReport()
    {
        if (matchReportSlide != null)
        {
            matchReportSlide.OnData(_matchController);
            matchReportSlide.ActivateReportElements();
        }
    }
}
