/*
 * Drives the ladder screen. Awake localizes headers, wires the buttons and posts
 * "tournament/get-ladder-main", and OnDataSuccess keeps the response's data object in savedData,
 * which every later step reads. From that response the slide shows one of three things: a claim
 * panel while rewards are pending, a season-update panel, or the stats together with the
 * live-match card, the daily-limit block or the challenge cards. Each claim posts its reward type,
 * and when the pending count drops to zero the slide makes the same stats and challenge choice
 * that OnDataSuccess makes. A repeating invoke ticks the season countdown once a second until
 * OnDisable cancels it.
 */
using Newtonsoft.Json.Linq;
using Privelia;
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LadderMatch_Slide : Slide
{
    // Data saved for OnDataSuccess on 'Load' 
    private JObject savedData;

    // Main Windows
    [Header("Main Windows")]
    public GameObject statsHolder;
    public GameObject challengeHolder;
    public GameObject claimHolder;
    public GameObject seasonUpdateHolder;

    public HorizontalLayoutGroup horizontalLayoutGroup;
    
    // Stats
    [Header("Stats")]
    private bool redirectFromMatch;
    /// <summary>
    /// Points won or lost in the last match, taken from the page options; this value can be
    /// negative.
    /// </summary>
    private int ladderGains;
    /// <summary>
    /// Rating shown before the animation runs. With gains present it is the rating minus the gains,
    /// so the header can count up: rating 120 with gains 15 shows 105, then animates to 120.
    /// </summary>
    private int ladderPoints;
    public GameObject rankHolder;
    public MainButton ShowMoreButton;
    public TextMeshProUGUI ladderHeader;
    public TextMeshProUGUI ladderGainsLabel;
    
    // Main Values
    [Space]
    public TextMeshProUGUI worldRankValue;
    public TextMeshProUGUI countryRankValue;
    public TextMeshProUGUI franchiseRankValue;
    public TextMeshProUGUI leagueLevelRankValue;

    // Main Headers
    [Space] 
    public TextMeshProUGUI worldRankHeader;
    public TextMeshProUGUI countryRankHeader;
    public TextMeshProUGUI franchiseRankHeader;
    public TextMeshProUGUI leagueLevelRankHeader;

    // Timer
    [Header("Timer")] 
    public GameObject timerHolder;
    public TextMeshProUGUI timerText;
    public Countdown countDownLabel;
    /// <summary>
    /// Seconds left in the season, taken from "ends_in" and lowered by one on each countdown tick.
    /// </summary>
    private long timerValue;

    // Challenges - Main Info
    [Header("Challenges - Main Info")]
    public GameObject[] challengeClubsObj;
    /// <summary>
    /// Incremented once for each entry in "opponents", then used as the number of challenge cards
    /// to fill. The UI slot arrays need at least this many elements.
    /// </summary>
    private int numberOfChallenges = 0;
    
    /// <summary>
    /// Clubs parsed from "opponents" in response order, so index i matches
    /// savedData["opponents"][i] and UI slot i.
    /// </summary>
    private List<Club> challengeClub = new List<Club>();
    
    [Space]
    public TextMeshProUGUI[] clubName;
    public TextMeshProUGUI[] managerName;
    public Image[] flagNationality;

    // Challenges - Skills
    [Space]
    public CircleSkill[] keeperCircle;
    public CircleSkill[] defenseCircle;
    public CircleSkill[] midCircle;
    public CircleSkill[] attackCircle;

    // Challenges - Prizes
    [Space]
    public TextMeshProUGUI[] winGain;
    public TextMeshProUGUI[] drawGain;
    public TextMeshProUGUI[] lossGain;

    // Challenges - Buttons
    [Space]
    public MainButton[] challengeButton;
    public PhotoShootRequester[] shirtRequester;
    public TextMeshProUGUI[] leagueLevelText;
    public Image[] leagueLevelBadge;
  
    // LiveMatch
    [Header("LiveMatch")]
    private JObject liveMatchData;
    /// <summary>
    /// When true, the first challenge button opens the running match instead of sending a new
    /// challenge.
    /// </summary>
    private bool liveMatchActive;
    private Club liveMatchClub;
    private long liveMatchID;
    
    // Opponent IDs for the challenge buttons
    private List<long> opponentID = new List<long>();
    
    // Claim Overlay
    [Header("Claim Overlay")]
    public MainButton claimWorldRewardBtn;
    public MainButton claimCountryRewardBtn;
    public MainButton claimFranchiseRewardBtn;
    public MainButton claimDivisionRewardBtn;
    public TextMeshProUGUI worldAmountLabel;
    public TextMeshProUGUI countryAmountLabel;
    public TextMeshProUGUI franchiseAmountLabel;
    public TextMeshProUGUI divisionAmountLabel;
    
    // Challenge Block
    [Header("Challenge Block")]

    public GameObject challengeBlockHolder;
    public TextMeshProUGUI challengeBlockLabel;
    
    // Claim attributes
    private string rewardType;
    /// <summary>
    /// Count of pending rewards from the load response. Each successful claim lowers it, and at
    /// zero the claim panel gives way to stats.
    /// </summary>
    private int numberOfRewards = 0;
    /// <summary>
    /// Reward type of the last claim sent. OnClaimSuccess reads it to grey out the matching button.
    /// </summary>
    private string claimedType;


    public override string GetSlideName()
    {
        return string.Empty;
    }


    /// <summary>
    /// Clears the top bar's delayCurrencyCount flag and cancels the once-a-second countdown started
    /// in OnDataSuccess.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        PageManager.Instance.GetTopBar().delayCurrencyCount = false;
        CancelInvoke("UpdateCountDownTimer");
    }


    /// <summary>
    /// Both panels start transparent so the later alpha tweens fade them in, and the "-"
    /// placeholders stay until data arrives. Each claim button sends the same type string that
    /// SetClaimValues matches against, so a button and its panel stay paired. Load is called last,
    /// after every handler is wired.
    /// </summary>
    public void Awake()
    {
        // Set canvas groups to alpha 0
        challengeHolder.GetComponent<CanvasGroup>().alpha = 0;

        // Set Translations 
        worldRankHeader.text = ScriptLocalization.Get("Clubs/Global");
        countryRankHeader.text = ScriptLocalization.Get("Clubs/Country");
        franchiseRankHeader.text = ScriptLocalization.Get("Clubs/Club");
        leagueLevelRankHeader.text = ScriptLocalization.Get("Misc/Stats/League Level");

        timerText.text = "-";
        worldRankValue.text = "-";
        countryRankValue.text = "-";
        franchiseRankValue.text = "-";
        leagueLevelRankValue.text = "-";

        // Set Canvas Alpha to 0
        statsHolder.GetComponent<CanvasGroup>().alpha = 0;
        challengeHolder.GetComponent<CanvasGroup>().alpha = 0;

        // Show More Button
        ShowMoreButton.ButtonClick = delegate
        {
            PageManager.Instance.ShowPage(PageState.Page_Ladder_Ranks);
        };

        // Claim Rewards Buttons
        claimWorldRewardBtn.ButtonClick = delegate
        {
            ClaimReward("ladder_global");
        };

        claimCountryRewardBtn.ButtonClick = delegate
        {
            ClaimReward("ladder_country");
        };

        claimFranchiseRewardBtn.ButtonClick = delegate
        {
            ClaimReward("ladder_franchise");
        };

        claimDivisionRewardBtn.ButtonClick = delegate
        {
            ClaimReward("ladder_division");
        };
        
        // Challenge buttons
        
        challengeButton[0].ButtonClick = delegate {
          // The first card doubles as the live-match card, so its button redirects to the running
          // match while liveMatchActive is set.
          if(liveMatchActive)
          {
            PageManager.Instance.ShowPage(PageState.Page_MatchRedirect, PageOptions.GetInstance("matchId", liveMatchID));
          }
          else
          {
            // opponentID is filled by SetChallengeClubInfo, so a button works only after its slot
            // has been populated.
            ChallengeOpponent(opponentID[0]);
          }
        };
        
        challengeButton[1].ButtonClick = delegate
        {
            ChallengeOpponent(opponentID[1]);
        };
        
        challengeButton[2].ButtonClick = delegate
        {
            ChallengeOpponent(opponentID[2]);
        };
        
        Load();
    }

    /// <summary>
    /// Posts an empty payload and hands the response to OnDataSuccess; null is passed as the last
    /// argument.
    /// </summary>
    public void Load()
    {
        var requestPayload = new Dictionary<string, string>
        {
        };

        APICallManager.Instance.Post(requestPayload, "tournament/get-ladder-main", OnDataSuccess, null);
    }

    /// <summary>
    /// The season-update check runs before the error check and returns at once, so such a response
    /// shows only seasonUpdateHolder. An error response changes nothing on screen.
    /// </summary>
    public void OnDataSuccess(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["season_update"]) && data["data"]["season_update"].ToObject<bool>())
        {
            seasonUpdateHolder.SetActive(true);
            return;
        }

        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            return;
        }
        
        savedData = data["data"].ToObject<JObject>();

        if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["opponents"]))
        {
            // Each opponent adds one parsed Club and raises numberOfChallenges by one.
            for(int i = 0; i < savedData["opponents"].ToObject<JArray>().Count; i++)
            {
              numberOfChallenges++;
              JToken opponentClubToken = savedData["opponents"][i]["club"].ToObject<JToken>();
              challengeClub.Add(Club.ClubFromToken(opponentClubToken));
            }
        }

        if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["ends_in"]))
        {
          // The countdown label is configured once here, and InvokeRepeating with a zero delay
          // shows the first value immediately, then every second.
          timerValue = savedData["ends_in"].ToObject<long>();
          timerHolder.SetActive(true);
          countDownLabel.SetSeconds(timerValue);
          countDownLabel.LeadingZeroExceptOnDays = true;
          countDownLabel.splitterDays = "d ";
        
          InvokeRepeating("UpdateCountDownTimer", 0.0f, 1.0f);
        }

        // Options handling for labelBlock and points gains
        PageOptions options = PageManager.Instance.GetPageOptions();
        // Opening from a finished match supplies the gained points. The header then starts at the
        // pre-match rating so AnimateLadderGainPoints can count up to the current one.
        if(options != null && options.Has("ladderPointsGained"))
        {
            ladderGains = options.GetInt("ladderPointsGained");
            redirectFromMatch = true;

            ladderPoints = savedData["rating"].ToObject<int>() - ladderGains;
            
            ladderHeader.text = ScriptLocalization.Get("Tournaments/Ladder points") + ": " + ladderPoints;

        }
        else
        {
            ladderPoints = savedData["rating"].ToObject<int>();

            ladderHeader.text = ScriptLocalization.Get("Tournaments/Ladder points") + ": " + ladderPoints;
        }
        
        // Check for rewards claim inside data
        if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["rewards"]) && savedData["rewards"].HasValues)
        {
            numberOfRewards = savedData["rewards"].ToObject<JArray>().Count;
            SetClaimValues();
        }
        else
        {

            if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["live_match"]) && savedData["live_match"].HasValues)
            {
                liveMatchData = savedData["live_match"].ToObject<JObject>();
                JToken liveMatchClubToken = liveMatchData["club"].ToObject<JToken>();
                liveMatchClub = Club.ClubFromToken(liveMatchClubToken);
                liveMatchActive = true;
                ShowLiveMatchInfo(liveMatchClub);
                
            } else if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["ladder_max_reached"]))
            {
                challengeHolder.SetActive(false);
                challengeBlockHolder.SetActive(true);
                challengeBlockLabel.text = ScriptLocalization.Get("Tournaments/ladder_dailymax") + string.Empty;
                // The localized daily-limit text has an "[amount]" placeholder, replaced here with
                // the ladder_max_reached value.
                challengeBlockLabel.text = challengeBlockLabel.text.Replace("[amount]", savedData["ladder_max_reached"].ToObject<string>() + string.Empty);
                
            } else
            {
                SetChallengeClubInfo(numberOfChallenges);
                
            }
            
            // Always Show Stats Data
            SetStats();
        }
    }

    /// <summary>
    /// Walks every pending reward and matches its "type" to one of the four panels, showing the
    /// amount followed by a sprite tag and enabling that panel's claim button. Types that match
    /// none of the four strings are skipped. The claim panel is shown once the loop ends.
    /// </summary>
    public void SetClaimValues()
    {
        for (int i = 0; i < numberOfRewards; i++)
        {
            if (savedData["rewards"][i]["type"] + string.Empty == "ladder_global")
            {
                worldAmountLabel.text = savedData["rewards"][i]["reward"]["amount"] + " <sprite=5>";
                claimWorldRewardBtn.gameObject.SetActive(true);
                claimWorldRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Buttons/Claim");
            }
            if (savedData["rewards"][i]["type"] + string.Empty == "ladder_country")
            {
                countryAmountLabel.text = savedData["rewards"][i]["reward"]["amount"] + " <sprite=5>";
                claimCountryRewardBtn.gameObject.SetActive(true);
                claimCountryRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Buttons/Claim");
            }
            if (savedData["rewards"][i]["type"] + string.Empty == "ladder_division")
            {
                divisionAmountLabel.text = savedData["rewards"][i]["reward"]["amount"] + " <sprite=5>";
                claimDivisionRewardBtn.gameObject.SetActive(true);
                claimDivisionRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Buttons/Claim");
            }
            if (savedData["rewards"][i]["type"] + string.Empty == "ladder_franchise")
            {
                franchiseAmountLabel.text = savedData["rewards"][i]["reward"]["amount"] + " <sprite=5>";
                claimFranchiseRewardBtn.gameObject.SetActive(true);
                claimFranchiseRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Buttons/Claim");
                
            }
        }
        ShowClaim();
        
    }
    
    /// <summary>
    /// Hides the stats and challenge panels so the claim panel is the only one visible.
    /// </summary>
    private void ShowClaim()
    {
        challengeHolder.SetActive(false);
        statsHolder.SetActive(false);
        claimHolder.SetActive(true);
    }
    
    
    /// <summary>
    /// Stores the type first, because OnClaimSuccess uses claimedType to decide which button to
    /// grey out.
    /// </summary>
    private void ClaimReward(string type)
    {
        claimedType = type;
       
        var payload = new Dictionary<string, string>
        {
            { "type", claimedType }
        };
        APICallManager.Instance.Post(payload, "tournament/claim-ladder-reward", OnClaimSuccess, null);
    }


    /// <summary>
    /// A successful claim opens the bonus popup, greys its button and lowers the pending count.
    /// With two rewards, the first claim leaves 1 and the claim panel stays; the second leaves 0,
    /// so stats appear, followed by the same live-match, daily-limit or challenge choice as
    /// OnDataSuccess.
    /// </summary>
    private void OnClaimSuccess(JObject data)
    {
        if(JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
            return;
        
        ConfigManager.Instance.modalConfig.PopBonusPacksClaimed(data["data"]["rewards"].ToObject<JToken>(), false);
        DisableClaimButton(claimedType);

        numberOfRewards--;
        if (numberOfRewards <= 0)
        {
            SetStats();
            if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["live_match"]) && savedData["live_match"].HasValues)
            {
                liveMatchData = savedData["live_match"].ToObject<JObject>();
                liveMatchClub = Club.ClubFromToken(liveMatchData["club"].ToObject<JToken>());
                liveMatchActive = true;
                ShowLiveMatchInfo(liveMatchClub);
            }
            else if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["ladder_max_reached"]))
            {
                challengeHolder.SetActive(false);
                challengeBlockHolder.SetActive(true);
                challengeBlockLabel.text = ScriptLocalization.Get("Tournaments/ladder_dailymax") + string.Empty;
                challengeBlockLabel.text = challengeBlockLabel.text.Replace("[amount]", savedData["ladder_max_reached"].ToObject<string>() + string.Empty);
            }
            else
            {
                SetChallengeClubInfo(numberOfChallenges);
            }
        }
    }

    /// <summary>
    /// Greys out and relabels the matching claim button and turns off its press tween. An
    /// unrecognized type falls through to SetStats instead.
    /// </summary>
    private void DisableClaimButton(string type)
    {
        switch (type)
        {
            case "ladder_global":
                claimWorldRewardBtn.gameObject.GetComponent<Button>().interactable = false;
                claimWorldRewardBtn.useTweenOnPress = false;
                claimWorldRewardBtn.ButtonColor = MainButton.ButtonColors.Grey;
                claimWorldRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Claimed");
                break;
            case "ladder_country":
                claimCountryRewardBtn.gameObject.GetComponent<Button>().interactable = false;
                claimCountryRewardBtn.useTweenOnPress = false;
                claimCountryRewardBtn.ButtonColor = MainButton.ButtonColors.Grey;
                claimCountryRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Claimed");
                break;
            case "ladder_franchise":
                claimFranchiseRewardBtn.gameObject.GetComponent<Button>().interactable = false;
                claimFranchiseRewardBtn.useTweenOnPress = false;
                claimFranchiseRewardBtn.ButtonColor = MainButton.ButtonColors.Grey;
                claimFranchiseRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Claimed");
                break;
            case "ladder_division":
                claimDivisionRewardBtn.gameObject.GetComponent<Button>().interactable = false;
                claimDivisionRewardBtn.useTweenOnPress = false;
                claimDivisionRewardBtn.ButtonColor = MainButton.ButtonColors.Grey;
                claimDivisionRewardBtn.labelText.text = ScriptLocalization.Get("Misc/Claimed");
                break;
            default:
                SetStats();
                break;
        }

    }

    /// <summary>
    /// Shows the stats panel and hides the claim panel. A rank of 0 is shown as "-", and a missing
    /// rank key leaves the label unchanged, so the placeholder set in Awake remains. The panel
    /// fades in over 0.2 s, and only after the fade does the gain animation run, when the page came
    /// from a match.
    /// </summary>
    public void SetStats()
    {
        statsHolder.SetActive(true);
        claimHolder.SetActive(false);

        // World Rank
        if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["global_rank"]))
        {
            if (savedData["global_rank"].ToObject<int>() == 0)
            {
                worldRankValue.text = "-";
            }
            else
            {
                worldRankValue.text = savedData["global_rank"] + string.Empty;
            }
        }

        // Country Rank
        if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["country_rank"]))
        {
                if (savedData["country_rank"].ToObject<int>() == 0)
                {
                    countryRankValue.text = "-";
                }
                else
                {
                    countryRankValue.text = savedData["country_rank"] + string.Empty;
                }
        }
        // Franchise Rank
        if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["franchise_rank"]))
        {
                if (savedData["franchise_rank"].ToObject<int>() == 0)
                {
                    franchiseRankValue.text = "-";
                }
                else
                {
                    franchiseRankValue.text = savedData["franchise_rank"] + string.Empty;
                }
        }
        // League Level Rank
        if(JsonUtilityFunctions.CheckIfJTokenExists(savedData["division_rank"]))
        {
            if (savedData["division_rank"].ToObject<int>() == 0)
            {
                leagueLevelRankValue.text = "-";
            }
            else
            {
                leagueLevelRankValue.text = savedData["division_rank"] + string.Empty;
            }
        }
        
        HideLoadingOverlay();

        LeanTween.alphaCanvas(statsHolder.GetComponent<CanvasGroup>(), 1, 0.2f)
            .setEase(LeanTweenType.easeInQuad)
            .setOnComplete(delegate
            {
                if (redirectFromMatch)
                {
                    AnimateLadderGainPoints();
                }
                
            });
    }

    /// <summary>
    /// Pops in a badge next to the points header and counts the header up or down. A positive gain
    /// shows green with "+"; zero or negative shows red, and a negative number supplies its own
    /// minus sign. The badge x position is half the header's preferred width plus the badge's own
    /// width. After a 0.4 s scale-in, the header counts from ladderPoints to ladderPoints +
    /// ladderGains over 0.5 s, for example 105 to 120, rounding each frame. The badge fades out
    /// after 2.5 s.
    /// </summary>
    private void AnimateLadderGainPoints()
    {
        ladderGainsLabel.gameObject.SetActive(true);
        ladderGainsLabel.transform.localScale = Vector3.zero;
        
        // Set text and color for gains flag
        if (ladderGains > 0)
        {
            ladderGainsLabel.color = ColorSwatches.GetTextColor(TextColorPresets.GREEN);
            ladderGainsLabel.text = "+" + ladderGains + string.Empty;
        }
        else
        {
            ladderGainsLabel.color = ColorSwatches.GetTextColor(TextColorPresets.RED);
            ladderGainsLabel.text = ladderGains + string.Empty;
        }
       
        // Set in the right position above Ladder points
        ladderGainsLabel.gameObject.transform.localPosition = 
            new Vector2(0.5f*ladderHeader.preferredWidth + ladderGainsLabel.preferredWidth, 
                ladderHeader.transform.localPosition.y);

        // Tween in
        LeanTween.scale(ladderGainsLabel.gameObject, Vector3.one, 0.4f)
            .setEase(LeanTweenType.easeOutBack);
        
        LeanTween.alphaCanvas(ladderGainsLabel.GetComponent<CanvasGroup>(), 0.0f, 0.6f).setDelay(2.5f);

        LeanTween.value(this.gameObject, ladderPoints, ladderPoints + ladderGains, 0.5f).setDelay(0.4f).setOnUpdate(
            (float val) =>
            {
                int intVal = Mathf.RoundToInt(val);
                ladderHeader.text = ScriptLocalization.Get("Tournaments/Ladder points") + ": " + intVal;
            });
    }


    /// <summary>
    /// The layout group is disabled while cards are filled and re-enabled afterwards so it arranges
    /// them once. Slots 0 to amount-1 are filled from challengeClub and savedData["opponents"] at
    /// the same index, and each opponent id is stored for its button. The four skill circles
    /// receive fixed indices 4 down to 1.
    /// </summary>
    private void SetChallengeClubInfo(int amount)
    {
        // Set Stats to Non-active and Challenge to active
        claimHolder.SetActive(false);
        challengeHolder.SetActive(true);
        horizontalLayoutGroup.enabled = false;

        // Set active un-used cells
        for (int i = 0; i < amount; i++)
        {
            // Set active
            challengeClubsObj[i].SetActive(true);

            // Club name and manager name
            clubName[i].text = challengeClub[i].nameMed;
            managerName[i].text = "<sprite=10> " + challengeClub[i].managerName;

            // Tshirt
            shirtRequester[i].SetTexture(challengeClub[i].kit);
            
            // Save ID for challengeButton
            opponentID.Add(challengeClub[i].id);

            // Skills
            keeperCircle[i].SetupSkillCircle(4, challengeClub[i].strenght.goalkeeping, 
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            defenseCircle[i].SetupSkillCircle(3, challengeClub[i].strenght.defending,
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            midCircle[i].SetupSkillCircle(2, challengeClub[i].strenght.midfeilding,
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            attackCircle[i].SetupSkillCircle(1, challengeClub[i].strenght.attacking,
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            
            // League_levels
            leagueLevelBadge[i].sprite = Club.ClubLeagueTypeIconFromToken(challengeClub[i].league_type);
            leagueLevelText[i].text = Club.GetLeagueDivisionText(challengeClub[i].LeagueLevelTypeAbbr, challengeClub[i].league_division);

            
            // Gains
            string pts = ScriptLocalization.Get("Tournaments/points.abbr_pts");
            if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["opponents"][i]["win"]))
            {
                // The win value always gets "+"; loss is printed as the server sends it; draw gets
                // "+" only when it is non-negative, so a draw of -2 shows "-2" followed by the
                // localized points suffix.
                winGain[i].text = "+" + savedData["opponents"][i]["win"].ToObject<float>() + pts;
            }
            if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["opponents"][i]["draw"]))
            {
                float drawValue = savedData["opponents"][i]["draw"].ToObject<float>();
                if (drawValue < 0)
                {
                    drawGain[i].text = drawValue + pts;
                }
                else
                {
                    drawGain[i].text = "+" + drawValue + pts;
                }
            }
            if (JsonUtilityFunctions.CheckIfJTokenExists(savedData["opponents"][i]["loss"]))
            {
                lossGain[i].text = savedData["opponents"][i]["loss"].ToObject<float>() + pts;
            }

        }
        horizontalLayoutGroup.enabled = true;

        // Tween Animate the challengeHolder
        LeanTween.alphaCanvas(challengeHolder.GetComponent<CanvasGroup>(), 1, 0.2f)
            .setEase(LeanTweenType.easeInQuad);
    }

    /// <summary>
    /// Sends the opponent id as a string; OnChallengeSuccess handles the response.
    /// </summary>
    private void ChallengeOpponent(long id)
    {
        var payload = new Dictionary<string, string>
        {
            { "opponent_id", id + string.Empty }
        };

        APICallManager.Instance.Post(payload, "tournament/create-ladder-match", OnChallengeSuccess,
            null);
    }

    /// <summary>
    /// On success with a match_id, the page redirects to that match. An error carrying
    /// ladder_max_reached swaps the cards for the daily-limit block with the amount filled in.
    /// Other errors produce no visible change here.
    /// </summary>
    private void OnChallengeSuccess(JObject data)
    {
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) &&
                JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["match_id"]))
            {
                long matchId = data["data"]["match_id"].ToObject<long>();

                PageManager.Instance.ShowPage(PageState.Page_MatchRedirect,
                    PageOptions.GetInstance("matchId", matchId));
            }
            
        }
        
        // Display error if error
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]["ladder_max_reached"]))
            {
                challengeHolder.SetActive(false);
                challengeBlockHolder.SetActive(true);
                challengeBlockLabel.text = ScriptLocalization.Get("Tournaments/ladder_dailymax") + string.Empty;
                challengeBlockLabel.text = challengeBlockLabel.text.Replace("[amount]", data["error"]["ladder_max_reached"].ToObject<string>() + string.Empty);
            }
        }
    }

    /// <summary>
    /// Fills only slot 0 from the live match data and relabels its button to watch. It also stores
    /// liveMatchID, which the first button's handler from Awake uses for the redirect. The manager
    /// name has no sprite prefix here, unlike the challenge cards.
    /// </summary>
    private void ShowLiveMatchInfo(Club club)
    {
        challengeHolder.SetActive(true);
        horizontalLayoutGroup.enabled = false;

        // Set active 1st object
            challengeClubsObj[0].SetActive(true);
            
            // Set Watch Live Match Text
            challengeButton[0].labelText.text =
              ScriptLocalization.Get("Matches/NextMatch/Watch");
            
            // Club name and manager name
            clubName[0].text = club.nameMed;
            managerName[0].text = club.managerName;

            // Tshirt
            shirtRequester[0].SetTexture(club.kit);
            

            // Skills
            keeperCircle[0].SetupSkillCircle(4, club.strenght.goalkeeping, 
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            defenseCircle[0].SetupSkillCircle(3, club.strenght.defending,
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            midCircle[0].SetupSkillCircle(2, club.strenght.midfeilding,
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            attackCircle[0].SetupSkillCircle(1, club.strenght.attacking,
              true, SkillCircleConfig.SkillCircleType.PLAYER);
            
            // League_levels
            leagueLevelBadge[0].sprite = Club.ClubLeagueTypeIconFromToken(club.league_type);
            leagueLevelText[0].text = Club.GetLeagueDivisionText(club.LeagueLevelTypeAbbr, club.league_division);
            
            string pts = ScriptLocalization.Get("Tournaments/points.abbr_pts");
            if (JsonUtilityFunctions.CheckIfJTokenExists(liveMatchData["win"]))
            {
                winGain[0].text = "+" + liveMatchData["win"].ToObject<float>() + pts;
            }
            if (JsonUtilityFunctions.CheckIfJTokenExists(liveMatchData["draw"]))
            {
                float drawValue = liveMatchData["draw"].ToObject<float>();
                if (drawValue < 0)
                {
                    drawGain[0].text = drawValue + pts;
                }
                else
                {
                    drawGain[0].text = "+" + drawValue + pts;
                }
            }
            if (JsonUtilityFunctions.CheckIfJTokenExists(liveMatchData["loss"]))
            {
                lossGain[0].text = liveMatchData["loss"].ToObject<float>() + pts;
            }
            
            // Live Match ID
            liveMatchID = liveMatchData["match_id"].ToObject<long>();
            

        horizontalLayoutGroup.enabled = true;

        // Tween Animate the challengeHolder
        LeanTween.alphaCanvas(challengeHolder.GetComponent<CanvasGroup>(), 1, 0.2f)
            .setEase(LeanTweenType.easeInQuad);
    }
    
    private void UpdateCountDownTimer()
    {
        // The string is formatted before the decrement, so the first tick shows the full ends_in
        // value.
        string timeString = countDownLabel.SecondsToTimeString(timerValue);
        timerValue--;
        timerText.text = ScriptLocalization.Get("Tournaments/Tournament ends in");
        // Inserts the time, wrapped in orange color tags, at the "[countdown]" placeholder of the
        // localized text.
        timerText.text = timerText.text.Replace("[countdown]", "<color=orange>" + timeString + "</color=orange>");
    }
}
