/*
 * Shows one club's profile, either the player's own club or another club chosen through the
 * "club_id" page option. OnShow hides and offsets the windows, wires every button, and then calls
 * LoadData, which posts to "club/get-club". OnDataSuccess fills stats, ranks and manager level,
 * then shows either the finance and level-up elements (own club) or the friend, message, challenge
 * and block buttons (other clubs). It then fetches the manager picture, whose callback starts the
 * entry tweens and hides the loading overlay. Button handlers read fields such as playerClub, the
 * link fields and the block/friend flags that OnDataSuccess sets, so they depend on a completed
 * load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using I2.Loc;
using UnityEngine.Purchasing;
using Privelia;

public class ClubMain_Slide : Slide
{
	/// <summary>
	/// Assigned only in OnDataSuccess; the send-message, friend, block and level-banner code read
	/// it.
	/// </summary>
	private Club playerClub;
	/// <summary>
	/// True when the last club response carried "friend_info". It picks delete-friend over
	/// add-friend, and OnFriendAPISuccess reads it to decide on the particle effect.
	/// </summary>
	private bool isAlreadyFriends;
    #region Inspector properties
	[Header("Main Windows")]
	public GameObject frameWindow;
	public GameObject buttonWindow;
	public GameObject scoreWindow;
	public GameObject clubNameWindow;
	[Header("Buttons")]
	public MainButton financesButton;
	[Header("Buttons")]
    public MainButton renewSponsorButton;
	public MainButton buttonWorldRank;
	public MainButton buttonCountryRank;
	public MainButton buttonClubRank;
	public MainButton buttonChallenge;
	public MainButton buttonSendMessage;
	public MainButton buttonAddFriend;
	public MainButton buttonLevelUp;
	public MainButton buttonBlockPlayer;
    
	[Header("Club Stats")]
	public CircleSkill goalKeeperSkill;
    public CircleSkill attackSkill;
    public CircleSkill midfieldSkill;
    public CircleSkill defenseSkill;

    [Header("Basic Info")]
    public TextMeshProUGUI clubName;
    public TextMeshProUGUI leagueLevel;
    
    public TextMeshProUGUI labelClubLeagueLevel;
    public GameObject clubLevelBadge;

    public Image managerProfilePicture;

    [Header("Ranking")]
    public TextMeshProUGUI worldRank;
    public TextMeshProUGUI countryRank;
    public TextMeshProUGUI clubRank;
    
    [Header("Finance")]
    public TextMeshProUGUI financeLabel;
    public Color financeLabelColorPositive;
    public Color financeLabelColorDefault;
    public Color financeLabelColorNegative;
    public GameObject financesNormal;
    public GameObject financesRenew;
    public GameObject tutorialArrow;

    [Header("Manager Info")]
    public TextMeshProUGUI managerName;
    public TextMeshProUGUI managerRepBarLabel;
    public RectTransform reputationBar;
    /// <summary>
    /// Width of a completely filled reputation bar; SetupReputationBar multiplies it by the level
    /// progress fraction.
    /// </summary>
    public float reputationBarMaxSize;
    public GameObject leveledUPGameObject;
    public GameObject reputationBarGameObject;
    public TextMeshProUGUI labelManagerLevel;

	[Header("Other Club")]
	public GameObject noClubObj;
	public TextMeshProUGUI noClubLabel;
	
	[Header("Other Club")]
    public GameObject messageOtherPlayer;
    public GameObject challengeOtherPlayer;

    [Header("Search Club")]
    public MainButton buttonSearch;

    [Header("Report Club")]
    public MainButton buttonReport;

    private long _otherClubUserId;
	/// <summary>
	/// Holds the viewed club's id, which is also the player's own id when the own club is shown;
	/// ChallengeThisPlayer sends it as "club_id".
	/// </summary>
	private long _otherClubsID;
	/// <summary>
	/// The three link fields are copied from the loaded club and passed as page options by the rank
	/// buttons, so they are null or zero before the first load.
	/// </summary>
	private string _linkCountry;
	private long _linkFranchise;
	private string _linkClubName;
	/// <summary>
	/// Copied from "friend_info.is_facebook_friend". The value 1 greys out the friend button, and
	/// the friend handler acts only when it is 0; it is not reset when a response lacks
	/// "friend_info".
	/// </summary>
	private int _isFacebookFriend;
	private bool _playerIsBlocked;
	/// <summary>
	/// Set in GetSlideName and passed to the report modal.
	/// </summary>
	private long _thisClubId;

    private GameObject tutorialHandGameObject;
    /// <summary>
    /// Set in GetSlideName; OnShow reads it to decide on the tutorial hand and report button, so it
    /// reflects the latest GetSlideName call.
    /// </summary>
    private bool ownClub;
	#endregion
	
    public override string GetSlideName()
    {
        // A missing option yields 0, which means no other club was requested.
        _thisClubId = PageManager.Instance.GetPageOptions().GetLong("club_id", 0);
        
        // A club_id equal to the player's own CLUBID is treated the same as no id, so linking to
        // your own club gives the own-club view.
        if (_thisClubId != 0 && 	//has other club id
        _thisClubId != DataManager.Instance.CLUBID) 				//its not your own
        {
            ownClub = false;
            return ScriptLocalization.Get("Clubs/Club");
        }
        else 
        {
            ownClub = true;
            string s = ScriptLocalization.Get("Clubs/My [franchise]");
            // Substitutes the medium-length club name into the localized title's placeholder.
            s = s.Replace("[franchise_name_medium]", DataManager.Instance.CLUBNAMEMED);
            return s;
        }
    }
    
    /// <summary>
    /// Acts only while the level-up banner is visible: it swaps back to the reputation bar and
    /// rebuilds the level label with the same text OnDataSuccess writes.
    /// </summary>
    public void HideUnusedLevelUpBanner()
    {
        if (leveledUPGameObject.activeSelf)
        {
            leveledUPGameObject.SetActive(false);
            reputationBarGameObject.SetActive(true);
            managerName.text = playerClub.managerName;
            labelManagerLevel.gameObject.SetActive(true);
            labelManagerLevel.text = ScriptLocalization.Get("Clubs/Experience Level") + " <size=32><b><voffset=-0.09em>" + playerClub.manager_level.current.level + "";
        } 
    }

    protected override void OnEnable()
    {
        base.OnEnable(); 

        // Only the WSM game build recolors the bar from the color config.
        if (Config.GAME == Config.GAMES.WSM)
            reputationBar.GetComponent<Image>().color = ConfigManager.Instance.colorConfig.use_SliderBarColoring;
    }

    protected override void OnShow()
    {
        // This overlay is hidden by StartTweens after the logo callback, or directly on the
        // no-club path.
        PageManager.ShowLoadingOverlay(true);
        // Puts the windows into their hidden, offset start state so that StartTweens can animate
        // them in.
        PrepareElements();

		buttonWorldRank.ButtonClick = () => 
		{ 
            // An empty sort_type together with franchise "0" requests the unfiltered world
            // ranking.
            PageOptions pageOpt = new PageOptions().Add("sort_type", string.Empty); 
            pageOpt.Add("franchise_id", "0");
            PageManager.Instance.ShowPage(PageState.Page_Club_Manager_Ranks, pageOpt);
        };
		
		buttonCountryRank.ButtonClick = () => 
		{ 
            PageOptions pageOpt = new PageOptions().Add("sort_type", _linkCountry);
            pageOpt.Add("franchise_id", _linkFranchise);
            
            PageManager.Instance.ShowPage(PageState.Page_Club_Manager_Ranks, pageOpt);
		};
		
		buttonClubRank.ButtonClick = () => 
		{ 
            // OnDataSuccess replaces this handler with an empty one when the club has franchise id
            // 0.
            PageOptions pageOpt = new PageOptions().Add("franchise_id", _linkFranchise); 
            pageOpt.Add("club_name", _linkClubName);
            PageManager.Instance.ShowPage(PageState.Page_Fan_Manager_Ranks, pageOpt);
		};

        renewSponsorButton.ButtonClick = () =>
        {
            // The stored flag decides the route: once the negotiation game has been played, the
            // finances page opens with arguments true and 1; before that, the negotiation game
            // opens first.
            if (PlayerPrefs.GetInt("NegotiationGamePlayed",0) == 1)
                PageManager.Instance.ShowPage(PageState.Page_Club_Finances, true, 1);
            else
                PageManager.Instance.ShowPage(PageState.Page_Negotiation_Game, false);
            };
		
		financesButton.ButtonClick = () => 
		{ 
            PageManager.Instance.ShowPage(PageState.Page_Club_Finances, true);
        };

		buttonLevelUp.ButtonClick = () => 
		{ 
            // The slide choice is stored before ShowPage so that the club page opens on its Staff
            // slide.
            DataManager.Instance.SetClubSlideToOpen("Staff");
            PageManager.Instance.ShowPage(PageState.Page_Club,true,1);

		};

		buttonChallenge.ButtonClick = () => 
		{
			ChallengeThisPlayer();
		};

		buttonBlockPlayer.ButtonClick = () =>
		{
			// Unblocking runs at once, while blocking first asks for confirmation; the modal
			// callback checks the flag again before acting.
			if (_playerIsBlocked)
				UnblockThisPlayer();

			else
				ConfigManager.Instance.modalConfig.PopConfirmModal("Users/pmblock_text", BlockOrUnBlockCheck);
		};
		
		buttonSendMessage.ButtonClick = () => 
		{
            PageOptions pageOpt = new PageOptions();

            pageOpt.Add("player_id", playerClub.userId + "");

            pageOpt.Add("club_name", playerClub.managerName + " / " + playerClub.name);
            pageOpt.Add("club_id", playerClub.id);
            PageManager.Instance.ShowPage(PageState.Page_InboxCompose, pageOpt);
        };

        buttonAddFriend.ButtonClick = () => 
		{ 
            // Only acts when the player is not a Facebook friend. Otherwise the click does
            // nothing, matching the greyed, non-interactive state set in OnDataSuccess.
            if (_isFacebookFriend == 0)
            {
                ShowLoadingOverlay(true);
                if (isAlreadyFriends)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic["user_id"] = playerClub.userId + "";
                    APICallManager.Instance.Post(dic, "user/delete-friend", OnFriendAPISuccess);
                }
                else
                {
                    // A club with no user id (0) has no account to befriend, so no request is
                    // sent.
                    if (playerClub.userId != 0)
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic["user_id"] = playerClub.userId + "";
                        APICallManager.Instance.Post(dic, "user/add-friend", OnFriendAPISuccess);
                    }
                }
            }
        };
        buttonSearch.ButtonClick = () =>
        {
            ConfigManager.Instance.modalConfig.PopSearchClubModal();
        };

        // Applies only to another club's view: the swipe tutorial hand follows page swipes, and
        // the report button is shown with this club's id.
        if (!ownClub)   //if its not your own club
        {   
            SetupTutorialHand();
            PageManager.Instance.OnSwipe += TutorialHandLogic;

            buttonReport.gameObject.SetActive(true);
            buttonReport.ButtonClick = () => { ConfigManager.Instance.modalConfig.PopReportModal(_thisClubId); };
        }

        // Runs last, so every handler is wired before the response arrives.
        LoadData();
    }

	/// <summary>
	/// Handles both the add and delete responses. isAlreadyFriends still holds the state from
	/// before the call, so the particle flight toward the menu's exclamation mark plays only after
	/// adding; the reload then refreshes the button.
	/// </summary>
	void OnFriendAPISuccess(JObject data) 
	{
		if(!isAlreadyFriends)
		{
			int amount = 1; float timeToMoveToTarget = 1.0f;
			ParticleSpawner.StaticSpawner( buttonAddFriend.transform, PageManager.Instance.burgerMenu.exclamationMark.transform, ParticleSpawner.ParticleType.Friend, amount, timeToMoveToTarget, ParticleSpawner.EffectType.Flash, true);
		}
		LoadData();
	}

    /// <summary>
    /// Reacts to swipes using the current slide index: index 0 tries to spawn the hand, index 1
    /// completes the tutorial if a hand exists, and any later index removes the hand. Both
    /// parameters are ignored.
    /// </summary>
    private void TutorialHandLogic(float f, int i)
    {
        if (PageManager.Instance.CurrentSlideIndex == 0)
        {
            SetupTutorialHand();
            return;
        }
        else if (PageManager.Instance.CurrentSlideIndex == 1)
        {
            if (tutorialHandGameObject != null)
            {
                CompleteTutorial();
            }
            return;
        }
        else if (PageManager.Instance.CurrentSlideIndex > 1)
        {
            RemoveTutorialHand();
            return;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable(); 
        RemoveTutorialHand();
    }
    
    private void LoadData()
	{
		Dictionary<string, string> postParams = new Dictionary<string, string>();
		
		// Applies the same own-versus-other test as GetSlideName.
		long _clubid = PageManager.Instance.GetPageOptions().GetLong("club_id", 0);
		
		if (_clubid != 0 && 	//has other club id
		    _clubid != DataManager.Instance.CLUBID) 				//its not your own
		{
			// Hides the manager progress elements before the request, because they are only
			// meaningful for the player's own club.
			reputationBarGameObject.SetActive(false);
			leveledUPGameObject.SetActive(false);
			_otherClubsID = _clubid;
			postParams["club_id"] = _clubid + "";
		}
		else 
		{
			postParams["club_id"] = DataManager.Instance.CLUBID + "";
			_otherClubsID = DataManager.Instance.CLUBID;
		}
		
		APICallManager.Instance.Post( postParams, "club/get-club", OnDataSuccess );
	}
	
	void OnDataSuccess( JObject data ) 
	{
		// A null response, or one containing "error", is treated as no club found.
		if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"])) 
		{
				playerClub = Club.ClubFromToken(data["data"]);
				
				// Only the player's own club updates the group, division and league type stored in
				// DataManager, so viewing other clubs leaves them untouched.
				if(playerClub.id == DataManager.Instance.CLUBID)
				{
					DataManager.Instance.SetGroup(playerClub.group);
					DataManager.Instance.SetDivision(playerClub.league_division); 
					DataManager.Instance.SetHasLeagueType(playerClub.hasLeagueType);
					if(playerClub.hasLeagueType)
					{
						DataManager.Instance.SetLeagueType(playerClub.league_type);
					}
				}
				
				_playerIsBlocked = playerClub.isBlocked;
				
				_linkCountry = playerClub.country;
				_linkFranchise = playerClub.franchiseId;
				_linkClubName = playerClub.nameMed;
				
				// With franchise id 0 the club rank button is greyed and given an empty handler;
				// nothing in this class restores it.
				if (_linkFranchise == 0)
				{
					buttonClubRank.IsInteractable = false;
					buttonClubRank.ButtonColor = MainButton.ButtonColors.Grey;
					buttonClubRank.ButtonClick = () => { };
				}
				
				goalKeeperSkill.scoreValue = playerClub.strenght.goalkeeping;
				defenseSkill.scoreValue = playerClub.strenght.defending;
				midfieldSkill.scoreValue = playerClub.strenght.midfeilding;
				attackSkill.scoreValue = playerClub.strenght.attacking;
				
				goalKeeperSkill.StartCircles(SkillCircleConfig.SkillCircleType.CLUB);
				defenseSkill.StartCircles(SkillCircleConfig.SkillCircleType.CLUB);
				midfieldSkill.StartCircles(SkillCircleConfig.SkillCircleType.CLUB);
				attackSkill.StartCircles(SkillCircleConfig.SkillCircleType.CLUB);
				
				clubName.text = playerClub.name;
				labelClubLeagueLevel.text = ScriptLocalization.Get("Misc/Stats/League Level");
				
				// The badge x equals half the label's preferred width plus 60, so a label 200 wide
				// puts the badge at x = 160.
				clubLevelBadge.transform.localPosition = new Vector3(labelClubLeagueLevel.preferredWidth / 2 + 60, 
				clubLevelBadge.transform.localPosition.y, clubLevelBadge.transform.localPosition.z);
				
				// With a league type, the badge sprite and division text come from it; without
				// one, the raw division number is shown and the badge sprite is left as it is.
				if (playerClub.hasLeagueType)
				{
					clubLevelBadge.GetComponent<Image>().sprite = Club.ClubLeagueTypeIconFromToken(playerClub.league_type);
					leagueLevel.text = Club.GetLeagueDivisionText(playerClub.league_type, playerClub.league_division);
				}
				else
				{
					leagueLevel.text = playerClub.league_division + "";
				}
				// A rank of 0 or below is shown as "-"; the same rule applies to the country and
				// club ranks below.
				if (playerClub.ranks.world > 0)
				{
					worldRank.text = playerClub.ranks.world.ToString();
				}
				else
				{
					worldRank.text = "-";
				}

				if (playerClub.ranks.country > 0)
				{
					countryRank.text = playerClub.ranks.country.ToString();
				}
				else
				{
					countryRank.text = "-";
				}

				if (playerClub.ranks.club > 0)
				{
					clubRank.text = playerClub.ranks.club.ToString();
				}
				else
				{
					clubRank.text = "-";
				}
				
				managerName.text = playerClub.managerName;
				labelManagerLevel.text = ScriptLocalization.Get("Clubs/Experience Level") + " <size=32><b><voffset=-0.09em>" + playerClub.manager_level.current.level + "";

                // XP is shown relative to the current level: for xp 1500, a level start of 1000
                // and a next level at 2000, the label reads "500 / 1000".
                managerRepBarLabel.text = (playerClub.manager_level.xp - playerClub.manager_level.current.xp) + 
                                            " / " + (playerClub.manager_level.next.xp - playerClub.manager_level.current.xp) + 
                                            " <sprite=13>";
                // Argument order is total xp, next level xp, then current level start xp.
                SetupReputationBar(playerClub.manager_level.xp, playerClub.manager_level.next.xp, playerClub.manager_level.current.xp);

				if (playerClub.id == DataManager.Instance.CLUBID) //if my club
				{
					// Stores the sponsor skip cost in PlayerPrefs under "NegotiationGameSkipCost".
					if(JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["sponsor_skip_cost"]))
					{
						PlayerPrefs.SetInt("NegotiationGameSkipCost", data["data"]["sponsor_skip_cost"].ToObject<int>());
					}
					// An expiry at or below 0 switches to the renew finance state and hides the
					// challenge and message objects. The cash label is only written in the normal
					// state.
					if(JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["sponsor_expiry"]) && data["data"]["sponsor_expiry"].ToObject<int>() <= 0)
					{
						financesRenew.SetActive(true);
						financesNormal.SetActive(false);

						challengeOtherPlayer.SetActive(false);
	                    messageOtherPlayer.SetActive(false);

						SetupFinancesButton(true, data["user"]["cash"].ToObject<long>());
					}
					else
					{
						financesNormal.SetActive(true);
						financesRenew.SetActive(false);
						SetupFinancesButton(false, data["user"]["cash"].ToObject<long>());
					}
					// Unspent boosters replace the level label and reputation bar with the
					// level-up banner; HideUnusedLevelUpBanner reverses this.
					if(playerClub.manager_level.boostersAvailable > 0)
					{
                        labelManagerLevel.gameObject.SetActive(false);
                        reputationBarGameObject.SetActive(false);
						
						leveledUPGameObject.SetActive(true);
					}
					else
					{
						leveledUPGameObject.SetActive(false);
                        reputationBarGameObject.SetActive(true);
					}
				}
				else //other clubs
				{ 
					reputationBarGameObject.SetActive(false);
					leveledUPGameObject.SetActive(false);

					financesNormal.SetActive(false);
					financesRenew.SetActive(false);

					// The friend, message and block buttons need a user id, while the challenge
					// button is shown for every other club.
					if (playerClub != null && playerClub.userId != 0) 
					{ 
						buttonAddFriend.gameObject.SetActive(true); 
						buttonSendMessage.gameObject.SetActive(true); 
						buttonBlockPlayer.gameObject.SetActive(true); 
					}
					buttonChallenge.gameObject.SetActive(true);
					
					// Only the blocked state sets the block label here; the unblocked sprite is
					// set by the block and unblock handlers.
					if (_playerIsBlocked)
						buttonBlockPlayer.SetLabel("<sprite=23>");

					buttonChallenge.SetLabel("<sprite=26> " + ScriptLocalization.Get("Clubs/Challenge"));
					
					buttonSendMessage.SetLabel("<sprite=27> " + ScriptLocalization.Get("Users/Send Message"));
					
					JToken friendInfo = data["data"]["friend_info"];
					if(JsonUtilityFunctions.CheckIfJTokenExists(friendInfo))
					{
						isAlreadyFriends = true;
						_isFacebookFriend = friendInfo["is_facebook_friend"].ToObject<int>();
					}
					else
					{
						isAlreadyFriends = false;
					}

					if (playerClub.userId != 0)
					{
						buttonAddFriend.gameObject.SetActive(true); 
						
						if(isAlreadyFriends)
						{
							// A Facebook friend gets a grey, non-interactive button; any other
							// friend gets a blue remove-friend button.
							if(_isFacebookFriend != 1)
							{
								buttonAddFriend.SetLabel("<size=+5><sprite=10></size> " + ScriptLocalization.Get("Users/FriendsCenter/Remove friend"));

								buttonAddFriend.ButtonColor = MainButton.ButtonColors.Blue;
							}
							else
							{
								buttonAddFriend.SetLabel("<size=+5><sprite=10></size> " + ScriptLocalization.Get("Users/Facebook"));

								buttonAddFriend.ButtonColor = MainButton.ButtonColors.Grey;
								buttonAddFriend.IsInteractable = false;
							}
						}
						else
						{
							buttonAddFriend.SetLabel("<sprite=25> " + ScriptLocalization.Get("Users/FriendsCenter/Add friend"));

							buttonAddFriend.ButtonColor = MainButton.ButtonColors.Green;
						}
					}
				}
                
                FirstRunCheck();
                
                // The logo is requested by user id. The callback checks this != null because a
                // destroyed Unity object compares equal to null, and it still runs StartTweens,
                // which hides the overlay, even when no sprite arrived.
                LogoHelper.Instance.GetLogoFromServer(playerClub.userId + "", (sprite, str) =>
                {
					if (sprite != null)
                        managerProfilePicture.sprite = sprite;
					
					if (this != null)
                        StartTweens();
                });
		}
		else 
		{
			// This path hides the overlay without running StartTweens, so the windows keep the
			// zero alpha set by PrepareElements.
			noClubObj.SetActive(true);
			
			noClubLabel.text = ScriptLocalization.Get("Users/Sorry, no club was found");
			
			HideLoadingOverlay();
		}
	}

    /// <summary>
    /// Runs once, and only for the player's own club. The event is marked completed before the
    /// arrow appears, and the arrow then ping-pongs endlessly because of the loop count of -1.
    /// </summary>
    private void FirstRunCheck()
    {
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.CLUB_ARROW) && playerClub.id == DataManager.Instance.CLUBID)
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.CLUB_ARROW);

            tutorialArrow.SetActive(true);

            LeanTween.moveLocal(tutorialArrow, new Vector3(199.3f,-296.1f,0), 0.6f).setLoopPingPong(-1);
        }
    }

    /// <summary>
    /// The fill fraction is the progress within the current level: xp 1500, start 1000 and next
    /// 2000 give 0.5 of reputationBarMaxSize. If next equals start, the float division gives
    /// infinity or NaN.
    /// </summary>
    private void SetupReputationBar(float currentXp, float neededToLevelUp, float currentLevelStartXp)
    {
        //gets what % of reputation bar should be filled then sets the size of the reputationbar accordingly
        float reputationLength = reputationBarMaxSize * ((currentXp - currentLevelStartXp) / (neededToLevelUp - currentLevelStartXp));
        // Grows the bar from zero width to the target over 0.5 s after a 0.1 s delay, keeping its
        // height.
        LeanTween.value(reputationBar.gameObject, ReputationBarUpdater, new Vector2(0, reputationBar.sizeDelta.y), new Vector2(reputationLength, reputationBar.sizeDelta.y), 0.5f)
            .setEase(LeanTweenType.easeOutQuad).setDelay(0.1f);
    }

    private void ReputationBarUpdater(Vector2 newSize)
    {
        reputationBar.sizeDelta = newSize;
    }

    /// <summary>
    /// The this != null guard skips the work when the slide object has been destroyed. Only the
    /// normal state writes the cash label.
    /// </summary>
    private void SetupFinancesButton(bool showNotification, long cashAmount)
    {
        if (this != null)
        {
            if (showNotification)
            {
                financesNormal.SetActive(false);
                financesRenew.SetActive(true);
            }
            else
            {
            
                financesNormal.SetActive(true);
                financesRenew.SetActive(false);

                SetupFinanceLabel(cashAmount);
            }
        }
    }

    private void SetupFinanceLabel(long amount)
    {
        // Prefixes the formatted cash amount with sprite 3.
        financeLabel.text = "<sprite=3>" + UtilityFunctions.CashToString(amount, true);
    }
	
	#region local functions
    private void PrepareElements() 
	{
		// Every window starts fully transparent; the three panels sit at x = -150 and the name
		// window at 0.7 scale, which StartTweens undoes.
		clubNameWindow.GetComponent<CanvasGroup>().alpha = 0;
		frameWindow.GetComponent<CanvasGroup>().alpha = 0;
		buttonWindow.GetComponent<CanvasGroup>().alpha = 0;
		scoreWindow.GetComponent<CanvasGroup>().alpha = 0;
		
		frameWindow.transform.localPosition = new Vector3(-150, frameWindow.transform.localPosition.y, frameWindow.transform.localPosition.z);
		buttonWindow.transform.localPosition = new Vector3(-150, frameWindow.transform.localPosition.y, frameWindow.transform.localPosition.z);
		scoreWindow.transform.localPosition = new Vector3(-150, frameWindow.transform.localPosition.y, frameWindow.transform.localPosition.z);
		clubNameWindow.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        reputationBar.sizeDelta = new Vector2(0, reputationBar.sizeDelta.y);
	}
	
	/// <summary>
	/// Fades the panels over 0.2 s and slides them to x = 0 after 0.1 s. The name window fades and
	/// scales to 1 after a 0.2 s delay. The overlay is hidden immediately rather than when the
	/// tweens end.
	/// </summary>
	void StartTweens() 
	{
		LeanTween.alphaCanvas(frameWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(buttonWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.alphaCanvas(scoreWindow.GetComponent<CanvasGroup>(), 1, 0.2f).setEase(LeanTweenType.easeInCirc);
		
		LeanTween.moveLocalX(frameWindow, 0, 0.1f).setDelay(0.1f);
		LeanTween.moveLocalX(buttonWindow, 0, 0.1f).setDelay(0.1f);
		LeanTween.moveLocalX(scoreWindow, 0, 0.1f).setDelay(0.1f);
		
		LeanTween.alphaCanvas(clubNameWindow.GetComponent<CanvasGroup>(), 1, 0.4f).setEase(LeanTweenType.easeInCirc).setDelay(0.2f);
		LeanTween.scale(clubNameWindow, new Vector3(1, 1, 1), 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.2f);
		
		HideLoadingOverlay();
	}
	
	void ChallengeThisPlayer() 
	{
		ShowLoadingOverlay(true);
		Dictionary<string, string> p = new Dictionary<string, string>();
		// Challenges the club whose id LoadData stored in _otherClubsID.
		p["club_id"] = _otherClubsID + "";
		
		APICallManager.Instance.Post( p, "match/create-friendly", OnChallengeDataSuccess);
	}
	private void OnChallengeDataSuccess(JObject data) 
	{		
		// Any error response shows the "too many friendlies" staff modal. A success without
		// "match_id" only hides the overlay.
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"])) 
		{
			if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["match_id"]))
			{
				long match_id = data["data"]["match_id"].ToObject<long>();
				HideLoadingOverlay();
				PageManager.Instance.ShowPage (
								PageState.Page_MatchRedirect, 
								PageOptions.GetInstance("matchId", match_id), 
								true);
			}
		}
		else 
		{
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, ScriptLocalization.Get("Staff/Staff_modals/Too many friendlies played"),ScriptLocalization.Get("Misc/Buttons/Okay"), PageState.Page_Empty, 0);
		}

        HideLoadingOverlay();
	}  
	
	void BlockOrUnBlockCheck() 
	{
		// The confirmation modal is closed first, then the current block flag chooses the action.
		Modal.Instance.Hide ();
		
		if (_playerIsBlocked)
			UnblockThisPlayer();
		
		else
			BlockThisPlayer();
	}
	
	void BlockThisPlayer() 
	{
		ShowLoadingOverlay(true);
		Dictionary<string, string> p = new Dictionary<string, string>();
		p["user_id"] = playerClub.userId + "";
		
		APICallManager.Instance.Post( p, "user/block-user", OnBlockSuccess );
	}
	
	private void OnBlockSuccess(JObject data) 
	{		
		// Success requires a present and true "data.success" value; any other response leaves the
		// flag unchanged and restores the unblocked sprite 22.
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) &&
		    JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) &&
		    JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) &&
		    data["data"]["success"].ToObject<bool>())
		{
			_playerIsBlocked = true;
			buttonBlockPlayer.SetLabel("<sprite=23>");
		}
		else
		{
			buttonBlockPlayer.SetLabel("<sprite=22>");
		}
		
		HideLoadingOverlay();
	}
	
	void UnblockThisPlayer() 
	{
		ShowLoadingOverlay(true);
		Dictionary<string, string> p = new Dictionary<string, string>();
		p["user_id"] = playerClub.userId + "";
		
		APICallManager.Instance.Post( p, "user/unblock-user", OnUnBlockSuccess );
	}
	
	private void OnUnBlockSuccess(JObject data) 
	{		
		// Mirrors OnBlockSuccess: only a confirmed success clears the flag, and anything else
		// keeps the blocked sprite 23.
		if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) &&
		    JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) &&
		    JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) &&
		    data["data"]["success"].ToObject<bool>())
		{
			_playerIsBlocked = false;
			buttonBlockPlayer.SetLabel("<sprite=22>");
		}
		else
		{
			buttonBlockPlayer.SetLabel("<sprite=23>");
		}
		
		HideLoadingOverlay();
	}

    private void SetupTutorialHand()
    {
        // The hand appears only after the sponsor-sign event and before the club swipe tutorial is
        // done. The null check stops repeated swipes from spawning duplicates.
        if (TutorialProgress.IsEventCompleted(TutorialEvent.SPONSORSIGN_EVENT) &&
            !TutorialProgress.IsEventCompleted(TutorialEvent.CLUB_SWIPE_TUTORIAL) &&
            tutorialHandGameObject == null)
        {
            // Spawns a swipe-right hand at (335, 125) and receives the spawned object through the
            // out parameter.
            ConfigManager.Instance.prefabConfig.SpawnTutorialHand(new Vector2(335, 125), TutorialHandController.TutorialHandState.SWIPE_RIGHT, out tutorialHandGameObject);
        }
    }

    private void RemoveTutorialHand()
    {
        if (tutorialHandGameObject != null)
        {
            // Removes the hand from PageManager's effect layer.
            PageManager.Instance.RemoveObjectFromEffectLayer(tutorialHandGameObject);
        }
    }

    private void CompleteTutorial()
    {
        RemoveTutorialHand();
        // Once this event is marked, SetupTutorialHand no longer spawns the hand.
        TutorialProgress.MarkEventAsCompleted(TutorialEvent.CLUB_SWIPE_TUTORIAL);
    }
	#endregion
}
