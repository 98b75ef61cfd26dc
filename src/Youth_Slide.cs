/*
 * Runs the youth-player search page. On enable it resets the card and panel poses, wires the
 * button callbacks and requests the pull list from the server. OnDataSuccess then fills parallel
 * per-pull lists (cost and chances, availability, type, drop), which the tier slider and
 * SetDataForCurrentPull read to show prices, offers and chance bars. Starting a pull posts the
 * chosen pull type; the three returned players are sorted and revealed as face-down cards that
 * flip by tap or automatically after a delay, after which sell buttons and tutorial staff modals
 * appear. Selling posts one card's player id and marks that card sold. When no pull is available,
 * a one-second invoked timer counts down to midnight.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static JsonUtilityFunctions;
public partial class Youth_Slide : Slide
{
    /// <summary>
    /// Holds seconds until a pull is free, added only for pulls whose entry has free_in, so its
    /// positions need not match the other per-pull lists.
    /// </summary>
    List<long> freeTimerArray = new List<long>();
    /// <summary>
    /// One entry per pull in response order: cost, chance of an average card and chance of a
    /// wonderkid, the chances as percentages that are divided by 100 for the bars.
    /// </summary>
    List<float[]> tiers = new List<float[]>();
    /// <summary>
    /// Per-pull availability; a false entry makes SetDataForCurrentPull show the locked countdown
    /// instead of a pull button.
    /// </summary>
    List<bool> isAvailableTiers = new List<bool>();
    /// <summary>
    /// Zero-based index into the per-pull lists; the quality slider is one-based, so slider value 3
    /// means tierChosen 2.
    /// </summary>
    public int tierChosen;
    /// <summary>
    /// Server pull type for each position; StartYouthPull posts it, and it indexes discountArray
    /// and bonusArray.
    /// </summary>
    List<int> tierOfPull = new List<int>();
    /// <summary>
    /// Drop amount per pull, inserted into the "Drops X per day" label of paid pulls.
    /// </summary>
    List<int> priceDropTiers = new List<int>();

    //too many players
    [Header("Too Many Players To Pull")]
    public GameObject tooManyPlayersMustSell;

    JObject dataKept;
    JArray playerArray;
    /// <summary>
    /// Count sent with a pull error, handed to the too-many-players modal as the number of players
    /// to sell.
    /// </summary>
    int playersTooMany = 0;
    int tooManyPlayers;
    public MainButton buttonSellCard1;
    public MainButton buttonSellCard2;
    public MainButton buttonSellCard3;
    /// <summary>
    /// Players from the last pull, sorted so that index 0 is card 1 and has the lowest best quality
    /// value.
    /// </summary>
    List<Privelia.Player> youthPlayers;

    //
    // Welcome mode stuffz.
    //

    [Header("WelcomeMode")]
    public GameObject youthPictureWelcome;

    public GameObject welcomeHolder;
    /// <summary>
    /// True when the server reports the first pull; the page then shows the welcome layout, and the
    /// pull posts type 0.
    /// </summary>
    bool welcomeMode;
    /// <summary>
    /// Set from the ShowTier0WelCome page option so the first tier is preselected over any
    /// show_first pull.
    /// </summary>
    bool showTierZero;

    //
    // Instance functions.
    //
    #region Instance Functions

    public Youth_Slide()
    {
    }

    //
    // Unity life-cycle.
    //

    bool player1AntiSpam = true;
    /// <summary>
    /// Per-card guards against repeated sell taps, together with player1AntiSpam. Each starts true
    /// and is only ever set to false, so a card gets at most one sell request while this instance
    /// lives.
    /// </summary>
    bool player2AntiSpam = true;
    bool player3AntiSpam = true;

    /// <summary>
    /// Subtracts the real time spent without focus from the midnight countdown. Example: focus lost
    /// at 100 s and regained at 130 s with 500 s left gives 470 s.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;

        if (isPaused)
        {
            savedTime = Time.realtimeSinceStartup;
        }
        else
        {
            // The cast to int truncates the fractional seconds of the elapsed time.
            timeLeftBeforeYouthPull = (int)(timeLeftBeforeYouthPull - (Time.realtimeSinceStartup - savedTime));
        }
    }

    protected override void OnEnable()
    {
        // The WSM game tints both chance bars with the configured slider bar colour.
        if (Config.GAME == Config.GAMES.WSM)
        {
            chanceOfWonderKid.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.use_SliderBarColoring;
            expectedQualitySlider.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.use_SliderBarColoring;
        }

        // When the "search not ready" countdown finishes, CountDownTimerEnded reloads the page to
        // fetch fresh pull data.
        searchNotReadyLabel.OnCountdownEnd = CountDownTimerEnded;
        ShowLoadingOverlay(hasDimmedBackground: true); // hide the content while we are loading the content

        // Converts the one-based slider value into the zero-based tier index.
        tierChosen = (int)(sliderForQuality.value - 1);
        // Chance bars start collapsed and are grown later by OnDataSuccess and
        // SetDataForCurrentPull.
        LeanTween.scaleX(expectedQualitySlider, 0f, 0.1f);
        LeanTween.scaleX(chanceOfWonderKid, 0f, 0.1f);
        // Continue and sell buttons start at zero scale; ShowSellButtons scales them up once every
        // card is turned.
        buttonContinue.gameObject.transform.localScale = Vector3.zero;
        sellButton1.transform.localScale = Vector3.zero;
        sellButton2.transform.localScale = Vector3.zero;
        sellButton3.transform.localScale = Vector3.zero;
        // Cards begin shrunk, centred and tilted, so SpawnPlayerCard2D can fly them out to their
        // slots while scaling and straightening them.
        backsideCard1.transform.localScale = Vector3.zero;
        backsideCard2.transform.localScale = Vector3.zero;
        backsideCard3.transform.localScale = Vector3.zero;

        backsideCard1.transform.localPosition = Vector3.zero;
        backsideCard2.transform.localPosition = Vector3.zero;
        backsideCard3.transform.localPosition = Vector3.zero;

        backsideCard1.transform.localRotation = Quaternion.Euler(new Vector3(35, 38, -20));
        backsideCard2.transform.localRotation = Quaternion.Euler(new Vector3(23, -63, -2));
        backsideCard3.transform.localRotation = Quaternion.Euler(new Vector3(70, -17, 30));

        //check if welcome and tier0 wanted.
        var pageOptions = PageManager.Instance.GetPageOptions();
        // PostPullAnimation sets this option when leaving welcome mode, so the next visit opens on
        // tier 0.
        if (pageOptions.Has("ShowTier0WelCome"))
        {
            showTierZero = true;
        }

        // Kick off a coroutine that will automatically turn all cards after a delay
        coroutine = TurnAllCardsAutomatically();

        #region Button Callbacks

        // All three pull buttons send the same request; which pull is bought comes from
        // tierChosen, or from welcome mode.
        this.buttonWelcomePull.ButtonClick = () => { StartYouthPull(); };

        this.buttonPullFree.ButtonClick = () => { StartYouthPull(); };

        this.buttonPullPaid.ButtonClick = () => { StartYouthPull(); };

        this.buttonContinue.ButtonClick = () => { PostPullAnimation(); };

        buttonSellCard1.ButtonClick = () => { SellPlayer1(); };

        buttonSellCard2.ButtonClick = () => { SellPlayer2(); };

        buttonSellCard3.ButtonClick = () => { SellPlayer3(); };

        // A tap turns the card and stops the automatic turning, so any cards still face down must
        // then be tapped too; calling IsEveryCardTurned after each tap detects the last one.
        buttonCardCollider1.onClick.AddListener(() =>
        {
            TurnCard1();

            // Cancel the coroutine that automatically triggers the card turns
            StopCoroutine(coroutine);

            IsEveryCardTurned();
        });

        buttonCardCollider2.onClick.AddListener(() =>
        {
            TurnCard2();

            // Cancel the coroutine that automatically triggers the card turns
            StopCoroutine(coroutine);

            IsEveryCardTurned();
        });

        buttonCardCollider3.onClick.AddListener(() =>
        {
            TurnCard3();

            // Cancel the coroutine that automatically triggers the card turns
            StopCoroutine(coroutine);

            IsEveryCardTurned();
        });

        #endregion Button Callbacks

        // SHARED UI TRANSITIONS

        // set the alpha/x position to 0
        frameNoHeader.GetComponent<CanvasGroup>().alpha = 0;
        // Panels start invisible and 150 units to the left so that the data callbacks can fade
        // them in and slide them to x 0.
        header.GetComponent<CanvasGroup>().alpha = 0;
        backgroundTier1.GetComponent<CanvasGroup>().alpha = 0;
        frameNoHeader.transform.localPosition = new Vector3(-150, frameNoHeader.transform.localPosition.y, frameNoHeader.transform.localPosition.z);
        header.transform.localPosition = new Vector3(-150, header.transform.localPosition.y, header.transform.localPosition.z);
        backgroundTier1.transform.localPosition = new Vector3(-150, backgroundTier1.transform.localPosition.y, backgroundTier1.transform.localPosition.z);

        // The welcome picture is faded in by Render only in welcome mode.
        youthPictureWelcome.GetComponent<CanvasGroup>().alpha = 0;

        // Data and Rendering

        // LOADING DATA INTO THIS PAGE
        LoadData();
    }

    /// <summary>
    /// Unity life-cycle: OnDisable.
    /// </summary>
    protected override void OnDisable()
    {
        // Closes any open 3D player card view; cardGlow3 is removed here because TurnCard3
        // destroys only cardGlow3Special.
        PlayerCard.ClosePlayerCard3D();

        if (cardGlow3 != null)
        {
            Destroy(cardGlow3);
        }
    }

    #endregion Instance Functions

    #region Load Data

    //
    // Loading functions.
    // Make the call to the API, load the data and check to see if the player is able to perform another youth pull.
    //

    private void LoadData()
    {
        // A fresh confetti emitter is spawned under confettiHolder on every load; the TurnCard
        // methods start it for a card of rarity 5 or more.
        GameObject confetti = Instantiate(ConfigManager.Instance.prefabConfig.conffettiSpawn, confettiHolder.transform);
        confettiController = confetti.GetComponent<ConfettiController>();
        var values = new Dictionary<string, string>();
        // The request sends no fields; everything the page shows comes back through OnDataSuccess.
        APICallManager.Instance.Post(values, "player/get-youth", OnDataSuccess);
    }

    /// <summary>
    /// Fades and slides in the frame and header without the tier background. The loading overlay is
    /// hidden only when the background scale tween completes, and at that moment the season update
    /// object is activated if it exists.
    /// </summary>
    private void SeasonUpdateMode(bool seasonupdate)
    {
        // LeanTween alpha save for all windows
        LeanTween.alphaCanvas(frameNoHeader.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCirc);
        LeanTween.alphaCanvas(header.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCirc);

        // LeanTween goes to the center from the start side
        LeanTween.moveLocalX(frameNoHeader, 0, 0.1f).setDelay(0.1f);
        LeanTween.moveLocalX(header, 0, 0.1f).setDelay(0.1f);
        LeanTween.alpha(header, 1f, 0.3f);
        // LeanTween LeScale for all windows
        LeanTween.scale(frameNoHeader, new Vector3(1f, 1f, 1f), 0.1f).setDelay(0.1f);
        LeanTween.scale(backgroundTier1, new Vector3(1f, 1f, 1f), 0.1f).setDelay(0.1f).onComplete = () =>
        {
            if (seasonUpdate)
            {
                seasonUpdate.SetActive(true);
            }
            HideLoadingOverlay();
        };
    }

    private void OnDataSuccess(JObject data)
    {
        // An error, or a season_update flag set to true, replaces the page with the season update
        // view; the early return skips Render, so the slider and the per-pull lists are left
        // untouched.
        if (CheckIfJTokenExists(data["error"]) || (CheckIfJTokenExists(data["data"]) && CheckIfJTokenExists(data["data"]["season_update"]) && data["data"]["season_update"].ToObject<bool>()))
        {
            postPullOverlay.SetActive(false);
            prePullOverlay.SetActive(false);
            welcomeMode = false;
            welcomeHolder.SetActive(false);
            // An error and a season update both take this path; they differ only in the argument
            // passed.
            if (CheckIfJTokenExists(data["error"]))
            {
                SeasonUpdateMode(false);
            }
            else
            {
                SeasonUpdateMode(true);
            }
            return;
        }
        if (CheckIfJTokenExists(data["data"]) && CheckIfJTokenExists(data["data"]["is_first_pull"]) && data["data"]["is_first_pull"].ToObject<bool>())
        {
            welcomeMode = true;
            // Welcome mode reads only the midnight time; the pull list is not parsed, so the
            // per-pull lists keep their earlier contents.
            timeLeftBeforeYouthPull = data["data"]["time_to_midnight"].ToObject<int>();
            // Formats the current hours, minutes and seconds fields into the timer label once;
            // only YouthTimer recomputes those fields from the remaining seconds.
            WelcomeModeTimerStart();
        }
        else if (CheckIfJTokenExists(data["data"]))
        {
            seasonUpdate.SetActive(false);
            welcomeMode = false;
            timeLeftBeforeYouthPull = data["data"]["time_to_midnight"].ToObject<int>(); // SET THE TIME TO MIDNIGHT

            // Set when at least one pull is available; it chooses between the buy view and the
            // countdown view below.
            bool isMoneyPull = false;

            // Setting all the data for the pulls
            var pulls = data["data"]["pulls"].ToObject<JArray>();
            // The parallel lists are cleared together so that index i refers to the same pull in
            // each of them.
            tierOfPull.Clear();
            tiers.Clear();
            isAvailableTiers.Clear();
            freeTimerArray.Clear();
            priceDropTiers.Clear();

            for (int i = 0; i < pulls.Count; i++)
            {
                if (CheckIfJTokenExists(pulls[i]["free_in"]) == true)
                {
                    freeTimerArray.Add(pulls[i]["free_in"].ToObject<long>());
                }
                priceDropTiers.Add(pulls[i]["drop"].ToObject<int>()); //drop
                tierOfPull.Add(pulls[i]["type"].ToObject<int>()); //6 or 3
                tiers.Add(new float[] {
                    pulls[i]["cost"].ToObject<float>(),//tier cost
                    0,//chances of average card are lowest average in array[1]
                    0//chances of wonderkid
                });
                isAvailableTiers.Add(pulls[i]["available"].ToObject<bool>()); //true or false
                if (isAvailableTiers[i] == true)
                {
                    isMoneyPull = true;
                }
                // If several pulls carry show_first, the last one wins.
                if (CheckIfJTokenExists(pulls[i]["show_first"]) && pulls[i]["show_first"].ToObject<bool>())
                {
                    tierChosen = i;
                }
                // Each pull's chances array holds the average-card chance first and the wonderkid
                // chance second, both as percentages.
                tiers[i][1] = pulls[i]["chances"][0].ToObject<float>();
                tiers[i][2] = pulls[i]["chances"][1].ToObject<float>();
            }

            // Set by the ShowTier0WelCome page option, this overrides any show_first selection.
            if (showTierZero)
            {
                tierChosen = 0;
            }
            //set slider postion depending on number of markers we are using.  Not everry youth system is the same
            fourSliderPositions.SetActive(false);
            fiveSliderPositions.SetActive(false);
            sevenSliderPositions.SetActive(false);
            sixSliderPositions.SetActive(false);

            // Picks the marker layout and slider range: up to 4 pulls use the 4-marker layout with
            // one stop per pull, 7 or more use 7 stops.
            if (pulls.Count <= 4)
            {
                fourSliderPositions.SetActive(true);
                // Example: 3 pulls give a slider range of 1 to 3, so tierChosen can be 0, 1 or 2.
                sliderForQuality.maxValue = pulls.Count;
            }
            // Exactly five or six pulls get their own layouts; 7 or more are capped at 7 stops, so
            // only the first seven pulls can be selected on the slider.
            if (pulls.Count == 5)
{
                fiveSliderPositions.SetActive(true);
                sliderForQuality.maxValue = 5;
            }
            if (pulls.Count == 6)
            {
                sixSliderPositions.SetActive(true);
                sliderForQuality.maxValue = 6;
            }
            if (pulls.Count >= 7)
            {
                sevenSliderPositions.SetActive(true);
                sliderForQuality.maxValue = 7;
            }

            // Example: an average chance of 35 sets the bar to 0.35 of its full width.
            LeanTween.scaleX(expectedQualitySlider, tiers[tierChosen][1] / 100, .1f);
            LeanTween.scaleX(chanceOfWonderKid, tiers[tierChosen][2] / 100, .1f);

            if (isMoneyPull == true)
            {
                if (CheckIfJTokenExists(data["data"]["offer"]))
                {
                    discountTimerObj.SetActive(true);
                    // Offer expiry in seconds; when the countdown ends, ReloadPageOnDiscountEnd
                    // rebuilds the page from fresh server data.
                    discountTimeLeft = data["data"]["offer"]["expires_in"].ToObject<long>();
                    discountTimerCountdown.OnCountdownEnd = ReloadPageOnDiscountEnd;
                    discountTimerCountdown.LeadingZeros = true;
                    discountTimerCountdown.SetSeconds(discountTimeLeft);
                    discountTimerCountdown.SetPreText(ScriptLocalization.Get("Game/Shop/Offer expires in") + " <color=orange>");
                    discountTimerCountdown.Play();

                    // A youth_price offer fills discountArray with percent-off values per pull
                    // type; a youth_pot offer fills bonusArray with potential bonus percents
                    // instead.
                    if (data["data"]["offer"]["type"].ToObject<string>() == "youth_price")
                    {
                        discountTagObj.SetActive(true);
                        var discountArrayJToken = data["data"]["offer"]["price_off"].ToObject<JArray>();
                        discountArray = new int[discountArrayJToken.Count];

                        for (int i = 0; i < discountArray.Length; i++)
                        {
                            discountArray[i] = discountArrayJToken[i].ToObject<int>();
                        }
                    }

                    else if (data["data"]["offer"]["type"].ToObject<string>() == "youth_pot")
                    {
                        discountTagObj.SetActive(true);
                        var bonusArrayJToken = data["data"]["offer"]["potential"].ToObject<JArray>();
                        bonusArray = new int[bonusArrayJToken.Count];

                        for (int i = 0; i < bonusArray.Length; i++)
                        {
                            bonusArray[i] = bonusArrayJToken[i].ToObject<int>();
                        }
                    }
                }

                // At least one pull can be bought, so the buy view is shown and the panels slide
                // in from their OnEnable offset.
                postPullOverlay.SetActive(false);
                prePullOverlay.SetActive(true);

                // LeanTween alpha save for all windows
                LeanTween.alphaCanvas(frameNoHeader.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCirc);
                LeanTween.alphaCanvas(header.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCirc);
                LeanTween.alphaCanvas(backgroundTier1.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCirc);

                // LeanTween goes to the center from the start side
                LeanTween.moveLocalX(frameNoHeader, 0, 0.1f).setDelay(0.1f);
                LeanTween.moveLocalX(header, 0, 0.1f).setDelay(0.1f);
                LeanTween.moveLocalX(backgroundTier1, 0, 0.1f).setDelay(0.1f);
            }
            else
            {
                // No pull is available, so the countdown view is shown and YouthTimer starts
                // ticking toward midnight.
                prePullOverlay.SetActive(false);
                postPullOverlay.SetActive(true);
                PostPullEnableTimer();
            }
        }
        // Runs for both the welcome branch and the normal branch.
        Render();
    }

    /// <summary>
    /// Ignores the countdown value and reloads the page once the offer has expired.
    /// </summary>
    private void ReloadPageOnDiscountEnd(float f)
    {
        PageManager.Instance.ReloadPage();
    }

    #endregion Load Data

    #region Shared Render

    //
    // Shared rendering screen.
    // Startings the domino animation to reveal all the elements on the page.
    //

    private void WelcomeModeTimerStart()
    {
        // Example: hours 1, minutes 5, seconds 7 gives "1:05:07"; hours 0, minutes 5, seconds 7
        // gives "5:07".
        if (hours > 0)
        {
            stringHours = hours + ":";
        }
        else
        {
            stringHours = string.Empty;
        }

        if (hours > 0 && minutes < 10)
        {
            stringMinutes = "0" + minutes + ":";
        }
        else
        {
            stringMinutes = minutes + ":";
        }

        if (seconds < 10)
        {
            stringSeconds = "0" + seconds + "";
        }
        else
        {
            stringSeconds = "" + seconds + "";
        }
        youthPullTimer.text = stringHours + stringMinutes + stringSeconds;
    }

    private void YouthTimer()
    {
        // Decrements before formatting, so a start of 3726 first shows 1:02:05, because 3725 s is
        // 1 h, then 125 s gives 2 min and 5 s.
        timeLeftBeforeYouthPull -= 1;
        if (timeLeftBeforeYouthPull >= 0)
        {
            hours = (timeLeftBeforeYouthPull / 3600);
            minutes = (timeLeftBeforeYouthPull % 3600) / 60;
            seconds = timeLeftBeforeYouthPull % 60;

            if (hours > 0)
            {
                stringHours = hours + ":";
            }
            else
            {
                stringHours = string.Empty;
            }

            // Minutes are zero-padded only when an hours part is shown: 65 s reads 1:05 and 3665 s
            // reads 1:01:05.
            if (hours > 0 && minutes < 10)
            {
                stringMinutes = "0" + minutes + ":";
            }
            else
            {
                stringMinutes = minutes + ":";
            }

            if (seconds < 10)
            {
                stringSeconds = "0" + seconds + "";
            }
            else
            {
                stringSeconds = "" + seconds + "";
            }
            youthPullTimer.text = stringHours + stringMinutes + stringSeconds;
        }
        else
        {
            // Once the count goes below zero, the repeating invoke is cancelled and the buy view
            // replaces the countdown view.
            CancelInvoke("YouthTimer");
            postPullOverlay.SetActive(false);
            prePullOverlay.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the loading overlay and reveals either the normal layout (slider, buttons, tier
    /// background) or the welcome layout.
    /// </summary>
    private void Render()
    {
        HideLoadingOverlay();
        if (welcomeMode == false)
        {
            welcomeHolder.SetActive(false);
            LeanTween.alpha(header, 1f, 0.3f);
            LeanTween.alpha(backgroundTier1, 1f, 0.3f);
            LeanTween.scale(frameNoHeader, new Vector3(1f, 1f, 1f), 0.1f).setDelay(0.1f);
            LeanTween.scale(backgroundTier1, new Vector3(1f, 1f, 1f), 0.1f).setDelay(0.1f);
            LeanTween.alphaCanvas(buttonObject.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.1f);
            // Setting the slider value moves the handle to the chosen tier; Render calls
            // SetDataForCurrentPull itself only when the first tier is chosen.
            sliderForQuality.value = tierChosen + 1;
            if ((tierChosen + 1) == 1)
            {
                SetDataForCurrentPull(tierChosen);
            }
        }
        else
        {
            welcomeHolder.SetActive(true);
            sellButtonHolder.SetActive(false);
            LeanTween.alpha(header, 1f, 0.3f);
            LeanTween.alphaCanvas(youthPictureWelcome.GetComponent<CanvasGroup>(), 1f, 0.3f);
            LeanTween.scale(frameNoHeader, new Vector3(1f, 1f, 1f), 0.1f).setDelay(0.1f);
            LeanTween.alphaCanvas(welcomeHolder.GetComponent<CanvasGroup>(), 1f, 0.2f).setDelay(0.1f);
        }
    }

    /// <summary>
    /// Stretches the strike-through line with the length of the old price text. Example:
    /// "&lt;sprite=12&gt;1500" is 15 characters, which gives 3 over the base of 12, an extra 1.2
    /// and an x scale of 2.2.
    /// </summary>
    private void ResizeRedLineCashAmount()
    {
        var numberChar = discountPrice_OldValue.text.Length;
        numberChar -= 12;
        float extraLength = numberChar * 0.4f;
        oldCashRedline.localScale = new Vector2(1 + extraLength, 1f);
    }

    /// <summary>
    /// Shows the buy state for one pull: a paid or free button, a discounted price with a
    /// struck-through old value, bonus chance markers, or a locked countdown. It indexes the
    /// per-pull lists with currentTier, but the chance bars read tierChosen; every caller in this
    /// class passes tierChosen.
    /// </summary>
    void SetDataForCurrentPull(int currentTier)
    {
        if (isAvailableTiers[currentTier] == true)
        {
            //set the bonus chances to 0 by default. they will bump up later if necessary.
            bonusAverageChance = 0;
            bonusWonderChance = 0;

            searchNotReadyLabel.Pause();
            searchNotReadyObj.SetActive(false);

            // The cost is truncated to a whole number; a cost of 0 means a free pull.
            if ((long)tiers[currentTier][0] > 0) // pull has a price
            {
                string freeInTemplate = ScriptLocalization.Get("Players/Drops X per day");
                freeInTemplate = freeInTemplate.Replace("[credits]", "<sprite=12>" + priceDropTiers[currentTier]);
                buttonPullFree.gameObject.SetActive(false);
                buttonPullPaid.gameObject.SetActive(true);

                // Discounts are looked up by the pull's type value, and a type beyond the array or
                // a 0 entry counts as no discount for this pull.
                if (discountArray != null && discountArray.Length > 0)
                {
                    if ((discountArray.Length > tierOfPull[currentTier]) && (discountArray[tierOfPull[currentTier]] != 0))
                    {
                        freeInLabel.text = string.Empty;
                        discountTimerObj.SetActive(true);
                        long discountPrice = 0;
                        // Example: a cost of 1000 with 25 percent off gives 1000 minus 250, which
                        // is 750.
                        discountPrice = (long)(tiers[currentTier][0] - (tiers[currentTier][0] * (discountArray[tierOfPull[currentTier]] / 100f)));
                        buttonPullPaid.SetPricePro(discountPrice);
                        discountPrice_DefaultValue.gameObject.SetActive(false);
                        discountPrice_OldValue.gameObject.SetActive(true);
                        discountPrice_NewValue.gameObject.SetActive(true);
                        discountPrice_OldValue.text = "<sprite=12>" + (long)tiers[currentTier][0];
                        discountPrice_NewValue.text = "<sprite=12>" + discountPrice;
                        oldCashRedline.gameObject.SetActive(true);
                        ResizeRedLineCashAmount();
                        discountTagObj.SetActive(true);
                        discountTagLabel.text = "-" + discountArray[tierOfPull[currentTier]] + "%";
                    }
                    else
                    {
                        // An offer exists but not for this pull type, so the plain price and the
                        // drop label are shown.
                        freeInLabel.text = freeInTemplate; // This is just "Drops x per day"
                        RemoveBonusOffers();
                        buttonPullPaid.SetLabelPro((long)(tiers[currentTier][0]), "");
                    }
                }
                else // No discount offer
                {
                    RemoveBonusOffers();
                    freeInLabel.text = freeInTemplate; // This is just "Drops x per day"
                    buttonPullPaid.SetLabelPro((long)(tiers[currentTier][0]), "");
                }
                // Resets any half-played confirm state of the paid button so it does not carry
                // over from another tier.
                buttonPullPaid.CancelConfirmAnimation(doInstantly: true);
            }
            else // The pull is free
            {
                // Free pull: no price label, base chance fills for the bonus bars, and no offer
                // widgets.
                freeInLabel.text = string.Empty;
                bonusAverageSliderFill.transform.localScale = new Vector3(tiers[tierChosen][1] / 100, 1f, 1f);
                bonusWonderKidSliderFill.transform.localScale = new Vector3(tiers[tierChosen][2] / 100, 1f, 1f);
                RemoveBonusOffers();
                buttonPullPaid.gameObject.SetActive(false);
                buttonPullFree.gameObject.SetActive(true);
            }
            //potential increased offer
            if (bonusArray != null && bonusArray.Length > 0)
            {
                // Bonus percents are also indexed by pull type, and a 0 entry falls back to the
                // normal chances.
                if ((bonusArray.Length > tierOfPull[currentTier]) && (bonusArray[tierOfPull[currentTier]] != 0))
                {
                    freeInLabel.text = string.Empty;
                    discountTimerObj.SetActive(true);
                    discountTagObj.SetActive(true);
                    discountTagLabel.text = "+" + bonusArray[tierOfPull[currentTier]] + "% " + ScriptLocalization.Get("Players/Headers/Potential");
                    bonusAverageSlider.SetActive(true);
                    bonusWonderKidSlider.SetActive(true);

                    //math calculations for bonus chance (base chance / 100) = percentage (% + increase chance) / 100 = percentage
                    bonusAverageChance = ((tiers[tierChosen][1] / 100) + ((tiers[tierChosen][1] / 100) * (bonusArray[tierOfPull[currentTier]] / 100f)));
                    bonusWonderChance = ((tiers[tierChosen][2] / 100) + ((tiers[tierChosen][2] / 100) * (bonusArray[tierOfPull[currentTier]] / 100f)));

                    if (bonusAverageChance > 1)
                    {
                        bonusAverageChance = 1;
                    }
                    if (bonusWonderChance > 1)
                    {
                        bonusWonderChance = 1;
                    }
                }
                else //normal chance
                {
                    bonusAverageSliderFill.transform.localScale = new Vector3(tiers[tierChosen][1] / 100, 1f, 1f);
                    bonusWonderKidSliderFill.transform.localScale = new Vector3(tiers[tierChosen][2] / 100, 1f, 1f);
                    RemoveBonusOffers();
                }
            }
        }
        else  // pull is not available
        {
            // Locked pull: both pull buttons are hidden and a countdown to the end of today is
            // shown.
            freeInLabel.text = string.Empty;
            bonusAverageSliderFill.transform.localScale = new Vector3(tiers[tierChosen][1] / 100, 1f, 1f);
            bonusWonderKidSliderFill.transform.localScale = new Vector3(tiers[tierChosen][2] / 100, 1f, 1f);
            RemoveBonusOffers();
            buttonPullFree.gameObject.SetActive(false);
            buttonPullPaid.gameObject.SetActive(false);
            searchNotReadyObj.SetActive(true);
            searchNotReadyLabel.showText = false;
            // CountUntilThenEndOfToday rebuilds the label text now and on every countdown update;
            // reaching zero reloads the page through CountDownTimerEnded.
            searchNotReadyLabel.SetSeconds(Pro11Helper.TimeUntilEndOfToday());
            searchNotReadyLabel.LeadingZeros = true;
            CountUntilThenEndOfToday();
            searchNotReadyLabel.OnCountdownUpdate = (f) => { CountUntilThenEndOfToday(); };
            searchNotReadyLabel.Play();
        }

        // Clears the offer widgets when neither offer array exists or when either array is empty.
        if ((bonusArray == null && discountArray == null) || ((bonusArray != null && bonusArray.Length == 0) || (discountArray != null && discountArray.Length == 0)))
        {
            RemoveBonusOffers();
        }

        //youth slider postion calculation
        if (bonusAverageSlider.activeSelf == true && bonusWonderKidSlider.activeSelf == true)
        {
            // Active bonus markers mean the bonus fills grow to the boosted fractions alongside
            // the base bars.
            LeanTween.scaleX(expectedQualitySlider, tiers[tierChosen][1] / 100, .1f);
            LeanTween.scaleX(bonusAverageSliderFill, bonusAverageChance, .1f);
            LeanTween.scaleX(chanceOfWonderKid, tiers[tierChosen][2] / 100, .1f);
            LeanTween.scaleX(bonusWonderKidSliderFill, bonusWonderChance, .1f);
        }
        else
        {
            LeanTween.scaleX(expectedQualitySlider, tiers[tierChosen][1] / 100, .1f);
            LeanTween.scaleX(chanceOfWonderKid, tiers[tierChosen][2] / 100, .1f);
        }

        ChoseBackGroundPicture(tierChosen);
    }

    /// <summary>
    /// Fills the [countdown] placeholder of the localized sentence with the time left until the end
    /// of today, in orange.
    /// </summary>
    private void CountUntilThenEndOfToday()
    {
        string nextSearch = ScriptLocalization.Get("Players/Youth/Next search available in");
        nextSearch = nextSearch.Replace("[countdown]", "<color=orange>" + searchNotReadyLabel.SecondsToTimeString(Pro11Helper.TimeUntilEndOfToday())) + " </color>";
        nextSearchAvailableIn.text = nextSearch;
    }

    /// <summary>
    /// Returns the price area to its default look: only the default price label shown, with the
    /// discount prices, red line, tag, timer and bonus markers hidden.
    /// </summary>
    private void RemoveBonusOffers()
    {
        discountTimerObj.SetActive(false);
        bonusAverageSlider.SetActive(false);
        bonusWonderKidSlider.SetActive(false);
        discountPrice_OldValue.gameObject.SetActive(false);
        discountPrice_NewValue.gameObject.SetActive(false);
        discountPrice_DefaultValue.gameObject.SetActive(true);
        oldCashRedline.gameObject.SetActive(false);
        discountTagObj.SetActive(false);
    }

    #endregion Shared Render

    #region Button Functions

    /// <summary>
    /// Slider change handler that plays a tick sound, converts the one-based slider value to
    /// tierChosen and refreshes the buy state.
    /// </summary>
    public void ExpectedQualitySlider()
    {
        SoundManager.Instance.soundConfig.youthSearchBarTicks.Play();
        tierChosen = (int)(sliderForQuality.value - 1);
        SetDataForCurrentPull(tierChosen);
    }

    public void SliderSnap()
    {
        // Rounds the slider down to a whole stop, so 2.7 becomes 2.
        sliderForQuality.value = Mathf.FloorToInt(sliderForQuality.value);
    }

    /// <summary>
    /// Tier 0 uses its own background object; higher tiers share one image whose sprite changes per
    /// pair of tiers.
    /// </summary>
    void ChoseBackGroundPicture(int tier)
    {
        if (tier == 0)
        {
            backgroundTier1.SetActive(true);
            backgroundOtherTiers.gameObject.SetActive(false);
        }
        else
        {
            backgroundTier1.SetActive(false);
            backgroundOtherTiers.gameObject.SetActive(true);

            // Tiers 1–2, 3–4 and 5–6 get the tier 2, 3 and 4 sprites; tiers above 6 match no
            // branch and keep the last sprite.
            if (tier <= 2)//2
            {
                backgroundOtherTiers.sprite = headerBackgroundTier2;
            }
            else if (tier <= 4)//4
            {
                backgroundOtherTiers.sprite = headerBackgroundTier3;
            }
            else if (tier <= 6)//6?
            {
                backgroundOtherTiers.sprite = headerBackgroundTier4;
            }
        }
    }

    /// <summary>
    /// Posts the chosen pull's server type, or type 0 in welcome mode; tierChosen must index an
    /// entry that exists in tierOfPull.
    /// </summary>
    public void StartYouthPull()
    {
        ShowLoadingOverlay(true);
        var values = new Dictionary<string, string>();

        if (welcomeMode == false)
        {
            values["youth_type"] = "" + tierOfPull[tierChosen];
        }
        else
        {
            values["youth_type"] = "" + 0;
        }
        // The pull is sent with PostNoRepost; YouthPullSuccess hides the loading overlay on every
        // path.
        APICallManager.Instance.PostNoRepost(values, "player/pull-youth2", YouthPullSuccess);
    }

    void YouthPullSuccess(JObject data)
    {
        string errorMessage = "";

        // On a null response or an error no cards are shown; only max_squad_size_exceeded opens a
        // modal.
        if (data == null || CheckIfJTokenExists(data["error"]))
        {
            if (data != null && CheckIfJTokenExists(data["error"]))
            {
                errorMessage = data["error"].ToObject<string>();

                if (CheckIfJTokenExists(data["data"]) && data["data"]["count"] != null)
                {
                    playersTooMany = data["data"]["count"].ToObject<int>();
                }
                if (errorMessage == "max_squad_size_exceeded")
                {
                    // The modal content receives the number of players to sell just before it
                    // shows, through OnBeforeShow.
                    GameObject temporaryGameObjectForTooManyPlayers = Instantiate(tooManyPlayersMustSell);
                    Modal.Instance.OnBeforeShow = () =>
                    {
                        temporaryGameObjectForTooManyPlayers.GetComponent<TooManyPlayers_ModalContent>().numberOfPlayersToSell = playersTooMany;
                    };
                    Modal.Instance.SetContent(temporaryGameObjectForTooManyPlayers).Show();
                    tooManyPlayersMustSell.SetActive(true);
                }
            }
        }
        else
        {
            youthPullStarted = true; // maybe we don't need this now
            playerCardsHolder.SetActive(true);

            // The players are read from the response and sorted in ascending order of best quality
            // value, so card 3, which gets the special glow, shows the best player.
            youthPlayers = Privelia.Player.PlayersFromToken(data["data"]["players"]);
            youthPlayers.Sort((Privelia.Player x, Privelia.Player y) => x.GetBestQualityVal() - y.GetBestQualityVal());

            // Only the first three entries are used, so the response needs at least three players.
            player1ID = youthPlayers[0].id;
            player2ID = youthPlayers[1].id;
            player3ID = youthPlayers[2].id;

            player1Name = youthPlayers[0].name.fullName;
            player2Name = youthPlayers[1].name.fullName;
            player3Name = youthPlayers[2].name.fullName;

            highestPlayerPotential = 0;
            foreach (Privelia.Player p in youthPlayers)
            {
                if (p.potential > highestPlayerPotential)
                {
                    highestPlayerPotential = p.potential;
                }
            }
            // Example: a best potential of 120 picks "Great", 170 picks "Awesome", and anything
            // below 110 picks "Proceed".
            if (highestPlayerPotential >= 163)
            {
                buttonContinue.SetLabel(ScriptLocalization.Get("Misc/Buttons/Awesome"));
            }
            else if (highestPlayerPotential >= 110)
            {
                buttonContinue.SetLabel(ScriptLocalization.Get("Misc/Buttons/Great"));
            }
            else
            {
                buttonContinue.SetLabel(ScriptLocalization.Get("Misc/Buttons/Proceed"));
            }

            prePullOverlay.SetActive(false);
            ShowCardPack();
        }
        HideLoadingOverlay();
    }

    /// <summary>
    /// Starts the reveal: the fade background fades in over 1.5 s and the booster pack effect is
    /// activated; the cards themselves are spawned by SpawnPlayerCard2D.
    /// </summary>
    private void ShowCardPack()
    {
        welcomeHolder.GetComponent<CanvasGroup>().alpha = 0;
        fadeBackground.gameObject.SetActive(true);
        fadeBackground.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.alphaCanvas(fadeBackground.GetComponent<CanvasGroup>(), 1f, 1.5f);
        boosterPackEffect.SetActive(true);

        SoundManager.Instance.soundConfig.youthPackAppears.Play();
    }

    /// <summary>
    /// Spawns the glows, flash and stars, then flies the three card backs to x -225, 108 and 440,
    /// the same slots the TurnCard methods later fill with the fronts.
    /// </summary>
    public void SpawnPlayerCard2D()
    {
        SoundManager.Instance.soundConfig.youthPackExplodes.Play();
        cardGlow1 = Instantiate(cardSpawnGlowPrefab);
        cardGlow1.transform.SetParent(playerCardsHolder.transform, false);
        cardGlow1.transform.localScale = Vector3.one;
        // The glows are moved behind every other child so they sit behind the cards.
        cardGlow1.transform.SetAsFirstSibling();
        cardGlow2 = Instantiate(cardSpawnGlowPrefab);
        cardGlow2.transform.SetParent(playerCardsHolder.transform, false);
        cardGlow2.transform.localScale = Vector3.one;
        cardGlow2.transform.SetAsFirstSibling();
        cardGlow3 = Instantiate(cardSpawnGlowPrefab);
        cardGlow3.transform.SetParent(playerCardsHolder.transform, false);
        cardGlow3.transform.localScale = Vector3.one;
        cardGlow3.transform.SetAsFirstSibling();
        cardGlow3Special = Instantiate(cardSpawnGlowCard3Prefab); // This is the burst that goes behind the last card
        cardGlow3Special.transform.SetParent(playerCardsHolder.transform, false);
        cardGlow3Special.transform.localScale = Vector3.one;
        // The special burst is moved in front of the other children.
        cardGlow3Special.transform.SetAsLastSibling();
        var flash = Instantiate(cardSpawnFlashPrefab);
        Pro11Helper.SetModalInTopView(flash.gameObject, false);
        var stars = Instantiate(cardSpawnStarsPrefab);
        Pro11Helper.SetModalInTopView(stars.gameObject, false);
        LeanTween.scale(backsideCard1, new Vector2(cardScale, cardScale), 0.3f);
        LeanTween.scale(backsideCard2, new Vector2(cardScale, cardScale), 0.3f);
        LeanTween.scale(backsideCard3, new Vector2(cardScale, cardScale), 0.3f);

        // Each glow is moved to its card's slot only after the card's spin finishes.
        LeanTween.rotate(backsideCard1, new Vector3(18, 24, -25), 0.3f).onComplete = () =>
        {
            cardGlow1.transform.localPosition = new Vector3(-225f, 33f, 0f);
        };
        LeanTween.rotate(backsideCard2, new Vector3(15, -10, -23), 0.3f).onComplete = () =>
        {
            cardGlow2.transform.localPosition = new Vector3(108f, 33f, 0f);
        };
        LeanTween.rotate(backsideCard3, new Vector3(76, -49, -18), 0.3f).onComplete = () => {
            cardGlow3.transform.localPosition = new Vector3(440f, 33f, 0f);
            cardGlow3Special.transform.localPosition = new Vector3(440f, 0f, 0f);
        };
        LeanTween.moveLocal(backsideCard1, new Vector3(-225f, 0f, 0), 0.2f).onComplete = () =>
        {
            //Pulse the card once more
            LeanTween.scale(backsideCard1, new Vector3(0.9f, 0.9f, 0.9f), 0.1f).setEase(LeanTweenType.easeOutBack).onComplete = () =>
            {
                LeanTween.scale(backsideCard1, new Vector3(cardScale, cardScale, cardScale), 0.1f);
            };
            LeanTween.rotate(backsideCard1, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutBack).onComplete = () =>
            {
                LeanTween.rotate(backsideCard1, new Vector3(0, -20, 0), 1f).onComplete = () =>
                {
                    // Card 1 keeps swaying indefinitely until IsEveryCardTurned rotates it back
                    // and cancels its tweens.
                    LeanTween.rotate(backsideCard1, new Vector3(0, 20, 0), 2f).setLoopPingPong(-1);
                };
            };
        };

        LeanTween.moveLocal(backsideCard2, new Vector3(108f, 0f, 0), 0.25f).onComplete = () =>
        {
            LeanTween.scale(backsideCard2, new Vector3(0.9f, 0.9f, 0.9f), 0.1f).setEase(LeanTweenType.easeOutBack).onComplete = () =>
            {
                LeanTween.scale(backsideCard2, new Vector3(cardScale, cardScale, cardScale), 0.1f);
            };

            LeanTween.rotate(backsideCard2, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutBack);
        };

        LeanTween.moveLocal(backsideCard3, new Vector3(440f, 0f, 0), 0.28f).onComplete = () =>
        {
            //Pulse the card once more
            LeanTween.scale(backsideCard3, new Vector3(0.9f, 0.9f, 0.9f), 0.1f).setEase(LeanTweenType.easeOutBack).onComplete = () =>
            {
                LeanTween.scale(backsideCard3, new Vector3(cardScale, cardScale, cardScale), 0.1f);
            };
            // Card 3 settles last, so only then do the turn triggers become active and the
            // five-second auto-turn start.
            LeanTween.rotate(backsideCard3, Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutBack).onComplete = () =>
            {
                turnAroundTrigger_1.SetActive(true);
                turnAroundTrigger_2.SetActive(true);
                turnAroundTrigger_3.SetActive(true);
                StartCoroutine(coroutine);

                //Show Rarity Indicator Thingy
                rarityHolder.SetActive(true);
                LeanTween.alphaCanvas(rarityHolder.GetComponent<CanvasGroup>(), 1f, 0.25f);
            };
        };
    }

    //
    // Card click events.
    //

    IEnumerator coroutine;

    /// <summary>
    /// Waits 5 s and then turns the cards one second apart; StopCoroutine in a card tap handler
    /// cancels the rest.
    /// </summary>
    IEnumerator TurnAllCardsAutomatically()
    {
        yield return new WaitForSeconds(5f); // waiting before we do auto-flips
        turnAroundTrigger_1.SetActive(false);
        turnAroundTrigger_2.SetActive(false);
        turnAroundTrigger_3.SetActive(false);
        TurnCard1();
        yield return new WaitForSeconds(1f);
        TurnCard2();
        yield return new WaitForSeconds(1f);
        TurnCard3();
        IsEveryCardTurned();
    }

    /// <summary>
    /// This method handles the turn on card 1.
    /// </summary>
    public void TurnCard1()
    {
        // Deactivating the trigger is what IsEveryCardTurned counts as turned.
        turnAroundTrigger_1.SetActive(false);

        youthPlayers[0].is_new = false;

        // The front card is created at the same slot as the back.
        PlayerCard.GeneratePlayerCard2D(new Vector2(-225f, 0), 0, playerCardsHolder.transform, youthPlayers[0], out playerCardContainer1);

        card1Rarity = youthPlayers[0].rarity;

        if (confettiController.isEmitting == false && card1Rarity >= 5)
        {
            confettiController.StartEmission();
        }

        playerCardContainer1.priceLabel.SetActive(true);
        playerCardContainer1.priceLabelText.text = UtilityFunctions.CashToString(youthPlayers[0].sellPrice);

        // Flip effect: the front starts with zero width, the back squashes to zero width, and the
        // front then grows to full size after cardTurnSpeed.
        playerCardContainer1.transform.localScale = new Vector2(0, cardScale);

        LeanTween.scale(cardGlow1, Vector3.zero, 0.15f).setDelay(cardTurnSpeed * .5f).onComplete = () =>
        {
            Destroy(cardGlow1);
        };
        LeanTween.scale(backsideCard1, new Vector2(0f, cardScale), cardTurnSpeed).setOnComplete(() =>
        {
            PlayTurnOverCardSound(youthPlayers[0]);
            playerCardContainer1.ActivateConfetti(card1Rarity);
        });

        LeanTween.scale(playerCardContainer1.gameObject, new Vector3(cardScale, cardScale, cardScale), cardTurnSpeed).setDelay(cardTurnSpeed);
        // The rarity indicator re-reads the card rarities before processing this card.
        this.rarityScriptObject.GetComponent<RarityYouth>().AssignValues();
        this.rarityScriptObject.GetComponent<RarityYouth>().ProcessCard1();
    }

    /// <summary>
    /// This method handles the turn on card 2.
    /// </summary>
    public void TurnCard2()
    {
        turnAroundTrigger_2.SetActive(false);

        youthPlayers[1].is_new = false;

        PlayerCard.GeneratePlayerCard2D(new Vector2(108f, 0), 0, playerCardsHolder.transform, youthPlayers[1], out playerCardContainer2);

        card2Rarity = youthPlayers[1].rarity;

        if (confettiController.isEmitting == false && card2Rarity >= 5)
        {
            confettiController.StartEmission();
        }

        playerCardContainer2.priceLabel.SetActive(true);
        playerCardContainer2.priceLabelText.text = UtilityFunctions.CashToString(youthPlayers[1].sellPrice);

        playerCardContainer2.transform.localScale = new Vector2(0, cardScale);

        LeanTween.scale(cardGlow2, Vector3.zero, 0.15f).setDelay(cardTurnSpeed * .5f).onComplete = () =>
        {
            Destroy(cardGlow2);
        };
        LeanTween.scale(backsideCard2, new Vector2(0f, cardScale), cardTurnSpeed).setOnComplete(() =>
        {
            PlayTurnOverCardSound(youthPlayers[1]);
            playerCardContainer2.ActivateConfetti(card2Rarity);
        });

        LeanTween.scale(playerCardContainer2.gameObject, new Vector3(cardScale, cardScale, cardScale), cardTurnSpeed).setDelay(cardTurnSpeed);

        this.rarityScriptObject.GetComponent<RarityYouth>().AssignValues();
        this.rarityScriptObject.GetComponent<RarityYouth>().ProcessCard2();
    }

    /// <summary>
    /// This method handles the turn on card 3.
    /// </summary>
    public void TurnCard3()
    {
        turnAroundTrigger_3.SetActive(false);

        youthPlayers[2].is_new = false;

        PlayerCard.GeneratePlayerCard2D(new Vector2(440f, 0), 0, playerCardsHolder.transform, youthPlayers[2], out playerCardContainer3);

        card3Rarity = youthPlayers[2].rarity;

        if (confettiController.isEmitting == false && card3Rarity >= 5)
        {
            confettiController.StartEmission();
        }

        playerCardContainer3.priceLabel.SetActive(true);
        playerCardContainer3.priceLabelText.text = UtilityFunctions.CashToString(youthPlayers[2].sellPrice);

        playerCardContainer3.transform.localScale = new Vector2(0, cardScale);

        // The special burst pulses and then shrinks and is destroyed.
        LeanTween.scale(cardGlow3Special, new Vector3(0.95f, 0.95f, 0.95f), 0.2f).setLoopPingPong(10);
        LeanTween.scale(cardGlow3Special, Vector3.zero, 0.12f).setDelay(cardTurnSpeed * .5f).onComplete = () =>
        {
            Destroy(cardGlow3Special);
        };
        LeanTween.scale(backsideCard3, new Vector2(0f, cardScale), cardTurnSpeed).setOnComplete(() =>
        {
            PlayTurnOverCardSound(youthPlayers[2]);
            playerCardContainer3.ActivateConfetti(card3Rarity);
        });

        LeanTween.scale(playerCardContainer3.gameObject, new Vector3(cardScale, cardScale, cardScale), cardTurnSpeed).setDelay(cardTurnSpeed);

        this.rarityScriptObject.GetComponent<RarityYouth>().AssignValues();
        this.rarityScriptObject.GetComponent<RarityYouth>().ProcessCard3();
    }

    /// <summary>
    /// Cards above rarity 1 need a confirm tap to sell; the continue and sell buttons then pop in.
    /// </summary>
    public void ShowSellButtons()
    {
        if (card1Rarity > 1)
        {
            buttonSellCard1.useConfirm = true;
        }
        else
        {
            buttonSellCard1.useConfirm = false;
        }

        if (card2Rarity > 1)
        {
            buttonSellCard2.useConfirm = true;
        }
        else
        {
            buttonSellCard2.useConfirm = false;
        }

        if (card3Rarity > 1)
        {
            buttonSellCard3.useConfirm = true;
        }
        else
        {
            buttonSellCard3.useConfirm = false;
        }

        LeanTween.scale(buttonContinue.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutExpo);
        LeanTween.scale(sellButton1.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutExpo);
        LeanTween.scale(sellButton2.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutExpo);
        LeanTween.scale(sellButton3.gameObject, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutExpo);
        // Moves the sell buttons in front of the cards created during the flips.
        sellButtonHolder.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Example: potential 160 plays the good sound, 120 the decent one and 100 the bad one.
    /// </summary>
    private void PlayTurnOverCardSound(Privelia.Player playerInfo)
    {
        if (playerInfo.potential >= 175)
        {
            SoundManager.Instance.soundConfig.youthCardsAwesome.Play();
        }
        else if (playerInfo.potential >= 149)
        {
            SoundManager.Instance.soundConfig.youthCardsGood.Play();
        }
        else if (playerInfo.potential >= 110)
        {
            SoundManager.Instance.soundConfig.youthCardsDecent.Play();
        }
        else
        {
            SoundManager.Instance.soundConfig.youthCardsBad.Play();
        }
    }

    /// <summary>
    /// Returns true once all three triggers are inactive. It then schedules the sell buttons and,
    /// per completed tutorial step, either a staff modal or the continue button.
    /// </summary>
    private bool IsEveryCardTurned()
    {
        bool check = false;

        // Straightens card 1 and cancels its tweens, stopping the endless sway started by
        // SpawnPlayerCard2D.
        LeanTween.rotate(backsideCard1, Vector3.zero, 0.5f).
            onComplete = () =>
            {
                LeanTween.cancel(backsideCard1);
            };

        if (!turnAroundTrigger_1.activeSelf &&
            !turnAroundTrigger_2.activeSelf &&
            !turnAroundTrigger_3.activeSelf)
        {
            check = true;
            Invoke("ShowSellButtons", 0.4f);
            // The first three pulls each complete one tutorial event and open a staff modal after
            // 1 s; the modal method then enables the continue button.
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.YOUTHPULL_EVENT))
            {
                Trophy_DeltaDNA.SendTutEvent("tut_youthPull ");
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken,
                    DataManager.Instance.USERID.ToString(), (int)TutorialID.YOUTH, (int)TutorialStepCode.YOUTH_PULL,
                    (int)TutorialState.COMPLETED, (int)TutorialStepType.SINGLE_STEP_TUTORIAL);
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.YOUTHPULL_EVENT);
                Invoke("SpawnStaffModal", 1f);
            }
            //second youthpull event marked and modal invoked
            else if (!TutorialProgress.IsEventCompleted(TutorialEvent.YOUTHPULL_EVENT2))
            {
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.YOUTHPULL_EVENT2);
                Invoke("SpawnStaffModal2", 1f);
            }
            //third youthpull event marked and modal invoked
            else if (!TutorialProgress.IsEventCompleted(TutorialEvent.YOUTHPULL_EVENT3))
            {
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.YOUTHPULL_EVENT3);
                Invoke("SpawnStaffModal3", 1f);
            }
            else
            {
                buttonContinue.gameObject.SetActive(true);
            }
        }
        return check;
    }

    /// <summary>
    /// Each staff modal method also enables the continue button, since IsEveryCardTurned skips it
    /// on tutorial pulls.
    /// </summary>
    public void SpawnStaffModal()
    {
        ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.YOUTH_ACADEMY_COACH, ScriptLocalization.Get("Staff/Staff_modals/the more rare the better training"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
        buttonContinue.gameObject.SetActive(true);
    }

    public void SpawnStaffModal2()
    {
        ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.YOUTH_ACADEMY_COACH, ScriptLocalization.Get("Staff/Staff_modals/2nd_youthpull"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
        buttonContinue.gameObject.SetActive(true);
    }

    public void SpawnStaffModal3()
    {
        ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.YOUTH_ACADEMY_COACH, ScriptLocalization.Get("Staff/Staff_modals/3rd_youthpull"), ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty, 0);
        buttonContinue.gameObject.SetActive(true);
    }

    #endregion Button Functions

    #region Selling Players

    /// <summary>
    /// Card number and name of the pending sale, kept for the response callback, which receives
    /// only the JSON.
    /// </summary>
    int playerToSell;
    string playerToSellName;

    /// <summary>
    /// Ids and names of the three pulled players, indexed the same way as youthPlayers.
    /// </summary>
    long player1ID, player2ID, player3ID;
    string player1Name, player2Name, player3Name;

    /// <summary>
    /// Instances of the "sold" stamp placed over sold cards.
    /// </summary>
    [HideInInspector]
    public GameObject player1Sold, player2Sold, player3Sold;

    [Header("Selling Players")]
    public GameObject soldImage;

    /// <summary>
    /// A sale is ignored while the loading spinner is active or after this card has already been
    /// tried.
    /// </summary>
    public void SellPlayer1()
    {
        if (player1AntiSpam && LoadingSpinner.spinnerIsActive == false)
        {
            SellThisPlayer(player1ID.ToString(), 1, player1Name);
            player1AntiSpam = false;
        }
    }

    public void SellPlayer2()
    {
        if (player2AntiSpam && LoadingSpinner.spinnerIsActive == false)
        {
            SellThisPlayer(player2ID.ToString(), 2, player2Name);
            player2AntiSpam = false;
            sellButton2.SetActive(false);
        }
    }

    public void SellPlayer3()
    {
        if (player3AntiSpam && LoadingSpinner.spinnerIsActive == false)
        {
            SellThisPlayer(player3ID.ToString(), 3, player3Name);
            player3AntiSpam = false;
            sellButton3.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the card number and name, shows the loading overlay and posts the player's id.
    /// </summary>
    private void SellThisPlayer(string thisPlayersID, int player, string playerName)
    {
        playerToSellName = playerName;
        if (Config.DEBUG)
        {
            Debug.Log("player id sell: " + thisPlayersID);
        }
        playerToSell = player;
        ShowLoadingOverlay(hasDimmedBackground: true);

        var values = new Dictionary<string, string>();
        values["player_id"] = thisPlayersID;
        APICallManager.Instance.Post(values, "player/sell-player", OnSellPlayerSuccess);
    }

    /// <summary>
    /// On success, marks the card container sold, stamps it, hides its sell button and sends cash
    /// particles to the top bar; on an error, shows the matching staff modal.
    /// </summary>
    private void OnSellPlayerSuccess(JObject data)
    {
        HideLoadingOverlay();
        if (CheckIfJTokenExists(data["data"]) && data["data"]["success"].ToObject<bool>() == true)
        {
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT))
            {
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_SELLPLAYER_EVENT);
            }

            // Any card number other than 1 or 2 is treated as card 3.
            if (playerToSell == 1)
            {
                playerCardContainer1.hasBeenSold = true;
            }
            else if (playerToSell == 2)
            {
                playerCardContainer2.hasBeenSold = true;
            }
            else
            {
                playerCardContainer3.hasBeenSold = true;
            }

            SpawnSoldImage(playerToSell);

            switch (playerToSell)
            {
                case 1:
                    sellButton1.SetActive(false);
                    ParticleSpawner.StaticSpawner(sellButton1.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, 10, 0.3f);
                    break;

                case 2:
                    sellButton2.SetActive(false);
                    ParticleSpawner.StaticSpawner(sellButton2.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, 10, 0.3f);
                    break;

                case 3:
                    sellButton3.SetActive(false);
                    ParticleSpawner.StaticSpawner(sellButton3.transform, PageManager.Instance.GetTopBar().buttonCash.transform, ParticleSpawner.ParticleType.Cash, 10, 0.3f);
                    break;
            }

            ConfigManager.Instance.soundConfig.youthCardsSell.Play();
            ConfigManager.Instance.soundConfig.playerCardPlayerSold.Play();
        }
        else if (data["error"].ToObject<string>().Equals("squad_gk_too_small"))
        {
            // The squad size errors and cant_sell_player each show a sporting director modal;
            // cant_sell_player inserts the player's name.
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/squad_too_smallGK"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
        }
        else if (data["error"].ToObject<string>().Equals("squad_too_small"))
        {
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, ScriptLocalization.Get("Staff/Staff_modals/squad_too_small"), ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
        }
        else if (data["error"].ToObject<string>() == "cant_sell_player")
        {
            string message = ScriptLocalization.Get("Staff/Staff_modal/toogreattalent_tosell");
            message = message.Replace("[player]", playerToSellName);
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.SPORTING_DIRECTOR, message, ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
        }
    }

    /// <summary>
    /// The stamp is parented to this page at the card's position, starts at scale 2, shrinks to 0.3
    /// with an overshoot and tilts 40 degrees.
    /// </summary>
    private void SpawnSoldImage(int player)
    {
        if (player == 1)
        {
            player1Sold = Instantiate(soldImage, playerCardContainer1.transform.position, playerCardContainer1.transform.localRotation, this.gameObject.transform);
            player1Sold.transform.position = playerCardContainer1.transform.position;
            player1Sold.transform.localScale = new Vector3(2, 2, 2);
            LeanTween.scale(player1Sold, new Vector3(0.3f, 0.3f, 0.3f), 0.35f).setEase(LeanTweenType.easeOutBack);
            LeanTween.rotateZ(player1Sold, 40, 0.1f);
        }
        else if (player == 2)
        {
            player2Sold = Instantiate(soldImage, playerCardContainer2.transform.position, playerCardContainer2.transform.localRotation, this.gameObject.transform);
            player2Sold.transform.position = playerCardContainer2.transform.position;
            player2Sold.transform.localScale = new Vector3(2, 2, 2);
            LeanTween.scale(player2Sold, new Vector3(0.3f, 0.3f, 0.3f), 0.35f).setEase(LeanTweenType.easeOutBack);
            LeanTween.rotateZ(player2Sold, 40, 0.1f);
        }
        else if (player == 3)
        {
            player3Sold = Instantiate(soldImage, playerCardContainer3.transform.position, playerCardContainer3.transform.localRotation, this.gameObject.transform);
            player3Sold.transform.position = playerCardContainer3.transform.position;
            player3Sold.transform.localScale = new Vector3(2, 2, 2);
            LeanTween.scale(player3Sold, new Vector3(0.3f, 0.3f, 0.3f), 0.35f).setEase(LeanTweenType.easeOutBack);
            LeanTween.rotateZ(player3Sold, 40, 0.1f);
        }
    }

    #endregion Selling Players

    #region Post-Pull Shared Render

    /// <summary>
    /// Hides the fade background and then reloads the page.
    /// </summary>
    private void DisableFadeBackground()
    {
        fadeBackground.gameObject.SetActive(false);
        PageManager.Instance.ReloadPage();
    }

    /// <summary>
    /// Marks the tutorial arrow step, then either reloads the page or, after the welcome pull,
    /// reopens it with tier 0 preselected.
    /// </summary>
    public void PostPullAnimation()
    {
        FirstRunCheck();
        if (welcomeMode == false)
        {
            PageManager.Instance.ReloadPage();
        }
        else
        {
            PageOptions pageOptions = new PageOptions();
            pageOptions.Add("ShowTier0WelCome", 1);
            PageManager.Instance.ShowPage(PageState.Page_Youth, pageOptions);
        }
    }

    /// <summary>
    /// Shows the top bar tutorial arrow only the first time through.
    /// </summary>
    private void FirstRunCheck()
    {
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.YOUTH_ARROW))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.YOUTH_ARROW);
            PageManager.Instance.GetTopBar().ActivateTutorialArrow();
        }
    }

    /// <summary>
    /// Starts YouthTimer immediately and then every second, and pops in the timer area.
    /// </summary>
    private void PostPullEnableTimer()
    {
        // transform the postpullframe into a green timer area
        InvokeRepeating("YouthTimer", 0f, 1f);
        postPullTimer.transform.localScale = Vector2.zero;
        postPullTimer.SetActive(true);
        LeanTween.scale(postPullTimer, Vector3.one, 0.1f).setEase(LeanTweenType.easeOutBack);
    }

    /// <summary>
    /// Sets the post-pull frame height while keeping its width at 1189.8.
    /// </summary>
    private void PostPullScaleValueUpdate(float val)
    {
        postPullFrame.sizeDelta = new Vector2(1189.8f, val);
    }

    /// <summary>
    /// Ignores the countdown value and reloads the page so the search can be offered again.
    /// </summary>
    private void CountDownTimerEnded(float f)
    {
        PageManager.Instance.ReloadPage();
    }

    #endregion Post-Pull Shared Render
}
