/*
 * Confirms a newly chosen club, and Info must run first to store the club, show its name with a
 * flag, render its kit and fill the manager name. That name comes from the saved user or from a
 * random name fetched from the server. Confirming with a non-blank name saves it, then creates the
 * club when the user has no club id, or else switches the user to it. A successful reply starts a
 * chained shirt animation, whose last step fires the creation slide's effects, if that slide was
 * found, and hides the modal.
 */
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using Privelia;
using TMPro;
using UnityEngine;
using static ConfigManager;

public class ClubCreateConfirmSelection_ModalContent : MonoBehaviour
{
    public MainButton btnCancel;
    public MainButton btnConfirm;
    public MainButton btnRandomName;
    public TextMeshProUGUI managerNameDescription;
    public TextMeshProUGUI clubName;
    public TMP_InputField playerName;

    [Header("Shirt and Player")]
    public GameObject teamShirtPictureHolder;
    public GameObject tshirtModel;
    public GameObject teamPlayerModelHolder;
    private GameObject teamPlayerModelHeld;

    private Club newClub;

    //PHOTOSHOOT STUFF}
    public PhotoShootRequester psRequester;
    private CreateClub_Slide clubCreateSlide;
    #region unity functions
    /// <summary>
    /// Handlers are rebound on each enable. clubCreateSlide is looked up only while the club
    /// creation page is current; otherwise it keeps its earlier value, null at first.
    /// </summary>
    private void OnEnable()
    {
        btnCancel.ButtonClick = () =>
        {
            teamShirtPictureHolder.SetActive(false);
            Modal.Instance.Hide();
        };

        if (PageManager.Instance.CurrentPageState == PageState.Page_ClubCreate)
        {
            clubCreateSlide = PageManager.Instance.CurrentPage.GetComponentInChildren<CreateClub_Slide>();
        }
        
        btnConfirm.ButtonClick = () =>
        {
            // A blank or whitespace-only name makes the click do nothing, and no message is shown.
            if (playerName.text.Length > 0 && playerName.text.Trim() != string.Empty) 
            {
                SaveManagerName();
                DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken,
                    DataManager.Instance.USERID.ToString(), 1, 6, 10, 2);

                newClub.managerName = playerName.text;
                // A club is only created while the user has no club id yet; a user with a club
                // changes to the new one.
                if (DataManager.Instance.CLUBID == 0)
                {
                    // On failure nothing else runs, so the modal stays open.
                    LoginManager.Instance.CreateClub(newClub, (bool success) => 
                    {
                        if(success)
                        {
                            LeanTween.delayedCall(0.2f, () =>
                            {
                                HideTShirt();
                            });
                        }
                    });
                }
                else
                {
                    // A user who already has a club switches to the new one through user/change-club,
                    // sent the same club fields as user/create-club.
                    APICallManager.Instance.Post(LoginManager.Instance.ClubFields(newClub), "user/change-club", OnClubChangeSuccess);
                }
            }
        };
        btnRandomName.ButtonClick = () =>
        {
            RandomName();
        };
        managerNameDescription.text = ScriptLocalization.Get("Users/Manager Name") + ":";
    }
    /// <summary>
    /// Club data is applied only when data.success is true, but the animation and close follow any
    /// reply without an error key. A null reply or an error leaves the modal open.
    /// </summary>
    private void OnClubChangeSuccess(JObject data)
    {
        if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            if(JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) && data["data"]["success"].ToObject<bool>())
            {
                LoginManager.Instance.OnClubData(data["data"]["club"]);
            }
            LeanTween.delayedCall(0.2f, () =>
            {
                HideTShirt();
            });
        }
    }
    private void OnDataSuccess(JObject data)
    {
        if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            LeanTween.delayedCall(0.2f, () =>
            {
                HideTShirt();
            });
        }
    }
    #endregion

    #region public functions
    /// <summary>
    /// The shirt scales to 530 and back in one ping-pong loop over 0.15 s, then to 480 in 0.1 s,
    /// then to 550 with an elastic ease over 0.25 s. Each onComplete starts the next step, and only
    /// the last plays the explode sound, hides the shirt and closes the modal.
    /// </summary>
    private void HideTShirt()
    { 
        LeanTween.scale(tshirtModel, new Vector3(530f, 530f, 530f), 0.15f).setLoopPingPong(1).setEase(LeanTweenType.easeOutExpo).onComplete = () =>
        {
            SoundManager.Instance.soundConfig.teamSelectShirtWobble.Play();

            LeanTween.scale(tshirtModel, new Vector3(480f, 480f, 480f), 0.1f).setEase(LeanTweenType.easeOutExpo).onComplete = () =>
            {
                LeanTween.scale(tshirtModel, new Vector3(550f, 550f, 550f), 0.25f).setEase(LeanTweenType.easeOutElastic).onComplete = () =>
                {
                    SoundManager.Instance.soundConfig.teamSelectShritExplode.Play();

                    if (clubCreateSlide != null)
                    {
                        clubCreateSlide.StartParticles();
                        clubCreateSlide.StartPlayerAnimation();
                        clubCreateSlide.EnableConfirmationPanel();
                    }

                    tshirtModel.SetActive(false);
                    Modal.Instance.Hide();
                };
            };
        };
    }
   
    /// <summary>
    /// Both confirm and the random name button read newClub, so this must run before either is
    /// used. An empty saved manager name triggers a server request.
    /// </summary>
    public void Info(Club info)
    {
        newClub = info;
        clubName.text = info.name + InlineFlags.getFlag(info.country);
        teamShirtPictureHolder.SetActive(true);
        psRequester.CustomRenderSize = 1024;
        psRequester.SetTexture(info.kit, true);

        if (DataManager.Instance.User.managerName == string.Empty)
        {
            RandomName();
        }
        else
        {
            playerName.text = DataManager.Instance.User.managerName;
        }
    }

    #endregion
    #region private functions
    /// <summary>
    /// The button stays hidden until RandomNameSuccess runs, so no second request starts while one
    /// is pending.
    /// </summary>
    private void RandomName()
    {
        btnRandomName.gameObject.SetActive(false);
        Dictionary<string, string> param = new Dictionary<string, string>();
        param["country"] = newClub.country;
        APICallManager.Instance.PostNoRepost(param, "public/get-random-manager-name", RandomNameSuccess);
    }
    private void RandomNameSuccess(JObject data)
    {
        Debug.Log(data);
        if (!JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            // Appending string.Empty turns a null name into an empty string.
            playerName.text = data["data"]["name"].ToObject<string>() + string.Empty;
        }
        else 
        {
            playerName.text = "Error";
        }
        btnRandomName.gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses the same non-blank test as the confirm button before storing the name on the user.
    /// </summary>
    private void SaveManagerName()
    {
        if(playerName.text != string.Empty && playerName.text.Trim() != string.Empty) 
        {
            DataManager.Instance.User.SetManagerName(playerName.text);
        }
    }

    /// <summary>
    /// Sets the layer on trans and recursively on every descendant. The childCount test only skips
    /// recursion for leaves, whose layer the loop has already set.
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
    #endregion
}
