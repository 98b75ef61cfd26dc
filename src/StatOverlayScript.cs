/*
 * Plays a timed report overlay after training. StartOverlay can first show a minigame bonus; then
 * DataNumberExtractor reads each player's gains from overlayData, rolls every player's skill sums
 * back to their values before training, ranks players by total gain and keeps the top three.
 * ShowImprovement schedules, by method name through Invoke, the total count-up, the three card
 * reveals, the gain boxes with flares, and the tutorial check that finally shows the proceed
 * button. These steps share the sorted dataSquad list and the per-card fields that
 * PlayerCardHolderShow sets, which the flex and skill-circle animations read later. Proceed
 * fetches the next training and opens the report page, and disabling the overlay destroys it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privelia;
using TMPro;
using Newtonsoft.Json.Linq;
using UnityEngine.Purchasing;
using I2.Loc;
using UnityEngine.SceneManagement;






/// <summary>
/// Drives the overlay from data handed in through overlayData and StartOverlay; the object is used
/// once, because OnDisable destroys it.
/// </summary>
public class StatOverlayScript : MonoBehaviour
{
    /// <summary>
    /// One display row per player returned by the server, sorted by descending totalTi in
    /// DataNumberExtractor; entries 0, 1 and 2 feed cards 1, 2 and 3 everywhere below.
    /// </summary>
    private List<StatOverLayData> dataSquad = new List<StatOverLayData>();

    [Header("headline")]
    public GameObject flashEffect;

    [Header("TotalTI")]
    public GameObject totalTi;

    public TextMeshProUGUI totalValueGain;

    public GameObject swooshTotal;

    /// <summary>
    /// Values are cast to ints only as throwaway seeds for the skill arrays in
    /// PlayerCardHolderShow; only the goalkeeping value changes behaviour later, where it selects
    /// goalCircle over highCircle.
    /// </summary>
    private enum skillGainMost
    {
        attack,
        midfield,
        defense,
        goalkeeping
    }

    /// <summary>
    /// Per-card skill area whose skill total is highest, set in PlayerCardHolderShow and read by
    /// ArrowActivation1-3 and FlexManQualityGains. It is picked by the size of the skill total, not
    /// by the size of the gain.
    /// </summary>
    private skillGainMost player1MostGain = new skillGainMost();
    private skillGainMost player2MostGain = new skillGainMost();
    private skillGainMost player3MostGain = new skillGainMost();

    /// <summary>
    /// Gain in the top skill area of each card, added to that circle's score label in
    /// FlexManQualityGains.
    /// </summary>
    private int player1GainAmount = 0;
    private int player2GainAmount = 0;
    private int player3GainAmount = 0;

    /// <summary>
    /// Gains in the second- and third-ranked outfield areas of each card; keepers never set these,
    /// so a keeper card keeps its starting zero.
    /// </summary>
    private int player1GainAmountSecondary = 0;
    private int player2GainAmountSecondary = 0;
    private int player3GainAmountSecondary = 0;
    private int player4GainAmountSecondary = 0;

    private int player1GainAmountTiertiary = 0;
    private int player2GainAmountTiertiary = 0;
    private int player3GainAmountTiertiary = 0;
    private int player4GainAmountTiertiary = 0;


    [Header("Playercards")]
    public GameObject playerCardHolder;
    public GameObject playerCard1;
    public GameObject playerCard2;
    public GameObject playerCard3;

    private PlayerCardController2D playerCard1Info;
    private PlayerCardController2D playerCard2Info;
    private PlayerCardController2D playerCard3Info;

    public GameObject playerCard1Arrow;
    public GameObject playerCard2Arrow;
    public GameObject playerCard3Arrow;
    public GameObject playerCard1ArrowGoalkeeper;
    public GameObject playerCard2ArrowGoalkeeper;
    public GameObject playerCard3ArrowGoalkeeper;
    public TextMeshProUGUI playerCard1ArrowText;
    public TextMeshProUGUI playerCard1ArrowTextGoalkeeper;
    public TextMeshProUGUI playerCard2ArrowText;
    public TextMeshProUGUI playerCard2ArrowTextGoalkeeper;
    public TextMeshProUGUI playerCard3ArrowText;
    public TextMeshProUGUI playerCard3ArrowTextGoalkeeper;

    public GameObject playerCard1Flash;
    public GameObject playerCard2Flash;
    public GameObject playerCard3Flash;

    public GameObject SkillGainHolder1;
    public GameObject SkillGainHolder2;
    public GameObject SkillGainHolder3;

    public TextMeshProUGUI SkillGainCard1;
    public TextMeshProUGUI SkillGainCard2;
    public TextMeshProUGUI SkillGainCard3;

    [Header("Effects")]
    public GameObject Flare1;
    public GameObject Flare2;
    public GameObject Flare3;

    [Header("Button")]
    public MainButton proceedButton;
    public GameObject swooshEffect;
    public GameObject blinkEffect;

    /// <summary>
    /// Hides the top bar and blocks Back while the overlay is open, and starts with the total, the
    /// cards and the proceed button hidden; ShowImprovement reveals them on its timeline.
    /// </summary>
    private void OnEnable()
    {
        if (PageManager.Instance != null)
        {
            PageManager.Instance.ShowTopBar(false);
            PageManager.Instance.BlockBackButton = true;
        }
        totalTi.SetActive(false);
        playerCardHolder.SetActive(false);

        proceedButton.gameObject.SetActive(false);
        // The click is wired here, but the button stays inactive until ActuallyShowProceedButton
        // runs at the end of the sequence.
        proceedButton.ButtonClick = () =>
        {
            Proceed();
        };

    }
    /// <summary>
    /// Restores the top bar and the Back button, then destroys the whole overlay. Because
    /// ProceedDataSuccess deactivates the object, leaving the overlay always tears it down and
    /// never keeps it for reuse.
    /// </summary>
    private void OnDisable()
    {
        if (PageManager.Instance != null)
        {
            PageManager.Instance.ShowTopBar(true);
            PageManager.Instance.BlockBackButton = false;
        }

        Destroy(this.gameObject);
    }





    /// <summary>
    /// Expected shape: data.players, a list of players, and data.gains, an object keyed by player
    /// id. Each gains entry holds skill_sum_increases with a, m, d and g, plus numeric keys "0" to
    /// "9". A missing key makes the indexing in DataNumberExtractor fail.
    /// </summary>
    public JObject overlayData;

    [Header("Movement Holder")]
    public GameObject movementHolder;

    /// <summary>
    /// highLightPlayers holds the top three players by total gain, taken from the sorted dataSquad
    /// and re-sorted by remaining potential in CheckTutorialPrompt.
    /// </summary>
    [Header("Data for overlay")]


    List<Privelia.Player> highLightPlayers = new List<Privelia.Player>();




    /// <summary>
    /// The lineup counters are never written in the code shown; the squad counters add up the
    /// per-area gains of every player in DataNumberExtractor.
    /// </summary>
    private int attValueLineUpNumber;
    private int defValueLineUpNumber;
    private int midValueLineUpNumber;
    private int gkValueLineUpNumber;

    private int attValueSquadNumber;
    private int defValueSquadNumber;
    private int midValueSquadNumber;
    private int gkValueSquadNumber;

    /// <summary>
    /// Total gain over all players, in whole points; when a minigame bonus applies,
    /// DataNumberExtractor lowers it to the base part and keeps the bonus part in
    /// extraTotalTiNumber.
    /// </summary>
    private int totalTiNumber;
    private float extraTotalTiNumber;

    List<Privelia.Player> players;

    public GameObject flexMan;

    /// <summary>
    /// Holds the minigame result first as a percentage, for example 150, and after the bonus
    /// animation as a ratio, for example 1.5, which is the form DataNumberExtractor expects.
    /// </summary>
    [Header("BonusScore from minigame")]
    float extraTrainingFromMiniGame;

    public GameObject extraScoreGameObject;
    public TextMeshProUGUI extraScoreTextLabel;

    public GameObject extraScoreDestination;
    public GameObject extraScoreDestinationTwo;
    /// <summary>
    /// Entry point, called after overlayData is set. Any positive amount goes through the bonus
    /// label animation first, and that animation's completion callback starts the data step; zero
    /// or a negative amount starts the data step at once with no bonus.
    /// </summary>
    public void StartOverlay(float extraTrainingAmount = 0)
    {
        if (extraTrainingAmount > 0)
        {
            extraTrainingFromMiniGame = extraTrainingAmount;
            extraScoreTextAndEffects();
        }
        else
        {
            DataNumberExtractor();
        }
    }

    /// <summary>
    /// The label shows the amount above 100, so 150 reads "+50%" and 100 reads "+0%". Both tweens
    /// wait 0.5 s and run 0.5 s.
    /// </summary>
    private void extraScoreTextAndEffects()
    {

        extraScoreTextLabel.text = "+" + (extraTrainingFromMiniGame - 100) + "%";
        extraScoreGameObject.SetActive(true);

        LeanTween.moveLocal(extraScoreGameObject, extraScoreDestination.transform.localPosition, 0.5f).setDelay(0.5f)
        .setEase(LeanTweenType.easeOutCubic);
        // The data step is chained to the completion of the fade so the divide-by-100 happens
        // exactly once, before DataNumberExtractor reads the value as a ratio.
        LeanTween.alphaCanvas(extraScoreGameObject.GetComponent<CanvasGroup>(), 1, 0.5f).setDelay(0.5f)
        .setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            extraTrainingFromMiniGame /= 100;
            DataNumberExtractor();
        });


    }



    /// <summary>
    /// Builds dataSquad from the server payload, picks the top three, splits the squad total into
    /// base and bonus, and then starts the timed display. It also changes each Player object so the
    /// cards drawn later start from the values before training.
    /// </summary>
    private void DataNumberExtractor()
    {
        JToken gains = overlayData["data"]["gains"];
        players = Privelia.Player.PlayersFromToken(overlayData["data"]["players"]);
        foreach (Privelia.Player p in players)
        {
            StatOverLayData tempData = new StatOverLayData();
            tempData.firstName = p.name.firstName;
            tempData.lastName = p.name.lastName;
            // Skill values are stored as strings of the current totals, which already include this
            // training; PlayerCardHolderShow parses them back to pick each card's top area.
            tempData.age = "" + p.age.ageInYears;
            tempData.playerForCard = p;
            tempData.id = $"{p.id}";
            tempData.rarity = p.rarity;
            tempData.country = p.country;

            // Outfield players get a keeper value of "0" and keepers get outfield values of "0",
            // so the comparisons in PlayerCardHolderShow never favour an area the player does not
            // play.
            if (!p.isGoalkeeper)
            {
                tempData.isAKeeper = false;
                int attackSkill = p.skillSum.attack;
                int midSkill = p.skillSum.midfield;
                int defSkill = p.skillSum.defense;
                tempData.attackSkill = "" + attackSkill;
                tempData.midSkill = "" + midSkill;
                tempData.defenseSkill = "" + defSkill;
                tempData.keeperSkill = "0";

                int attackSkillGain = gains[$"{p.id}"]["skill_sum_increases"]["a"].ToObject<int>();
                int midSkillGain = gains[$"{p.id}"]["skill_sum_increases"]["m"].ToObject<int>();
                int defSkillGain = gains[$"{p.id}"]["skill_sum_increases"]["d"].ToObject<int>();
                // Rewinds the player's skill sums to their values before training by subtracting
                // this training's increases. For example, attack 62 with gain 4 becomes 58. The
                // card then shows 58, and FlexManQualityGains later labels it 58 + 4 = 62.
                p.skillSum.SkillSumArray = new int[] { p.skillSum.attack - attackSkillGain, p.skillSum.midfield - midSkillGain, p.skillSum.defense - defSkillGain, 0 };
                p.skillSum.attack = p.skillSum.SkillSumArray[0];
                p.skillSum.midfield = p.skillSum.SkillSumArray[1];
                p.skillSum.defense = p.skillSum.SkillSumArray[2];
                p.skillSum.goalkeeper = p.skillSum.SkillSumArray[3];

                int outfieldGain = attackSkillGain + midSkillGain + defSkillGain;
                tempData.gainSkill = "" + outfieldGain;
                attValueSquadNumber = attValueSquadNumber + attackSkillGain;
                defValueSquadNumber = defValueSquadNumber + defSkillGain;
                midValueSquadNumber = midValueSquadNumber + midSkillGain;
                tempData.attackSkillGain = attackSkillGain;
                tempData.midSkillGain = midSkillGain;
                tempData.defSkillGain = defSkillGain;


                // The player's total gain is the sum of the ten numeric buckets "0" through "9"
                // under their id; every bucket must be present.
                int totalTi = gains[$"{p.id}"][$"0"].ToObject<int>() + gains[$"{p.id}"][$"1"].ToObject<int>() + gains[$"{p.id}"][$"2"].ToObject<int>() +
                                gains[$"{p.id}"][$"3"].ToObject<int>() + gains[$"{p.id}"][$"4"].ToObject<int>() + gains[$"{p.id}"][$"5"].ToObject<int>() +
                                    gains[$"{p.id}"][$"6"].ToObject<int>() + gains[$"{p.id}"][$"7"].ToObject<int>() + gains[$"{p.id}"][$"8"].ToObject<int>() +
                                        gains[$"{p.id}"][$"9"].ToObject<int>();
                tempData.totalTi = totalTi;
                totalTiNumber = totalTiNumber + totalTi;

            }
            else
            {
                tempData.isAKeeper = true;
                tempData.keeperSkill = "" + p.skillSum.goalkeeper;
                tempData.attackSkill = "0";
                tempData.midSkill = "0";
                tempData.defenseSkill = "0";

                int keeperSkillGain = gains[$"{p.id}"]["skill_sum_increases"]["g"].ToObject<int>();
                // A keeper's outfield sums are set to zero and only the goalkeeper sum is rewound
                // by the g increase.
                p.skillSum.SkillSumArray = new int[] { 0, 0, 0, p.skillSum.goalkeeper - keeperSkillGain };
                p.skillSum.attack = p.skillSum.SkillSumArray[0];
                p.skillSum.midfield = p.skillSum.SkillSumArray[1];
                p.skillSum.defense = p.skillSum.SkillSumArray[2];
                p.skillSum.goalkeeper = p.skillSum.SkillSumArray[3];


                tempData.gainSkill = "" + keeperSkillGain;
                gkValueSquadNumber = gkValueSquadNumber + keeperSkillGain;
                tempData.keeperSkillGain = keeperSkillGain;

                int totalTi = gains[$"{p.id}"][$"0"].ToObject<int>() + gains[$"{p.id}"][$"1"].ToObject<int>() + gains[$"{p.id}"][$"2"].ToObject<int>() +
                                gains[$"{p.id}"][$"3"].ToObject<int>() + gains[$"{p.id}"][$"4"].ToObject<int>() + gains[$"{p.id}"][$"5"].ToObject<int>() +
                                    gains[$"{p.id}"][$"6"].ToObject<int>() + gains[$"{p.id}"][$"7"].ToObject<int>() + gains[$"{p.id}"][$"8"].ToObject<int>() +
                                        gains[$"{p.id}"][$"9"].ToObject<int>();
                tempData.totalTi = totalTi;
                totalTiNumber = totalTiNumber + totalTi;
            }
            dataSquad.Add(tempData);
        }

        // The parameters are named in swapped order, so x.CompareTo(y) sorts by descending
        // totalTi; players with equal totals keep no guaranteed order.
        dataSquad.Sort(delegate (StatOverLayData y, StatOverLayData x)
        {
            return (x.totalTi).CompareTo(y.totalTi);
        });
        highLightPlayers.Clear();
        // Needs at least three players in the payload; with fewer, these indexings, and those in
        // the later card and box methods, throw.
        highLightPlayers.Add(dataSquad[0].playerForCard);
        highLightPlayers.Add(dataSquad[1].playerForCard);
        highLightPlayers.Add(dataSquad[2].playerForCard);


        // Splits the total so the count-up can show the bonus separately. With ratio 1.5 and a
        // total of 300: extra = (0.5 / 1.5) * 300 = 100 and the base becomes 200, so the display
        // counts 0 to 200, then 200 to 300. A ratio of 1 or less leaves extraTotalTiNumber at 0.
        if (extraTrainingFromMiniGame > 1)
        {
            extraTotalTiNumber = (((extraTrainingFromMiniGame - 1) / extraTrainingFromMiniGame) * totalTiNumber);

            // The cast drops the fraction of the bonus from the base. For a total of 100 with
            // ratio 1.5, extra is 33.33 and the base becomes 67, so the second count-up ends at
            // 100.33, shown as 100.
            totalTiNumber = totalTiNumber - (int)extraTotalTiNumber;
        }


        ShowImprovement();
    }

    /// <summary>
    /// Runs only once per install: the first time, it marks the event and shows the
    /// assistant-manager modal. Every call then reveals the proceed button, so the overlay can
    /// always be left.
    /// </summary>
    private void CheckTutorialPrompt()
    {
        if (!TutorialProgress.IsEventCompleted(TutorialEvent.TRAINING_MODAL_EVENT))
        {
            TutorialProgress.MarkEventAsCompleted(TutorialEvent.TRAINING_MODAL_EVENT);
            string anUpdate = ScriptLocalization.Get("Staff/Staff_modals/Great training. Train every day");
            // sort highlight players by training potential left
            highLightPlayers.Sort(delegate (Player y, Player x)
            {
                // The parameters are swapped again, so this sorts by descending potentialLeft and
                // the modal names the top-three player with the most potential left.
                return (x.potentialLeft).CompareTo(y.potentialLeft);
            });
            // get first name, last name of highest potential player
            string playerName = highLightPlayers[0].name.firstName + " " + highLightPlayers[0].name.lastName;
            // final modal replace
            string modalText = anUpdate.Replace("[player]", playerName);
            ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.ASSISTANT_MANAGER, modalText,
                ScriptLocalization.Get("Misc/Buttons/Got It"), PageState.Page_Empty);
        }
        ActuallyShowProceedButton();
    }

    /// <summary>
    /// Schedules the reveal timeline: total at 0.5 s, cards at 2 s, gain boxes and flares at 5 s,
    /// tutorial check and proceed button at 7.8 s. Invoke looks the methods up by their string
    /// names, so renaming any of them silently breaks the sequence.
    /// </summary>
    void ShowImprovement()
    {
        Invoke("TotalTiShow", 0.5f);
        Invoke("PlayerCardHolderShow", 2f);
        Invoke("ShowSkillGain", 5f);
        Invoke("CheckTutorialPrompt", 7.8f);

        // Resets every animated element to invisible and oversized at once, before any of the
        // scheduled reveals run; each reveal tweens its element back to full alpha and normal
        // scale.
        totalTi.GetComponent<CanvasGroup>().alpha = 0;
        playerCard1.GetComponent<CanvasGroup>().alpha = 0;
        playerCard2.GetComponent<CanvasGroup>().alpha = 0;
        playerCard3.GetComponent<CanvasGroup>().alpha = 0;
        playerCard1Arrow.GetComponent<CanvasGroup>().alpha = 0;
        playerCard2Arrow.GetComponent<CanvasGroup>().alpha = 0;
        playerCard3Arrow.GetComponent<CanvasGroup>().alpha = 0;
        playerCard1ArrowGoalkeeper.GetComponent<CanvasGroup>().alpha = 0;
        playerCard2ArrowGoalkeeper.GetComponent<CanvasGroup>().alpha = 0;
        playerCard3ArrowGoalkeeper.GetComponent<CanvasGroup>().alpha = 0;
        playerCard1Flash.GetComponent<CanvasGroup>().alpha = 0;
        playerCard2Flash.GetComponent<CanvasGroup>().alpha = 0;
        playerCard3Flash.GetComponent<CanvasGroup>().alpha = 0;
        proceedButton.GetComponent<CanvasGroup>().alpha = 0;
        swooshEffect.GetComponent<CanvasGroup>().alpha = 0;
        blinkEffect.GetComponent<CanvasGroup>().alpha = 0;
        LeanTween.alphaCanvas(swooshTotal.GetComponent<CanvasGroup>(), 0, 0);
        totalTi.transform.localScale = new Vector3(2.4f, 2.4f, 2.4f);
        playerCard1.transform.localScale = new Vector3(2f, 2f, 2f);
        playerCard2.transform.localScale = new Vector3(2f, 2f, 2f);
        playerCard3.transform.localScale = new Vector3(2f, 2f, 2f);
    }

    /// <summary>
    /// Fades in the three background flares and starts endless ping-pong scaling. Flare2 starts one
    /// second later, so it pulses against the other two.
    /// </summary>
    public void FlareBackgroundEffects()
    {
        LeanTween.alphaCanvas(Flare1.GetComponent<CanvasGroup>(), 1f, 0.3f);
        LeanTween.alphaCanvas(Flare2.GetComponent<CanvasGroup>(), 1f, 0.3f);
        LeanTween.alphaCanvas(Flare3.GetComponent<CanvasGroup>(), 1f, 0.3f);

        LeanTween.scale(Flare1, new Vector3(1.2f, 1.2f, 1.2f), 2).setLoopPingPong();
        LeanTween.scale(Flare2, new Vector3(1.2f, 1.2f, 1.2f), 2).setDelay(1).setLoopPingPong();
        LeanTween.scale(Flare3, new Vector3(1.2f, 1.2f, 1.2f), 2).setLoopPingPong();
        RepeatRotation();
    }
    /// <summary>
    /// Spins all three flares over 20 s and calls itself again when Flare3's spin completes, so the
    /// rotation keeps restarting while the object exists.
    /// </summary>
    public void RepeatRotation()
    {
        LeanTween.rotate(Flare1, new Vector3(0, 0, 1080), 20);
        LeanTween.rotate(Flare2, new Vector3(0, 0, 1080), 20);
        LeanTween.rotate(Flare3, new Vector3(0, 0, 1080), 20).setOnComplete(RepeatRotation);

    }

    /// <summary>
    /// Counts the squad total up from 0 and pops the total badge. It scales from 2.4 down to 1 in
    /// 0.2 s, then to 1.65 and settles at 1.5 by 0.4 s.
    /// </summary>
    void TotalTiShow()
    {
        TweenTiNumberBonus(0, totalTiNumber, 0.5f, 0.1f);

        totalTi.SetActive(true);
        SoundManager.Instance.soundConfig.reportPointsAddedOnFieldLoud.Play();
        LeanTween.alphaCanvas(totalTi.GetComponent<CanvasGroup>(), 1, 0.2f);
        LeanTween.scale(totalTi, new Vector3(1, 1, 1), 0.2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.alphaCanvas(totalValueGain.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(0.75f);
        LeanTween.alphaCanvas(swooshTotal.GetComponent<CanvasGroup>(), 0.6f, 0.05f).setDelay(0.4f);
        LeanTween.moveLocalX(swooshTotal, 100f, 0.4f).setEase(LeanTweenType.easeOutCubic).setDelay(0.4f);
        LeanTween.alphaCanvas(swooshTotal.GetComponent<CanvasGroup>(), 0, 0.38f).setDelay(0.5f);


        LeanTween.scale(totalTi, new Vector3(1.65f, 1.65f, 1.65f), 0.1f).setEase(LeanTweenType.easeInQuad).setDelay(0.2f);
        LeanTween.scale(totalTi, new Vector3(1.5f, 1.5f, 1.5f), 0.1f).setEase(LeanTweenType.easeInQuad).setDelay(0.3f);

        // With a minigame bonus, the bonus label flies to its second spot and fades. The bonus
        // count-up starts after a 1 s delay, which is after the base count-up has finished at 0.6
        // s, so the number keeps rising from the base to the full total.
        if (extraTotalTiNumber > 0)
        {
            LeanTween.moveLocal(extraScoreGameObject, extraScoreDestinationTwo.transform.localPosition, 0.5f).setDelay(0.6f)
            .setEase(LeanTweenType.easeOutCubic);
            LeanTween.alphaCanvas(extraScoreGameObject.GetComponent<CanvasGroup>(), 0, 0.5f).setDelay(0.6f)
            .setEase(LeanTweenType.easeOutCubic);
            TweenTiNumberBonus(totalTiNumber, extraTotalTiNumber, 0.5f, 1);

        }





    }

    /// <summary>
    /// Tweens the displayed number from beginNumber to beginNumber + bonusNumber and writes it
    /// truncated to an int, followed by a sprite tag, on each update. For example, (200, 100) shows
    /// 200 up to 300.
    /// </summary>
    void TweenTiNumberBonus(int beginNumber, float bonusNumber, float time = 0, float delay = 0)
    {
        float tempBeginNum = beginNumber;
        float tempEndNum = bonusNumber + tempBeginNum;

        LeanTween.value(totalValueGain.gameObject, tempBeginNum, tempEndNum, time).setDelay(delay).setEase(LeanTweenType.easeOutQuad).setOnUpdate(
            (float value) =>
            {
                totalValueGain.text = (int)value + "<sprite=8>";
            }
        );
    }

    /// <summary>
    /// For each of the three top players, picks the area with the highest skill total and orders
    /// the remaining outfield areas by their skill totals. Ties go to attack, then midfield, then
    /// defense, then goalkeeping, in branch order. It then draws the three cards and reveals them
    /// one after another.
    /// </summary>
    void PlayerCardHolderShow()
    {
        // The enum values seed the array but are overwritten at once by the parsed skill totals.
        int[] player1Skills = { (int)skillGainMost.attack, (int)skillGainMost.midfield, (int)skillGainMost.defense, (int)skillGainMost.goalkeeping };
        player1Skills[0] = int.Parse(dataSquad[0].attackSkill);
        player1Skills[1] = int.Parse(dataSquad[0].midSkill);
        player1Skills[2] = int.Parse(dataSquad[0].defenseSkill);
        player1Skills[3] = int.Parse(dataSquad[0].keeperSkill);
        // Example: attack 40, midfield 55, defense 30 fails the attack test, passes the midfield
        // test, and since 40 >= 30 gives attack as second and defense as third.
        if (player1Skills[0] >= player1Skills[1] && player1Skills[0] >= player1Skills[2] && player1Skills[0] >= player1Skills[3])
        {
            player1MostGain = skillGainMost.attack;
            player1GainAmount = dataSquad[0].attackSkillGain;

            if (player1Skills[1] >= player1Skills[2])
            {
                player1GainAmountSecondary = dataSquad[0].midSkillGain;
                player1GainAmountTiertiary = dataSquad[0].defSkillGain;
            }
            else
            {
                player1GainAmountSecondary = dataSquad[0].defSkillGain;
                player1GainAmountTiertiary = dataSquad[0].midSkillGain;
            }

        }
        else if (player1Skills[1] >= player1Skills[0] && player1Skills[1] >= player1Skills[2] && player1Skills[1] >= player1Skills[3])
        {
            player1MostGain = skillGainMost.midfield;
            player1GainAmount = dataSquad[0].midSkillGain;

            if (player1Skills[0] >= player1Skills[2])
            {
                player1GainAmountSecondary = dataSquad[0].attackSkillGain;
                player1GainAmountTiertiary = dataSquad[0].defSkillGain;
            }
            else
            {
                player1GainAmountSecondary = dataSquad[0].defSkillGain;
                player1GainAmountTiertiary = dataSquad[0].attackSkillGain;
            }

        }
        else if (player1Skills[2] >= player1Skills[1] && player1Skills[2] >= player1Skills[0] && player1Skills[2] >= player1Skills[3])
        {
            player1MostGain = skillGainMost.defense;
            player1GainAmount = dataSquad[0].defSkillGain;

            if (player1Skills[0] >= player1Skills[1])
            {
                player1GainAmountSecondary = dataSquad[0].attackSkillGain;
                player1GainAmountTiertiary = dataSquad[0].midSkillGain;
            }
            else
            {
                player1GainAmountSecondary = dataSquad[0].midSkillGain;
                player1GainAmountTiertiary = dataSquad[0].attackSkillGain;
            }

        }
        else if (player1Skills[3] >= player1Skills[0] && player1Skills[3] >= player1Skills[2] && player1Skills[3] >= player1Skills[1])
        {
            player1MostGain = skillGainMost.goalkeeping;
            player1GainAmount = dataSquad[0].keeperSkillGain;

        }


        int[] player2Skills = { (int)skillGainMost.attack, (int)skillGainMost.midfield, (int)skillGainMost.defense, (int)skillGainMost.goalkeeping };
        player2Skills[0] = int.Parse(dataSquad[1].attackSkill);
        player2Skills[1] = int.Parse(dataSquad[1].midSkill);
        player2Skills[2] = int.Parse(dataSquad[1].defenseSkill);
        player2Skills[3] = int.Parse(dataSquad[1].keeperSkill);

        if (player2Skills[0] >= player2Skills[1] && player2Skills[0] >= player2Skills[2] && player2Skills[0] >= player2Skills[3])
        {
            player2MostGain = skillGainMost.attack;
            player2GainAmount = dataSquad[1].attackSkillGain;

            if (player2Skills[1] >= player2Skills[2])
            {
                player2GainAmountSecondary = dataSquad[1].midSkillGain;
                player2GainAmountTiertiary = dataSquad[1].defSkillGain;
            }
            else
            {
                player2GainAmountSecondary = dataSquad[1].defSkillGain;
                player2GainAmountTiertiary = dataSquad[1].midSkillGain;
            }

        }
        else if (player2Skills[1] >= player2Skills[0] && player2Skills[1] >= player2Skills[2] && player2Skills[1] >= player2Skills[3])
        {
            player2MostGain = skillGainMost.midfield;
            player2GainAmount = dataSquad[1].midSkillGain;

            if (player2Skills[0] >= player2Skills[2])
            {
                player2GainAmountSecondary = dataSquad[1].attackSkillGain;
                player2GainAmountTiertiary = dataSquad[1].defSkillGain;
            }
            else
            {
                player2GainAmountSecondary = dataSquad[1].defSkillGain;
                player2GainAmountTiertiary = dataSquad[1].attackSkillGain;
            }

        }
        else if (player2Skills[2] >= player2Skills[1] && player2Skills[2] >= player2Skills[0] && player2Skills[2] >= player2Skills[3])
        {
            player2MostGain = skillGainMost.defense;
            player2GainAmount = dataSquad[1].defSkillGain;

            if (player2Skills[0] >= player2Skills[1])
            {
                player2GainAmountSecondary = dataSquad[1].attackSkillGain;
                player2GainAmountTiertiary = dataSquad[1].midSkillGain;
            }
            else
            {
                player2GainAmountSecondary = dataSquad[1].midSkillGain;
                player2GainAmountTiertiary = dataSquad[1].attackSkillGain;
            }

        }
        else if (player2Skills[3] >= player2Skills[0] && player2Skills[3] >= player2Skills[2] && player2Skills[3] >= player2Skills[1])
        {
            player2MostGain = skillGainMost.goalkeeping;
            player2GainAmount = dataSquad[1].keeperSkillGain;

        }




        int[] player3Skills = { (int)skillGainMost.attack, (int)skillGainMost.midfield, (int)skillGainMost.defense, (int)skillGainMost.goalkeeping };
        player3Skills[0] = int.Parse(dataSquad[2].attackSkill);
        player3Skills[1] = int.Parse(dataSquad[2].midSkill);
        player3Skills[2] = int.Parse(dataSquad[2].defenseSkill);
        player3Skills[3] = int.Parse(dataSquad[2].keeperSkill);

        if (player3Skills[0] >= player3Skills[1] && player3Skills[0] >= player3Skills[2] && player3Skills[0] >= player3Skills[3])
        {
            player3MostGain = skillGainMost.attack;
            player3GainAmount = dataSquad[2].attackSkillGain;

            if (player3Skills[1] >= player3Skills[2])
            {
                player3GainAmountSecondary = dataSquad[2].midSkillGain;
                player3GainAmountTiertiary = dataSquad[2].defSkillGain;
            }
            else
            {
                player3GainAmountSecondary = dataSquad[2].defSkillGain;
                player3GainAmountTiertiary = dataSquad[2].midSkillGain;
            }

        }
        else if (player3Skills[1] >= player3Skills[0] && player3Skills[1] >= player3Skills[2] && player3Skills[1] >= player3Skills[3])
        {
            player3MostGain = skillGainMost.midfield;
            player3GainAmount = dataSquad[2].midSkillGain;

            if (player3Skills[0] >= player3Skills[2])
            {
                player3GainAmountSecondary = dataSquad[2].attackSkillGain;
                player3GainAmountTiertiary = dataSquad[2].defSkillGain;
            }
            else
            {
                player3GainAmountSecondary = dataSquad[2].defSkillGain;
                player3GainAmountTiertiary = dataSquad[2].attackSkillGain;
            }

        }
        else if (player3Skills[2] >= player3Skills[1] && player3Skills[2] >= player3Skills[0] && player3Skills[2] >= player3Skills[3])
        {
            player3MostGain = skillGainMost.defense;
            player3GainAmount = dataSquad[2].defSkillGain;

            if (player3Skills[0] >= player3Skills[1])
            {
                player3GainAmountSecondary = dataSquad[2].attackSkillGain;
                player3GainAmountTiertiary = dataSquad[2].midSkillGain;
            }
            else
            {
                player3GainAmountSecondary = dataSquad[2].midSkillGain;
                player3GainAmountTiertiary = dataSquad[2].attackSkillGain;
            }

        }
        else if (player3Skills[3] >= player3Skills[0] && player3Skills[3] >= player3Skills[2] && player3Skills[3] >= player3Skills[1])
        {
            player3MostGain = skillGainMost.goalkeeping;
            player3GainAmount = dataSquad[2].keeperSkillGain;

        }


        // The cards are generated from the Player objects already rewound in DataNumberExtractor,
        // so their circles start at the values before training. The out parameters are kept so
        // FlexManQualityGains can animate the same cards.
        playerCardHolder.SetActive(true);
        PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.6f, playerCard1.transform, dataSquad[0].playerForCard, out playerCard1Info);
        PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.6f, playerCard2.transform, dataSquad[1].playerForCard, out playerCard2Info);
        PlayerCard.GeneratePlayerCard2D(Vector2.zero, 0.6f, playerCard3.transform, dataSquad[2].playerForCard, out playerCard3Info);

        LeanTween.alphaCanvas(playerCard1.GetComponent<CanvasGroup>(), 1, 0.2f);
        LeanTween.delayedCall(0.2f, () =>
        {
            FlashCard(playerCard1Flash);
        });
        // Each card's reveal is chained to the previous card's scale completion. The fade-in of
        // the third card calls Activations, which starts the flex animations only once all three
        // cards are visible.
        LeanTween.scale(playerCard1, new Vector3(1, 1, 1), 0.15f).setEase(LeanTweenType.easeOutBack).setDelay(0.1f).setOnComplete(() =>
        {
            LeanTween.alphaCanvas(playerCard2.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(0.3f);
            LeanTween.delayedCall(0.5f, () =>
            {
                FlashCard(playerCard2Flash);
            });
            LeanTween.scale(playerCard2, new Vector3(1, 1, 1), 0.15f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f).setOnComplete(() =>
            {

                LeanTween.alphaCanvas(playerCard3.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(0.3f).setOnComplete(Activations);
                LeanTween.delayedCall(0.5f, () =>
                {
                    FlashCard(playerCard3Flash);
                });
                LeanTween.scale(playerCard3, new Vector3(1, 1, 1), 0.15f).setEase(LeanTweenType.easeOutBack).setDelay(0.5f);

            });
        });




    }

    /// <summary>
    /// Plays the card sound, shakes the screen, then flashes the card: the flash turns opaque
    /// almost at once, grows to double size and fades out within 0.1 s.
    /// </summary>
    void FlashCard(GameObject flashObject)
    {
        SoundManager.Instance.soundConfig.trainingPlayerCardsAppear.Play();
        Screenshake();
        LeanTween.alphaCanvas(flashObject.GetComponent<CanvasGroup>(), 1, 0).setDelay(0.03f).setOnStart(() =>
        {
            LeanTween.scale(flashObject, new Vector3(2, 2, 2), 0.1f).setEase(LeanTweenType.easeOutQuad);
            LeanTween.alphaCanvas(flashObject.GetComponent<CanvasGroup>(), 0, 0.08f).setEase(LeanTweenType.easeInQuad);
        });
    }

    /// <summary>
    /// Fills each gain box with its player's total gain, snaps all three boxes to one start point
    /// with zero-length tweens, then fades and flies them to their columns 0.3 s apart.
    /// </summary>
    void SkillGainBoxes()
    {
        SkillGainCard1.text = $"+{dataSquad[0].totalTi}<sprite=8>";
        SkillGainCard2.text = $"+{dataSquad[1].totalTi}<sprite=8>";
        SkillGainCard3.text = $"+{dataSquad[2].totalTi}<sprite=8>";

        LeanTween.moveLocal(SkillGainHolder1, new Vector3(206, 281, 0), 0);
        LeanTween.moveLocal(SkillGainHolder2, new Vector3(206, 281, 0), 0);
        LeanTween.moveLocal(SkillGainHolder3, new Vector3(206, 281, 0), 0);

        LeanTween.alphaCanvas(SkillGainHolder1.GetComponent<CanvasGroup>(), 1, 0.2f);
        LeanTween.alphaCanvas(SkillGainHolder2.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(0.3f);
        LeanTween.alphaCanvas(SkillGainHolder3.GetComponent<CanvasGroup>(), 1, 0.2f).setDelay(0.6f);


        LeanTween.moveLocal(SkillGainHolder1, new Vector3(-295, 185, 0), 0.8f).setEase(LeanTweenType.easeInExpo);
        LeanTween.moveLocal(SkillGainHolder2, new Vector3(98, 185, 0), 0.8f).setEase(LeanTweenType.easeInExpo).setDelay(0.3f);
        LeanTween.moveLocal(SkillGainHolder3, new Vector3(483.6f, 185, 0), 0.8f).setEase(LeanTweenType.easeInExpo).setDelay(0.6f);

    }

    /// <summary>
    /// Starts the three flex animations 0.5 s apart, in card order.
    /// </summary>
    void Activations()
    {
        ArrowActivation1();
        Invoke("ArrowActivation2", 0.5f);
        Invoke("ArrowActivation3", 1f);
    }

    /// <summary>
    /// Spawns the flex effect as the last child of the card, so it draws on top, and resets its
    /// local position and scale. The instantiate call keeps world position, so these resets place
    /// it at the card's centre. Its particles aim at the goal circle for keepers and at the highest
    /// circle otherwise.
    /// </summary>
    void ArrowActivation1()
    {
        GameObject flexObject = Instantiate(flexMan, playerCard1.transform, true);

        flexObject.transform.SetAsLastSibling();
        flexObject.transform.localPosition = Vector3.zero;
        flexObject.transform.localScale = Vector3.one;

        TrainingFlex flex = flexObject.GetComponent<TrainingFlex>();
        flex.trainingLabel.text = $"{dataSquad[0].totalTi}";
        flex.personCanvas.transform.localScale = Vector3.one * 15;
        if (player1MostGain == skillGainMost.goalkeeping)
        {
            flex.particleDestination.transform.position = playerCard1.GetComponentInChildren<PlayerCardController2D>().goalCircle.transform.position;
        }
        else
        {
            flex.particleDestination.transform.position = playerCard1.GetComponentInChildren<PlayerCardController2D>().highCircle.transform.position;
        }
        flex.StartFlex();
        Invoke("Screenshake", 2.4f);


    }

    void ArrowActivation2()
    {
        GameObject flexObject = Instantiate(flexMan, playerCard2.transform, true);

        flexObject.transform.SetAsLastSibling();
        flexObject.transform.localPosition = Vector3.zero;
        flexObject.transform.localScale = Vector3.one;

        TrainingFlex flex = flexObject.GetComponent<TrainingFlex>();
        flex.trainingLabel.text = $"{dataSquad[1].totalTi}";
        flex.personCanvas.transform.localScale = Vector3.one * 15;
        if (player2MostGain == skillGainMost.goalkeeping)
        {
            flex.particleDestination.transform.position = playerCard2.GetComponentInChildren<PlayerCardController2D>().goalCircle.transform.position;
        }
        else
        {
            flex.particleDestination.transform.position = playerCard2.GetComponentInChildren<PlayerCardController2D>().highCircle.transform.position;
        }
        flex.StartFlex();
        Invoke("Screenshake", 2.4f);

    }

    void ArrowActivation3()
    {
        GameObject flexObject = Instantiate(flexMan, playerCard3.transform, true);

        flexObject.transform.SetAsLastSibling();
        flexObject.transform.localPosition = Vector3.zero;
        flexObject.transform.localScale = Vector3.one;

        TrainingFlex flex = flexObject.GetComponent<TrainingFlex>();
        flex.trainingLabel.text = $"{dataSquad[2].totalTi}";
        flex.personCanvas.transform.localScale = Vector3.one * 15;
        if (player3MostGain == skillGainMost.goalkeeping)
        {
            flex.particleDestination.transform.position = playerCard3.GetComponentInChildren<PlayerCardController2D>().goalCircle.transform.position;
        }
        else
        {
            flex.particleDestination.transform.position = playerCard3.GetComponentInChildren<PlayerCardController2D>().highCircle.transform.position;
        }
        flex.StartFlex();
        Invoke("Screenshake", 2.4f);
        // Only the third flex schedules the skill update. At 2.1 s after it, all three cards get
        // their new values together, just before this flex's screenshake at 2.4 s.
        Invoke("FlexManQualityGains", 2.1f);

    }
    /// <summary>
    /// Plays the skill gain on each card's circles and writes the new totals onto their labels as
    /// the starting value plus the gain. This makes each card show the same values as the server
    /// after the rewind in DataNumberExtractor. Keeper cards change only the goal circle.
    /// </summary>
    void FlexManQualityGains()
    {
        if (player1MostGain == skillGainMost.goalkeeping)
        {
            playerCard1Info.AnimateSkillCircleGains(0, 0, 0, player1GainAmount);
            playerCard1Info.goalCircle.scoreLabel.text = (playerCard1Info.goalCircle.scoreValue + player1GainAmount) + "";
        }
        else
        {
            playerCard1Info.AnimateSkillCircleGains(player1GainAmount, player1GainAmountSecondary, player1GainAmountTiertiary, 0);
            playerCard1Info.highCircle.scoreLabel.text = (playerCard1Info.highCircle.scoreValue + player1GainAmount) + "";
            playerCard1Info.mediumCircle.scoreLabel.text = (playerCard1Info.mediumCircle.scoreValue + player1GainAmountSecondary) + "";
            playerCard1Info.lowCircle.scoreLabel.text = (playerCard1Info.lowCircle.scoreValue + player1GainAmountTiertiary) + "";
        }


        if (player2MostGain == skillGainMost.goalkeeping)
        {
            playerCard2Info.AnimateSkillCircleGains(0, 0, 0, player2GainAmount);
            playerCard2Info.goalCircle.scoreLabel.text = (playerCard2Info.goalCircle.scoreValue + player2GainAmount) + "";
        }
        else
        {
            playerCard2Info.AnimateSkillCircleGains(player2GainAmount, player2GainAmountSecondary, player2GainAmountTiertiary, 0);
            playerCard2Info.highCircle.scoreLabel.text = (playerCard2Info.highCircle.scoreValue + player2GainAmount) + "";
            playerCard2Info.mediumCircle.scoreLabel.text = (playerCard2Info.mediumCircle.scoreValue + player2GainAmountSecondary) + "";
            playerCard2Info.lowCircle.scoreLabel.text = (playerCard2Info.lowCircle.scoreValue + player2GainAmountTiertiary) + "";
        }


        if (player3MostGain == skillGainMost.goalkeeping)
        {
            playerCard3Info.AnimateSkillCircleGains(0, 0, 0, player3GainAmount);
            playerCard3Info.goalCircle.scoreLabel.text = (playerCard3Info.goalCircle.scoreValue + player3GainAmount) + "";
        }
        else
        {
            playerCard3Info.AnimateSkillCircleGains(player3GainAmount, player3GainAmountSecondary, player3GainAmountTiertiary, 0);
            playerCard3Info.highCircle.scoreLabel.text = (playerCard3Info.highCircle.scoreValue + player3GainAmount) + "";
            playerCard3Info.mediumCircle.scoreLabel.text = (playerCard3Info.mediumCircle.scoreValue + player3GainAmountSecondary) + "";
            playerCard3Info.lowCircle.scoreLabel.text = (playerCard3Info.lowCircle.scoreValue + player3GainAmountTiertiary) + "";
        }

        SoundManager.Instance.soundConfig.trainingPointsAllocated.Play();
    }

    /// <summary>
    /// Cancels any shake still running on movementHolder so overlapping calls restart rather than
    /// pile up. It then jolts the holder through three 0.03 s moves.
    /// </summary>
    void Screenshake()
    {
        SoundManager.Instance.soundConfig.trainingExplosion.Play();
        LeanTween.cancel(movementHolder);
        LeanTween.moveLocal(movementHolder, new Vector3(-5, -5, 0), 0.03f);
        LeanTween.moveLocal(movementHolder, new Vector3(10, 10, 0), 0.03f).setDelay(0.03f);
        LeanTween.moveLocal(movementHolder, new Vector3(-5f, -5, 0), 0.03f).setDelay(0.06f);
    }



    /// <summary>
    /// Makes the button active before fading it in; its alpha was set to 0 in ShowImprovement, so
    /// it appears gradually.
    /// </summary>
    void ActuallyShowProceedButton()
    {
        proceedButton.gameObject.SetActive(true);
        LeanTween.alphaCanvas(proceedButton.GetComponent<CanvasGroup>(), 1f, 0.3f);
    }

    /// <summary>
    /// Third step of the timeline: starts the flares, launches the gain boxes, and sweeps the
    /// swoosh across, fading in at 0.5 s and out at 0.9 s.
    /// </summary>
    void ShowSkillGain()
    {
        FlareBackgroundEffects();
        SkillGainBoxes();


        LeanTween.alphaCanvas(swooshEffect.GetComponent<CanvasGroup>(), 1, 0.1f).setDelay(0.5f);
        LeanTween.moveLocalX(swooshEffect, 160f, 0.7f).setEase(LeanTweenType.easeOutCubic).setDelay(0.5f);
        LeanTween.alphaCanvas(swooshEffect.GetComponent<CanvasGroup>(), 0, 0.1f).setDelay(0.9f);

    }

    /// <summary>
    /// Posts an empty parameter set to the training/get-next-training endpoint and continues in
    /// ProceedDataSuccess when the call succeeds.
    /// </summary>
    public void Proceed()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        APICallManager.Instance.Post(parameters, "training/get-next-training", ProceedDataSuccess, null);
    }

    /// <summary>
    /// Opens the training report with the returned data and animation enabled. Deactivating the
    /// overlay afterwards triggers OnDisable, which restores the top bar and Back button and
    /// destroys this object.
    /// </summary>
    void ProceedDataSuccess(JObject data)
    {
        PageOptions options = new PageOptions();
        options.Data = data;
        options.Add("animate", true);
        PageManager.Instance.ShowPage(PageState.Page_Training_Report, options);
        PageManager.UnblockSliding();
        gameObject.SetActive(false);

    }
}
