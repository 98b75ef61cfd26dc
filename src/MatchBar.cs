/*
 * Drives the match header: team names, managers, league badges, scores, clock, buttons and the
 * commentary strip. SetMatchBar must be called first with the MatchController. It stores the
 * controller and, unless the match is a forfeit, subscribes handlers to its action, pause, end and
 * online-check events and assigns its minute callback. From then on the controller pushes state:
 * each action recolors and rewrites the commentary strip, each new minute redraws the MatchClock,
 * and match end hides the live controls. The five minute flags persist across OnMatchAction calls,
 * so each atmosphere cue plays at most once per MatchBar.
 */
using System.Collections.Generic;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchBar : MonoBehaviour
{
	[Header("Team Info")]
	public TextMeshProUGUI textHomeTeam;
	public TextMeshProUGUI textAwayTeam;

	public TextMeshProUGUI textHomeScore;

	public TextMeshProUGUI textAwayScore;

	public TextMeshProUGUI textHomeTeamManager;
	public TextMeshProUGUI textAwayTeamManager;

	public GameObject homeLeagueBG;
	public GameObject awayLeagueBG;

	public TextMeshProUGUI homeLeagueLabel;
	public TextMeshProUGUI awayLeagueLabel;

	[Header("Match Clock")]
	public MatchClock clock;

	public Image image_Whistle;
	public Image image_Timer;
	public Image image_Penalties;
	public Image image_WaterBoy;

	public TextMeshProUGUI matchTypeDescription;

	[Header("Match END/TACTICS")]
	public MainButton endButton;
	public MainButton skipButton;
	public Image image_ButtonWhistle;
	public Image image_ButtonTactics;


	[Header("Match Speed")]
	public MainButton speedBtn;
	public List<Image> speedBtnArrows;

	[Header("Match Texts")]
	public TextMeshProUGUI matchText;
	public Image matchTextBackground;
	
	public Sprite matchBG;
	public Sprite postPreBG;

	public Transform panel_PrePost;
	public Transform panel_Countdown;
	public Text text_Upper;
	public Text text_Lower;
	public Countdown countdown_MatchStart;

	[Header("Text Bottom")]
	public Transform textArea;

	[Header("Online Indicator")]
	public Image homeOnlineIndicator;
	public Image awayOnlineIndicator;

	/// <summary>
	/// Set by SetMatchBar. Every handler reads the match, stats and state from it, so none of them
	/// can run before that call.
	/// </summary>
	private MatchController _matchController;

	/// <summary>
	/// Milestone flags for actions without text. Each is only ever set to true and is never reset
	/// here, so each threshold triggers the atmosphere sound at most once.
	/// </summary>
	private bool min15NoChance = false;
	private bool min30NoChance = false;
	private bool min60NoChance = false;
	private bool min75NoChance = false;

	private bool min110NoChance = false;

	/// <summary>
	/// Fills the bar from the controller. A forfeit only shows the whistle, names, managers, league
	/// badges and the forfeit scores, and subscribes to nothing. Otherwise it also draws the clock,
	/// hooks the controller events and sets up the end, skip and speed buttons.
	/// </summary>
	public void SetMatchBar(MatchController controller)
	{
		_matchController = controller;

		// Default manager icon. The tinted variant is used only when both clubs share a franchise
		// id and the local user owns one side; that side's team and manager text also turn yellow.
		string managerIcon = "<sprite=10> ";

		if (_matchController.match.clubs.home.franchiseId == _matchController.match.clubs.away.franchiseId)
		{
			if (_matchController.match.clubs.home.userId == DataManager.Instance.USERID)
			{
				textHomeTeamManager.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				textHomeTeam.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				managerIcon = "<sprite=10 tint=2> ";
			}
			else if (_matchController.match.clubs.away.userId == DataManager.Instance.USERID)
			{
				textAwayTeamManager.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				textAwayTeam.color = ColorSwatches.GetTextColor(TextColorPresets.YELLOW);
				managerIcon = "<sprite=10 tint=2> ";
			}
		}

		if (_matchController.forfeit)
		{
			image_Whistle.gameObject.SetActive(true);

			// The flag sits before the home name and after the away name, mirroring the two ends
			// of the bar. The manager icon is placed the same way, before the home manager and
			// after the away manager.
			textHomeTeam.text = InlineFlags.getFlag(_matchController.match.clubs.home.country) + " " + _matchController.match.clubs.home.nameMed;
			textAwayTeam.text = _matchController.match.clubs.away.nameMed + InlineFlags.getFlag(_matchController.match.clubs.away.country);
			textHomeTeamManager.text = managerIcon + _matchController.match.clubs.home.managerName;
			textAwayTeamManager.text = _matchController.match.clubs.away.managerName + managerIcon;

			homeLeagueBG.SetActive(true);
			awayLeagueBG.SetActive(true);

			// A club with a league type gets an icon sprite and formatted division text. Otherwise
			// only the raw division value is shown and the background keeps whatever sprite it
			// already had.
			if (_matchController.match.clubs.home.hasLeagueType)
			{
				homeLeagueBG.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(_matchController.match.clubs.home.league_type);
				homeLeagueLabel.text = Club.GetLeagueDivisionText(_matchController.match.clubs.home.league_type, _matchController.match.clubs.home.league_division);
			}
			else
			{
				homeLeagueLabel.text = "" + _matchController.match.clubs.home.league_division;
			}

			if (_matchController.match.clubs.away.hasLeagueType)
			{
				awayLeagueBG.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(_matchController.match.clubs.away.league_type);
				awayLeagueLabel.text = Club.GetLeagueDivisionText(_matchController.match.clubs.away.league_type, _matchController.match.clubs.away.league_division);
			}
			else
			{
				awayLeagueLabel.text = "" + _matchController.match.clubs.away.league_division;
			}

			// Forfeit scores come from dedicated controller fields, not from matchStats.
			textHomeScore.text = "" + _matchController.homeForfeitScore;
			textAwayScore.text = "" + _matchController.awayForfeitScore;
		}
		else
		{

			// Draws the clock from the controller's current minute and state before any minute
			// callback has arrived, for example when joining a match already under way.
			SetClock();

			// From here on the controller calls these handlers on its events; each one depends on
			// _matchController having been set above.
			_matchController.OnMatchAction += new MatchController.OnMatchActionDelegate(OnMatchAction);
			_matchController.OnEndMatchAction += new MatchController.OnEndMatchActionDelegate(OnEndMatchAction);
			_matchController.OnPauseMatch += new MatchController.OnPauseDelegate(OnPauseMatch);
			_matchController.OnEndMatch += new MatchController.OnEndMatchDelegate(OnMatchEnd);
			_matchController.OnCheckPlayersOnline += new MatchController.OnCheckPlayersOnlineDeligate(OnCheckPlayersOnline);

			homeLeagueBG.SetActive(true);
			awayLeagueBG.SetActive(true);

			textHomeTeam.text = InlineFlags.getFlag(_matchController.match.clubs.home.country) + " " + _matchController.match.clubs.home.nameMed;
			textAwayTeam.text = $"{_matchController.match.clubs.away.nameMed}{InlineFlags.getFlag(_matchController.match.clubs.away.country)}";

			if (_matchController.match.clubs.home.hasLeagueType)
			{
				homeLeagueBG.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(_matchController.match.clubs.home.league_type);
				homeLeagueLabel.text = Club.GetLeagueDivisionText(_matchController.match.clubs.home.league_type, _matchController.match.clubs.home.league_division);
			}
			else
			{
				homeLeagueLabel.text = "" + _matchController.match.clubs.home.league_division;
			}

			if (_matchController.match.clubs.away.hasLeagueType)
			{
				awayLeagueBG.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(_matchController.match.clubs.away.league_type);
				awayLeagueLabel.text = Club.GetLeagueDivisionText(_matchController.match.clubs.away.league_type, _matchController.match.clubs.away.league_division);
			}
			else
			{
				awayLeagueLabel.text = "" + _matchController.match.clubs.away.league_division;
			}

			textHomeTeamManager.text = managerIcon + _matchController.match.clubs.home.managerName;
			textAwayTeamManager.text = _matchController.match.clubs.away.managerName + managerIcon;

			matchTextBackground.color = ColorSwatches.BGDarkZebraLightOverlay;

			// Scores are looked up in matchStats by club id, so both club ids must be present
			// there. The same lookup is repeated on goals, end actions and match end.
			textHomeScore.text = "" + _matchController.matchStats[_matchController.match.clubs.home.id].goals;
			textAwayScore.text = "" + _matchController.matchStats[_matchController.match.clubs.away.id].goals;

			// Only a relive gets an end button. Pressing it hides the button, ends the match
			// through the controller and plays the full-time whistle.
			if (_matchController.matchRunningType == MatchController.MatchRunningType.RELIVE)
			{
				endButton.gameObject.SetActive(true);
				endButton.ButtonClick = delegate ()
				{
					endButton.gameObject.SetActive(false);
					_matchController.EndMatch();
					SoundManager.Instance.soundConfig.matchFullTimeWhistle.Play();
				};
			}

			// The skip button appears only for a live match that the controller marks as
			// skippable.
			if (_matchController.matchRunningType == MatchController.MatchRunningType.LIVEMATCH && _matchController.canSkip)
			{
				skipButton.gameObject.SetActive(true);
				skipButton.ButtonClick = delegate ()
				{
					_matchController.SkipdMatch();
				};
			}

			// Plain assignment, not +=, so this replaces any minute callback already set on the
			// controller. After the clock is redrawn, the penalties state swaps the clock for the
			// penalties icon and the end state swaps it for the whistle.
			_matchController.OnNewMinute = delegate (int minute) {
				if (Config.DEBUG)
				{
					Debug.Log("SET CLOCK: " + minute);
				}

				SetClock(minute);

				if (_matchController.matchState == MatchController.MatchState.PENALTIES)
				{
					
					clock.gameObject.SetActive(false);

					image_Penalties.gameObject.SetActive(true);
					
				}

				if (_matchController.matchState == MatchController.MatchState.ENDGAME)
				{
					
					clock.gameObject.SetActive(false);

					image_Whistle.gameObject.SetActive(true);
					image_Penalties.gameObject.SetActive(false);
				}

			};

			matchTypeDescription.text = _matchController.matchTypeAndDescription;
			matchTypeDescription.gameObject.SetActive(true);

			SetSpeedBtn();
		}
	}

	/// <summary>
	/// Parameterless overload that reads the minute from the controller and maps it the same way as
	/// SetClock(int). The dial shows minutes within the current period: 45 is subtracted in the
	/// second half and 90 in extra time, while realMin stays the total. Injury-time example:
	/// currentMinute 93 gives analogMin 48 and injurtyTimeMin 3, which MatchClock shows as 90 +3.
	/// States not listed, such as penalties, leave the clock as it is.
	/// </summary>
	private void SetClock()
	{
	
		int currentTotalMin = _matchController.currentMinute;
		int analogMin = currentTotalMin;
		int realMin = currentTotalMin;
		int injurtyTimeMin = 0;

		if (Config.DEBUG)
		{
			Debug.Log("SET CLOCK currentTotalMin: " + currentTotalMin + " _matchController.matchState");
		}

		if (_matchController.matchState == MatchController.MatchState.FIRSTHALF)
		{

			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}
		else if (_matchController.matchState == MatchController.MatchState.SECONDHALF)
		{
			analogMin -= 45;
			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}
		else if (_matchController.matchState == MatchController.MatchState.INJURYTIME)
		{
		
			analogMin -= 45;

			injurtyTimeMin = (analogMin - 45);
		
			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}
		else if (_matchController.matchState == MatchController.MatchState.FIRSTEXTRATIME ||
				 _matchController.matchState == MatchController.MatchState.SECONDEXTRATIME)
		{
			analogMin -= 90;
			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}

	}

	/// <summary>
	/// Called by the minute callback with the minute it reports. Example: minute 60 in SECONDHALF
	/// gives analogMin 15, so 15 ticks are lit and the text reads 60'.
	/// </summary>
	public void SetClock(int currentTotalMin)
	{

		
		int analogMin = currentTotalMin;
		int realMin = currentTotalMin;
		int injurtyTimeMin = 0;

		if (Config.DEBUG)
		{
			Debug.Log("SET CLOCK currentTotalMin: " + currentTotalMin + " _matchController.matchState");
		}

		if (_matchController.matchState == MatchController.MatchState.FIRSTHALF)
		{

			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}
		else if (_matchController.matchState == MatchController.MatchState.SECONDHALF)
		{
			analogMin -= 45;
			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}
		else if (_matchController.matchState == MatchController.MatchState.INJURYTIME)
		{

			analogMin -= 45;

			injurtyTimeMin = (analogMin - 45);

			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}
		else if (_matchController.matchState == MatchController.MatchState.FIRSTEXTRATIME ||
				 _matchController.matchState == MatchController.MatchState.SECONDEXTRATIME)
		{
			analogMin -= 90;
			clock.SetClock(analogMin, realMin, injurtyTimeMin, false);
		}
	}



	private void OnMatchEnd()
	{
		// Unity's overloaded == makes this true once the component is destroyed, so an end event
		// arriving after that returns before touching destroyed UI.
		if (this == null) return;

		matchTextBackground.color = ColorSwatches.BGWhiteFullAlpha;
		SoundManager.Instance.soundConfig.generalBackGroundMusic.Play();
		speedBtn.gameObject.SetActive(false);

		clock.gameObject.SetActive(false);
		endButton.gameObject.SetActive(false);

		image_Whistle.gameObject.SetActive(true);
		image_Timer.gameObject.SetActive(false);
		image_Penalties.gameObject.SetActive(false);

		// The commentary text is hidden only when IsMyTeamPlaying is true. The final scores are
		// written from matchStats in either case.
		if (_matchController.IsMyTeamPlaying())
		{
			matchText.gameObject.SetActive(false);
		}

		textHomeScore.text = "" + _matchController.matchStats[_matchController.match.clubs.home.id].goals;
		textAwayScore.text = "" + _matchController.matchStats[_matchController.match.clubs.away.id].goals;

		

		// HIDE MATCH TEXT AREA
		textArea.gameObject.SetActive(false);
		skipButton.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows a tactics-change message when a club pauses. A positive clubId colors the strip with
	/// that club's kit: the away club uses shirt_color_1 with a text color derived from it, and the
	/// home club uses its two_colors pair. The y component of the background's rotation is written
	/// directly, 0 for away and 180 for home.
	/// </summary>
	private void OnPauseMatch(long clubId)
	{
		if (Config.DEBUG)
		{
			Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!CLUB ID!!!!!!!!!!!: " + clubId);
		}

		if (clubId > 0)
		{
			if (_matchController.match.clubs.away.id == clubId)
			{
				var r = matchTextBackground.GetComponent<RectTransform>().rotation;
				matchTextBackground.GetComponent<RectTransform>().rotation = new Quaternion(r.x, 0f, r.z, r.w);

				matchTextBackground.color = UtilityFunctions.HexToColor(_matchController.match.clubs.away.kit.shirt_color_1);
				matchText.color = UtilityFunctions.GetTextColorFromBG((Color32)UtilityFunctions.HexToColor(_matchController.match.clubs.away.kit.shirt_color_1));
			}

			if (_matchController.match.clubs.home.id == clubId)
			{
				var r = matchTextBackground.GetComponent<RectTransform>().rotation;
				matchTextBackground.GetComponent<RectTransform>().rotation = new Quaternion(r.x, 180, r.z, r.w);
				matchTextBackground.color = UtilityFunctions.HexToColor(_matchController.match.clubs.home.kit.two_colors_1);
				matchText.color = UtilityFunctions.HexToColor(_matchController.match.clubs.home.kit.two_colors_2);
			}
		}

		// The int overload of Random.Range excludes its maximum, so the localization key suffix
		// runs from 1 to 9.
		int randNumber = UnityEngine.Random.Range(1, 10);
		string managerChangeText = I2.Loc.ScriptLocalization.Get("Matches/MatchText/manager_changes" + randNumber);
		// [managera] becomes the away manager's name when clubId is the away club, and the home
		// manager's name in every other case, including clubId 0.
		if (!string.IsNullOrEmpty(managerChangeText) && managerChangeText.Contains("[managera]"))
		{
			string managerHashtag = "manager";
			if (_matchController.match.clubs.away.id == clubId)
			{
				managerHashtag = _matchController.match.clubs.away.managerName;
			}
			else
			{
				managerHashtag = _matchController.match.clubs.home.managerName;
			}

			managerChangeText = managerChangeText.Replace("[managera]", managerHashtag);
			
		}

		this.matchText.text = managerChangeText;

		// POP EFFECT
		_matchController.PopMathcEffectPresenter(MatchController.MatchEffect.TACTICSCHANGE, null, null);


	}


	/// <summary>
	/// Handles one commentary action, and the order of steps matters. The previous effect and any
	/// looping goal tween are stopped and the colors and text reset first. Team colors are applied
	/// next, then card tags override them, so a [red] action for the home team still ends on the
	/// red-card background. Effects come last and can override again; BOOSTER makes the background
	/// transparent.
	/// </summary>
	private void OnMatchAction(MatchController.MatchAction action)
	{
		
		// HIDE EFFECT
		_matchController.HideMatchEffectPresenter();

		// RESET ANIMATIONS
		LeanTween.cancel(matchTextBackground.gameObject);

		// RESET COLORS TO DEFAULT
		matchTextBackground.color = ColorSwatches.BGDarkZebraLightOverlay; 
		matchText.color = ColorSwatches.TextWhite;

		// RESET TEXT TO DEFAULT
		matchText.text = string.Empty;

		// A team of 0 or below means no club. Such an action that still carries text gets a
		// neutral dark gray strip instead.
		if (action.team > 0)
		{
			if (_matchController.match.clubs.away.id == action.team)
			{
				var r = matchTextBackground.GetComponent<RectTransform>().rotation;
				matchTextBackground.GetComponent<RectTransform>().rotation = new Quaternion(r.x, 0f, r.z, r.w);

				matchTextBackground.color = UtilityFunctions.HexToColor(_matchController.match.clubs.away.kit.two_colors_1);
				matchText.color = UtilityFunctions.HexToColor(_matchController.match.clubs.away.kit.two_colors_2);
			}

			if (_matchController.match.clubs.home.id == action.team)
			{
				var r = matchTextBackground.GetComponent<RectTransform>().rotation;
				matchTextBackground.GetComponent<RectTransform>().rotation = new Quaternion(r.x, 180, r.z, r.w);
				matchTextBackground.color = UtilityFunctions.HexToColor(_matchController.match.clubs.home.kit.two_colors_1);
				matchText.color = UtilityFunctions.HexToColor(_matchController.match.clubs.home.kit.two_colors_2);
			}
		}
		else if (!string.IsNullOrEmpty(action.text))
		{
			matchTextBackground.color = ColorSwatches.BGDkDarkGray;
		}

		// Tags are matched against the raw action.text, while the displayed text is the result of
		// FormatMatchText.
		if (action.text != null && action.text.Contains("[yellow]"))
		{
			matchText.color = ColorSwatches.TextBlack;
			matchTextBackground.color = ColorSwatches.MatchYellowCardBG;
			
		}

		if (action.text != null && action.text.Contains("[red]"))
		{
			matchText.color = ColorSwatches.TextBlack;
			matchTextBackground.color = ColorSwatches.MatchRedCardBG;
			
		}

		// A goal tag only refreshes both scores from matchStats. The goal animation is driven by
		// the GOAL effect below.
		if (action.text != null && action.text.Contains("[goal]"))
		{
			
			textHomeScore.text = "" + _matchController.matchStats[_matchController.match.clubs.home.id].goals;
			textAwayScore.text = "" + _matchController.matchStats[_matchController.match.clubs.away.id].goals;
			
		}

		if (!string.IsNullOrEmpty(action.text))
		{

			matchText.text = _matchController.FormatMatchText(action.text);
			
			// REPLACE [FANCLUB] WITH FAN'S CLUB
			if (matchText.text.Contains("[fanclub]"))
			{

				// [fanclub] is replaced by the localized fans phrase with the franchise name
				// filled in. The name is the away club's when the action's team is the away club,
				// and the home club's otherwise.
				string fanclubText = I2.Loc.ScriptLocalization.Get("Clubs/The franchise's fans");
				string franchiseName = _matchController.match.clubs.home.nameMed;

				if (action.team == _matchController.match.clubs.away.id)
				{
					franchiseName = _matchController.match.clubs.away.nameMed;
				}

				fanclubText = fanclubText.Replace("[franchise_name_medium]", franchiseName);

				matchText.text = matchText.text.Replace("[fanclub]", fanclubText);

			}
		
		}
		else
		{
			// An action with no text counts toward the atmosphere cues. The else-if chain sets at
			// most one flag per call, taking the first unset threshold reached. For example, at
			// minute 35 the first textless action sets min15NoChance and the next one sets
			// min30NoChance. Each flag that gets set plays the sound once.
			bool hasUpdate = false;

			if (_matchController.currentMinute >= 15 && !min15NoChance)
			{
				hasUpdate = true;
				min15NoChance = true;

				if (Config.DEBUG)
				{
					Debug.Log("Player Random 15");
				}
			}
			else if (_matchController.currentMinute >= 30 && !min30NoChance)
			{
				hasUpdate = true;
				min30NoChance = true;

				if (Config.DEBUG)
				{
					Debug.Log("Player Random 30");
				}
			}
			else if (_matchController.currentMinute >= 60 && !min60NoChance)
			{
				hasUpdate = true;
				min60NoChance = true;

				if (Config.DEBUG)
				{
					Debug.Log("Player Random 60");
				}
			}
			else if (_matchController.currentMinute >= 75 && !min75NoChance)
			{
				hasUpdate = true;
				min75NoChance = true;

				if (Config.DEBUG)
				{
					Debug.Log("Player Random 75");
				}
			}
			else if (_matchController.currentMinute >= 110 && !min110NoChance)
			{
				hasUpdate = true;
				min110NoChance = true;

				if (Config.DEBUG)
				{
					Debug.Log("Player Random 110");
				}
			}

			if (hasUpdate)
			{
				SoundManager.Instance.soundConfig.matchNoChanceAtmosphere.Play();
			}
		}

		// SHOTON and SHOTOFF only play a sound, and BOOSTER only clears the background. Every
		// other effect, GOAL included, is passed to the effect presenter with both players.
		if (action.effect != MatchController.MatchEffect.NONE)
		{
			if (Config.DEBUG)
			{
				Debug.Log("POP MATCH EFFECTS PRESENTER: " + action.effect);
			}

			if (action.effect == MatchController.MatchEffect.BOOSTER)
			{
				matchTextBackground.color = ColorSwatches.Transparent; 
			}
			else if (action.effect == MatchController.MatchEffect.SHOTON)
			{

				SoundManager.Instance.soundConfig.matchSavedChance.Play();
			}
			else if (action.effect == MatchController.MatchEffect.SHOTOFF)
			{
				SoundManager.Instance.soundConfig.matchMissedChance.Play();
			}
			else
			{
				_matchController.PopMathcEffectPresenter(action.effect, action.p1, action.p2);
			}

			// On a goal the strip loops a 0.3 s tween between the scoring club's two kit colors.
			// Away colors are the default, so a goal whose team is not the home club shows away
			// colors. The loop keeps repeating until the next OnMatchAction cancels tweens on this
			// object.
			if (action.effect == MatchController.MatchEffect.GOAL)
			{
				// DEFAULT AWAY CLUB COLORS
				Color clubColor1 = UtilityFunctions.HexToColor(_matchController.match.clubs.away.kit.two_colors_1);
				Color clubColor2 = UtilityFunctions.HexToColor(_matchController.match.clubs.away.kit.two_colors_2);

				// CHANGE FOR HOME CLUB
				if (action.team > 0 && _matchController.match.clubs.home.id == action.team)
				{
					clubColor1 = UtilityFunctions.HexToColor(_matchController.match.clubs.home.kit.two_colors_1);
					clubColor2 = UtilityFunctions.HexToColor(_matchController.match.clubs.home.kit.two_colors_2);
				}


				// SHOW ANIMATION
				LeanTween.value(matchTextBackground.gameObject, clubColor1, clubColor2, 0.3f).setOnUpdateColor(delegate (Color newColor) {
					matchTextBackground.color = newColor;
				}).setLoopClamp();
			}

		}

	}

	/// <summary>
	/// Redraws the clock from the controller's current minute and state, then refreshes both scores
	/// from matchStats.
	/// </summary>
	private void OnEndMatchAction(int min)
	{
		SetClock();

		textHomeScore.text = "" + _matchController.matchStats[_matchController.match.clubs.home.id].goals;
		textAwayScore.text = "" + _matchController.matchStats[_matchController.match.clubs.away.id].goals;
	}

	/// <summary>
	/// The speed button is shown only in relive. Each press asks the controller to step its speed
	/// and lights arrows for the setting it returns. The arrows are set from the current setting
	/// even when the button stays hidden.
	/// </summary>
	void SetSpeedBtn()
	{
		bool isLiveVisible = _matchController.matchRunningType == MatchController.MatchRunningType.RELIVE;
		speedBtn.gameObject.SetActive(isLiveVisible);
		
		if(isLiveVisible)
		{
			speedBtn.ButtonClick = delegate()
			{
				// CHANGE THE PLAY SPEED HERE
				int result = _matchController.ChangeMatchSpeed();
				
				// UPDATE THE BUTTON
				SetSpeedBtnArrows(result);
				
			};
			
		}
		
		// Update the speed btn
		SetSpeedBtnArrows(_matchController.actionSpeedSetting);
	}
	
	
	/// <summary>
	/// Lights the first speedSetting arrows in list order and dims the rest to alpha 80 of 255.
	/// Example: setting 2 with three arrows gives two white arrows and one dim; a setting of 0 or
	/// less dims them all.
	/// </summary>
	void SetSpeedBtnArrows(int speedSetting)
	{
		int i = 1;
		foreach (Image arrow in speedBtnArrows)
		{
			
			if (i++ <= speedSetting)
			{
				arrow.color = Color.white;
			}
			else
			{
				arrow.color = new Color32(255, 255, 255, 80);
			}
			
		}
	}


	/// <summary>
	/// Each side's indicator is green when that player is online and transparent otherwise.
	/// </summary>
	private void OnCheckPlayersOnline(bool homeOnline, bool awayOnline)
	{
		if (homeOnline)
		{
			homeOnlineIndicator.color = ColorSwatches.BGCashGreen;
		}
		else
		{
			homeOnlineIndicator.color = ColorSwatches.Transparent;
		}

		if (awayOnline)
		{
			awayOnlineIndicator.color = ColorSwatches.BGCashGreen;
		}
		else
		{
			awayOnlineIndicator.color = ColorSwatches.Transparent;
		}
	}

}
