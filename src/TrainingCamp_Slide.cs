/*
 * Shows a training camp screen: on show it asks the backend for camp costs and builds one of two
 * frames, then slides it in. When the response carries a bonus pack, the reward frame offers a
 * single camp. Otherwise the regular frame gives each of the three camps a paid, free or "reopens"
 * state and draws its training balls. If a camp is open and an offer exists, it starts a countdown
 * and applies either a price discount or a boost display. SetupRegularFrame fills the price,
 * open-flag and value fields that the offer methods read afterwards, so it must run first. A train
 * click posts the camp use and opens the stats overlay on success.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Newtonsoft.Json.Linq;
using System;
using I2.Loc;
using UnityEngine.UI;
using Privelia;

//This class is used exclusively to manage backend calls and UI display/animations for the Training Camp Slide
public class TrainingCamp_Slide : Slide
{

    [Header("Main Objects")]
    public GameObject frameRegular;
    public GameObject frameReward;
    /// <summary>
    /// Camp icons indexed by camp id minus one, so camp 1 uses element 0; the reward frame picks
    /// its image this way.
    /// </summary>
    public Sprite[] trainingCampSprites;
    /// <summary>
    /// Built once per OnShow and used as the label for every train button on both frames, so it has
    /// to be set before either Setup method runs.
    /// </summary>
    private string buttonText; //Small text that displays on front of the green train button, lots of inheritance


    [Header("Regular Frame")]
    public Image[] trainingOneDefence;
    public Image[] trainingOneMidfield;
    public Image[] trainingOneAttack;
    public Image[] trainingTwoDefence;
    public Image[] trainingTwoMidfield;
    public Image[] trainingTwoAttack;
    public Image[] trainingThreeDefence;
    public Image[] trainingThreeMidfield;
    public Image[] trainingThreeAttack;

    public MainButton buttonTrainLeft;
    public MainButton buttonTrainMiddle;
    public MainButton buttonTrainRight;
    public MainButton buttonTrainLeftFree;
    public MainButton buttonTrainMiddleFree;
    public MainButton buttonTrainRightFree;
    public TextMeshProUGUI inactiveLeft;
    public TextMeshProUGUI inactiveMiddle;
    public TextMeshProUGUI inactiveRight;
    public GameObject statsOverviewObject;


    /// <summary>
    /// Full camp prices read from camp_cost when the camp is open; BonusOfferReducedPrice computes
    /// the discounted price from these, so they are only meaningful after SetupRegularFrame.
    /// </summary>
    private int camp1Price;
    private int camp2Price;
    private int camp3Price;








    [Header("Reward Frame")]
    public Image[] rewardTrainingDefence;        
    public Image[] rewardTrainingMidfield;
    public Image[] rewardTrainingAttack;
    public Image rewardTrainingCampImage;
    public MainButton buttonRewardTraining;


    [Header("Sales Offers Objects")]
    private JToken offerData;
    public GameObject timerHolder;                          //Object shown when calculating time remaining of an active bonus offer
    public Countdown timerCountdowner;                      //Script from timerHolder used to countdown its time label
    [Space]
    public GameObject camp1DiscountTag;                     //DiscountTag that appears on top of a camps Icon when a training bonus offer is active
    public GameObject camp2DiscountTag;
    public GameObject camp3DiscountTag;
    public TextMeshProUGUI camp1TagText;
    public TextMeshProUGUI camp2TagText;
    public TextMeshProUGUI camp3TagText;
    public TextMeshProUGUI proPriceCamp1;                   //Normal price of 1 pro under camp buy button, hidden if training bonus offer is active
    public TextMeshProUGUI proPriceCamp2;
    public TextMeshProUGUI proPriceCamp3;
    [Header("Price tags")]
    public TextMeshProUGUI camp1OldPrice;                   //Normal price of camp x that will be shown with a red line crossed throught it during a bonus offer
    public TextMeshProUGUI camp2OldPrice;
    public TextMeshProUGUI camp3OldPrice;
    public TextMeshProUGUI camp1NewPrice;                   //Reduced price of camp x that will be shown during bonus offer
    public TextMeshProUGUI camp2NewPrice;
    public TextMeshProUGUI camp3NewPrice;
    /// <summary>
    /// Not read by any method shown here.
    /// </summary>
    private float camp1DiscountAmount;
    private float camp2DiscountAmount;
    private float camp3DiscountAmount;
    /// <summary>
    /// Set to true when the backend reports the camp open; nothing here sets them back to false.
    /// They decide whether any offer handling runs and which camps it touches.
    /// </summary>
    private bool camp1Active;
    private bool camp2Active;
    private bool camp3Active;
    /// <summary>
    /// Defence, midfield and attack counts for each open camp, kept so BonusOfferBoostedCamp can
    /// start colouring boosted balls right after the ones already drawn.
    /// </summary>
    private int[] trainingCampOneValues;
    private int[] trainingCampTwoValues;
    private int[] trainingCampThreeValues;

    [Header("Camp glow objects")]
    public GameObject glowPrefab;                           //Glow that shows around balls after a boost offer has been claimed











    /// <summary>
    /// Scratch values shared only by ResizeRedLine; a camp number outside 1 to 3 leaves whatever an
    /// earlier call stored here.
    /// </summary>
    private float numberOfLetters;
    private RectTransform redLineHolder;
    [Space]
    public RectTransform[] redline;                         //Red lines showing crossing out of the old price during bonus offer
     

    public override string GetSlideName()
    {
        return "";
    }

    protected override void OnShow()
    {
        // Both frames are hidden before the request so that only the one chosen by OnDataSuccess
        // is ever visible.
        frameRegular.SetActive(false);
        frameReward.SetActive(false);
        buttonText = "<sprite=8> " + ScriptLocalization.Get("Players/Training/Train");        
        // LoadData posts with an empty parameter set, and the reply arrives in OnDataSuccess.
        LoadData();
    }

    private void LoadData()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();        
        // No failure callback is given; only the success handler reacts to the reply.
        APICallManager.Instance.Post(data, "training/get-camp-cost", OnDataSuccess, null);
    }

    private void OnDataSuccess(JObject data)
    {
        // A null reply or one with an error field does nothing, so both frames stay hidden.
        if (data != null && JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) == false)
        {

            //If bonus_pack is not null, then it's a winback training and setup the reward frame
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["bonus_pack"]) == true)
            {
                SetupRewardFrame(data);
                AnimateFrameIn(this.frameReward);

            }
            else //If not the it's a normal training offer
            {
                SetupRegularFrame(data);
                AnimateFrameIn(this.frameRegular);

            }
        }
    }

    //Setups the data for all the reward pack UI
    private void SetupRewardFrame(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) == false && JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {            
            // The camp id is 1-based: camp_id 2 reads training_values[1] and
            // trainingCampSprites[1].
            int campID = data["data"]["bonus_pack"]["camp_id"].ToObject<int>();
            int rewardID = data["data"]["bonus_pack"]["id"].ToObject<int>();
            int[] trainingStats = data["data"]["training_values"][campID - 1].ToObject<int[]>();

            rewardTrainingCampImage.sprite = trainingCampSprites[campID - 1];

            DrawBalls(rewardTrainingDefence, rewardTrainingMidfield, rewardTrainingAttack, trainingStats);            

            buttonRewardTraining.SetLabel(buttonText);
            // The click passes the bonus pack id as well, so StartTraining adds bonus_pack_id and
            // the backend uses the reward instead of a normal camp.
            buttonRewardTraining.ButtonClick = () =>
            {
                StartTraining(campID, rewardID);
            };
        }

        // The loading overlay is hidden even if the guard above fails and the frame stays
        // unfilled.
        HideLoadingOverlay();
    }

    //Setups the data for all the regular offer UI
    private void SetupRegularFrame(JObject data)
    {
        //Set the text for all training buttons
        buttonTrainLeft.SetLabel(buttonText);
        buttonTrainMiddle.SetLabel(buttonText);
        buttonTrainRight.SetLabel(buttonText);
        buttonTrainLeftFree.SetLabel(buttonText);
        buttonTrainMiddleFree.SetLabel(buttonText);
        buttonTrainRightFree.SetLabel(buttonText);

        //Set button functions
        buttonTrainLeftFree.ButtonClick = () =>
        {
            StartTraining(1);
        };

        buttonTrainMiddleFree.ButtonClick = () =>
        {
            StartTraining(2);
        };

        buttonTrainRightFree.ButtonClick = () =>
        {
            StartTraining(3);
        };

        buttonTrainLeft.ButtonClick = () =>
        {
            StartTraining(1);
        };

        buttonTrainMiddle.ButtonClick = () =>
        {
            StartTraining(2);
        };

        buttonTrainRight.ButtonClick = () =>
        {
            StartTraining(3);
        };

        // camp_open and camp_cost are read at indices 1 to 3 for camps 1 to 3, while
        // training_values is read at 0 to 2 for the same camps.
        JToken campCosts = data["data"]["cost"];

        if (campCosts["camp_open"][1].ToObject<bool>())
        {
            
            trainingCampOneValues = data["data"]["training_values"][0].ToObject<int[]>();
            camp1Active = true;

            camp1Price = campCosts["camp_cost"][1].ToObject<int>();

            // A cost of 0 shows the free button in place of the priced one; for example a cost of
            // 0 hides buttonTrainLeft and shows buttonTrainLeftFree, while 150 sets the pro label
            // to 150 on the paid button.
            if (campCosts["camp_cost"][1].ToObject<int>() == 0)
            {
                buttonTrainLeft.gameObject.SetActive(false);
                buttonTrainLeftFree.gameObject.SetActive(true);
                inactiveLeft.gameObject.SetActive(false);
            }
            else
            {
                buttonTrainLeft.SetLabelPro(campCosts["camp_cost"][1].ToObject<long>());
                buttonTrainLeftFree.gameObject.SetActive(false);
                inactiveLeft.gameObject.SetActive(false);
                buttonTrainLeft.gameObject.SetActive(true);
            }

            // Drawn only for open camps, so a closed camp's balls keep whatever colours they had
            // before.
            DrawBalls(this.trainingOneDefence, this.trainingOneMidfield, this.trainingOneAttack, this.trainingCampOneValues);

        }
        else
        {            
            inactiveLeft.gameObject.SetActive(true);            
            // Every closed camp uses the same next_season value, so all closed camps show the same
            // reopen text.
            inactiveLeft.text = DaysCalculator(campCosts);
            buttonTrainLeft.gameObject.SetActive(false);
            buttonTrainLeftFree.gameObject.SetActive(false);
        }

        if (campCosts["camp_open"][2].ToObject<bool>())
        {
            
            trainingCampTwoValues = data["data"]["training_values"][1].ToObject<int[]>();
            camp2Active = true;

            camp2Price = campCosts["camp_cost"][2].ToObject<int>();

            if (campCosts["camp_cost"][2].ToObject<long>() == 0)
            {
                inactiveMiddle.gameObject.SetActive(false);
                buttonTrainMiddle.gameObject.SetActive(false);
                buttonTrainMiddleFree.gameObject.SetActive(true);
            }
            else
            {
                buttonTrainMiddle.SetLabelPro(campCosts["camp_cost"][2].ToObject<long>());
                inactiveMiddle.gameObject.SetActive(false);
                buttonTrainMiddle.gameObject.SetActive(true);
                buttonTrainMiddleFree.gameObject.SetActive(false);
            }
              

            DrawBalls(this.trainingTwoDefence, this.trainingTwoMidfield, this.trainingTwoAttack, this.trainingCampTwoValues);
        }
        else
        {
            inactiveMiddle.gameObject.SetActive(true);
            inactiveMiddle.text = DaysCalculator(campCosts);            
            buttonTrainMiddle.gameObject.SetActive(false);            
            buttonTrainMiddleFree.gameObject.SetActive(false);
        }

        if (campCosts["camp_open"][3].ToObject<bool>())
        {            
            trainingCampThreeValues = data["data"]["training_values"][2].ToObject<int[]>();
            camp3Active = true;

            camp3Price = campCosts["camp_cost"][3].ToObject<int>();

            if (campCosts["camp_cost"][3].ToObject<int>() == 0)
            {
                inactiveRight.gameObject.SetActive(false);
                buttonTrainRight.gameObject.SetActive(false);
                buttonTrainRightFree.gameObject.SetActive(true);
            }
            else
            {
                buttonTrainRight.SetLabelPro(campCosts["camp_cost"][3].ToObject<long>());
                inactiveRight.gameObject.SetActive(false);
                buttonTrainRightFree.gameObject.SetActive(false);
                buttonTrainRight.gameObject.SetActive(true);
            }

            DrawBalls(this.trainingThreeDefence, this.trainingThreeMidfield, this.trainingThreeAttack, this.trainingCampThreeValues);
        }
        else
        {
            inactiveRight.gameObject.SetActive(true);
            inactiveRight.text = DaysCalculator(campCosts);
            buttonTrainRight.gameObject.SetActive(false);
            buttonTrainRightFree.gameObject.SetActive(false);
        }

        // Offers are only considered when at least one camp is open; with all three closed no
        // timer or tags appear.
        if(camp1Active == true || camp2Active == true || camp3Active == true)
        {
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["offer"]))
            {
                // The timer starts for any offer, before the type is checked, so an offer of
                // another type shows only the countdown.
                StartOfferTimer(data["data"]["offer"]["expires_in"].ToObject<long>());
                offerData = data["data"]["offer"];
                // training_camp_price leads to discounted prices, and training_camp_ti leads to
                // boosted balls with glows.
                if(offerData["type"].ToObject<string>() == "training_camp_price")
                {
                    BonusOfferReducedPrice(offerData);
                }
                else if(offerData["type"].ToObject<string>() == "training_camp_ti")
                {
                    BonusOfferBoostInfo(offerData);
                }
            }
        }

    }    

    

    //Tween the current tab in by sliding it in and fading it in
    private void AnimateFrameIn(GameObject frameToMove)
    {             
        // The frame must carry a CanvasGroup, because its alpha is set right away.
        CanvasGroup thisCanvasGroup = frameToMove.GetComponent<CanvasGroup>();        
        frameToMove.SetActive(true);
        thisCanvasGroup.alpha = 0f;
        // The frame starts one screen width to the left and fully transparent, so the tweens below
        // slide it from off screen.
        frameToMove.transform.localPosition = new Vector3(-1280f, 0f, 0f); 
        LeanTween.moveLocalX(frameToMove, 0f, 0.4f).setEase(LeanTweenType.easeOutCirc);
        // The fade takes 0.2 s against the 0.4 s slide, so the frame is fully opaque halfway
        // through the movement.
        LeanTween.alphaCanvas(thisCanvasGroup, 1f, 0.2f);        
    }

    //Draws the player's training image above train buttons as white circle for teach 1 point they have and black for those points they do not.
    private void DrawBalls(Image[] defence, Image[] midfield, Image[] attack, int[] values)
    {
        Color white = new Color(1f, 1f, 1f, 1.0f);
        // Unearned points stay visible as a dark, partly transparent circle rather than
        // disappearing.
        Color black = new Color(0f, 0f, 0f, 0.364f);

        for(int i = 0; i < defence.Length; i = i + 1)
        {
            // values holds defence, midfield and attack counts in that order; with 5 balls and
            // values {3,1,5} defence shows 3 white and 2 dark, midfield 1 white, and attack all
            // white.
            defence[i].color = (i < values[0]) ? white : black;
            midfield[i].color = (i < values[1]) ? white : black;
            attack[i].color = (i < values[2]) ? white : black;
        }      
    }




    private string DaysCalculator(JToken data)
    {
        // Integer division of seconds by 86400 gives whole days rounded down: 200000 seconds gives
        // 2, while 100000 gives 1.
        int number = data["next_season"].ToObject<int>() / 86400;
        string str = string.Empty;
        // Two or more days uses the text with a day count, while less than that uses the "soon"
        // text.
        if (number >= 2)
        {
            str = "<sprite=6> " + ScriptLocalization.Get("Players/Training/ReOpens_inXdays");
        }
        else
        {
            str = "<sprite=6> " + ScriptLocalization.Get("Players/Training/ReOpens_soon");
        }
        // The day count fills the [days] placeholder; the "soon" text is handled by the same
        // replacement.
        str = str.Replace("[days]", number.ToString(""));        
        return str;
    }

    private void StartTraining(int campID, int? rewardID = null)
    {
        // The overlay stays up until OnMiniGameDataSuccess hides it.
        ShowLoadingOverlay(true);
        Dictionary<string, string> param = new Dictionary<string, string>();
        param["camp_id"] = campID.ToString("");                
        // The minigame parameter is always sent as "100".
        param["minigame"] = "100";
        // Only reward-frame clicks pass a reward id, so regular camps send just camp_id and
        // minigame.
        if(rewardID != null)
        {
            param["bonus_pack_id"] = rewardID.ToString();
        }
        APICallManager.Instance.Post(param, "training/use-training-camp", this.OnMiniGameDataSuccess, null);
    }

    private void OnMiniGameDataSuccess(JObject data)
    {
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) == false)
        {
            GameObject statOverlayObject = Instantiate(statsOverviewObject);
            statOverlayObject.GetComponent<StatOverlayScript>().overlayData = data;
            Pro11Helper.SetModalInTopView(statOverlayObject);
            // The overlay data has to be assigned before StartOverlay runs.
            statOverlayObject.GetComponent<StatOverlayScript>().StartOverlay(0);
            // These static fields are read by TrainingReport_Slide; they mark the training as a
            // camp one and carry the club value gain.
            TrainingReport_Slide.trainingDataIsFromCamp = true;
            // The gain is after minus before: values of 1200000 and 1250000 give 50000, formatted
            // by CashToString.
            TrainingReport_Slide.clubValueIncrease = UtilityFunctions.CashToString(data["data"]["club_value"]["after"].ToObject<long>() - data["data"]["club_value"]["before"].ToObject<long>());
        }

        // Runs whether or not the reply had an error, so the overlay never stays stuck after a
        // reply.
        HideLoadingOverlay();

    }

    //Training camp bonus offer section



    /// <summary>
    /// Create and start the timer countdown for any active offer or promo
    /// </summary>    
    public void StartOfferTimer(long seconds)
    {
        // When the offer runs out the whole page reloads, so camp prices and tags are rebuilt from
        // a fresh backend reply rather than undone here.
        timerCountdowner.OnCountdownEnd = (float f) => { PageManager.Instance.ReloadPage(); };
        timerCountdowner.SetSeconds(seconds);
        timerCountdowner.LeadingZeros = true;
        // The open colour tag in the pre-text is left for the countdown text that follows to sit
        // inside.
        timerCountdowner.SetPreText(ScriptLocalization.Get("Game/Shop/Offer expires in") + " <color=orange>");
        timerHolder.SetActive(true);
        timerCountdowner.Play();
    }

    /// <summary>
    /// If a training camp bonus offer for reduced price is active and the camp is open then display the red cross through old price and new reduced price.
    /// </summary>   
    public void BonusOfferReducedPrice(JToken data) 
    {

        // A camp gets discount visuals only if it is open, has an entry in price_off and that
        // entry is above zero; price_off is keyed by the strings "1" to "3".
        if (camp1Active == true && JsonUtilityFunctions.CheckIfJTokenExists(data["price_off"]["1"]) == true && data["price_off"]["1"].ToObject<int>() > 0)
        {  
            //1. get discount percentage
            //2. Get original camp prices
            //3. Subtract discount percentage from original price value and use that for new price            
            camp1DiscountTag.SetActive(true);

            camp1TagText.text = "-" + data["price_off"]["1"].ToObject<int>() + "%";
            proPriceCamp1.gameObject.SetActive(false);
            // The struck-through price copies whatever text the normal pro price label already
            // shows.
            camp1OldPrice.text = proPriceCamp1.text;
            
            // The new price is the full price minus the percentage, cut down to a whole number:
            // 125 at 15% gives 125 − 18.75 = 106.25, shown as 106.
            float parseCampPrice = camp1Price - (camp1Price * (data["price_off"]["1"].ToObject<int>() / 100f));            
            parseCampPrice = (int)parseCampPrice;

            camp1NewPrice.text = "<sprite=12>" + parseCampPrice.ToString();

            camp1OldPrice.gameObject.SetActive(true);
            camp1NewPrice.gameObject.SetActive(true);

            // The red line is sized only after the old price text is set, since its length drives
            // the scale.
            ResizeRedLine(1);

        }
        if (camp2Active == true && JsonUtilityFunctions.CheckIfJTokenExists(data["price_off"]["2"]) == true && data["price_off"]["2"].ToObject<int>() > 0)
        {
            
            camp2DiscountTag.SetActive(true);

            camp2TagText.text = "-" + data["price_off"]["2"].ToObject<int>() + "%";
            proPriceCamp2.gameObject.SetActive(false);
            camp2OldPrice.text = proPriceCamp2.text;

            float parseCampPrice = camp2Price - (camp2Price * (data["price_off"]["2"].ToObject<int>() / 100f));
            parseCampPrice = (int)parseCampPrice;

            camp2NewPrice.text = "<sprite=12>" + parseCampPrice.ToString();            

            camp2OldPrice.gameObject.SetActive(true);
            camp2NewPrice.gameObject.SetActive(true);

            ResizeRedLine(2);

        }
        if (camp3Active == true && JsonUtilityFunctions.CheckIfJTokenExists(data["price_off"]["3"]) == true && data["price_off"]["3"].ToObject<int>() > 0)
        {
            
            camp3DiscountTag.SetActive(true);

            camp3TagText.text = "-" + data["price_off"]["3"].ToObject<int>() + "%";
            proPriceCamp3.gameObject.SetActive(false);
            camp3OldPrice.text = proPriceCamp3.text;

            float parseCampPrice = camp3Price - (camp3Price * (data["price_off"]["3"].ToObject<int>() / 100f));
            parseCampPrice = (int)parseCampPrice;

            camp3NewPrice.text = "<sprite=12>" + parseCampPrice.ToString();            

            camp3OldPrice.gameObject.SetActive(true);
            camp3NewPrice.gameObject.SetActive(true);

            ResizeRedLine(3);

        }
    }


    /// <summary>
    /// If a training camp bonus offer for boosting camp training tti is active and the camp is open then display the glow around newly boosted players.
    /// </summary>   
    public void BonusOfferBoostInfo(JToken data) 
    {
        // The same gate as the price offer, but on the ti values; the tag shows the value with a
        // plus sign instead of a minus.
        if (camp1Active == true && JsonUtilityFunctions.CheckIfJTokenExists(data["ti"]["1"]) == true && data["ti"]["1"].ToObject<int>() > 0)
        {            
            camp1DiscountTag.SetActive(true);

            camp1TagText.text = "+" + data["ti"]["1"].ToObject<int>() + "%";

            // bonus_values is 0-based per camp, so camp 1 reads element 0, while ti is keyed "1"
            // to "3".
            int[] camp1Boosts = data["bonus_values"][0].ToObject<int[]>();
            // trainingCampOneValues is filled by SetupRegularFrame when camp 1 is open, and
            // camp1Active guarantees that happened first.
            BonusOfferBoostedCamp(trainingOneDefence, trainingOneMidfield, trainingOneAttack, trainingCampOneValues, camp1Boosts, 1);

        }
        if (camp2Active == true && JsonUtilityFunctions.CheckIfJTokenExists(data["ti"]["2"]) == true && data["ti"]["2"].ToObject<int>() > 0)
        {
            camp2DiscountTag.SetActive(true);            
            
            camp2TagText.text = "+" + data["ti"]["2"].ToObject<int>() + "%";

            int[] camp2Boosts = data["bonus_values"][1].ToObject<int[]>();

            BonusOfferBoostedCamp(this.trainingTwoDefence, this.trainingTwoMidfield, this.trainingTwoAttack, this.trainingCampTwoValues, camp2Boosts, 2);
        }
        if (camp3Active == true && JsonUtilityFunctions.CheckIfJTokenExists(data["ti"]["3"]) == true && data["ti"]["3"].ToObject<int>() > 0)
        {            
            camp3DiscountTag.SetActive(true);
            camp3TagText.text = "+" + data["ti"]["3"].ToObject<int>() + "%";

            int[] camp3Boosts = data["bonus_values"][2].ToObject<int[]>();

            BonusOfferBoostedCamp(trainingThreeDefence, trainingThreeMidfield, trainingThreeAttack, trainingCampThreeValues, camp3Boosts, 3);
        }
    }


    private void BonusOfferBoostedCamp(Image[] defence, Image[] midfield, Image[] attack, int[] values, int[] bonusValues, int whichCamp) 
    {       
        Color32 boostColour = new Color32(226, 84, 34, 255);

        for (int typeOfStat = 0; typeOfStat < 3; typeOfStat = typeOfStat + 1)//Train type
        {
            // The loop starts at the first unearned ball and runs once per bonus point; with 3
            // defence points and a bonus of 2 it colours indices 3 and 4.
            for (int numIndex = values[typeOfStat]; numIndex < (values[typeOfStat] + bonusValues[typeOfStat]); numIndex = numIndex + 1)//Starting number on balls, should be equal to (last known ball + 1) for each stat + number of balls being boosted            
            {                
                // Indices of 5 or more are skipped, so a bonus that would go past the fifth ball
                // is cut off: 4 points plus 3 bonus colours only index 4.
                if(numIndex < 5) 
                {
                    if (typeOfStat == 0)//Defence
                    {
                        defence[numIndex].color = boostColour;

                        // The glow is created under the ball and given the ball's local position,
                        // then moved to the ball's grandparent.
                        GameObject glowObject = Instantiate(glowPrefab, Vector3.zero, Quaternion.identity, defence[numIndex].transform);
                        glowObject.transform.localPosition = new Vector3(defence[numIndex].transform.localPosition.x, defence[numIndex].transform.localPosition.y, defence[numIndex].transform.localPosition.z);                        
                        glowObject.transform.SetParent(defence[numIndex].transform.parent.parent);
                        // Being first among its siblings makes the glow draw behind the other
                        // elements under that parent, and so behind the balls.
                        glowObject.transform.SetAsFirstSibling();
                        // A zero-length tween sets the glow's local x at once to the ball's x
                        // minus 47.
                        LeanTween.moveLocalX(glowObject, defence[numIndex].GetComponent<RectTransform>().localPosition.x - 47f, 0f);
                    }
                    if (typeOfStat == 1)//Mid
                    {
                        midfield[numIndex].color = boostColour;

                        GameObject glowObject = Instantiate(glowPrefab, Vector3.zero, Quaternion.identity, midfield[numIndex].transform);
                        glowObject.transform.localPosition = new Vector3(midfield[numIndex].transform.localPosition.x, midfield[numIndex].transform.localPosition.y, midfield[numIndex].transform.localPosition.z);                        
                        glowObject.transform.SetParent(midfield[numIndex].transform.parent.parent);
                        glowObject.transform.SetAsFirstSibling();
                        LeanTween.moveLocalX(glowObject, midfield[numIndex].GetComponent<RectTransform>().localPosition.x - 47f, 0f);
                    }
                    if (typeOfStat == 2)//Attack
                    {
                        attack[numIndex].color = boostColour;

                        GameObject glowObject = Instantiate(glowPrefab, Vector3.zero, Quaternion.identity, attack[numIndex].transform);
                        glowObject.transform.localPosition = new Vector3(attack[numIndex].transform.localPosition.x, attack[numIndex].transform.localPosition.y, attack[numIndex].transform.localPosition.z);                        
                        glowObject.transform.SetParent(attack[numIndex].transform.parent.parent);
                        glowObject.transform.SetAsFirstSibling();
                        LeanTween.moveLocalX(glowObject, attack[numIndex].GetComponent<RectTransform>().localPosition.x - 47f, 0f);
                    }                   
                }                
            }
        }
    }

    public void ResizeRedLine(int whichCamp)
    {        
        switch (whichCamp)
        {
            case 1:
                // Character count of the old price text, including any markup it contains.
                numberOfLetters = camp1OldPrice.text.Length;                
                redLineHolder = this.redline[0];
                break;

            case 2:
                numberOfLetters = camp2OldPrice.text.Length;                
                redLineHolder = this.redline[1];
                break;

            case 3:
                numberOfLetters = camp3OldPrice.text.Length;
                redLineHolder = this.redline[2];
                break;
        }

        // Scale is 1.5 plus (length − 12) × 0.8: a 17-character text gives 1.5 + 4 = 5.5, exactly
        // 12 gives 1.5, and shorter texts shrink it further.
        numberOfLetters = numberOfLetters - 12f;        
        numberOfLetters = numberOfLetters * 0.8f;

        // Only the x scale changes; the height scale stays 1.
        redLineHolder.localScale = new Vector2(1.5f + numberOfLetters, 1);
        
    }   
}

public class TrainingCamp_Page : TalbeTo
{
    public override string GetPageName()
    {
        // The page title is looked up through localization each time it is asked for.
        return I2.Loc.ScriptLocalization.Get("Players/Training/TrainingCamp");
    }
}

/// <summary>
/// Data class for overlay to display player evolvement after training.
/// </summary>
public class StatOverLayData
{
    /// <summary>
    /// Plain data holder with no logic shown here; skill values are strings while the gains and
    /// total are ints.
    /// </summary>
    public string id;
    public int rarity;
    public string country;
    public string firstName;
    public string lastName;
    public string age;
    public string attackSkill;
    public string midSkill;
    public string defenseSkill;
    public string gainSkill;
    public string keeperSkill;
    public bool isAKeeper;
    public int totalTi;
    public int attackSkillGain;
    public int midSkillGain;
    public int defSkillGain;
    public int keeperSkillGain;

    public long playerID;
    public Player playerForCard;    
}
