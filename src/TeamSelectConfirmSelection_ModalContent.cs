/*
 * Shows the chosen franchise's shirt and a manager name field, then confirms the choice by
 * creating a club or, for a user who already has one, changing to it. Info must be called first,
 * because it sets the franchise that the confirm and random-name handlers use. It also fills the
 * name field, asking the server for a random name when the stored manager name is empty. On
 * confirm the name is saved locally and posted to the server. A reply without an error triggers
 * HideTShirt after 0.2 seconds, which plays the shirt animation, starts the team select slide's
 * effects when that slide was found, and closes the modal.
 */
using UnityEngine;
using I2.Loc;
using Privelia;
using Newtonsoft.Json.Linq;

/// <summary>
/// Team select confirm selection modal content.
/// -------------------------------------------------
/// Team Select Slide:
/// Window with all the information about what was chosen, T-Shirt and User Name
/// </summary>
public class TeamSelectConfirmSelection_ModalContent : MonoBehaviour 
{
	public MainButton btnCancel;
	public MainButton btnConfirm;
	public MainButton btnRandomName;
	public TMPro.TextMeshProUGUI managerNameDescription;

	public TMPro.TextMeshProUGUI clubName; // team name
	public TMPro.TMP_InputField playerName;

	[Header("Shirt and Player")]
	public GameObject teamShirtPictureHolder;
	public GameObject tshirtModel;
	public GameObject teamPlayerModelHolder;
	private GameObject teamPlayerModelHeld;

    private Franchise currentFranchise;

	public PhotoShootRequester psRequester;
	/// <summary>
	/// Looked up only when OnEnable runs on the login team select page; otherwise it keeps its
	/// previous value, and HideTShirt skips the slide effects when it is null.
	/// </summary>
	private TeamSelect_Slide teamSelectSlide;

	private void OnEnable()
	{
        // Sends tutorial progress at step 20 every time the modal is enabled.
        DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), (int)TutorialStage.COMPLETE, (int)StageProgress.PROCEED, 20, (int)ClubGenerationType.MANUALLY_RECONNECTED);

        btnCancel.ButtonClick = delegate
        {
            // Cancelling hides the shirt picture that Info turned on, then closes the modal.
            teamShirtPictureHolder.SetActive(false);
            Modal.Instance.Hide();
        };

        if (PageManager.Instance.CurrentPageState == PageState.Page_Login_Select_Team)
        {
            teamSelectSlide = PageManager.Instance.CurrentPage.GetComponentInChildren<TeamSelect_Slide>();
        }
        
		btnConfirm.ButtonClick = delegate
		{
            // A name made only of spaces, such as "   ", fails the Trim check, so the click does
            // nothing and no request is sent.
            if (playerName.text.Length > 0 && playerName.text.Trim() != string.Empty)
            {
				SaveManagerName();

                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), (int)TutorialStage.COMPLETE, (int)StageProgress.PROCEED, 40, (int)ClubGenerationType.MANUALLY_RECONNECTED);

                // A user with a club changes to the chosen franchise's club instead of creating one.
                if (DataManager.Instance.CLUBID != 0)
                {
                    // Changes to the chosen franchise's club through user/change-club, sending the franchise id (as user/create-club does) and the manager name.
                    var change = new System.Collections.Generic.Dictionary<string, string>();
                    change["franchise_id"] = currentFranchise.id.ToString();
                    change["manager_name"] = playerName.text;
                    APICallManager.Instance.Post(change, "user/change-club", OnClubChangeSuccess);
                    return;
                }

                // For a user without a club, the manager name is posted only after club creation
                // reports success. On failure nothing happens and the modal stays open.
                LoginManager.Instance.CreateClub(currentFranchise.id, delegate (bool success) 
                {
                    if (success)
                    {
                        Trophy_DeltaDNA.SendTutEvent("tut_teamPick");
                        
						var data = new System.Collections.Generic.Dictionary<string, string>();
						data["manager_name"] = playerName.text;
                        APICallManager.Instance.Post(data, "user/set-manager-name", OnDataSuccess, null);
                    }

                });
             
            }

		};

        btnRandomName.ButtonClick = delegate
        {
            RandomName();
        };

        managerNameDescription.text = ScriptLocalization.Get("Users/Manager Name") + ":";
	}

    private void OnClubChangeSuccess(JObject data)
    {
        // The shirt animation runs whenever the reply has no error, even when data.success is
        // false or missing; club data is applied only when success is true.
        if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) && data["data"]["success"].ToObject<bool>())
            {
                // Need to wait for club info to come through before changing the pages.
                LoginManager.Instance.OnClubData(data["data"]["club"]);
            }

            LeanTween.delayedCall(0.2F, () => { HideTShirt(); });
        }
    }

    private void OnDataSuccess(JObject data)
    {
        if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            LeanTween.delayedCall(0.2F, () => { HideTShirt(); });
        } 
    }

    private void HideTShirt()
    {
        // Chains three tweens on absolute scales: up to 530 and back once with a wobble sound,
        // down to 480, then an elastic grow to 550 with an explode sound. Only after the last
        // tween finishes are the slide's particles, player animation and confirmation panel
        // started, the shirt deactivated and the modal hidden.
        LeanTween.scale(tshirtModel, new Vector3(530f, 530f, 530f), 0.15f).setLoopPingPong(1).setEase(LeanTweenType.easeOutExpo).onComplete = delegate ()
        {
            SoundManager.Instance.soundConfig.teamSelectShirtWobble.Play();

            LeanTween.scale(tshirtModel, new Vector3(480f, 480f, 480f), 0.1F).setEase(LeanTweenType.easeOutExpo).onComplete = delegate ()
            {

                LeanTween.scale(tshirtModel, new Vector3(550, 550, 550), 0.25f).setEase(LeanTweenType.easeOutElastic).onComplete = delegate ()
                {
                    SoundManager.Instance.soundConfig.teamSelectShritExplode.Play();

                    if (teamSelectSlide != null)
                    {
                        teamSelectSlide.StartParticles();
                        teamSelectSlide.StartPlayerAnimation();
                        teamSelectSlide.EnableConfirmationPanel();
                    }

                    tshirtModel.SetActive(false);
                    Modal.Instance.Hide();
                };
            };
        };
    }


	public void Info(Franchise info)
	{
        currentFranchise = info;

        clubName.text = info.name + string.Empty;
        teamShirtPictureHolder.SetActive(true);

        // The render size is set before SetTexture so the kit is requested at 1024.
        psRequester.CustomRenderSize = 1024;
        psRequester.SetTexture(info.kit, true);
		// Only an exactly empty stored name triggers a random one; a stored name made of spaces is
		// shown as it is.
		if (DataManager.Instance.User.managerName == string.Empty) 
		{ 
			RandomName();
		} 
		else
		{
			playerName.text = DataManager.Instance.User.managerName;
		}

	}
    /// <summary>
    /// Hides its own button until RandomNameSuccess shows it again, so the button cannot start a
    /// second request while one is pending. It reads the franchise country, so Info must have run
    /// first.
    /// </summary>
    private void RandomName()
    {
        DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), (int)TutorialStage.COMPLETE, (int)StageProgress.PROCEED, 30, (int)ClubGenerationType.MANUALLY_RECONNECTED);

        btnRandomName.gameObject.SetActive(false);
        var sendData = new System.Collections.Generic.Dictionary<string, string>();
		sendData["country"] = currentFranchise.country;

		APICallManager.Instance.PostNoRepost(sendData, "public/get-random-manager-name", RandomNameSuccess);
    }

    private void RandomNameSuccess(JObject data)
    {
		Debug.Log(data);
        // A reply with an error, or without data, puts the literal text Error in the field; the
        // button is shown again in either case.
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            playerName.text = data["data"]["name"].ToObject<string>() + string.Empty;
        }
        else
        {
            playerName.text = "Error";
        }

		btnRandomName.gameObject.SetActive(true);
    }

	private void SaveManagerName()
	{
        // Stores the name only if it is non-blank, the same test the confirm handler applies.
        if (playerName.text != string.Empty && playerName.text.Trim() != string.Empty)
        {
            DataManager.Instance.User.SetManagerName(playerName.text);
        }
	}

	/// <summary>
	/// Recursively gives the transform and every one of its descendants the new layer.
	/// </summary>
	private void SetLayer(int newLayer, Transform trans)
	{
		trans.gameObject.layer = newLayer;
		foreach (Transform child in trans)
		{
			child.gameObject.layer = newLayer;
			if (child.childCount > 0)
			{
				SetLayer(newLayer, child.transform);
			}
		}
	}

}
