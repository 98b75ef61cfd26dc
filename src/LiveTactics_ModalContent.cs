/*
 * Sets up the live tactics modal for a running match. It feeds the user's club players, home or
 * away depending on which club id matches, into the Tactics component, optionally shows a reset
 * panel for 2.5 s, and wires the close and refresh buttons. Both buttons first reset the
 * controller's per-opening budget: tempSubs is copied from subs, movesLeft is set to 5,
 * movesDepleted is cleared, and subs are re-enabled if any remain. Close hides the modal, clears
 * tacticsModalOpen, and in tutorial matches advances the tutorial at minutes 24 and 78. Refresh
 * reopens the modal with the same reset flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Privelia;
using TMPro;
using EnhancedUI.EnhancedScroller;

public class LiveTactics_ModalContent : MonoBehaviour {
    public Tactics tactics;

    public MainButton buttonClose;

    public GameObject resetPanel;

    public FieldPositionBox fcr, sub5;

    public GameObject glow;

    public GameObject blackBG;

    [Header("Refresh")]
    public MainButton refreshButton;

    public void SetLiveTactics(MatchController controller, bool reset = false) {

        if (controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH) {
            blackBG.gameObject.SetActive(true);
        }

        buttonClose.ButtonClick = () => {
            // Counters are reset from the committed subs count, so the next opening starts with 5
            // moves again.
            controller.tempSubs = controller.subs;
            controller.movesLeft = 5;
            controller.movesDepleted = false;
            if (controller.subs > 0) controller.subsDisabled = false;

            Modal.Instance.Hide();
            controller.tacticsModalOpen = false;

            if (controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH) {//Tutorial Match 
                // At minute 24 the tutorial event is sent and the match continues through
                // OnContinue. At minute 78 the arrow is withdrawn and the overlay is given the
                // last name of the user's FCR player.
                if (controller.currentMinute == 24) {
                    DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 1, 30, 2);
                    if (controller.OnContinue != null) controller.OnContinue.Invoke();
                } else if (controller.currentMinute == 78) {
                    controller.tutorialOverlay.RetreaveArrow();
					// The FindPlayerByPos result is used directly, so the user's club must have an
					// FCR player at this point.
					string fcrLastName = controller.match.clubs.FindPlayerByPos(DataManager.Instance.CLUBID, MatchPlayer.FieldPositions.FCR).name.lastName;
					controller.tutorialOverlay.SetTutorialMoment78Part1(fcrLastName);
					DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 1, 30, 2);
				}

            }

        };
        Debug.Log("IN SET LIVE");
        // The user's club is identified by comparing ids with the home club; any other id is
        // treated as the away club.
        if (controller.match.clubs.home.id == DataManager.Instance.CLUBID) {
            Debug.Log("IN SET HOME");
            tactics.OnData(controller.match.clubs.home.players, controller);
        } else {
            Debug.Log("IN SET AWAY");
            tactics.OnData(controller.match.clubs.away.players, controller);
        }

        if (reset) {
            resetPanel.gameObject.SetActive(true);
            // The coroutine runs on this component and hides the panel after 2.5 s.
            StartCoroutine(hideResetPanel());
        }

        refreshButton.ButtonClick = () => {
            controller.tempSubs = controller.subs;
            controller.movesLeft = 5;
            controller.movesDepleted = false;
            if (controller.subs > 0) controller.subsDisabled = false;

            // The same reset flag is passed on, so a refreshed modal shows the reset panel again
            // when reset was true.
            ConfigManager.Instance.modalConfig.PopLiveTactics(controller, reset);
        };
        
    }

    IEnumerator hideResetPanel() {
        yield return new WaitForSeconds(2.5f);
        resetPanel.gameObject.SetActive(false);
    }
}
