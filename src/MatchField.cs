/*
 * Builds and animates a match-preview football pitch. InitField puts one player box at each named
 * position box for up to 11 starters, records whether the tactics alert should show, wires the box
 * clicks and sets the attack-style label and centre-row spacing. SetTopPlayers then picks the
 * three highest-skilled eligible starters and hides their boxes. MoveObjectsIn slides their cards
 * in. BestPlayerPlacement flies each card onto its box, and ActivateCountUp counts the strength
 * label up to the total built by CalculateStrenght. SetFieldStance moves whole rows up or down the
 * pitch to show the team's stance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MatchField : MonoBehaviour {

	[Header ("Public Values")]
	public int fieldPlayersAllowed = 11;
	public TacticsPlayerBox playerBoxPrefab;

	public MainButton gotoTactics;
	public MainButton gotoClub;

	/// <summary>
	/// Filled by AddBoxesToList in row order, from the forwards down to the goalkeeper. That order
	/// decides which box Find returns first and the order every loop over the boxes visits them.
	/// </summary>
	public List<FieldPositionBox> fieldPositions = new List<FieldPositionBox> ();

	public GameObject innerField;

	public GameObject bestPlayer1;
	public GameObject bestPlayer2;
	public GameObject bestPlayer3;

	public GameObject tacticsPreview;
	public Image tacticsPreviewLabelBackground;
	public TextMeshProUGUI tacticsPreviewLabel;

	/// <summary>
	/// Slots 0 to 2 hold the on-field box objects of the first, second and third best players.
	/// SetTopPlayers writes them and BestPlayerPlacement reads them, so the array needs at least
	/// three elements.
	/// </summary>
	public GameObject[] bestPlayerField;

	[Header ("TacticsAlert")]
	public Sprite greenButton;
	public Sprite orangeButton;
	/// <summary>
	/// Set only inside InitField and read by SetButtonClicks, so InitField has to run first or the
	/// tactics button always gets the green sprite.
	/// </summary>
	bool turnOnTacticsAlert = false;
	public GameObject alertFieldOutLine;

	[Header ("Forwards")]
	public RectTransform row_Forewards;
	public FieldPositionBox FCL;
	public FieldPositionBox FCR;
	public FieldPositionBox FC;

	[Header ("OffensiveMids")]
	public RectTransform row_OffensiveMids;
	public RectTransform row_OffensiveMids_Left;
	public RectTransform row_OffensiveMids_Center;
	public RectTransform row_OffensiveMids_Right;
	public FieldPositionBox OML;
	public FieldPositionBox OMCL;
	public FieldPositionBox OMCR;
	public FieldPositionBox OMR;

	[Header ("Midfielders")]
	public RectTransform row_Midfielders;
	public RectTransform row_Midfielders_Left;
	public RectTransform row_Midfielders_Center;
	public RectTransform row_Midfielders_Right;
	public FieldPositionBox ML;
	public FieldPositionBox MCL;
	public FieldPositionBox MCR;
	public FieldPositionBox MC;
	public FieldPositionBox MR;

	[Header ("DefensiveMids")]
	public RectTransform row_DefensiveMids;
	public RectTransform row_DefensiveMids_Left;
	public RectTransform row_DefensiveMids_Center;
	public RectTransform row_DefensiveMids_Right;
	public FieldPositionBox DML;
	public FieldPositionBox DMCL;
	public FieldPositionBox DMCR;
	public FieldPositionBox DMR;

	[Header ("Defenders")]
	public RectTransform row_Defenders;
	public RectTransform row_Defenders_Left;
	public RectTransform row_Defenders_Center;
	public RectTransform row_Defenders_Rigth;
	public FieldPositionBox DL;
	public FieldPositionBox DCL;
	public FieldPositionBox DC;
	public FieldPositionBox DCR;
	public FieldPositionBox DR;

	[Header ("Goalkeeper")]
	public RectTransform row_Goalkeeper;
    public FieldPositionBox GK;

    [Header("Strength")]
    public TextMeshProUGUI strength;
    /// <summary>
    /// Grows by each starter's positional skill in CalculateStrenght. CountTo later overwrites it
    /// frame by frame while it animates up to the total, and ends back on the same value.
    /// </summary>
    private int teamStrength = 0;
    /// <summary>
    /// Length in seconds of the strength count-up in CountTo.
    /// </summary>
    float duration = .3f;

	/// <summary>
	/// Read by SetAttackStyle during InitField, so it must be assigned before InitField runs.
	/// Values 1 to 6 pick a label; any other value shows the balanced label.
	/// </summary>
	public int attackStyle = 0;

    public GameObject strenghtBox;

    /// <summary>
    /// Places the starters from playersList onto the pitch. clubID is compared with the signed-in
    /// club to decide whether the missing-player alert applies.
    /// </summary>
    public void InitField (List<MatchPlayer> playersList, long clubID) {
		if(Config.GAME == Config.GAMES.WSM) {
			tacticsPreviewLabelBackground.color = UtilityFunctions.HexToColor("421543FF");
		}
		// Boxes must know their enum position before they go into the list, because the Find below
		// matches players by GetBoxPosition.
		SetFieldBoxPositions ();
		AddBoxesToList ();

		bool amPlaying = false;
		if (DataManager.Instance.CLUBID == clubID) {
			amPlaying = true;
		}

		int playeramount = 0;

		// Example: with 12 positioned non-subs, the first 11 are placed and the twelfth has its
		// position cleared. Players with no position are only marked off the field.
		foreach (MatchPlayer player in playersList) {
			if(player.fieldPositionEnum != MatchPlayer.FieldPositions.NONE) {
				// Subs and any starters past the eleventh fall through to the else branch. There
				// both the enum and the string position are wiped, so later code treats them as
				// unplaced.
				if (playeramount < 11 && !player.IsSub ()) {
					FieldPositionBox box = fieldPositions.Find (b => b.GetBoxPosition () == player.fieldPositionEnum);
					// Only the signed-in club's own players who cannot play raise the alert. An
					// opponent's unavailable player is ignored.
					if (player.clubID == DataManager.Instance.CLUBID && !player.status.canPlay) {
						turnOnTacticsAlert = true;
					}
					player.onField = true;
					SetPlayerFieldBox (box, player, true);
					if (!player.IsSub ()) {
						playeramount++;
					}
				} else {
					player.fieldPositionEnum = MatchPlayer.FieldPositions.NONE;
					player.fieldPosition = string.Empty;
				}
			} else {
				player.onField = false;
			}
		}

		// A signed-in club fielding fewer than 11 starters also gets the alert. For example, 10
		// placed players turns it on.
		if (playeramount < 11 && amPlaying) {
			turnOnTacticsAlert = true;
		}

		// Every box gets the click listener, including empty ones, but AddButtonClick only adds it
		// where a Button component exists.
		foreach (FieldPositionBox box in fieldPositions) {
			AddButtonClick (box);
		}

		SetAttackStyle ();

		// Runs last because FixPaddingForCenterPlayers counts boxSet flags, which
		// SetPlayerFieldBox only sets as players are placed.
		SetMidAndDefSpacing ();
	}

	/// <summary>
	/// Maps attackStyle to a localized label. Case 1 and the default case both show the balanced
	/// text.
	/// </summary>
	void SetAttackStyle()
	{
		switch (attackStyle) {
		case 1:
			tacticsPreviewLabel.text = ScriptLocalization.Get ("Matches/Balanced");
			break;
		case 2:
			tacticsPreviewLabel.text = ScriptLocalization.Get ("Matches/AttackStyle/Wing");
			break;
		case 3:
			tacticsPreviewLabel.text = ScriptLocalization.Get ("Matches/AttackStyle/ThroughBalls");
			break;
		case 4:
			tacticsPreviewLabel.text = ScriptLocalization.Get ("Matches/AttackStyle/Direct");
			break;
		case 5:
			tacticsPreviewLabel.text = ScriptLocalization.Get ("Matches/AttackStyle/LongBalls");
			break;
		case 6:
			tacticsPreviewLabel.text = ScriptLocalization.Get ("Matches/AttackStyle/Shortpassing");
			break;
		default:
			tacticsPreviewLabel.text = ScriptLocalization.Get ("Matches/Balanced");
			break;
		}
	}

	/// <summary>
	/// Collects starters that are not subs and have no red card or injury, ranks them, stars the
	/// top three, and moves those three into the best-player slots.
	/// </summary>
	public void SetTopPlayers () {
		List<MatchPlayer> topPlayers = new List<MatchPlayer> ();
		foreach (FieldPositionBox box in fieldPositions) {
			if (box.playerbox != null && box.playerbox.player != null && !box.playerbox.player.IsSub () && box.playerbox.player.status.red == 0 && box.playerbox.player.status.injury == 0) {
				topPlayers.Add (box.playerbox.player);
			}
		}
		// The lambda names its parameters (y, x) but compares x to y, which sorts the list in
		// descending topSkillValue. Index 0 is therefore the highest skill. List.Sort is not
		// stable, so equal values may come out in any order.
		topPlayers.Sort ((y, x) => x.topSkillValue.CompareTo (y.topSkillValue));
		foreach (FieldPositionBox box in fieldPositions) {
			if (box.playerbox != null && box.playerbox.player != null) {
				// Every placed box loses its star first, so only the current top three end up with
				// one even if this runs again.
				box.playerbox.DeactivateStar ();
				// Comparison is by player id, so a player is matched wherever they sit on the
				// pitch. With fewer than three eligible players, the Count checks skip the missing
				// ranks.
				if ((topPlayers.Count > 0 && box.playerbox.player.id == topPlayers [0].id) || (topPlayers.Count > 1 && box.playerbox.player.id == topPlayers [1].id) || (topPlayers.Count > 2 && box.playerbox.player.id == topPlayers [2].id)) {
					box.playerbox.ActivateStar ();
					if (topPlayers.Count > 0 && box.playerbox.player.id == topPlayers [0].id) {
						bestPlayerField [0] = box.playerbox.gameObject;
						// The box is deactivated and its alpha set to 0 so that
						// BestPlayerPlacement can reveal it after the card has flown onto it. The
						// card itself is generated under the bestPlayer1 anchor.
						bestPlayerField [0].SetActive (false);
						PlayerCard.GeneratePlayerCard2D (bestPlayer1.transform.position, .6f, bestPlayer1.transform, box.playerbox.player);
						bestPlayerField [0].GetComponent<CanvasGroup> ().alpha = 0;
					}
					if (topPlayers.Count > 1 && box.playerbox.player.id == topPlayers [1].id) {
						bestPlayerField [1] = box.playerbox.gameObject;
						bestPlayerField [1].SetActive (false);
						PlayerCard.GeneratePlayerCard2D (bestPlayer2.transform.position, .6f, bestPlayer2.transform, box.playerbox.player);
						bestPlayerField [1].GetComponent<CanvasGroup> ().alpha = 0;
					}
					if (topPlayers.Count > 2 && box.playerbox.player.id == topPlayers [2].id) {
						bestPlayerField [2] = box.playerbox.gameObject;
						bestPlayerField [2].SetActive (false);
						PlayerCard.GeneratePlayerCard2D (bestPlayer3.transform.position, .6f, bestPlayer3.transform, box.playerbox.player);
						bestPlayerField [2].GetComponent<CanvasGroup> ().alpha = 0;
					}
				}
			}
		}
	}

	void SpawnBestPlayers () {
		
	}

	/// <summary>
	/// Chooses which navigation button shows. Spectators get the club button only. A playing user
	/// gets the tactics button when homeField and amHomeTeam are equal, and otherwise the club
	/// button for clubId.
	/// </summary>
	public void SetButtonClicks (bool amPlaying, bool homeField, bool amHomeTeam, long clubId) {
		if (amPlaying) {
			if (homeField) {
				if (amHomeTeam) {
					gotoTactics.gameObject.SetActive (true);
					// The orange sprite together with the pitch outline flags a lineup problem
					// found in InitField.
					if (turnOnTacticsAlert) {
						gotoTactics.buttonGraphics.GetComponent<Image> ().sprite = orangeButton;
						alertFieldOutLine.SetActive (true);
					} else {
						gotoTactics.buttonGraphics.GetComponent<Image> ().sprite = greenButton;
						alertFieldOutLine.SetActive (false);
					}
					// Assigning ButtonClick replaces any earlier handler instead of adding another
					// one.
					gotoTactics.ButtonClick = () => {
						PageManager.Instance.ShowPage (PageState.Page_Tactics);
					};

				} else {
					gotoClub.gameObject.SetActive (true);
					gotoClub.ButtonColor = MainButton.ButtonColors.Black;
					gotoClub.ButtonClick = () => {
						// Adding string.Empty turns the long id into the string value the page
						// option expects.
						PageManager.Instance.ShowPage (PageState.Page_Club, PageOptions.GetInstance ("club_id", clubId + string.Empty));
					};
				}
			} else {
				if (amHomeTeam) {
					gotoClub.gameObject.SetActive (true);
					gotoClub.ButtonColor = MainButton.ButtonColors.Black;
					gotoClub.ButtonClick = () => {
						PageManager.Instance.ShowPage (PageState.Page_Club, PageOptions.GetInstance ("club_id", clubId + string.Empty));
					};
				} else {
					gotoTactics.gameObject.SetActive (true);
					// Swaps only the sprite; this branch does not change alertFieldOutLine.
					if (turnOnTacticsAlert) {
						gotoTactics.buttonGraphics.GetComponent<Image> ().sprite = orangeButton;
					} else {
						gotoTactics.buttonGraphics.GetComponent<Image> ().sprite = greenButton;
					}
					gotoTactics.ButtonClick = () => {
						PageManager.Instance.ShowPage (PageState.Page_Tactics);
					};
				}
			}
		} else {
			gotoClub.gameObject.SetActive (true);
			gotoClub.ButtonClick = () => {
				PageManager.Instance.ShowPage (PageState.Page_Club, PageOptions.GetInstance ("club_id", clubId + string.Empty));
			};
		}
	}

	/// <summary>
	/// Adds each on-field starter's skill for their line: attack for forwards, defense for the five
	/// back-line positions, goalkeeper for GK, and midfield for every other position. Example: an
	/// attack-50 forward and a goalkeeper-60 keeper add 110. The sum builds on whatever
	/// teamStrength already holds.
	/// </summary>
	public void CalculateStrenght(List<MatchPlayer> playersList)
    {
        foreach(MatchPlayer player in playersList)
        {
            if(!player.onField)
            {
                continue;
            }
            if (player.IsSub())
            {
                continue;
            }
            switch (player.fieldPositionEnum)
            {
                case MatchPlayer.FieldPositions.FC:
                case MatchPlayer.FieldPositions.FCL:
                case MatchPlayer.FieldPositions.FCR:
                    {
                        teamStrength += player.skillSum.attack;
                        break;
                    }
                case MatchPlayer.FieldPositions.DC:
                case MatchPlayer.FieldPositions.DCL:
                case MatchPlayer.FieldPositions.DR:
                case MatchPlayer.FieldPositions.DCR:
                case MatchPlayer.FieldPositions.DL:
                    {
                        teamStrength += player.skillSum.defense;
                        break;
                    }
                case MatchPlayer.FieldPositions.GK:
                    {
                        teamStrength += player.skillSum.goalkeeper;
                        break;
                    }
                default:
                    {
                        teamStrength += player.skillSum.midfield;
                        break;
                    }
            }
        }
        // The label shows 0 until ActivateCountUp animates it up to the accumulated total.
        strength.text = 0 + string.Empty;
    }

	/// <summary>
	/// The listener reads the child TacticsPlayerBox when the box is clicked, not now, so it picks
	/// up whichever player box is under this position at that moment.
	/// </summary>
	void AddButtonClick (FieldPositionBox box) {
		if (box.GetComponent<Button> () != null) {
			box.GetComponent<Button> ().onClick.AddListener (() => {
				PlayerCard.GeneratePlayerCard3D (box.GetComponentInChildren<TacticsPlayerBox> ().player.id + string.Empty);
			});
		}
	}

	/// <summary>
	/// Creates a player box under fieldBox and writes the box's position back onto the player.
	/// After this call the player's enum and string position always match the box.
	/// </summary>
	public void SetPlayerFieldBox (FieldPositionBox fieldBox, MatchPlayer player, bool initField = false) {
		TacticsPlayerBox newPlayerBox = Instantiate(playerBoxPrefab);
		newPlayerBox.transform.SetParent (fieldBox.transform);
		// 0.53 is also the scale BestPlayerPlacement punches the revealed boxes back to, so the
		// two values have to stay equal.
		newPlayerBox.transform.localScale = new Vector3 (0.53f, 0.53f, 0.53f);
		newPlayerBox.transform.localPosition = new Vector3 (0, 10, 0);
		player.onField = true;
		// The string form is the enum name in lower case; for example, FieldPositions.MCL becomes
		// "mcl".
		player.fieldPosition = (fieldBox.GetBoxPosition () + string.Empty).ToLower ();
		player.fieldPositionEnum = fieldBox.GetBoxPosition ();
		newPlayerBox.SetPlayerBox (player, false);
		fieldBox.playerbox = newPlayerBox;
		fieldBox.boxSet = true;
    }

	/// <summary>
	/// Tags each serialized box with its enum position so lookups by position can find it. It must
	/// run before AddBoxesToList is used for matching.
	/// </summary>
	void SetFieldBoxPositions () {
		//TOP ROW
		FCL.SetBoxPosition (MatchPlayer.FieldPositions.FCL);
		FCR.SetBoxPosition (MatchPlayer.FieldPositions.FCR);
		FC.SetBoxPosition (MatchPlayer.FieldPositions.FC);

		//from the top second ROW
		OML.SetBoxPosition (MatchPlayer.FieldPositions.OML);
		OMCL.SetBoxPosition (MatchPlayer.FieldPositions.OMCL);
		OMCR.SetBoxPosition (MatchPlayer.FieldPositions.OMCR);
		OMR.SetBoxPosition (MatchPlayer.FieldPositions.OMR);

		//from top THIRD ROW
		ML.SetBoxPosition (MatchPlayer.FieldPositions.ML);
		MCL.SetBoxPosition (MatchPlayer.FieldPositions.MCL);
		MCR.SetBoxPosition (MatchPlayer.FieldPositions.MCR);
		MC.SetBoxPosition (MatchPlayer.FieldPositions.MC);
		MR.SetBoxPosition (MatchPlayer.FieldPositions.MR);

		//from top fourth ROW
		DML.SetBoxPosition (MatchPlayer.FieldPositions.DML);
		DMCL.SetBoxPosition (MatchPlayer.FieldPositions.DMCL);
		DMCR.SetBoxPosition (MatchPlayer.FieldPositions.DMCR);
		DMR.SetBoxPosition (MatchPlayer.FieldPositions.DMR);

		//from top fifth ROW
		DL.SetBoxPosition (MatchPlayer.FieldPositions.DL);
		DCL.SetBoxPosition (MatchPlayer.FieldPositions.DCL);
		DC.SetBoxPosition (MatchPlayer.FieldPositions.DC);
		DCR.SetBoxPosition (MatchPlayer.FieldPositions.DCR);
		DR.SetBoxPosition (MatchPlayer.FieldPositions.DR);

        //keeper
        GK.SetBoxPosition (MatchPlayer.FieldPositions.GK);
    }

    /// <summary>
    /// Appends all 22 boxes. Nothing clears the list beforehand, so any boxes already set in the
    /// inspector stay ahead of these ones.
    /// </summary>
    void AddBoxesToList()
    {
		//TOP ROW
		fieldPositions.Add(FCL);
		fieldPositions.Add(FCR);
		fieldPositions.Add(FC);
		//from the top second ROW
		fieldPositions.Add(OML);
		fieldPositions.Add(OMCL);
		fieldPositions.Add(OMCR);
		fieldPositions.Add(OMR);

		//from top THIRD ROW
		fieldPositions.Add(ML);
		fieldPositions.Add(MCL);
		fieldPositions.Add(MCR);
		fieldPositions.Add(MC);
		fieldPositions.Add(MR);

		//from top fourth ROW
		fieldPositions.Add(DML);
		fieldPositions.Add(DMCL);
		fieldPositions.Add(DMCR);
		fieldPositions.Add(DMR);

		//from top fifth ROW
		fieldPositions.Add(DL);
		fieldPositions.Add(DCL);
        fieldPositions.Add(DC);
		fieldPositions.Add(DCR);
		fieldPositions.Add(DR);

        //keeper
        fieldPositions.Add(GK);
    }

	/// <summary>
	/// Hides every position box, together with any player box inside it.
	/// </summary>
	public void HidePlayers () {
		foreach (FieldPositionBox box in fieldPositions) {
			box.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// A zero duration makes the tweens jump at once. The field and cards go off to the right, so
	/// that MoveObjectsIn can slide them back to their resting spots.
	/// </summary>
	public void AwayMoveObjectsOut()
	{
		LeanTween.moveLocalX(innerField.gameObject, 400, 0);
		LeanTween.moveLocalX (bestPlayer1, 500, 0);
		LeanTween.moveLocalY (bestPlayer1, 400, 0);
		LeanTween.moveLocalX (bestPlayer2, 500, 0);
		LeanTween.moveLocalY (bestPlayer2, -400, 0);
		LeanTween.moveLocalX (bestPlayer3, 500, 0);
	}

	/// <summary>
	/// Mirror of AwayMoveObjectsOut: the field and cards jump off to the left instead.
	/// </summary>
	public void HomeMoveObjectsOut()
	{
		LeanTween.moveLocalX(innerField.gameObject, -400, 0);
		LeanTween.moveLocalX(bestPlayer1, -500, 0);
		LeanTween.moveLocalY(bestPlayer1, 400, 0);
		LeanTween.moveLocalX(bestPlayer2, -500, 0);
		LeanTween.moveLocalY(bestPlayer2, -400, 0);
		LeanTween.moveLocalX(bestPlayer3, -500, 0);
	}

	/// <summary>
	/// Runs the reveal timeline. The three cards fade in and settle at staggered 0.2, 0.3 and 0.4
	/// second delays. At 3.2 seconds the field, buttons and preview fade in. The field slide ends
	/// around 3.45 seconds and starts the count-up.
	/// </summary>
	public void MoveObjectsIn() {
        SoundManager.Instance.soundConfig.preMatchThreeBestPlayersAppear.Play();

        LeanTween.alphaCanvas(bestPlayer1.GetComponent<CanvasGroup>(), 1, .1f).setDelay(.2f);
        LeanTween.alphaCanvas(bestPlayer2.GetComponent<CanvasGroup>(), 1, .1f).setDelay(.3f);
        LeanTween.alphaCanvas(bestPlayer3.GetComponent<CanvasGroup>(), 1, .1f).setDelay(.4f);

        LeanTween.moveLocalX (bestPlayer1, 0, .3f).setDelay(.2f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.moveLocalX (bestPlayer2, -119f, .3f).setDelay(.3f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.moveLocalX (bestPlayer3, 119f, .3f).setDelay(.4f).setEase(LeanTweenType.easeOutCubic);

		LeanTween.moveLocalY (bestPlayer1, 146, .3f).setDelay(.2f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.moveLocalY (bestPlayer2, -94, .3f).setDelay(.3f).setEase(LeanTweenType.easeOutCubic);
		LeanTween.moveLocalY (bestPlayer3, -94, .3f).setDelay(.4f).setEase(LeanTweenType.easeOutCubic);

		LeanTween.alphaCanvas (innerField.GetComponent<CanvasGroup> (), 1, .1f).setDelay(3.2f);
		// ActivateCountUp is chained to the field's slide, so the strength label only starts
		// counting once the pitch is in place.
		LeanTween.moveLocalX(innerField, 0, .25f).setDelay(3.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete (ActivateCountUp);

		LeanTween.alphaCanvas(gotoTactics.GetComponent<CanvasGroup> (), 1, .2f).setDelay (3.2f);
		LeanTween.alphaCanvas(gotoClub.GetComponent<CanvasGroup> (), 1, .2f).setDelay (3.2f);

		LeanTween.alphaCanvas(tacticsPreview.GetComponent<CanvasGroup> (), 1, .2f).setDelay (3.2f);
		// A zero-length tween on an alpha that is already 1 acts only as a 3.3 second timer to
		// start BestPlayerPlacement.
		LeanTween.alphaCanvas(tacticsPreview.GetComponent<CanvasGroup> (), 1, 0).setDelay (3.3f).setOnComplete (BestPlayerPlacement);
	}

	/// <summary>
	/// For each filled slot, the card moves to its field box, spins and shrinks to zero. When the
	/// shrink completes, the hidden box is shown, faded in and punched to 0.53 scale. Card delays
	/// of 0.1, 0.3 and 0.5 seconds stagger the three; only the first box also gets a yellow colour
	/// tween.
	/// </summary>
	public void BestPlayerPlacement () {
		if (bestPlayerField [0] != null && bestPlayerField [0].GetComponent<TacticsPlayerBox> () != null) {
			LeanTween.move (bestPlayer1, bestPlayerField [0].GetComponent<Transform> (), .3f).setEase (LeanTweenType.easeOutCubic).setDelay (.1f);
            LeanTween.rotate(bestPlayer1.GetComponent<RectTransform>(), 400, .2f).setDelay(.1f);
            SoundManager.Instance.soundConfig.preMatchBlueBoxEntryAndRollOutAnimation.Play();
            // Assigning onComplete replaces the tween's completion callback, so everything inside
            // runs once the shrink finishes.
            LeanTween.scale (bestPlayer1, new Vector3 (0, 0), .3f).setEase(LeanTweenType.easeInQuad).onComplete = () => {
				LeanTween.delayedCall (.15f, () => {
					SoundManager.Instance.soundConfig.preMatchPlayersGetPlacedOnField.Play();
				});
				bestPlayerField [0].SetActive (true);
                LeanTween.color(bestPlayerField[0], Color.yellow, 1f);
                bestPlayerField [0].GetComponent<TacticsPlayerBox> ().PreMatchSpawnEffect ();
				LeanTween.alphaCanvas (bestPlayerField [0].GetComponent<CanvasGroup> (), 1, .2f).setDelay (.1f).setEase (LeanTweenType.easeOutCubic);
				LeanTween.scale (bestPlayerField [0], new Vector3 (.53f, .53f), .7f).setEase (LeanTweenType.punch);
			};
		}
		if (bestPlayerField [1] != null && bestPlayerField [1].GetComponent<TacticsPlayerBox> () != null) {
			LeanTween.move (bestPlayer2, bestPlayerField [1].GetComponent<Transform> (), .3f).setEase (LeanTweenType.easeOutCubic).setDelay (.3f);
			LeanTween.rotate (bestPlayer2.GetComponent<RectTransform> (), 400, .2f).setDelay (.3f);
			LeanTween.scale (bestPlayer2, new Vector3 (0, 0), .3f).setDelay (.2f).setEase (LeanTweenType.easeInQuad).onComplete= () => {
				LeanTween.delayedCall (.15f, () => {
					SoundManager.Instance.soundConfig.preMatchPlayersGetPlacedOnField.Play();
				});
				bestPlayerField [1].SetActive (true);
				bestPlayerField [1].GetComponent<TacticsPlayerBox> ().PreMatchSpawnEffect ();
				LeanTween.alphaCanvas (bestPlayerField [1].GetComponent<CanvasGroup> (), 1, .2f).setDelay (.1f).setEase (LeanTweenType.easeOutCubic);
				LeanTween.scale (bestPlayerField [1], new Vector3 (.53f, .53f), .7f).setEase (LeanTweenType.punch);
			};
		}
		if (bestPlayerField [2] != null && bestPlayerField [2].GetComponent<TacticsPlayerBox> () != null) {
			LeanTween.move (bestPlayer3, bestPlayerField [2].GetComponent<Transform> (), .3f).setEase (LeanTweenType.easeOutCubic).setDelay (.5f);
			LeanTween.rotate (bestPlayer3.GetComponent<RectTransform> (), 400, .2f).setDelay (.5f);
			LeanTween.scale (bestPlayer3, new Vector3 (0, 0), .3f).setDelay (.4f).setEase (LeanTweenType.easeInQuad).onComplete = () => {
				LeanTween.delayedCall (.15f, () => {
					SoundManager.Instance.soundConfig.preMatchPlayersGetPlacedOnField.Play();
				});
				bestPlayerField [2].SetActive (true);
				bestPlayerField [2].GetComponent<TacticsPlayerBox> ().PreMatchSpawnEffect ();
				LeanTween.alphaCanvas (bestPlayerField [2].GetComponent<CanvasGroup> (), 1, .2f).setDelay (.1f).setEase (LeanTweenType.easeOutCubic);
				LeanTween.scale (bestPlayerField [2], new Vector3 (.53f, .53f), .7f).setEase (LeanTweenType.punch);
			};
		}
	}

	/// <summary>
	/// Starts CountTo by its string name, passing the current teamStrength as the target. The
	/// string form only works because the names match.
	/// </summary>
	public void ActivateCountUp()
	{
        strenghtBox.SetActive(true);
		StartCoroutine ("CountTo", teamStrength);
	}

    /// <summary>
    /// Lerps the label from 0 up to target over duration seconds. Example: target 1500 and duration
    /// 0.3; at timer 0.15, progress is 0.5 and the label shows 750. The "n0" format adds group
    /// separators for the current culture.
    /// </summary>
    IEnumerator CountTo(int target)
    {
        int start = 0;

        // The loop stops once timer passes duration, so its last frame can fall short of target.
        // The two lines after the loop set the exact final value.
        for (float timer = 0; timer <= duration; timer += Time.deltaTime)
        {
            float progress = timer / duration;
            teamStrength = (int)Mathf.Lerp(start, target, progress);
            strength.text = teamStrength.ToString("n0");

            yield return null;
        }
        strength.text = target + string.Empty;
        teamStrength = target;
    }

	/// <summary>
	/// Filled boxes keep showing their player but lose the position highlight, while empty boxes
	/// are hidden completely.
	/// </summary>
	public void HidePositions () {
		foreach (FieldPositionBox box in fieldPositions) {
			if (box.boxSet) {
				box.positionHighlight.gameObject.SetActive (false);
			} else {
				box.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// placingNew removes the centre spacing in the midfield and defence rows. Otherwise the
	/// spacing depends on how many of their three centre boxes are filled.
	/// </summary>
	public void SetMidAndDefSpacing (bool placingNew = false) {
		if (placingNew) {
			row_Midfielders_Center.GetComponent<HorizontalLayoutGroup> ().spacing = 0;
			row_Defenders_Center.GetComponent<HorizontalLayoutGroup> ().spacing = 0;
		} else {
			row_Midfielders_Center.GetComponent<HorizontalLayoutGroup> ().spacing = FixPaddingForCenterPlayers (MCL, MC, MCR);
			row_Defenders_Center.GetComponent<HorizontalLayoutGroup> ().spacing = FixPaddingForCenterPlayers (DCL, DC, DCR);
		}
	}

	/// <summary>
	/// Returns 30 only when exactly two of the three centre boxes are filled, which spreads the
	/// pair apart. Example: CL and CR set gives 30, while zero, one or all three set gives 0.
	/// </summary>
	int FixPaddingForCenterPlayers (FieldPositionBox cl, FieldPositionBox c, FieldPositionBox cr) {
		int value = 0;
		int amountSet = 0;
		if (cl.boxSet) {
			amountSet++;
		}
		if (c.boxSet) {
			amountSet++;
		}
		if (cr.boxSet) {
			amountSet++;
		}
		if (amountSet == 2) {
			value = 30;
		} else {
			value = 0;
		}
		return value;
	}

	/// <summary>
	/// Stance 1 to 7 runs from most defensive to all-out attacking. Any other value leaves the
	/// current layout unchanged.
	/// </summary>
	public void SetFieldStance (int stance) {
		switch (stance) {
		case 1:
			SetCatenaccioStance ();
			break;
		case 2:
			SetDefensiveStance ();
			break;
		case 3:
			SetSlightlyDefensiveStance ();
			break;
		case 4:
			SetNormalStance ();
			break;
		case 5:
			SetSlightlyAttackingStance ();
			break;
		case 6:
			SetAttackingStance ();
			break;
		case 7:
			SetAllOutStance ();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each row fills a 104-unit vertical band stacked from the goalkeeper at 0. This stance pulls
	/// every outfield row down by 3 × 6.5 = 19.5; for example, the forwards span 500.5 to 604.5.
	/// </summary>
	void SetCatenaccioStance () {
		float offsetBetween = 104;
		float yMovePerRow = 6.5f;

		SetRowOffsets (row_Forewards, 5 * offsetBetween - yMovePerRow * 3, 6 * offsetBetween - yMovePerRow * 3);
		SetRowOffsets (row_OffensiveMids, 4 * offsetBetween - yMovePerRow * 3, 5 * offsetBetween - yMovePerRow * 3);
		SetRowOffsets (row_Midfielders, 3 * offsetBetween - yMovePerRow * 3, 4 * offsetBetween - yMovePerRow * 3);
		SetRowOffsets (row_DefensiveMids, 2 * offsetBetween - yMovePerRow * 3, 3 * offsetBetween - yMovePerRow * 3);
		SetRowOffsets (row_Defenders, 1 * offsetBetween - yMovePerRow * 3, 2 * offsetBetween - yMovePerRow * 3);
		SetRowOffsets (row_Goalkeeper, 0, offsetBetween);

		SetPositionOffsets (row_OffensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Defenders_Center, -154, 154, 0, 1 * offsetBetween);
		SetPositionOffsets (row_DefensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Midfielders_Center, -154, 154, 0, 1 * offsetBetween);
	}

	void SetDefensiveStance () {
		float offsetBetween = 104;
		float yMovePerRow = 6.5f;

		SetRowOffsets (row_Forewards, 5 * offsetBetween - yMovePerRow * 2, 6 * offsetBetween - yMovePerRow * 2);
		SetRowOffsets (row_OffensiveMids, 4 * offsetBetween - yMovePerRow * 2, 5 * offsetBetween - yMovePerRow * 2);
		SetRowOffsets (row_Midfielders, 3 * offsetBetween - yMovePerRow * 2, 4 * offsetBetween - yMovePerRow * 2);
		SetRowOffsets (row_DefensiveMids, 2 * offsetBetween - yMovePerRow * 2, 3 * offsetBetween - yMovePerRow * 2);
		SetRowOffsets (row_Defenders, 1 * offsetBetween - yMovePerRow * 2, 2 * offsetBetween - yMovePerRow * 2);
		// The keeper row's top edge rises by one step while the outfield rows drop by two.
		SetRowOffsets (row_Goalkeeper, 0, 1 * offsetBetween + yMovePerRow);

		SetPositionOffsets (row_OffensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Defenders_Center, -154, 154, 0, 1 * offsetBetween);
		SetPositionOffsets (row_DefensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Midfielders_Center, -154, 154, 0, 1 * offsetBetween);
	}

	void SetSlightlyDefensiveStance () {
		float offsetBetween = 104;
		float yMovePerRow = 6.5f;

		// Every outfield row drops by one step of 6.5 while the keeper row's top edge rises by
		// two.
		SetRowOffsets (row_Forewards, 5 * offsetBetween - yMovePerRow, 6 * offsetBetween - yMovePerRow);
		SetRowOffsets (row_OffensiveMids, 4 * offsetBetween - yMovePerRow, 5 * offsetBetween - yMovePerRow);
		SetRowOffsets (row_Midfielders, 3 * offsetBetween - yMovePerRow, 4 * offsetBetween - yMovePerRow);
		SetRowOffsets (row_DefensiveMids, 2 * offsetBetween - yMovePerRow, 3 * offsetBetween - yMovePerRow);
		SetRowOffsets (row_Defenders, 1 * offsetBetween - yMovePerRow, 2 * offsetBetween - yMovePerRow);
		SetRowOffsets (row_Goalkeeper, 0, 1 * offsetBetween + yMovePerRow * 2);

		SetPositionOffsets (row_OffensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Defenders_Center, -154, 154, 0, 1 * offsetBetween);
		SetPositionOffsets (row_DefensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Midfielders_Center, -154, 154, 0, 1 * offsetBetween);
	}

	void SetNormalStance () {
		float offsetBetween = 104;
		float yMovePerRow = 6.5f;

		// The neutral layout: each outfield row sits exactly on its 104-unit band with no shift.
		SetRowOffsets (row_Forewards, 5 * offsetBetween, 6 * offsetBetween);
		SetRowOffsets (row_OffensiveMids, 4 * offsetBetween, 5 * offsetBetween);
		SetRowOffsets (row_Midfielders, 3 * offsetBetween, 4 * offsetBetween);
		SetRowOffsets (row_DefensiveMids, 2 * offsetBetween, 3 * offsetBetween);
		SetRowOffsets (row_Defenders, 1 * offsetBetween, 2 * offsetBetween);
		SetRowOffsets (row_Goalkeeper, 0, 1 * offsetBetween + yMovePerRow * 2);

		SetPositionOffsets (row_OffensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Defenders_Center, -154, 154, 0, 1 * offsetBetween);
		SetPositionOffsets (row_DefensiveMids_Center, -150, 150, 0, 1 * offsetBetween);
		SetPositionOffsets (row_Midfielders_Center, -154, 154, 0, 1 * offsetBetween);
	}

	void SetSlightlyAttackingStance () {
		float offsetBetween = 104;
		float yMovePerRow = 6.5f;

		SetRowOffsets (row_Forewards, 5 * offsetBetween, 6 * offsetBetween);
		// The forwards stay put while the rows below move up 13. The centre sub-rows get the
		// opposite 13-unit shift down.
		SetRowOffsets (row_OffensiveMids, 4 * offsetBetween + yMovePerRow * 2, 5 * offsetBetween + yMovePerRow * 2);
		SetRowOffsets (row_Midfielders, 3 * offsetBetween + yMovePerRow * 2, 4 * offsetBetween + yMovePerRow * 2);
		SetRowOffsets (row_DefensiveMids, 2 * offsetBetween + yMovePerRow * 2, 3 * offsetBetween + yMovePerRow * 2);
		SetRowOffsets (row_Defenders, 1 * offsetBetween + yMovePerRow * 2, 2 * offsetBetween + yMovePerRow * 2);
		SetRowOffsets (row_Goalkeeper, 0, 1 * offsetBetween + yMovePerRow * 2);

		SetPositionOffsets (row_OffensiveMids_Center, -150, 150, 0 - yMovePerRow * 2, 1 * offsetBetween - yMovePerRow * 2);
		SetPositionOffsets (row_Midfielders_Center, -154, 154, 0 - yMovePerRow * 2, 1 * offsetBetween - yMovePerRow * 2);
		SetPositionOffsets (row_DefensiveMids_Center, -150, 150, 0 - yMovePerRow * 2, 1 * offsetBetween - yMovePerRow * 2);
		SetPositionOffsets (row_Defenders_Center, -154, 154, 0 - yMovePerRow * 2, 1 * offsetBetween - yMovePerRow * 2);
	}

	void SetAttackingStance () {
		float offsetBetween = 104;
		float yMovePerRow = 6.5f;

		SetRowOffsets (row_Forewards, 5 * offsetBetween + yMovePerRow, 6 * offsetBetween + yMovePerRow);
		// 3 × 6.5 + 6.5 gives a 26-unit lift for the rows below the forwards. The forwards rise
		// only 6.5 and the centre sub-rows drop 19.5.
		SetRowOffsets (row_OffensiveMids, 4 * offsetBetween + yMovePerRow * 3 + yMovePerRow, 5 * offsetBetween + yMovePerRow * 3 + yMovePerRow);
		SetRowOffsets (row_Midfielders, 3 * offsetBetween + yMovePerRow * 3 + yMovePerRow, 4 * offsetBetween + yMovePerRow * 3 + yMovePerRow);
		SetRowOffsets (row_DefensiveMids, 2 * offsetBetween + yMovePerRow * 3 + yMovePerRow, 3 * offsetBetween + yMovePerRow * 3 + yMovePerRow);
		SetRowOffsets (row_Defenders, 1 * offsetBetween + yMovePerRow * 3 + yMovePerRow, 2 * offsetBetween + yMovePerRow * 3 + yMovePerRow);
		SetRowOffsets (row_Goalkeeper, 0, 1 * offsetBetween + yMovePerRow * 2 + yMovePerRow);

		SetPositionOffsets (row_OffensiveMids_Center, -150, 150, 0 - yMovePerRow * 3, 1 * offsetBetween - yMovePerRow * 3);
		SetPositionOffsets (row_Midfielders_Center, -154, 154, 0 - yMovePerRow * 3, 1 * offsetBetween - yMovePerRow * 3);
		SetPositionOffsets (row_DefensiveMids_Center, -150, 150, 0 - yMovePerRow * 3, 1 * offsetBetween - yMovePerRow * 3);
		SetPositionOffsets (row_Defenders_Center, -154, 154, 0 - yMovePerRow * 3, 1 * offsetBetween - yMovePerRow * 3);
	}

	void SetAllOutStance () {
		float offsetBetween = 104;
		float yMovePerRow = 6.5f;

		SetRowOffsets (row_Forewards, 5 * offsetBetween + yMovePerRow * 2, 6 * offsetBetween + yMovePerRow * 2);
		// Rows below the forwards rise 8 × 6.5 = 52, the forwards rise 13, and the centre sub-rows
		// drop 39.
		SetRowOffsets (row_OffensiveMids, 4 * offsetBetween + yMovePerRow * 8, 5 * offsetBetween + yMovePerRow * 8);
		SetRowOffsets (row_Midfielders, 3 * offsetBetween + yMovePerRow * 8, 4 * offsetBetween + yMovePerRow * 8);
		SetRowOffsets (row_DefensiveMids, 2 * offsetBetween + yMovePerRow * 8, 3 * offsetBetween + yMovePerRow * 8);
		SetRowOffsets (row_Defenders, 1 * offsetBetween + yMovePerRow * 8, 2 * offsetBetween + yMovePerRow * 8);
		SetRowOffsets (row_Goalkeeper, 0, 1 * offsetBetween + yMovePerRow * 4);

		SetPositionOffsets (row_OffensiveMids_Center, -150, 150, 0 - yMovePerRow * 6, 1 * offsetBetween - yMovePerRow * 6);
		SetPositionOffsets (row_Midfielders_Center, -154, 154, 0 - yMovePerRow * 6, 1 * offsetBetween - yMovePerRow * 6);
		SetPositionOffsets (row_DefensiveMids_Center, -150, 150, 0 - yMovePerRow * 6, 1 * offsetBetween - yMovePerRow * 6);
		SetPositionOffsets (row_Defenders_Center, -154, 154, 0 - yMovePerRow * 6, 1 * offsetBetween - yMovePerRow * 6);
	}

	/// <summary>
	/// Sets a fixed horizontal span of -280 to 280 and the given vertical span. Per Unity's
	/// RectTransform, offsetMin and offsetMax are measured from the anchors.
	/// </summary>
	void SetRowOffsets (RectTransform row, float miny, float maxy) {
		float maxx = 280;
		float minx = -280;
		row.offsetMax = new Vector2 (maxx, maxy);
		row.offsetMin = new Vector2 (minx, miny);
	}

	/// <summary>
	/// Same as SetRowOffsets, except that the caller also supplies the horizontal span.
	/// </summary>
	void SetPositionOffsets (RectTransform pos, float minx, float maxx, float miny, float maxy) {
		pos.offsetMax = new Vector2 (maxx, maxy);
		pos.offsetMin = new Vector2 (minx, miny);
	}

	float CalcScale (float ypos) {
		float max = 520;
		float min = .75f;
		return 1 - (ypos / max) * (1 - min);
	}
}
