using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// The sponsor negotiation minigame on Page_Negotiation_Game: a meter swings between the sponsor's
/// first offer (100%) and the best deal (100% + maxBonus); stopping it fixes the negotiated deal.
/// Skipping takes the first offer and is paid for in credits when the deal is signed. Either way
/// the result is stored for Sponsor_Slide (PlayerPrefs NegotiationGamePlayed, NegotiationScore,
/// NegotiationSkipped) and the final deal box is carried to the finances page's sponsor slide as
/// the "FinalDealObj" page option.
/// </summary>
public class NegotiationGame_Slide : Slide
{
    public MainButton buttonStop;
    public MainButton buttonSkip;
    public TextMeshProUGUI meterLabel;
    public TextMeshProUGUI skipCostLabel;
    public MiniGameTextBoxSystem finalDealBox;

    /// <summary>
    /// Seconds the meter takes from the first offer to the best deal.
    /// </summary>
    public float swingSeconds = 1.5f;
    public int maxBonus = 50;

    private float elapsed;
    private bool running;
    private int currentScore = 100;

    public override string GetSlideName()
    {
        return ScriptLocalization.Get("Clubs/Finances/Sponsor");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        elapsed = 0f;
        running = true;
        currentScore = 100;
        meterLabel.text = currentScore + "%";
        finalDealBox.gameObject.SetActive(false);
        skipCostLabel.text = PlayerPrefs.GetInt("NegotiationGameSkipCost", 0) + "<sprite=8>";

        buttonStop.ButtonClick = () =>
        {
            if (running)
            {
                Finish(currentScore, false);
            }
        };
        buttonSkip.ButtonClick = () =>
        {
            if (running)
            {
                Finish(100, true);
            }
        };
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += Time.deltaTime;
        currentScore = 100 + Mathf.RoundToInt(Mathf.PingPong(elapsed / swingSeconds, 1f) * maxBonus);
        meterLabel.text = currentScore + "%";
    }

    private void Finish(int score, bool skipped)
    {
        running = false;
        PlayerPrefs.SetInt("NegotiationGamePlayed", 1);
        PlayerPrefs.SetInt("NegotiationScore", score);
        PlayerPrefs.SetInt("NegotiationSkipped", skipped ? 1 : 0);
        PlayerPrefs.SetInt("NegotiationAnimted", 0);

        finalDealBox.gameObject.SetActive(true);
        finalDealBox.SetBoxInfo("+" + (score - 100) + "%", ScriptLocalization.Get("Clubs/Finances/Sponsor agreement"), !skipped);
        // The box outlives this page: the sponsor slide flies its figure onto the contract.
        PageManager.Instance.MoveObjectToEffectLayer(finalDealBox.gameObject);
        PageManager.Instance.ShowPage(PageState.Page_Club_Finances, new PageOptions().Add("FinalDealObj", finalDealBox.gameObject), false, 1);
    }
}
