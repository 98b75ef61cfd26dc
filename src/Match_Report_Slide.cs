/*
 * Builds the match report as a list of expandable panels, one per match event, grouped by minute.
 * OnData binds the controller and its end-of-match handler. The report is rendered either at once
 * for relive and tutorial matches, or when ActivateReportElements is called. RenderEventsUpToMin
 * walks minutes in order and records lastMinRendered, so a forced match end can continue from the
 * next minute up to 120 instead of redrawing. Two buttons expand or collapse every panel and
 * switch highlighting of important events, with their state kept in _allOn and _important.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Privelia;
using System.Collections.Generic;
using System.Collections;
using static Privelia.MatchReport;

public class Match_Report_Slide : Slide
{
    public Transform content;
    public ExpandPanel expandPanel;
    public MatchEventTitleRow titleRow;
    public TextMeshProUGUI textRow;
	public MainButton toggleOpenButton;
    public MainButton toggleImportantButton;
    public Image toggleImportantImage;

    [Header("Content")]
    public VerticalLayoutGroup layoutGroup;

    bool pushButton = false;
    bool _rendered = false;
    bool _allOn = false;
    bool _important = false;
    bool MatchEndRendered = false;
    MatchController _matchController;
    int lastMinRendered;

    public void EnableEvents()
    {
        content.gameObject.SetActive(true);
    }

    private void Start()
    {
        toggleOpenButton.SetLabel("+/- " + I2.Loc.ScriptLocalization.Get("Matches/Show details"));
        // pushButton and _allOn flip together on each click, so the label and the panels stay in
        // step: the first click opens all panels and offers the overview.
        toggleOpenButton.ButtonClick = delegate ()
        {
            if (pushButton == false)
            {
                toggleOpenButton.SetLabel("+/- " + I2.Loc.ScriptLocalization.Get("Matches/Show overview"));
                pushButton = true;
            }
            else
            if (pushButton == true)
            {
                toggleOpenButton.SetLabel("+/- " + I2.Loc.ScriptLocalization.Get("Matches/Show details"));
                pushButton = false;
            }
            this._allOn = !this._allOn;
            ToggleAllEvents(this._allOn);
        };
        // Alpha 80 marks the importance filter as off; ToggleImportant switches it to 255 when it
        // is on.
        toggleImportantImage.color = new Color32(255, 255, 255, 80);
        toggleImportantButton.ButtonClick = delegate ()
        {
            this._important = !this._important;
            ToggleImportant(this._important);
        };
    }

    public void ActivateReportElements()
    {
        EnableEvents();
        if (Config.DEBUG)
        {
            Debug.Log("OnShow ? " + _matchController.forceMatchEnd + " - " + MatchEndRendered);
        }
        // If the match was forced to end and the rest is not yet rendered, this renders from the
        // minute after lastMinRendered through 120 and turns highlighting on. Otherwise the first
        // call renders minutes 0 to currentMinute - 1, so a currentMinute of 30 draws minutes
        // 0–29. Later calls render nothing because _rendered is set.
        if (_matchController.forceMatchEnd && !MatchEndRendered)
        {
            if (Config.DEBUG)
            {
                Debug.Log("OnShow ?  Should start render");
            }
            MatchEndRendered = true;
            StartCoroutine(RenderEventsUpToMin(lastMinRendered + 1, 120));
            _important = true;
            ToggleImportant(_important);
        }
        else if (!_rendered)
        {
            if (Config.DEBUG)
            {
                Debug.Log("MINUTE:" + _matchController.currentMinute);
            }
            StartCoroutine(RenderEventsUpToMin(0, _matchController.currentMinute-1));
            _rendered = true;
        }
    }

    public void OnData(MatchController controller)
    {
		_matchController = controller;
		_matchController.OnEndMatch += OnMatchEnd;
		// Relive and tutorial matches have their events known up front, so rendering starts
		// immediately; at a forced end ActivateReportElements renders the rest instead.
		if ((_matchController.matchRunningType == MatchController.MatchRunningType.RELIVE || _matchController.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH) && !_matchController.forceMatchEnd)
		{
			StartCoroutine(RenderEventsUpToMin(0, _matchController.currentMinute - 1));
			_rendered = true;
		}
	}

	void OnMatchEnd()
	{
        layoutGroup.padding.top = 20;
        // Unity reports a destroyed component as equal to null, so a handler left on a destroyed
        // slide returns here; the padding change above runs before this check.
        if ((this) == null)
        {
            return;
        }
        
		// If the report is the current slide, the rest is rendered here and MatchEndRendered is
		// set, so the ActivateReport call below skips it. On any other slide, that call renders it
		// instead.
		if (_matchController.forceMatchEnd && IsCurrentSlide())
		{
            MatchEndRendered = true;
            StartCoroutine(RenderEventsUpToMin(lastMinRendered+1, 120));
			_important = true;
			ToggleImportant(_important);
		}

		if (!_matchController.forceMatchEnd)
		{
			_important = true;
			ToggleImportant(_important);
		}
		// The page then activates the report and jumps to slide 0.
		GetComponentInParent<Match_Page>().ActivateReport();
        PageManager.Instance.GoToSlide(0, false);
    }

    /// <summary>
    /// An event yields a panel only if its first text block has a non-empty first text. The title
    /// row carries the minute, icons and player names. Each text block becomes one row whose lines
    /// are appended after "\n ", so an event with several blocks gets several rows. The panel is
    /// parented, shown for a frame, then set to the current expand-all state.
    /// </summary>
    IEnumerator RenderEventRow(List<MatchController.MatchEvent> evtList, int min)
    {
        foreach (MatchController.MatchEvent evt in evtList)
        {
            if((this) == null)
            {
                yield break;
            }
            if(evt != null)
            {
                if(evt.text != null)
                {
                    if (evt.text.Count > 0)
                    {
                        if(evt.text[0] != null && evt.text[0].texts != null)
                        {
                            if (evt.text[0].texts.Count > 0 && evt.text[0].texts[0] != null && !string.IsNullOrEmpty(evt.text[0].texts[0].text))
                            {
                                ExpandPanel eventPanel = Instantiate(expandPanel);
                                eventPanel.expanded = false;
                                MatchEventTitleRow eventTitleRow = Instantiate(titleRow);
                                eventTitleRow.SetTitle(min, evt.teamColor, evt.eventIcon1, evt.playerName1, evt.eventIcon2, evt.playerName2, _matchController, evt.club);
                                UtilityFunctions.SetGameObjectParent(eventTitleRow.transform, eventPanel.titleBox);

                                for (int idx = 0; idx < evt.text.Count; idx++)
                                {
                                    MinuteContent eventData = evt.text[idx];
                                    TextMeshProUGUI eventDataRow = Instantiate(textRow);
                                    if (eventData != null)
                                    {
                                        if (eventData.texts != null)
                                        {
                                            for (int n = 0; n < eventData.texts.Count; n++)
                                            {
                                                string txt = _matchController.FormatMatchText(eventData.texts[n].text);
                                                if (txt.Contains("[fanclub]")) //Needs to be replaced on client
                                                {
                                                    string fanClubText = I2.Loc.ScriptLocalization.Get("Clubs/The franchise's fans");
                                                    string franchiseName = _matchController.match.clubs.home.nameMed;
                                                    // The fan club phrase uses the away club's medium
                                                    // name when the event's club id matches the away
                                                    // club, and the home club's name otherwise.
                                                    if (evt.club == _matchController.match.clubs.away.id)
                                                        franchiseName = _matchController.match.clubs.away.nameMed;
                                                    string fanclub = fanClubText.Replace("[franchise_name_medium]", franchiseName);
                                                    txt = txt.Replace("[fanclub]", fanclub);
                                                }
                                                eventDataRow.text += "\n " + txt;
                                            }
                                        }
                                    }
                                    UtilityFunctions.SetGameObjectParent(eventDataRow.transform, eventPanel.dataBox);
                                }
                                eventPanel.SetImportant(_important, eventTitleRow.importantEvent);
                                UtilityFunctions.SetGameObjectParent(eventPanel.transform, content);

                                if(MatchEndRendered == false)
                                {
                                    eventPanel.transform.SetAsLastSibling();
                                }
                                else
                                {
                                    eventPanel.transform.SetAsLastSibling();
                                }
                                yield return null;
                                eventPanel.SetState(_allOn, false);
                            }
                        }
                    }
                }
            }
        }
    }

	IEnumerator RenderEventsUpToMin(int start, int end)
	{
        if(MatchEndRendered)
        {
            // GetComponentInChildren returns content's own Transform first, and enumerating a
            // Transform yields its direct children; ToggleAllEvents and ToggleImportant rely on
            // the same pattern.
            foreach (Transform t in content.GetComponentInChildren<Transform>())
            {
                t.SetAsLastSibling();
            }
        }

            // Both bounds are inclusive. lastMinRendered advances for every minute, with or
            // without events, and each minute waits for its rows to finish and then one more
            // frame.
            for (int i = start; i <= end; i++)
		{
            if ((this) == null)
            {
                yield break;
            }
            if (_matchController.matchEvents.ContainsKey(i))
			{
                yield return StartCoroutine(RenderEventRow(_matchController.matchEvents[i], i));
			}
			lastMinRendered = i;
			yield return null;
		}
	}

	void ToggleAllEvents(bool open)
	{
		foreach (Transform child in content.GetComponentInChildren<Transform>())
		{
			ExpandPanel ep = child.GetComponent<ExpandPanel>();
			if (ep != null)
			{
                ep.SetState(open);
			}
		}
	}

	void ToggleImportant(bool importantOn)
    {
        if (!importantOn)
		{
			toggleImportantImage.color = new Color32(255, 255, 255, 80);
		}
		else
		{
			toggleImportantImage.color = new Color32(255, 255, 255, 255);
		}

		// Every child except the two named buttons must have a MatchEventTitleRow below it and an
		// ExpandPanel on itself.
		foreach (Transform child in content.GetComponentInChildren<Transform>())
		{
			if (!string.Equals(child.name, "ToggleImportanceButton") &&	!string.Equals(child.name, "ToggleOpenButton"))
			{
				MatchEventTitleRow evtTitle = child.GetComponentInChildren<MatchEventTitleRow>();
				bool isImportantEvent = evtTitle.importantEvent;
				child.GetComponent<ExpandPanel>().SetImportant(importantOn, isImportantEvent);
			}
		}
	}

    public override string GetSlideName()
    {
        return " - " + I2.Loc.ScriptLocalization.Get("Matches/Report");
    }
}
