/*
 * Drives one row of the personal training list, which shows either a player row (name, price, ten
 * stat values, four skill circles and gain badges) or an info divider row, filled by SetData from
 * a PersonalTrainingData record. The upgrade button first flips into a confirm state that hides
 * the stats, shows the confirm label and turns the photo background red. Confirming posts the
 * player id to the training endpoint. OnDataSuccess then either shows the not-enough-credits
 * modals or builds new row data from the returned player, writes it into the controller's list at
 * this cell's dataIndex, refreshes the cell and plays the staged LevelUpEffects coroutine. The
 * request, response and animation pass state through fields such as personalPlayer, updatedPlayer,
 * arrayOfGains and the discount values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EnhancedUI.EnhancedScroller;
using TMPro;
using I2.Loc;
using Privelia;


public class PersonalTrainingCellView : EnhancedScrollerCellView 
{
    public GameObject standardCell;
    public GameObject listInfoCell;

    public GameObject upgradeButton;
    public TextMeshProUGUI playerNameText;
    public TextMeshProUGUI priceToTrain;
    public TextMeshProUGUI[] statLabels;
    public MainButton buttonUpgrade;
    public MainButton buttonCellPlayerArea;
    public CanvasGroup statsParentCanvasgroup;

    public TextMeshProUGUI confirmLabel;
    /// <summary>
    /// True from the flip into confirm until ResetCellAnimation runs; OnDisable and
    /// CellPlayerAreaClicked read it.
    /// </summary>
    bool onConfirmIsActive;

    public UnityEngine.UI.Image[] statBackgrounds;
    public GameObject[] levelUpEffect;
    public TextMeshProUGUI[] statGainLables;

    public CircleSkill defenseCircle;
    public CircleSkill midCircle;
    public CircleSkill attackCircle;
    public CircleSkill keeperCircle;

    public GameObject defenseStatGain;
    public GameObject midStatGain;
    public GameObject attStatGain;
    public GameObject gkStatGain;

    public TextMeshProUGUI defenseStatGainText;
    public TextMeshProUGUI midStatGainText;
    public TextMeshProUGUI attStatGainText;
    public TextMeshProUGUI gkStatGainText;

    public UnityEngine.UI.Image defenseStatColor;
    public UnityEngine.UI.Image midStatColor;
    public UnityEngine.UI.Image attStatColor;
    public UnityEngine.UI.Image gkStatColor;

    string playerId;

    /// <summary>
    /// Circle values in the order attack, midfield, defense, goalkeeper, as passed to
    /// SkillCircleSetup.SetSkillCirclesFixed.
    /// </summary>
    int[] skillInts;

    public PhotoShootRequester playerProfileTexture;

    public ParticleSystem trainingParticleEffects;

    bool isAGoalKeeper;

    /// <summary>
    /// Ten per-stat gains from the last training response, shared by reference with that response's
    /// row data; LevelUpEffects reads them from the last index to the first.
    /// </summary>
    private int[] arrayOfGains = new int[10];

    /// <summary>
    /// Player of the row that is currently shown; it is replaced by the player returned after a
    /// training.
    /// </summary>
    Player personalPlayer;

    [HideInInspector]
    public PersonalTrainingScrollerController scrollerController;
    /// <summary>
    /// Row data built from the last training response; LevelUpEffects reads the new stat values
    /// from it.
    /// </summary>
    PersonalTrainingData updatedPlayer;

    /// <summary>
    /// Set from the row data; true blocks both the player-area click and the upgrade request.
    /// </summary>
    bool isInfoCellCheck;

    [Header("Offer Discount")]
    public bool discountActivated;
    public TextMeshProUGUI newPriceLabel;
    public TextMeshProUGUI oldPriceLabel;
    public GameObject discountCone;
    public TextMeshProUGUI originalPriceLabel;
    public RectTransform theRedLine;
    /// <summary>
    /// Undiscounted price that SetDiscountedData uses to work out the discounted price.
    /// </summary>
    long trainingPriceHolder;
    long newPrice;
    /// <summary>
    /// Discount as a percentage, divided by 100 in SetDiscountedData.
    /// </summary>
    public float discountAmount;

    void Awake()
    {
        buttonCellPlayerArea.ButtonClick = () => { CellPlayerAreaClicked(); };
        // A confirmed click restores the normal look and cancels the button's confirm animation
        // before the request is sent.
        buttonUpgrade.ButtonClick = () => { ResetCellAnimation(); buttonUpgrade.CancelConfirmAnimation(true); InitiateUpgradePlayer(); };
        // Flipping into confirm hides the stats by setting alpha to 0 and paints the photo
        // background red; ResetCellAnimation reverses each of these changes.
        buttonUpgrade.OnFlipToConfirm = () =>
        {
            onConfirmIsActive = true;
            statsParentCanvasgroup.alpha = 0;
            confirmLabel.gameObject.SetActive(true);
            playerProfileTexture.SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundRed);
        };

        buttonUpgrade.OnFlipFromConfirm = () =>
        {
            ResetCellAnimation();
        };

    }

    void OnDisable()
    {
        // If the cell is disabled while confirm is showing, the normal look is restored, so the
        // view does not return still in the confirm state.
        if (onConfirmIsActive)
        {
            ResetCellAnimation();
            buttonUpgrade.CancelConfirmAnimation(true);
        }
    }

    public void ActivateTheDiscountOffer()
    {
        discountActivated = true;
    }

    void ResetCellAnimation()
    {
        onConfirmIsActive = false;
        statsParentCanvasgroup.alpha = 1;
        confirmLabel.gameObject.SetActive(false);
        playerProfileTexture.SetBackgroundColor(ConfigManager.Instance.colorConfig.photoShootBackgroundGreen);
    }

    #region ONCELL CLICK EVENTS

    /// <summary>
    /// While confirm is showing, a tap on the player area runs the same handler as the upgrade
    /// button and starts the training. It is ignored on info rows and outside the confirm state.
    /// </summary>
    void CellPlayerAreaClicked()
    {
        if (isInfoCellCheck == false)
        {
            if (onConfirmIsActive)
            {
                buttonUpgrade.ButtonClick();
            }
        }
    }

    #endregion

    /// <summary>
    /// setPlayerTexture false keeps the current photo. Each call first resets every visual that a
    /// previous use of this view may have left, then applies the row data.
    /// </summary>
    public void SetData(PersonalTrainingData data, bool setPlayerTexture)
    {

        isInfoCellCheck = data.isInfoCell;

        if (!data.isInfoCell)
        {
            // Starts from the plain-price look; SetDiscountedData swaps in the discount labels
            // only when a discount applies.
            discountCone.SetActive(false);
            newPriceLabel.gameObject.SetActive(false);
            oldPriceLabel.gameObject.SetActive(false);
            originalPriceLabel.gameObject.SetActive(true);
            defenseStatColor.color = ConfigManager.Instance.skillCircleConfig.defenceColor;
            midStatColor.color = ConfigManager.Instance.skillCircleConfig.midfieldColor;
            attStatColor.color = ConfigManager.Instance.skillCircleConfig.attackColor;
            gkStatColor.color = ConfigManager.Instance.skillCircleConfig.goalkeeperColor;

            personalPlayer = data.playerData;

            // Discount state comes from the row data and overrides any earlier
            // ActivateTheDiscountOffer call.
            discountActivated = data.hasPriceDiscount;
            discountAmount = data.discountedAmount;

            if (setPlayerTexture)
                playerProfileTexture.SetTexture(data.playerData, true);


            // A negative price hides the button. A price of zero shows a "0" label even if a
            // discount is set, and only a positive price can show the discount labels.
            if (data.trainingPrice < 0)
            {
                upgradeButton.SetActive(false);
            }
            else
            {
                upgradeButton.SetActive(true);
            }

            standardCell.SetActive(true);
            listInfoCell.SetActive(false);


            playerId = data.playerID.ToString();

            playerNameText.text = data.name;

            //Stats stuffs
            trainingPriceHolder = data.trainingPrice;
            if (data.trainingPrice > 0)
            {

                if (!discountActivated)
                {
                    buttonUpgrade.SetLabelPro(data.trainingPrice, "<sprite=7> ");
                }
                else
                {
                    SetDiscountedData();
                }
            }
            else if (data.trainingPrice == 0)
            {
                buttonUpgrade.SetLabelPro(0, "<sprite=7>");
            }

            //SKILL GAIN CIRCLES
            if (!data.isAKeeper)
            {
                // Outfield players leave the goalkeeper slot at 0 and keepers leave the three
                // outfield slots at 0; the order is attack, midfield, defense, goalkeeper, while
                // the circle arguments are ordered defense, midfield, attack, goalkeeper.
                skillInts = new int[] {
                    data.attackSkill,
                    data.midSkill,
                    data.defenseSkill, 0};
            }
            else
            {
                skillInts = new int[] { 0, 0, 0, data.keeperSkill };
            }

            //set the colors
            SkillCircleSetup.SetSkillCirclesFixed(skillInts, defenseCircle, midCircle, attackCircle, keeperCircle, SkillCircleConfig.SkillCircleType.PLAYER, false, 0);


            // The loop runs to statLabels.Length, so data.stats and statBackgrounds need at least
            // as many entries; both builders make stats ten long.
            for (int i = 0; i < statLabels.Length; i++)
            {
                statLabels[i].text = data.stats[i].ToString();
                statBackgrounds[i].color = AttributeColor.ParseAColor(data.stats[i]);

            }

            // Clears gain markers left over from an earlier row or an earlier training.
            foreach (var item in levelUpEffect)
            {
                item.SetActive(false);

            }

            defenseStatGain.SetActive(false);
            midStatGain.SetActive(false);
            attStatGain.SetActive(false);
            gkStatGain.SetActive(false);




            // Only UpdatedPlayer sets hasBeenUpdated, so a trained row shows its gains again
            // whenever it is redrawn. Index i of skillGains matches levelUpEffect and
            // statGainLables.
            if (data.hasBeenUpdated)
            {
                for (int i = data.skillGains.Length - 1; i >= 0; i--)
                {
                    if (data.skillGains[i] != 0)
                    {
                        levelUpEffect[i].SetActive(true);
                        statGainLables[i].text = "+" + data.skillGains[i] + "<sprite=8>";
                    }
                }


                //Quality gain effect
                if (data.qualityGains[0] != 0)
                {
                    // qualityGains is ordered attack, defense, midfield, goalkeeper, which differs
                    // from the circle order.
                    attStatGainText.text = "+" + data.qualityGains[0];
                    attStatGain.SetActive(true);
                }
                if (data.qualityGains[1] != 0)
                {
                    defenseStatGainText.text = "+" + data.qualityGains[1];
                    defenseStatGain.SetActive(true);
                }
                if (data.qualityGains[2] != 0)
                {
                    midStatGainText.text = "+" + data.qualityGains[2];
                    midStatGain.SetActive(true);
                }

                // The goalkeeper badge appears only for keepers, even when a gain value is
                // present.
                if (data.qualityGains[3] != 0 && data.isAKeeper)
                {
                    gkStatGainText.text = "+" + data.qualityGains[3];
                    gkStatGain.SetActive(true);
                }
            }


        }

        else
        {
            // An info row shows only the divider content.
            standardCell.SetActive(false);
            listInfoCell.SetActive(true);
        }
    }

    #region REQUESTS AND RESPONSES
    /// <summary>
    /// Shows the loading overlay, which OnDataSuccess hides in both of its branches. No failure
    /// callback is passed, so nothing here hides the overlay if the call fails.
    /// </summary>
    public void InitiateUpgradePlayer()
    {
        if (!isInfoCellCheck)
        {
            PageManager.ShowLoadingOverlay(true);

            // Clears the old gain markers before the new gains arrive.
            foreach (var item in levelUpEffect)
            {
                item.SetActive(false);
            }
            Dictionary<string, string> fields = new Dictionary<string, string>();

            fields["player_id"] = playerId;

            APICallManager.Instance.PostNoRepost(fields, "training/extra-train-player", OnDataSuccess, null);

        }
    }

    /// <summary>
    /// A response counts as a failure if it has an "error" token or if data.success is explicitly
    /// false. Only "not_enough_credits" opens modals; any other failure just hides the overlay.
    /// </summary>
    void OnDataSuccess(Newtonsoft.Json.Linq.JObject data)
    {

        if (
            JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) || (
                JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && 
                JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) && 
                data["data"]["success"].ToObject<bool>() == false)
            )
        {
            

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) 
                && data["error"].ToObject<string>().Equals("not_enough_credits"))
            {
                ConfigManager.Instance.modalConfig.PopBuyPro();

                string text = ScriptLocalization.Get("Staff/Staff_modals/We do not have enough credits to send [player] to this personal training");
                text = text.Replace("[player]", personalPlayer.name.shortName);

                ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, text, ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
            }

            PageManager.HideLoadingOverlay();
        }
        else if (
            !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && 
            JsonUtilityFunctions.CheckIfJTokenExists(data["data"])
            )
        {
            // The first successful training completes the squad-check tutorial step.
            if (!TutorialProgress.IsEventCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT))
                TutorialProgress.MarkEventAsCompleted(TutorialEvent.SQUAD_CHECK_PT_EVENT);

            // After a 0.1 second delay, the one-time first-training modal is shown, guarded by the
            // PERSONAL_TRAINING_DONE tutorial event.
            LeanTween.delayedCall(0.1f, () => {

                if (!TutorialProgress.IsEventCompleted(TutorialEvent.PERSONAL_TRAINING_DONE))
                {
                    TutorialProgress.MarkEventAsCompleted(TutorialEvent.PERSONAL_TRAINING_DONE);

                    string text = ScriptLocalization.Get("Staff/Staff_modals/first_pt_done");
                    string newString = text.Replace("[player]", personalPlayer.name.lastName + string.Empty);

                    ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, newString, ScriptLocalization.Get("Misc/Buttons/Awesome"), PageState.Page_Empty, 0);
                }
            });

            // The order matters. UpdatedPlayer also sets the button label, the controller stores
            // the row so later redraws keep the gains, and the overlay is hidden before the
            // animation starts.
            updatedPlayer = UpdatedPlayer(data);
            scrollerController.UpdateDataIndex(dataIndex, updatedPlayer);
            RefreshCellView();

            PageManager.HideLoadingOverlay();

            StartCoroutine("LevelUpEffects");
        }
    }

    /// <summary>
    /// Rebuilds a row from data.player and replaces personalPlayer. The discount is carried over
    /// from this cell's fields and not read from the response; the (int) cast truncates, for
    /// example 12.7 becomes 12.
    /// </summary>
    PersonalTrainingData UpdatedPlayer(Newtonsoft.Json.Linq.JObject updatedPlayerData)
    {

        personalPlayer = Player.PlayerFromToken(updatedPlayerData["data"]["player"]);
        PersonalTrainingData newCellData = new PersonalTrainingData();

        newCellData.playerData = personalPlayer;
        newCellData.name = personalPlayer.name.shortName;
        newCellData.playerID = personalPlayer.id;
        newCellData.trainingPrice = personalPlayer.trainingCost;
        newCellData.hasPriceDiscount = discountActivated;
        newCellData.discountedAmount = (int)discountAmount;

        // Chooses the outfield or goalkeeper branch in LevelUpEffects.
        isAGoalKeeper = personalPlayer.isGoalkeeper;

        //set skill of player
        newCellData.stats = new int[10];
        // Index order must match statLabels, statBackgrounds, levelUpEffect and statGainLables.
        newCellData.stats[0] = personalPlayer.skills.strength;
        newCellData.stats[1] = personalPlayer.skills.stamina;
        newCellData.stats[2] = personalPlayer.skills.pacing;
        newCellData.stats[3] = personalPlayer.skills.tackling;
        newCellData.stats[4] = personalPlayer.skills.heading;
        newCellData.stats[5] = personalPlayer.skills.positioning;
        newCellData.stats[6] = personalPlayer.skills.crossing;
        newCellData.stats[7] = personalPlayer.skills.passing;
        newCellData.stats[8] = personalPlayer.skills.technique;
        newCellData.stats[9] = personalPlayer.skills.finishing;


        newCellData.hasBeenUpdated = true;

        newCellData.skillGains = new int[10];
        newCellData.skillGains[0] = personalPlayer.trainingGains.strength;
        newCellData.skillGains[1] = personalPlayer.trainingGains.stamina;
        newCellData.skillGains[2] = personalPlayer.trainingGains.pacing;
        newCellData.skillGains[3] = personalPlayer.trainingGains.tackling;
        newCellData.skillGains[4] = personalPlayer.trainingGains.heading;
        newCellData.skillGains[5] = personalPlayer.trainingGains.positioning;
        newCellData.skillGains[6] = personalPlayer.trainingGains.crossing;
        newCellData.skillGains[7] = personalPlayer.trainingGains.passing;
        newCellData.skillGains[8] = personalPlayer.trainingGains.technique;
        newCellData.skillGains[9] = personalPlayer.trainingGains.finishing;

        // Shares the same array as newCellData.skillGains.
        arrayOfGains = newCellData.skillGains;

        newCellData.qualityGains = new int[4];
        newCellData.qualityGains[0] = personalPlayer.trainingGainQualities.attack;
        newCellData.qualityGains[1] = personalPlayer.trainingGainQualities.defense;
        newCellData.qualityGains[2] = personalPlayer.trainingGainQualities.midfield;
        newCellData.qualityGains[3] = personalPlayer.trainingGainQualities.goalkeeper;


        // Same price rules as SetData. trainingPriceHolder is refreshed here only when a discount
        // applies, because SetDiscountedData reads it.
        if (newCellData.trainingPrice < 0)
        {
            upgradeButton.SetActive(false);
        }
        else
        {
            upgradeButton.SetActive(true);

            //Stats stuffs
            if (newCellData.trainingPrice > 0)
            {
                if (!discountActivated)
                {
                    buttonUpgrade.SetLabelPro(newCellData.trainingPrice, "<sprite=7> ");
                }
                else
                {
                    trainingPriceHolder = newCellData.trainingPrice;
                    SetDiscountedData();
                }


            }
            else if (newCellData.trainingPrice == 0)
            {
                buttonUpgrade.SetLabelPro(0, "<sprite=7>");
            }
        }


        if (personalPlayer.isGoalkeeper)
        {
            newCellData.isAKeeper = true; 
            newCellData.keeperSkill = personalPlayer.skillSum.goalkeeper;
        }
        else
        {
            newCellData.isAKeeper = false;
            newCellData.attackSkill = personalPlayer.skillSum.attack;
            newCellData.midSkill = personalPlayer.skillSum.midfield;
            newCellData.defenseSkill = personalPlayer.skillSum.defense;
        }


        return newCellData;
    }

    /// <summary>
    /// Resets the gain components and plays the particles. It then reveals the stat gains from
    /// index 9 down to 0, waiting 0.05 s before each index (0.5 s in total), and after that updates
    /// the circles: outfield players with waits of 0.05, 0.07 and 0.09 s, keepers with 0.08 s.
    /// </summary>
    IEnumerator LevelUpEffects()
    {
        for (int i = 0; i < levelUpEffect.Length; i++)
        {
            levelUpEffect[i].GetComponent<SkillGainEffect>().ResetSkillGainEffects();
        }

        defenseStatGain.GetComponent<QualityGainEffects>().ResetSkillGainEffects();
        midStatGain.GetComponent<QualityGainEffects>().ResetSkillGainEffects();
        attStatGain.GetComponent<QualityGainEffects>().ResetSkillGainEffects();
        gkStatGain.GetComponent<QualityGainEffects>().ResetSkillGainEffects();

        trainingParticleEffects.Play();

        for (int i = arrayOfGains.Length - 1; i >= 0; i--)
        {

            // The wait happens for every index, including those with no gain, so the pacing stays
            // even.
            yield return new WaitForSeconds(0.05f);

            if (arrayOfGains[i] != 0)
            {
                levelUpEffect[i].SetActive(true);
                statGainLables[i].text = "+" + arrayOfGains[i] + "<sprite=8>";
                statLabels[i].text = updatedPlayer.stats[i] + string.Empty;
                statBackgrounds[i].color = AttributeColor.ParseAColor(updatedPlayer.stats[i]);
            }
        }


        // For outfield players, each nonzero quality gain shows its badge, sets that circle's
        // label and redraws all circles from the player's full skill sums.
        if (!isAGoalKeeper)
        {
            yield return new WaitForSeconds(0.05f);

            //Quality gain effect
            if (personalPlayer.trainingGainQualities.attack != 0)
            {
                attStatGainText.text = "+" + personalPlayer.trainingGainQualities.attack;
                attStatGain.SetActive(true);

                attackCircle.scoreLabel.text = personalPlayer.skillSum.attack + string.Empty;
                UpdateSkillCircles(personalPlayer.skillSum.attack, personalPlayer.skillSum.midfield, personalPlayer.skillSum.defense, 0);
            }

            yield return new WaitForSeconds(0.07f);

            if (personalPlayer.trainingGainQualities.midfield != 0)
            {
                midStatGainText.text = "+" + personalPlayer.trainingGainQualities.midfield;
                midStatGain.SetActive(true);

                midCircle.scoreLabel.text = personalPlayer.skillSum.midfield + string.Empty;
                UpdateSkillCircles(personalPlayer.skillSum.attack, personalPlayer.skillSum.midfield, personalPlayer.skillSum.defense, 0);
            }

            yield return new WaitForSeconds(0.09f);

            if (personalPlayer.trainingGainQualities.defense != 0)
            {
                defenseStatGainText.text = "+" + personalPlayer.trainingGainQualities.defense;
                defenseStatGain.SetActive(true);

                defenseCircle.scoreLabel.text = personalPlayer.skillSum.defense + string.Empty;
                UpdateSkillCircles(personalPlayer.skillSum.attack, personalPlayer.skillSum.midfield, personalPlayer.skillSum.defense, 0);
            }
        }
        else
        {
            if (isAGoalKeeper)
            {
                yield return new WaitForSeconds(0.08f);

                if (personalPlayer.trainingGainQualities.goalkeeper != 0)
                {
                    gkStatGainText.text = "+" + personalPlayer.trainingGainQualities.goalkeeper;
                    gkStatGain.SetActive(true);

                    keeperCircle.scoreLabel.text = personalPlayer.skillSum.goalkeeper + string.Empty;
                    UpdateSkillCircles(0,0,0, personalPlayer.skillSum.goalkeeper);
                }
            }
        }

        yield return null;
    }

    void UpdateSkillCircles(int gainSumAttack, int gainSumMidfield, int gainSumDefense, int gainSumGoalkeeper)
    {
        // The argument order is attack, midfield, defense, goalkeeper, and it is also kept in
        // skillInts.
        int[] circStarts = new int[] { gainSumAttack, gainSumMidfield, gainSumDefense, gainSumGoalkeeper };
        skillInts = circStarts;
        SkillCircleSetup.SetSkillCirclesFixed(circStarts, defenseCircle, midCircle,
            attackCircle, keeperCircle, SkillCircleConfig.SkillCircleType.PLAYER, false, 0);

    }
    #endregion

    //This method is adjusted to whatever digit the oldlabel is, since it scalees in size
    public void ResizeRedLine()
    {
        // "<sprite=12>" is 11 characters, so a one-digit price gives length 12 and scale 1, and
        // each extra digit adds 0.5. For example, "1500<sprite=12>" has length 15 and gives (15 -
        // 12) * 0.5 + 1 = 2.5.
        theRedLine.localScale = new Vector2(((oldPriceLabel.text.Length - 12) * 0.5f) + 1, 1);

    }

    /// <summary>
    /// Shows the old price struck through and the new price, and hides the plain price label. The
    /// new price is price minus price * percent / 100 in float, truncated: 1000 at 20 gives 800,
    /// and 999 at 15 gives 849.15, which becomes 849.
    /// </summary>
    void SetDiscountedData()
    {
        oldPriceLabel.text = trainingPriceHolder.ToString() + "<sprite=12>";

        ResizeRedLine();
        // A discount of 0 leaves the new price equal to the old one.
        if (discountAmount != 0)
        {
            newPrice = (long)(trainingPriceHolder - (trainingPriceHolder * (discountAmount / 100)));
        }
        else
        {
            newPrice = trainingPriceHolder;
        }
        newPriceLabel.text = newPrice.ToString() + "<sprite=12>";

        discountCone.SetActive(true);
        newPriceLabel.gameObject.SetActive(true);
        oldPriceLabel.gameObject.SetActive(true);
        originalPriceLabel.gameObject.SetActive(false);

    }
}


/// <summary>
/// Data for one row. An info row only has isInfoCell set. stats and skillGains hold ten values in
/// strength-to-finishing order, qualityGains holds attack, defense, midfield, goalkeeper, and
/// discountedAmount is a percentage.
/// </summary>
public class PersonalTrainingData
{
    public Player playerData;

    public string name;
    public int attackSkill;
    public int midSkill;
    public int defenseSkill;
    public int keeperSkill;
    public bool isAKeeper;

    public int[] stats;

    public long playerID;
    public long trainingPrice;
    public long potential;
    public bool isInfoCell;

    public bool hasBeenUpdated;

    public int[] skillGains;
    public int[] qualityGains;

    public bool hasPriceDiscount;
    public int discountedAmount;
}
