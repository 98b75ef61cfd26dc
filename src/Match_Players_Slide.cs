/*
 * Shows the home and away squads of the current match as rows on a slide and rebuilds them as the
 * match changes. OnData must be called first: it stores the controller and subscribes to its
 * end-match-action and end-match events, which trigger rebuilds. Render starts one coroutine per
 * non-null squad that sorts the players and creates a row per player, spread over frames; at
 * ENDGAME it also adds ratings and the man-of-the-match icon. _renderInProgress keeps builds from
 * overlapping by postponing a request by two seconds, and _matchEnd blocks direct rebuilds once
 * the end view has been requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Privelia;
using UnityEngine.UI;

public class Match_Players_Slide : Slide
{
    [Header("Content")]
    public VerticalLayoutGroup layoutGroup;
    public Transform scrollContent;
    public Transform homeList;
    public Transform awayList;
    public Match_PlayersSlide_Row playerRow;

    /// <summary>
    /// Set by the first Render so OnShow builds only once; later rebuilds come from controller
    /// events.
    /// </summary>
    bool _shown;
    MatchController _matchController;
    List<Match_PlayersSlide_Row> _playerRowListHome = new List<Match_PlayersSlide_Row>();
    List<Match_PlayersSlide_Row> _playerRowListAway = new List<Match_PlayersSlide_Row>();
    /// <summary>
    /// Set by Render and cleared 0.1 s after a SetPlayers coroutine finishes; with both squads
    /// present, whichever finishes first clears it.
    /// </summary>
    bool _renderInProgress;
    bool _cancelPreviousRender;
    /// <summary>
    /// Set after the end-of-match render; while true, plain Render calls return early until
    /// DelayedRender clears it.
    /// </summary>
    bool _matchEnd;
    public void OnData(MatchController controller)
    {
        _matchController = controller;
        // These handlers are the only callers of Render besides OnShow and DelayedRender.
        _matchController.OnEndMatchAction += UpdatePlayersOnEndMatchAction;
        _matchController.OnEndMatch += OnEndMatch;
    }

    protected override void OnShow()
    {

        if (!_shown)
        {
            Render();
        }
    }

    void OnEndMatch()
    {
        // Set before the destroyed check; this == null uses Unity's equality and is true once the
        // component has been destroyed.
        layoutGroup.padding.top = 10;
        if (this == null)
        {
            return;
        }

        // Jumps to the first slide and renders the end view, sorted by final field position.
        PageManager.Instance.GoToSlide(0);
        Render(true);
        // Set after Render(true) so that call itself is not blocked.
        _matchEnd = true;
    }

    IEnumerator DelayedRender(bool endMatchCalled)
    {
        // Clears _matchEnd so the postponed call is not dropped. Example: the match ends
        // mid-build, Render(true) defers, _matchEnd becomes true, and 2 s later this clears it and
        // renders again, deferring once more if a build is still running.
        yield return new WaitForSeconds(2f);
        _matchEnd = false;
        Render(endMatchCalled);

    }
    void UpdatePlayersOnEndMatchAction(int min)
    {
        // The controller's flag is consumed here, so each player change triggers at most one
        // rebuild.
        if (_matchController.playerEventChange)
        {
            if (_matchController.matchState != MatchController.MatchState.ENDGAME)
            {
                Render();
            }

            _matchController.playerEventChange = false;
        }
    }

    void Render(bool endMatchCalled = false)
    {
        if(_renderInProgress)
        {
            StartCoroutine(DelayedRender(endMatchCalled));
            return;
        }

        if(_matchEnd)
        {
            return;
        }

        _renderInProgress = true;

        homeList.Clear();
        awayList.Clear();
        if (_matchController.match.clubs.home.players != null)
        {
            // Copies the squad into a new list before it is handed to the coroutine.
            var homePlayers = _matchController.match.clubs.home.players.Select(x => x).ToList();

            StartCoroutine(SetPlayers(homeList, homePlayers, _playerRowListHome, endMatchCalled));
        }

        if (_matchController.match.clubs.away.players != null)
        {
            var awayPlayers = _matchController.match.clubs.away.players.Select(x => x).ToList();

            StartCoroutine(SetPlayers(awayList, awayPlayers, _playerRowListAway, endMatchCalled));
        }

        _shown = true;
    }

    IEnumerator SetPlayers(Transform list, List<MatchPlayer> players, List<Match_PlayersSlide_Row> rowList, bool endMatchCalled)
    {
        // Row order follows the enum order: final field positions at match end, live positions
        // otherwise.
        if (endMatchCalled)
        {
            players = players.OrderBy(p => p.fieldPositionEnum).ToList();
        }
        else
        {
            players = players.OrderBy(p => p.matchPositionEnum).ToList();
        }

        foreach (var p in players)
        {
            // Stops building if the slide was destroyed between frames.
            if (this == null)
            {
                break;
            }
            // Each row is filled before it is parented, and one row is added per frame.
            var row = Instantiate(playerRow);
            row.SetPlayer(p, endMatchCalled);
            if (_matchController.matchState == MatchController.MatchState.ENDGAME)
            {
                // Relive matches take ratings only from the stored match data.
                if (_matchController.matchRunningType == MatchController.MatchRunningType.RELIVE)
                {
                    if (_matchController.match.data != null)
                    {
                        // Ratings are keyed by the player id as a string; p.id + string.Empty does
                        // that conversion.
                        if (_matchController.match.data.postMatch.ratings.home.ContainsKey(p.id + string.Empty))
                        {
                            row.SetRating(_matchController.match.data.postMatch.ratings.home[p.id + string.Empty]);
                        }
                        else if (_matchController.match.data.postMatch.ratings.away.ContainsKey(p.id + string.Empty))
                        {
                            row.SetRating(_matchController.match.data.postMatch.ratings.away[p.id + string.Empty]);
                        }

                        if (_matchController.match.data.postMatch.manOfMatch == p.id)
                        {
                            row.SetMOM();
                        }
                    }
                }
                else
                {
                    // Live matches check postMatchData and then match.data; when both hold a
                    // rating, the second SetRating call replaces the first one's text.
                    if (_matchController.postMatchData != null)
                    {
                        if (_matchController.postMatchData.ratings.home.ContainsKey(p.id + string.Empty))
                        {
                            row.SetRating(_matchController.postMatchData.ratings.home[p.id + string.Empty]);
                        }
                        else if (_matchController.postMatchData.ratings.away.ContainsKey(p.id + string.Empty))
                        {
                            row.SetRating(_matchController.postMatchData.ratings.away[p.id + string.Empty]);
                        }

                        if (_matchController.postMatchData.mom == p.id)
                        {
                            row.SetMOM();
                        }
                    }
                    if (_matchController.match.data != null)
                    {
                        if (_matchController.match.data.postMatch.ratings.home.ContainsKey(p.id + string.Empty))
                        {
                            row.SetRating(_matchController.match.data.postMatch.ratings.home[p.id + string.Empty]);
                        }
                        else if (_matchController.match.data.postMatch.ratings.away.ContainsKey(p.id + string.Empty))
                        {
                            row.SetRating(_matchController.match.data.postMatch.ratings.away[p.id + string.Empty]);
                        }

                        if (_matchController.match.data.postMatch.manOfMatch == p.id)
                        {
                            row.SetMOM();
                        }
                    }
                }
            }

            row.transform.SetGameObjectParent(list);
            yield return null;
        }

        // A short pause before other renders are allowed.
        yield return new WaitForSeconds(0.1f);
        _renderInProgress = false;
    }

    public override string GetSlideName()
    {
        // The " - " prefix is part of the returned name.
        return " - " + I2.Loc.ScriptLocalization.Get("Matches/Players");
    }
}

/// <summary>
/// One player line: name, photo, event icons, position badge and optional rating; clicking it opens
/// the player's 3D card.
/// </summary>
public class Match_PlayersSlide_Row : MonoBehaviour
{
    public TMPro.TextMeshProUGUI nameText;
    public PhotoShootRequester photo;
    public FavPos favpos;
    public Transform icons;
    public Privelia.MatchPlayer player;

    /// <summary>
    /// Looked up lazily the first time more than five icons are shown.
    /// </summary>
    HorizontalLayoutGroup _hlg;

    public TMPro.TextMeshProUGUI rating;


    public void SetPlayer(Privelia.MatchPlayer p, bool endMatch)
    {
        player = p;
        nameText.text = p.name.shortName;
        // The rating stays hidden unless SetRating is called for this row.
        rating.gameObject.SetActive(false);
        photo.SetTexture(p, true);
        icons.Clear();
        // Each match event string becomes an icon through the string overload of AddIcon.
        foreach (var e in p.matchEvents)
        {
            AddIcon(e);
        }

        SetFP(endMatch);
        AddClick();
    }

    void AddClick()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // The id is passed as a string along with the player's kit.
            PlayerCard.GeneratePlayerCard3D(player.id + string.Empty, player.appearance.kit);
        });
    }

    public void SetFP(bool endmatch)
    {
        // Live view uses the current match position; the end view uses the final field position.
        if (!endmatch)
        {
            if (player.matchPositionEnum != MatchPlayer.FieldPositions.NONE)
            {
                favpos.gameObject.SetActive(true);
                favpos.SetFavPos(player.matchPositionEnum);

                // Substitutes and players already subbed out get the grey photo and black row;
                // starters on the pitch get green.
                if (player.IsSub(true) || player.matchPositionEnum == MatchPlayer.FieldPositions.SUBOUT)
                {
                    photo.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.photoShootBackgroundGrey;
                    GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonBlack;
                }
                else
                {
                    photo.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.photoShootBackgroundGreen;
                    GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                }
            }
            else
            {
                // Players with no position get no badge and the grey style.
                favpos.gameObject.SetActive(false);
                photo.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.photoShootBackgroundGrey;
                GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonBlack;
            }
        }
        else
        {
            if (player.fieldPositionEnum != MatchPlayer.FieldPositions.NONE)
            {
                favpos.gameObject.SetActive(true);
                favpos.SetFavPos(player.fieldPositionEnum);
                // In the end view only IsSub(false) decides grey versus green.
                if (player.IsSub(false))
                {
                    photo.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.photoShootBackgroundGrey;
                    GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonBlack;
                }
                else
                {
                    photo.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.photoShootBackgroundGreen;
                    GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
                }
            }
            else
            {
                favpos.gameObject.SetActive(false);
                photo.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.photoShootBackgroundGrey;
                GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonBlack;
            }

        }
    }

    public void SetRating(float playerRating)
    {
        rating.gameObject.SetActive(true);
        rating.text = string.Empty;
        // A rating of exactly 0 shows an empty label; otherwise one decimal is shown, e.g. 6.84
        // becomes "6.8".
        if (playerRating != 0.0f)
        {
            rating.text = playerRating.ToString("N1");
        }
    }

    public void SetMOM()
    {
        AddIcon(MatchController.MatchIcon.MOM);
    }

    public void AddIcon(MatchController.MatchIcon type)
    {
        // Each icon is a new GameObject with an Image, sized by a LayoutElement.
        GameObject icon = new GameObject();
        Image iconImage = icon.AddComponent<Image>();

        switch (type)
        {
            case MatchController.MatchIcon.MOM:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchMom;
                break;
            case MatchController.MatchIcon.GOAL:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchGoal;
                break;
            case MatchController.MatchIcon.RED:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchRed;
                break;
            case MatchController.MatchIcon.YELLOW:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchYellow;
                break;
            case MatchController.MatchIcon.YELLOWRED:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchYellowRed;
                break;
            case MatchController.MatchIcon.INJURY:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchInjury;
                break;
            case MatchController.MatchIcon.SUBIN:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchSubIn;
                break;
            case MatchController.MatchIcon.SUBOUT:
                iconImage.sprite = ConfigManager.Instance.iconsConfig.matchSubOut;
                break;
        }

        icon.SetGameObjectParent(icons);
        LayoutElement iconLE = icon.AddComponent<LayoutElement>();
        iconImage.preserveAspect = true;
        // Fixed 30x30 size; preserveAspect keeps the sprite undistorted within it.
        iconLE.preferredWidth = 30;
        iconLE.preferredHeight = 30;
        // Icons start to overlap once there are more than five. Spacing is (count - 5) * -5, so 7
        // icons give -10; the count already includes the icon just added.
        if (icons.childCount > 5)
        {
            if (_hlg == null)
            {
                _hlg = icons.GetComponent<HorizontalLayoutGroup>();
            }
            _hlg.spacing = (icons.childCount - 5) * -5;
        }
    }

    public void AddIcon(string type)
    {
        // Uppercases the event name before parsing, e.g. "goal" becomes GOAL.
        AddIcon(UtilityFunctions.EnumUtils.ParseNotNull<MatchController.MatchIcon>(type.ToUpper()));
    }
}
