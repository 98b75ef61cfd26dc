/*
 * Drives the assistant-manager hint box and a bouncing pointer arrow for the scripted steps of the
 * live-match tutorial. Init must run first: it fills the staff portrait and title, stores the
 * controller used by the pause, continue and skip steps, and caches the starting local positions
 * that Reset restores. Each SetTutorialMoment method handles one step. Most slide the staff box
 * in, set localized text, cancel the arrow's running tweens, and then fade, place and bounce it
 * with LeanTween. Some steps reparent the arrow into the current modal's content or hook one-shot
 * button listeners that advance to the next part; RetreaveArrow undoes the reparenting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class MatchTutorialOverlay : MonoBehaviour
{
    public GameObject StaffBox;
    public GameObject Arrow;
    public Image staffImage;
    public TextMeshProUGUI StaffName;
    public TextMeshProUGUI StaffText;
    public MainButton endMatchButton;

    private Vector3 staffBoxPos;
    private Vector3 arrowPos;
    private MatchController _controller;
    private string playerName;
    /// <summary>
    /// Serves both as the fade-out duration and as the delay before the arrow is repositioned, so
    /// each jump happens while the arrow is invisible.
    /// </summary>
    private float fadeOut = 0.1f;
    private float fadeIn = 0.8f;

    public void Init(MatchController con)
    {
        staffImage.sprite = UtilityFunctions.CheckAvailablePersonnelSprite(PersonnelTypes.ASSISTANT_MANAGER, false); 
        _controller = con;
        StaffName.text = UtilityFunctions.CheckAvailablePersonnelTitel(PersonnelTypes.ASSISTANT_MANAGER);
        // These cached local positions are relative to the overlay itself, which is why Reset must
        // put the arrow back under this transform before restoring them.
        staffBoxPos = StaffBox.transform.localPosition;
        arrowPos = Arrow.transform.localPosition;
        // A zero-duration alpha tween hides the arrow at once, so every later fadeIn starts from
        // transparent.
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 0, 0);
    }

    public void Reset()
    {
        // Runs first so the arrow's endless tweens are stopped and it is back under the overlay;
        // otherwise arrowPos would be applied relative to a modal's content.
        RetreaveArrow();
        StaffBox.transform.localPosition = staffBoxPos;
        Arrow.transform.localPosition = arrowPos;
        Arrow.gameObject.SetActive(false);
        StaffBox.gameObject.SetActive(false);
    }

    public void RetreaveArrow()
    {
        // Stops every tween on the arrow, including the infinite ping-pong loops started by the
        // steps, which would otherwise keep moving it.
        LeanTween.cancel(Arrow);
        // Keeping the world position avoids a visible jump; last sibling makes it draw above the
        // overlay's other children.
        Arrow.transform.SetParent(transform, true);
        Arrow.transform.SetAsLastSibling();
        Arrow.gameObject.SetActive(false);
    }

    //subs
    public void SetTutorialMoment5()
    {
        StaffBox.gameObject.SetActive(true);
        Arrow.gameObject.SetActive(true);
        StaffText.text = ScriptLocalization.Get("Staff/Livematch/use_order");
        LeanTween.moveLocalX(StaffBox, -640f, 0.2f).setEase(LeanTweenType.easeInOutQuint);
        // The bounce starts only when the arrow has reached y = -140, through onComplete.
        LeanTween.moveLocalY(Arrow, -140f, 0.2f).setEase(LeanTweenType.easeInOutQuint).onComplete = Moment5CardBounce;
        // The fade begins 0.4 s in, after the 0.2 s slide has ended, and lasts fadeIn (0.8 s).
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn).setDelay(0.4f);
    }

    void Moment5CardBounce()
    {    
        // Loops without end between -140 and -150 until LeanTween.cancel(Arrow) is called by a
        // later step or RetreaveArrow.
        LeanTween.moveLocalY(Arrow, -150f, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(0.2f);
    }
    
    //staff card. can be used anytime needed or dismissed
    public void SetTutorialMoment10()
    {
        // Text-only step: the arrow is left as it is.
        StaffBox.gameObject.SetActive(true);
        StaffText.text = ScriptLocalization.Get("Staff/Livematch/order_can_be_used");
        LeanTween.moveLocalX(StaffBox, -640f, 0.2f).setEase(LeanTweenType.easeInOutQuint);
    }

    // TACTICS

    //click def set and arrow upon tactics card
    public void SetTutorialMoment24Part1()
    {
        StaffBox.gameObject.SetActive(true);
        Arrow.gameObject.SetActive(true);
        StaffText.text = ScriptLocalization.Get("Staff/Livematch/play_defensive");
        LeanTween.moveLocalX(StaffBox, -640f, 0.2f).setEase(LeanTweenType.easeInOutQuint);
        // Cancelling first keeps an earlier bounce from fighting the new position tweens.
        LeanTween.cancel(Arrow);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn);
        // Zero-duration tweens snap y to -310 and rotation to -90 so only the horizontal slide is
        // animated.
        LeanTween.moveLocalY(Arrow, -310f, 0).setEase(LeanTweenType.easeInOutQuint);
        LeanTween.rotateZ(Arrow, -90, 0).setEase(LeanTweenType.linear);
        // After sliding to x = -250, onComplete starts a bounce between -250 and -260.
        LeanTween.moveLocalX(Arrow, -250, 0.2f).setEase(LeanTweenType.easeInOutQuint).onComplete = Moment24CardBounce;
    }

    void Moment24CardBounce()
    {
        LeanTween.moveLocalX(Arrow, -260, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(0.2f);
    }

    //overlay arrow moves to the tactic card just opened
    public void SetTutorialMoment24Part2()
    {
        Arrow.gameObject.SetActive(true);
        LeanTween.cancel(Arrow);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 0, fadeOut);
        // Delayed by fadeOut so the snap happens once the arrow has faded; by then the reparenting
        // below has run, so -50 and 15 are local to the modal's content.
        LeanTween.moveLocalX(Arrow, -50, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.moveLocalY(Arrow, 15, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn).setDelay(fadeOut);
        LeanTween.moveLocalX(Arrow, 30, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        // Moves the arrow into the opened modal, keeping world position, and last sibling puts it
        // above the modal's contents.
        Arrow.transform.SetParent(Modal.Instance.CurrentContent.transform, true);
        Arrow.transform.SetAsLastSibling();
    }

    //overlay arrow moves up next to the way right of the pause button
    public void SetTutorialMoment24Part3()
    {
        Arrow.gameObject.SetActive(true);
        LeanTween.cancel(Arrow);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 0, fadeOut);
        // Rotated 180 and snapped to (-390, -150), then bounces down toward y = -200.
        LeanTween.rotateZ(Arrow, 180, 0).setEase(LeanTweenType.linear).setDelay(fadeOut);             
        LeanTween.moveLocalX(Arrow, -390, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.moveLocalY(Arrow, -150, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn).setDelay(fadeOut);
        LeanTween.moveLocalY(Arrow, -200, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
    }
    
    //tutorial moment accompanying the natural part of continue match onclick flow
    public void SetTutorialMoment24Part4()
    {
        // The null-conditional call skips the pause event when nothing subscribes to it.
        _controller.OnPauseMatch?.Invoke(DataManager.Instance.CLUBID);
        RetreaveArrow();
        // The match continues one second later; the coroutine runs on this component, so it stops
        // if the overlay is disabled first.
        StartCoroutine(DelayedContinue());
    }

    IEnumerator DelayedContinue()
    {
        yield return new WaitForSeconds(1f);
        _controller.OnContinue();
    }


    //SKIP MATCH
    //pause/skip match button
    public void SetTutorialMoment26()
    {
        endMatchButton.gameObject.SetActive(true);
        // Assigned with =, so repeated calls leave only this handler on the button.
        endMatchButton.ButtonClick = () => {
            _controller.Pause();
            // The match stays paused while the confirm modal is open; confirm ends it, cancel
            // resumes it.
            ConfigManager.Instance.modalConfig.PopConfirmModal("Matches/confirm_skipmatch", SkipConfirmButtonClick, CancelButtonClick);
        };
    }

    public void SkipConfirmButtonClick()
    {
        endMatchButton.gameObject.SetActive(false);
        _controller.EndMatch();
        SoundManager.Instance.soundConfig.matchFullTimeWhistle.Play();
        // Hides the staff box and arrow once the match has ended.
        Reset();
    }

    public void CancelButtonClick()
    {
        _controller.Play();
    }

   

    //TACTICS MAX 5 SUBS

    //staff says this guy is tired overlay arrow stands next to his offence bonus
    public void SetTutorialMoment78Part1(string playerName)
    {
        StaffBox.gameObject.SetActive(true);
        Arrow.gameObject.SetActive(true);
        string reworked = ScriptLocalization.Get("Staff/Livematch/player_tired");
        // The localized sentence carries a [player_att] placeholder that is replaced with the
        // given name.
        StaffText.text = reworked.Replace("[player_att]", playerName);
        LeanTween.cancel(Arrow);
        LeanTween.moveLocalX(StaffBox, -640f, 0.2f).setEase(LeanTweenType.easeInOutQuint);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn);
        LeanTween.moveLocalY(Arrow, -310f, 0).setEase(LeanTweenType.easeInOutQuint);
        LeanTween.rotateZ(Arrow, -90, 0).setEase(LeanTweenType.linear);
        // Unlike 24Part1, x is snapped instantly and the bounce starts 0.2 s later.
        LeanTween.moveLocalX(Arrow, -250, 0).setEase(LeanTweenType.easeInOutQuint);
        LeanTween.moveLocalX(Arrow, -260, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(0.2f);
    }

    //overlay arrow moves to the tactics field just opened
    public void SetTutorialMoment78Part2()
    {
        Arrow.gameObject.SetActive(true);
        LeanTween.cancel(Arrow);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 0, fadeOut);
        LeanTween.rotateZ(Arrow, 90, 0).setEase(LeanTweenType.linear).setDelay(fadeOut);
        LeanTween.moveLocalX(Arrow, 350, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.moveLocalY(Arrow, 250, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn).setDelay(fadeOut);
        LeanTween.moveLocalX(Arrow, 400, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        
        //whenever player clicks this button
        var modCon = Modal.Instance.CurrentContent.GetComponentInChildren<LiveTactics_ModalContent>();
        // The glow is placed on sub5's screen position, parented to it and made first sibling so
        // it renders behind sub5's own contents.
        modCon.glow.transform.position = modCon.sub5.GetComponent<RectTransform>().position;
        modCon.glow.transform.SetParent(modCon.sub5.transform);
        modCon.glow.transform.SetAsFirstSibling();
        modCon.glow.gameObject.SetActive(true);
        // One-shot listener: it advances to Part3, then RemoveAllListeners clears every listener
        // on sub5's button, not only this one.
        modCon.sub5.GetComponent<Button>().onClick.AddListener( () => {
            SetTutorialMoment78Part3();            
            modCon.sub5.GetComponent<Button>().onClick.RemoveAllListeners();
        });
        // Reparenting happens after the delayed tweens are queued but before they fire, so (350,
        // 250) and the bounce to 400 are in modal-content space.
        Arrow.transform.SetParent(Modal.Instance.CurrentContent.transform, true);
        Arrow.transform.SetAsLastSibling();
    }

    //overlay arrow moves to the next incoming player in the tactics card above
    public void SetTutorialMoment78Part3()
    {
        Arrow.gameObject.SetActive(true);
        LeanTween.cancel(Arrow);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 0, fadeOut);
        LeanTween.rotateZ(Arrow, -90, 0).setEase(LeanTweenType.linear).setDelay(fadeOut);
        LeanTween.moveLocalX(Arrow, 300, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.moveLocalY(Arrow, 250, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn).setDelay(fadeOut);
        LeanTween.moveLocalX(Arrow, 350, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        //whenever player clicks this button
        var modCon = Modal.Instance.CurrentContent.GetComponentInChildren<LiveTactics_ModalContent>();
        // The glow moves to fcr; it stays active from Part2, so it is not re-enabled here.
        modCon.glow.transform.position = modCon.fcr.GetComponent<RectTransform>().position;
        modCon.glow.transform.SetParent(modCon.fcr.transform);
        modCon.glow.transform.SetAsFirstSibling();
        modCon.fcr.GetComponent<Button>().onClick.AddListener( () => {
            // Places the player held in sub5's box into the fcr field box.
            modCon.tactics.tacticsField.SetPlayerFieldBox(modCon.fcr, modCon.sub5.playerbox.player, false, true);
            modCon.fcr.GetComponent<Button>().onClick.RemoveAllListeners();
            // Set after the swap so the controller can block further substitutions during the
            // tutorial.
            _controller.TutorialSubsDisabled = true;
            modCon.glow.gameObject.SetActive(false);
            // The submit button is turned green and interactable only once the swap is done.
            modCon.tactics.liveTacticList.submit.buttonGraphics.GetComponent<Image>().sprite = ConfigManager.Instance.colorConfig.buttonGreen;
            modCon.tactics.liveTacticList.submit.IsInteractable = true;
            SetTutorialMoment78Part4();
            // Reports the tutorial step to analytics using the session token and user id.
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 1, 40, 2);
        });
    }

    //tutorial arrow notes approval to free substitution
    public void SetTutorialMoment78Part4()
    {
        // Same pose as 24Part3: rotated 180 at (-390, -150), bouncing toward y = -200.
        Arrow.gameObject.SetActive(true);
        LeanTween.cancel(Arrow);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 0, fadeOut);
        LeanTween.rotateZ(Arrow, 180, 0).setEase(LeanTweenType.linear).setDelay(fadeOut);
        LeanTween.moveLocalX(Arrow, -390, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.moveLocalY(Arrow, -150, 0).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
        LeanTween.alphaCanvas(Arrow.GetComponent<CanvasGroup>(), 1, fadeIn).setDelay(fadeOut);
        LeanTween.moveLocalY(Arrow, -200, 0.4f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutQuint).setDelay(fadeOut);
    }

    public void FinishArrow()
    {
        // Hands the pointer over to the top bar's own tutorial arrow.
        PageManager.Instance.GetTopBar().ActivateTutorialArrow();
    }

}
