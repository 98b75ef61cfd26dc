/*
 * Shows a seven-day login reward modal that opens padlocks up to the current day and, for a timed
 * reward, counts down until the claim button appears. A caller passes the reward type, day and
 * remaining seconds to SetData. SetData lays out the days and hides the reward widget on the
 * next-match or manager-hub slide underneath. Update then ticks Timer each frame while
 * timerHasBeenSet is true. Claiming posts the gift type to the server and closes at once, while
 * closing without claiming flies the card toward that slide's widget before the modal hides.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;
using TMPro;
using System;

#pragma warning disable 0618

public class LoginReward5t11_ModalContent : MonoBehaviour
{
  // ************ SUBVIEW ************ //
  public MainButton claimButton;
        public MainButton closeButton;
        public Button closeCollider;
        public GameObject[] padlockClosed;
        public GameObject[] padlockOpen;
        /// <summary>
        /// One-based day of the streak. Padlock indices up to currentDay - 1 are opened, and day 7
        /// sends an extra tutorial event after a successful claim.
        /// </summary>
        public int currentDay;

        public TextMeshProUGUI titleText;
        public GameObject cardObj;
	    public GameObject glowObj;

		[Header("Timer")]
        public GameObject timerObject;
        public TextMeshProUGUI timerText;
        public GameObject daysTimer;
        /// <summary>
        /// Gate for Update: Timer runs only while this is true. It is set when a positive time is
        /// laid out and cleared when the countdown reaches zero.
        /// </summary>
        bool timerHasBeenSet = false;
        /// <summary>
        /// Seconds left before the reward can be claimed, taken from SetData's timeLeft. It is
        /// lowered each frame and also by the real time that passed while the app was unfocused.
        /// </summary>
        double timerLeftBeforeExpire;
        int hours;
        int minutes;
        int seconds;
        string stringHours;
        string stringMinutes;
        string stringSeconds;

        public JObject rewardedData;
        public string giftType;
        bool hasATimer;
        bool isPaused;
        /// <summary>
        /// Cleared when a timed reward arrives already expired, so neither the close button nor the
        /// backdrop can dismiss the modal and the gift has to be claimed.
        /// </summary>
        bool canClose = true;
        /// <summary>
        /// realtimeSinceStartup captured when focus is lost, used on regaining focus to measure the
        /// gap.
        /// </summary>
        float savedTime;
        /// <summary>
        /// Set once the claim response arrives, so CloseModal hides straight away without the
        /// fly-to-widget animation.
        /// </summary>
        bool giftClaimed;
        /// <summary>
        /// Slide found under the modal by SetData. CloseModal shows its reward widget again after
        /// the card has flown there.
        /// </summary>
        NextMatch_Slide nextMatchSlide;
        ManagerHub_Slide managerHubSlide;

        public GameObject frame;
        public GameObject day7Darkness;
        public GameObject[] dayObjs;
        public TextMeshProUGUI day7Timer;

        public TextMeshProUGUI[] dayLabels;

        /// <summary>
        /// Handlers are wired on each enable. Both close paths check canClose, while claiming is
        /// always allowed.
        /// </summary>
        private void OnEnable() {
            closeButton.ButtonClick = () => {
                if(canClose){
                CloseModal();
                }
            };

            closeCollider.onClick.AddListener(() => {
                if(canClose){
                CloseModal();
                }
            });

            claimButton.ButtonClick = () => {
                ClaimGift();
            };
        }
        
        private void OnApplicationFocus(bool hasFocus)
        {
            // Per-frame deltaTime does not add up time spent unfocused, so the whole real-time gap
            // is taken off the countdown on return. For example, 40 s away turns 100 s left into
            // 60 s.
            isPaused = !hasFocus;

            if (isPaused)
                savedTime = Time.realtimeSinceStartup;
             else if(timerHasBeenSet)
                timerLeftBeforeExpire = timerLeftBeforeExpire - (Time.realtimeSinceStartup - savedTime);
        }

        /// <summary>
        /// The fields must be set before UpdateDaysGraphic, which reads hasATimer, currentDay and
        /// timerLeftBeforeExpire to choose the padlocks and the timer layout.
        /// </summary>
        public void SetData(string giftTypeReward, int currentDayOfReward, bool hasTimer, long timeLeft){
        hasATimer = hasTimer;
        giftType = giftTypeReward;
        currentDay = currentDayOfReward;
        timerLeftBeforeExpire = timeLeft;
        titleText.text = ScriptLocalization.Get("Game/Campaigns/Log in X days");
        
        // The localized title has a [days] placeholder, which is filled with the fixed streak
        // length of seven. An empty lookup is left as is.
        if(titleText.text != null && titleText.text.Length > 0) {
        titleText.text = titleText.text.Replace("[days]", "7");	
        }

        UpdateDaysGraphic();

        // A timed reward with no time left must be claimed, so closing is disabled and the close
        // button is hidden.
        if(hasATimer && timerLeftBeforeExpire <= 0){
          canClose = false;
          closeButton.gameObject.SetActive(false);
        }

        // While the modal is open, the current slide's reward widget is hidden and that slide is
        // cached. The next-match slide is checked first.
        if(PageManager.Instance != null 
        && PageManager.Instance.CurrentSlide != null 
        && PageManager.Instance.CurrentSlide.GetComponent<NextMatch_Slide>() != null ){
            nextMatchSlide = PageManager.Instance.CurrentSlide.GetComponent<NextMatch_Slide>();
            nextMatchSlide.rewardTimerObj.SetActive(false);

        } else if(PageManager.Instance != null 
        && PageManager.Instance.CurrentSlide != null 
        && PageManager.Instance.CurrentSlide.GetComponent<ManagerHub_Slide>() != null ){
            managerHubSlide = PageManager.Instance.CurrentSlide.GetComponent<ManagerHub_Slide>();
            managerHubSlide.rewardTimerObj.SetActive(false);
        }

        // Each label gets its one-based position, so index 0 reads day 1 and index 6 reads day 7.
        for(int i = 0; i < dayLabels.Length; i++){
            int day = i + 1;

            dayLabels[i].text = ScriptLocalization.Get("Misc/Day X");

            if (dayLabels[i].text != null && dayLabels[i].text.Length > 0) {
                dayLabels[i].text = dayLabels[i].text.Replace("[day]", day + "");
            }
        }
        
        }

        public void ClaimGift(){
            PageManager.ShowLoadingOverlay(true);
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["gift_type"] = giftType;

            // The answer arrives through ClaimGiftSucces, and the loading overlay stays up until
            // then.
            APICallManager.Instance.Post(dict, "tutorial/claim-gift2", (Action<JObject>)ClaimGiftSucces);
            
        }

        private void ClaimGiftSucces(JObject data){
            PageManager.HideLoadingOverlay();

            // The sound, the stored reward data and the day-7 event happen only when the response
            // has no error and data.success is true.
            if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"])
            && data["data"]["success"].ToObject<bool>()){
            ConfigManager.Instance.soundConfig.clubStaffBoosterAdded.Play();
            rewardedData = data;
            if(currentDay == 7){
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(),1, 12, 60, 2);
            }
            }

           // The modal closes whatever the response said. Because giftClaimed is set, it hides
           // without the card animation.
           giftClaimed = true;
           CloseModal();
        }

        public void UpdateDaysGraphic(){
            // Earlier days switch straight to the open padlock and the current day is animated,
            // while days beyond the padlock arrays are skipped. For currentDay 3, indices 0 and 1
            // open at once and index 2 animates.
            for(int i = 0; i < currentDay; i++) {
                if(i < padlockClosed.Length){
                    if(i == currentDay - 1) {
                        AnimateLastPadlock();
                    } else {
                        padlockClosed[i].SetActive(false);
                        padlockOpen[i].SetActive(true);
                    }
                }
            }

            // There are three layouts. A running countdown shows the timer text and starts
            // Update's ticking. An expired one shifts the card and glow left and shows the claim
            // button. Without a timer, the days timer is shown instead.
            if(hasATimer && timerLeftBeforeExpire > 0) {
                    timerObject.SetActive(true);
            	    daysTimer.SetActive(false);
                    timerText.color = ColorSwatches.TextOrange;
					timerHasBeenSet = true;
             }else if (hasATimer && timerLeftBeforeExpire <= 0){
                
                cardObj.transform.localPosition = new Vector3(-43, -1, 0);
                glowObj.transform.localPosition = new Vector3(-43, 0, 0);

				timerObject.SetActive(false);
                daysTimer.SetActive(false);
                claimButton.gameObject.SetActive(true);
                timerText.text = string.Empty;
                timerHasBeenSet = false;
             } else{ 
                 
			    timerObject.SetActive(false);
            	daysTimer.SetActive(true);
             }

            // The glow pulses to 1.06 scale and back over two seconds and rotates to -720 degrees
            // over thirty seconds. Both loop until the modal goes.
            LeanTween.scale(glowObj, new Vector3(1.06f, 1.06f, 1.06f), 2f).setLoopPingPong(-1);
            LeanTween.rotate(glowObj, new Vector3(0, 0, -720f), 30f).setLoopClamp();
        }

        private void AnimateLastPadlock() {
            padlockClosed[currentDay - 1].SetActive(true);
            padlockOpen[currentDay - 1].transform.localScale = Vector2.zero;
            // After 0.4 s, the closed padlock wiggles 3 degrees eight times, shrinks to nothing
            // and swaps for the open padlock. The open padlock was set to zero scale up front and
            // now pops to full size with an overshoot.
            LeanTween.delayedCall(0.4f, () =>
            {
                LeanTween.rotate(padlockClosed[currentDay - 1], new Vector3(0, 0, 3), 0.05f).setLoopPingPong(8).setOnComplete(() =>
                {
                    LeanTween.scale(padlockClosed[currentDay - 1], Vector2.zero, 0.15f).setOnComplete(() =>
                    {
                        ConfigManager.Instance.soundConfig.clubStaffBoosterAdded.Play();
                        padlockClosed[currentDay - 1].SetActive(false);
                        padlockOpen[currentDay - 1].SetActive(true);
                        LeanTween.scale(padlockOpen[currentDay - 1], Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
                    });
                });
            });
        }

        private Vector2 cardEndPos;

        private void CloseModal()
        {

            // The fly-to point depends on the page under the modal. The next-match and manager-hub
            // slides each have their own local target, and any other page uses the origin.
            if(PageManager.Instance.CurrentPageState == PageState.Page_Next_Match){
             // The Vector3 is converted to cardEndPos's Vector2, so only x 163 and y 236 are kept.
             cardEndPos = new Vector3(163, 236, 0);   
             
            } else if (PageManager.Instance.CurrentPageState == PageState.Page_ManagerHub){
              cardEndPos = new Vector2(-200, 40);
            }else{
                cardEndPos = Vector2.zero;
            }

            if(giftClaimed){
                Modal.Instance.Hide();
            }else{
            
            // Only the next-match slide or the manager hub has a widget to fly to; on other pages
            // the modal hides at once.
            if(nextMatchSlide != null || PageManager.Instance.CurrentPageState == PageState.Page_ManagerHub){

            // The glow shrinks away in 0.15 s while the card rotates back to upright over 0.3 s.
            LeanTween.scale(glowObj, Vector3.zero, 0.15f).setOnComplete(() => {
            glowObj.SetActive(false);
			});

            LeanTween.rotate(cardObj, Vector3.zero, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() => {

                 float animationTimeDelay = 0.2f;
                // Once upright, the card waits 0.2 s, scales to 0.75 in 0.15 s, then shrinks to
                // nothing in 0.4 s. The move below shares the delay and reaches cardEndPos in 0.45
                // s, so the card vanishes about 1.05 s after closing starts.
                LeanTween.scale(cardObj, new Vector3(0.75f, 0.75f, 0.75f), 0.15f).setDelay(animationTimeDelay)
                .setOnComplete(() =>{
                    LeanTween.scale(cardObj, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack)
                        .setOnComplete(() =>{
                              // Once the card is gone, the cached slide's widget is shown again
                              // and pops from zero to full scale.
                              if(nextMatchSlide != null){
                                nextMatchSlide.rewardTimerObj.SetActive(true);
                                nextMatchSlide.rewardCardObj.transform.localScale = Vector3.zero;
                                LeanTween.scale(nextMatchSlide.rewardCardObj, Vector3.one, 0.35f).setEase(LeanTweenType.easeOutBack);
                              }

                              if(managerHubSlide != null){
                                managerHubSlide.rewardTimerObj.SetActive(true);
                                managerHubSlide.rewardCardObj.transform.localScale = Vector3.zero;
                                LeanTween.scale(managerHubSlide.rewardCardObj, Vector3.one, 0.35f).setEase(LeanTweenType.easeOutBack);
                              }

                               // The modal is hidden through a zero-delay LeanTween call rather
                               // than directly inside this completion callback.
                               LeanTween.delayedCall(0f, () =>{
                             Modal.Instance.Hide(); 
                         });
                        });
                });

                LeanTween.moveLocal(cardObj, cardEndPos, 0.45f).setDelay(animationTimeDelay).setEase(LeanTweenType.easeOutSine);
            });

            // Everything except the card and the last day object is hidden at once, so only the
            // card is seen in flight.
            HideAllButCard();
            } else {
                Modal.Instance.Hide();
                return;
            }

             // The timer is switched off after 0.15 s, the same time the glow takes to shrink.
             LeanTween.delayedCall(0.15f, () =>{
                timerObject.SetActive(false);
             });

            }
        }

        private void Timer() {
            // Counts down by frame time. The text is only rewritten once a day or less remains, so
            // a longer time keeps whatever timerText already shows.
            timerLeftBeforeExpire -= Time.deltaTime;
            
            if(timerLeftBeforeExpire <= 86400) {
                // At 3725.4 s this gives hours 1, minutes 2 and seconds 5, shown as 1:02:05. At
                // 125 s hours is 0, so the hours part is dropped and minutes stay unpadded, giving
                // 2:05.
                hours = (int)(timerLeftBeforeExpire / 3600);
                minutes = (int)((timerLeftBeforeExpire % 3600)/60);
                seconds = (int)(timerLeftBeforeExpire % 60);

                if(hours > 0) {
                    stringHours = hours + ":";
                } else {
                    stringHours = string.Empty;
                }

                if(hours > 0 && minutes < 10) {
                    stringMinutes = "0" + minutes + ":";
                } else {
                    stringMinutes = minutes + ":";
                }

                if (seconds < 10) {
                    stringSeconds = "0" + seconds + string.Empty;
                } else {
                    stringSeconds = seconds + string.Empty;
                }


                timerText.text = stringHours + stringMinutes + stringSeconds;
            }

            // At zero, the card and glow move to the same spot as SetData's expired layout,
            // ticking stops and the claim button appears. Unlike in SetData, the close button
            // stays available.
            if(timerLeftBeforeExpire <= 0){
                
                cardObj.transform.localPosition = new Vector3(-43, -1, 0);
                glowObj.transform.localPosition = new Vector3(-43, 0, 0);
                timerHasBeenSet = false;
                timerObject.SetActive(false);
                claimButton.gameObject.SetActive(true);
            }
        }

        private void HideAllButCard(){
            frame.SetActive(false);
            closeButton.gameObject.SetActive(false);
            titleText.gameObject.SetActive(false);
            day7Darkness.gameObject.SetActive(false);
            day7Timer.gameObject.SetActive(false);

           for(int i = 0; i < dayObjs.Length; i++){

                // All day objects except the last are hidden, and the last one stays active.
                if(i != dayObjs.Length - 1){
                dayObjs[i].SetActive(false);
                }
           }
        }

        void Update(){
            if(timerHasBeenSet){
                Timer();
            }
        }
}
