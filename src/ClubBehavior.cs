/*
 * Shows one club slot in a World Tour row, with its kit, name, result and points, all read from
 * the entry at index ownClubNumber in dataForClub. SetData fills the slot. ActivateTheChosenClub,
 * or its instant variant, widens the slot and shows the kick-off button when the match is still
 * "x-x". CloseClub shrinks the slot back and calls FinishedMatch. FinishedMatch adds the points to
 * worldTourScript.pointsGained through SetPoints, sends a copy of the result indicator flying to
 * animationTarget, and then refreshes the counter. The kick-off button calls
 * worldTourScript.PlayMatch with matchID, which SetData or KickOffToWatch must have set first.
 */
using I2.Loc;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubBehavior : MonoBehaviour {

    [Header("Main Club Elements")]
    public WorldTour_Slide worldTourScript;
    public TextMeshProUGUI clubNameLabel;
    public TextMeshProUGUI scoreLabel;
    public MainButton kickOffButton;
    public LayoutElement layout;
    public GameObject downglow;
    public GameObject shirtHolder;
    public PhotoShootRequester shirtRequester;
    public WorldTourData dataForClub;
    public int ownClubNumber;

    public long matchID;

    [Header("PointsGained")]
    public GameObject pointsGainedHolder;
    public Image matchResultIndicator;
    public TextMeshProUGUI pointsScoredLabel;
    
    public GameObject animationTarget;

    [HideInInspector] public int homeTeamScore = 0;
    [HideInInspector] public int awayTeamScore = 0;

    public void OnEnable() {
        // The click handler reads matchID when the button is pressed, not when it is assigned, so
        // a matchID set later by SetData or KickOffToWatch is still the one played.
        this.kickOffButton.ButtonClick = () => {
            worldTourScript.PlayMatch(this.matchID);
        };
    }

    public void SetData(WorldTourData data, int clubNumber, int currentActiveClub) {

        this.ownClubNumber = clubNumber;
        this.dataForClub = data;

        // The shirt and name only appear when both the franchise and its kit are present. With the
        // shirt hidden, both activate methods skip the kick-off button, so a slot without a kit
        // never offers a match.
        if (this.dataForClub.tourFranchises[this.ownClubNumber].franchise != null && this.dataForClub.tourFranchises[this.ownClubNumber].franchise.kit != null) {
            shirtHolder.SetActive(true);
            shirtRequester.SetTexture(this.dataForClub.tourFranchises[this.ownClubNumber].franchise.kit, true);
            clubNameLabel.text = this.dataForClub.tourFranchises[this.ownClubNumber].franchise.nameMed + string.Empty;
        }
        else {
            this.clubNameLabel.text = string.Empty;
            this.shirtHolder.SetActive(false);
        }

        scoreLabel.text = this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch + string.Empty;

        // Only clubs other than the active one whose match is already played get their matchID and
        // points shown here. SetPointsVisual does not add to pointsGained, so loading the data
        // does not count points twice.
        if (this.ownClubNumber != currentActiveClub && this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch != "x-x") {
            this.matchID = this.dataForClub.tourFranchises[this.ownClubNumber].match_id;
            this.SetPointsVisual();
        }
    }

    private void KickOffToWatch() {

        // A match can be watched only when it has a nonzero match_id and its result is still the
        // unplayed marker "x-x".
        if (this.dataForClub.tourFranchises[this.ownClubNumber].match_id != 0 && this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch == "x-x") {

            this.matchID = this.dataForClub.tourFranchises[this.ownClubNumber].match_id;
            this.kickOffButton.labelText.text = ScriptLocalization.Get("Matches/NextMatch/Watch") + string.Empty;
        }
    }

    public void ActivateTheChosenClub() {

        if (shirtHolder.activeSelf && this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch == "x-x") {
            this.kickOffButton.gameObject.SetActive(true);
            KickOffToWatch();
        }

        clubNameLabel.gameObject.SetActive(true);
        // The slot widens from its closed width of 100 (set in CloseClub) to 480, which makes room
        // for the name and button.
        layout.minWidth = 480;
        this.downglow.SetActive(true);
        ConfigManager.Instance.soundConfig.preMatchBlueBoxEntryAndRollOutAnimation.Play();
        LeanTween.scaleX(this.downglow, 1, .5f).setEase(LeanTweenType.easeInOutCirc);
        // The shirt and score move 185 units left to free space for the name label; CloseClub and
        // SetPoints move them back to 0.
        LeanTween.moveLocalX(this.shirtHolder.gameObject, -185, .2f).setEase(LeanTweenType.easeInOutCirc);
        LeanTween.moveLocalX(this.scoreLabel.gameObject, -185, .2f).setEase(LeanTweenType.easeInOutCirc);
        LeanTween.scaleX(this.clubNameLabel.gameObject, 1, .2f).setEase(LeanTweenType.easeInOutCirc);
        LeanTween.scaleY(this.kickOffButton.gameObject, 1, .2f).setEase(LeanTweenType.easeInOutCirc);
    }

    public void ActivateTheChosenClubInstantly(bool pointsGotten = true) {

        if (shirtHolder.activeSelf && this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch == "x-x") {
            this.kickOffButton.gameObject.SetActive(true);
            KickOffToWatch();
        }

        clubNameLabel.gameObject.SetActive(true);
        layout.minWidth = 480;
        this.downglow.SetActive(true);

        // Offsets the shirt and score when points are not wanted or the match is unplayed.
        // Otherwise SetPoints puts them back at 0 and adds this entry's points to pointsGained on
        // every call.
        if (!pointsGotten || this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch == "x-x") {
            this.shirtHolder.transform.localPosition = new Vector3(-185, this.shirtHolder.transform.localPosition.y, this.shirtHolder.transform.localPosition.z);
            this.scoreLabel.transform.localPosition = new Vector3(-185, this.scoreLabel.transform.localPosition.y, this.scoreLabel.transform.localPosition.z);
        }
        else if (pointsGotten) {
            this.SetPoints();
        }

        // Sets the end scales at once, where ActivateTheChosenClub tweens the same objects.
        this.downglow.transform.localScale = Vector3.one;
        this.clubNameLabel.transform.localScale = Vector3.one;
        this.kickOffButton.transform.localScale = Vector3.one;
    }

    public void CloseClub() {
        ConfigManager.Instance.soundConfig.generalSwipe.Play();
        clubNameLabel.gameObject.SetActive(false);
        this.kickOffButton.gameObject.SetActive(false);
        this.downglow.SetActive(false);
        layout.minWidth = 100;
        this.scoreLabel.transform.localPosition = new Vector3(0, this.scoreLabel.transform.localPosition.y, this.scoreLabel.transform.localPosition.z);
        this.shirtHolder.transform.localPosition = new Vector3(0, this.shirtHolder.transform.localPosition.y, this.shirtHolder.transform.localPosition.z);
        // Rebuilds the shared row right after minWidth drops back to 100, so the neighbouring
        // slots close the gap at once.
        this.worldTourScript.clubsLayout.SetLayoutHorizontal();
        // Closing always runs FinishedMatch, which counts this club's points into pointsGained.
        this.FinishedMatch();
    }

    public void SetPointsVisual() {

        this.pointsGainedHolder.SetActive(true);
        this.scoreLabel.transform.localPosition = new Vector3(0, this.scoreLabel.transform.localPosition.y, this.scoreLabel.transform.localPosition.z);
        this.shirtHolder.transform.localPosition = new Vector3(0, this.shirtHolder.transform.localPosition.y, this.shirtHolder.transform.localPosition.z);
        this.scoreLabel.text = this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch;
        this.pointsScoredLabel.text = this.dataForClub.tourFranchises[this.ownClubNumber].points + string.Empty;

        // For points of 1 or 3 the indicator gets a fixed color per value. For any other value it
        // turns to the third color only when homeTeamScore is below awayTeamScore, and otherwise
        // keeps its current color.
        if (this.dataForClub.tourFranchises[this.ownClubNumber].points == 1) {
            this.matchResultIndicator.color = new Color32(41, 171, 226, 255);
        }
        else if (this.dataForClub.tourFranchises[this.ownClubNumber].points == 3) {
            this.matchResultIndicator.color = new Color32(57, 181, 74, 255);
        }
        else if (this.homeTeamScore < this.awayTeamScore) {
            this.matchResultIndicator.color = new Color32(237, 28, 36, 255);
        }
    }

    public void SetPoints() {

        this.pointsGainedHolder.SetActive(true);
        this.scoreLabel.transform.localPosition = new Vector3(0, this.scoreLabel.transform.localPosition.y, this.scoreLabel.transform.localPosition.z);
        this.shirtHolder.transform.localPosition = new Vector3(0, this.shirtHolder.transform.localPosition.y, this.shirtHolder.transform.localPosition.z);
        this.scoreLabel.text = this.dataForClub.tourFranchises[this.ownClubNumber].resultOfMatch;
        this.pointsScoredLabel.text = this.dataForClub.tourFranchises[this.ownClubNumber].points + string.Empty;
        // The total accumulates, so each call adds this entry's points again; with points 3, two
        // calls add 6.
        this.worldTourScript.pointsGained = this.worldTourScript.pointsGained + dataForClub.tourFranchises[this.ownClubNumber].points;

        if (this.dataForClub.tourFranchises[this.ownClubNumber].points == 1) {
            this.matchResultIndicator.color = new Color32(41, 171, 226, 255);
        }
        else if (this.dataForClub.tourFranchises[this.ownClubNumber].points == 3) {
            this.matchResultIndicator.color = new Color32(57, 181, 74, 255);
        }
        else if (this.homeTeamScore < this.awayTeamScore) {
            this.matchResultIndicator.color = new Color32(237, 28, 36, 255);
        }
    }

    public void FinishedMatch() {

        this.SetPoints();

        // Only a positive score sends a flying indicator.
        if (this.dataForClub.tourFranchises[this.ownClubNumber].points > 0) {
            LeanTween.delayedCall(this.gameObject, .1f, () => {
                this.SendPointsToLine();
            });
        }

        // The fly starts at 0.1 s and lasts 0.2 s, so refreshing the counter at 0.3 s lines up
        // with the indicator's arrival.
        LeanTween.delayedCall(this.gameObject, .3f, () => {
            this.worldTourScript.UpdatePointsCounter(false);
        });
    }

    public void ResetClub() {
        this.scoreLabel.text = "x-x";
        this.pointsGainedHolder.SetActive(false);
        // A zero duration puts the score label back at x 0 immediately.
        LeanTween.moveLocalX(this.scoreLabel.gameObject, 0, 0);
    }

    public void SendPointsToLine() {

        // The clone is parented to this slot and keeps its world position, so the original
        // indicator stays in place.
        Image flyingIndicator = Instantiate(this.matchResultIndicator, base.transform, true);
        // A zero-duration move sets the clone's starting local position before the flight.
        LeanTween.moveLocal(flyingIndicator.gameObject, new Vector3(-26.6f, 29.83f, 0), 0);

        // The target's RectTransform position is in world space, hence move rather than moveLocal;
        // the clone is destroyed once it arrives.
        LeanTween.move(flyingIndicator.gameObject, this.animationTarget.GetComponent<RectTransform>().position, .2f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() => {
            Destroy(flyingIndicator.gameObject);
        });
    }
}
