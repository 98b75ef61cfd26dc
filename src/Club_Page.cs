/*
 * Hosts a club's slides and shows player models wearing the club's kit. OnEnable moves the model
 * holder off screen. For the DataManager club, or when no club ID is given, it dresses the models
 * at once with the DataManager kit. For any other club it requests the club from club/get-club and
 * dresses the models on reply. It also picks the single slide to keep, from the DataManager or the
 * page options, and stores the choice in slideToOpen for GetPageName. It then clears the
 * DataManager value so the choice applies only once.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Privelia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Privelia.PositionConstants;

public class Club_Page : TalbeTo
{
    /// <summary>
    /// Numbered from 1; GetSlide maps each member to its slide field by parsing the requested name.
    /// </summary>
    public enum Slides
    {
        Main = 1,
        History = 2,
        Players = 3,
        Fixtures = 4,
        Staff = 5
    }

    [Header("Slides")]
    public Slide main;
    public Slide staff;
    public Slide fixtures;
    public Slide history;
    public Slide players;

    /// <summary>
    /// Option keys. OPTS_CLUB_ID is also read by ClubFixtures_Slide and is sent as the request
    /// field name.
    /// </summary>
    public const string OPTS_CLUB_ID = "club_id";
    public const string OPTS_CLUB_KIT = "club_kit";
    public const string OPTS_SLIDE = "club_slide";

    [Header("ClubModels")]
    public GameObject[] teamModelHolders;
    public string[] teamPoses;
    public GameObject playerModelHolders;

    /// <summary>
    /// Holds History, Staff, Overview or Fixtures, where Overview keeps the main slide. Any other
    /// value leaves every slide in place and gives an empty page title.
    /// </summary>
    private string slideToOpen = string.Empty;

    public PlayerModelData[] dataForModel = new PlayerModelData[] {
        new PlayerModelData(1,11, 0, 5, 2, true, false, false, 0),
        new PlayerModelData(9,12, 5, 7, 4, true, true, false, 0),
        new PlayerModelData(3,9, 0, 4, 2, true, false, false, 0),
        new PlayerModelData(13,15, 0, 6, 4, true, false, false, 0)
    };
    public override string GetPageName()
    {
        string slideName = string.Empty;

        switch (slideToOpen)
        {
            case "History":
                slideName = I2.Loc.ScriptLocalization.Get("Clubs/History");
                break;
            case "Staff":
                slideName = I2.Loc.ScriptLocalization.Get("Staff/Staff");
                break;
            case "Overview":
                string frachiseTitle = I2.Loc.ScriptLocalization.Get("Clubs/My [franchise]");
                // Fills the placeholder in the localized title with the DataManager's medium club
                // name.
                frachiseTitle = frachiseTitle.Replace("[franchise_name_medium]", DataManager.Instance.CLUBNAMEMED);
                slideName = frachiseTitle;
                break;
            case "Fixtures":
                slideName = I2.Loc.ScriptLocalization.Get("Clubs/Club") + " - " + I2.Loc.ScriptLocalization.Get("Tournaments/Fixtures");
                break;
        }

        return slideName;
    }

    public override Slide GetSlide(string name)
    {
        switch (UtilityFunctions.EnumUtils.Parse<Slides>(name).Value)
        {
            case Slides.Main:       return main;
            case Slides.Staff:      return staff;
            case Slides.Fixtures:   return fixtures;
            case Slides.History:    return history;
            case Slides.Players:    return players;

            default:    return null;
        }
    }

    private void OnEnable()
    {
        // A duration of 0 snaps the holder off screen at x -1600, so SetModels can slide it in to
        // -176.
        LeanTween.moveLocalX(playerModelHolders, -1600, 0);
        playerModelHolders.SetActive(false);

        long clubId = PageManager.Instance.GetPageOptions().GetLong(OPTS_CLUB_ID);

        if (clubId == DataManager.Instance.CLUBID || clubId == 0)
        {
            playerModelHolders.SetActive(true);
            SetModels(DataManager.Instance.CLUBKIT);
        }
        else
        {
            LoadClubKit();
        }

        // Staff is offered only for the DataManager club.
        if (clubId != 0 && clubId != DataManager.Instance.CLUBID)
        {
            RemoveSlide(staff);
        }

        // The DataManager value takes precedence over the page option. For example, a value of
        // Staff removes every slide except staff.
        slideToOpen = DataManager.Instance.CLUBSLIDETOOPEN;
        if (string.IsNullOrEmpty(slideToOpen)) slideToOpen = PageManager.Instance.GetPageOptions().GetString(OPTS_SLIDE);
        if (!string.IsNullOrEmpty(slideToOpen))
        {
            PageManager.Instance.CurrentPageOptions.Add(OPTS_SLIDE, slideToOpen);
        }

        switch (slideToOpen)
        {
            case "History":
                RemoveSlides(new Slide[] { main, staff, fixtures, players });
                break;
            case "Staff":
                RemoveSlides(new Slide[] { main, fixtures, history, players });
                break;
            case "Overview":
                RemoveSlides(new Slide[] { staff, fixtures, history, players });
                break;
            case "Fixtures":
                RemoveSlides(new Slide[] { main, staff, history, players });
                break;
        }

        // Cleared after use, so a later open without a new value falls back to the page option.
        DataManager.Instance.SetClubSlideToOpen(string.Empty);
    }

    private void LoadClubKit()
    {
        long clubId = PageManager.Instance.GetPageOptions().GetLong(OPTS_CLUB_ID);

        Dictionary<string, string> postParams = new Dictionary<string, string>();
        postParams[OPTS_CLUB_ID] = clubId + string.Empty;

        APICallManager.Instance.Post(postParams, "club/get-club", OnDataSuccess);
    }

    private void OnDataSuccess(JObject data)
    {
        if (data["data"] != null)
        {
            playerModelHolders.SetActive(true);
            Club club = Club.ClubFromToken(data["data"]);
            SetModels(club.kit);
        }
        else if(data["error"].ToObject<string>() == "club_does_not_exist")
        {
            Debug.Log("club does not exist");
            RemoveSlides(new Slide[] { fixtures, players, history}); 
        }
    }

    public void SetModels(ClubKit teamKit)
    {
        for (int i = 0; i < teamModelHolders.Length; i++)
        {
            // Each model is parented to its holder and posed with FP_Pose_ plus the matching
            // teamPoses entry. The holder then slides in over 0.4 seconds after a 0.5 second
            // delay.
            GameObject playerModel = Instantiate<GameObject>(ConfigManager.Instance.prefabConfig.playerModel, teamModelHolders[i].transform.position, teamModelHolders[i].transform.localRotation, teamModelHolders[i].transform);
            playerModel.transform.position = teamModelHolders[i].transform.position;

            playerModel.GetComponent<PlayerModel>().SetShirtOnActivePlayer(teamKit, true, dataForModel[i]);
            playerModel.GetComponent<PlayerModel>().PlayerPose("FP_Pose_" + teamPoses[i]);
        }
        LeanTween.moveLocalX(playerModelHolders, -176, 0.4f).setDelay(0.5f).setEase(LeanTweenType.easeOutCirc);
    }
}
