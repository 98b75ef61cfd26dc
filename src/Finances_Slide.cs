/*
 * Fetches the club's finance figures from the server and shows them in a panel that switches
 * between a today/yesterday view and a this-season/last-season view. Each time the slide is
 * enabled or shown, LoadData posts a request, and OnFinancesDataSuccess copies the response into
 * thirty-four long fields. Those fields are shared state that SetDailyValues and SetSeasonValues
 * read to sum, colour and format the figures into one shared set of labels. PeriodToggle switches
 * between the two views, and ExpandExpense opens or closes the expense breakdown with LeanTween
 * animations. Every animation moves objects relative to where they are when it starts, which is
 * why ExpandExpense ignores taps while a tween is still running.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using I2.Loc;


/// <summary>
/// A slide that fills one set of labels from four periods of data. The "ThisSeason" labels show
/// either the current season or today, and the "LastSeason" labels show either last season or
/// yesterday, depending on which fill method ran last.
/// </summary>
public class Finances_Slide : Slide
{
    public GameObject periodToggle;
    public Image toggleImage;
    /// <summary>
    /// PeriodToggle reads this flag to decide which view to draw next. When it is false, the next
    /// toggle shows season figures, and when it is true, the next toggle shows daily figures.
    /// SetDailyValues sets it to false, so after every load the next toggle goes to the season
    /// view.
    /// </summary>
    private bool periodSeasonBool = true;

    public MainButton buttonMoneyInjection;

    [Header("Values")]
    public TMPro.TextMeshProUGUI headerForCurrentPeriod;
    public TMPro.TextMeshProUGUI headerForLastPeriod;

    public TMPro.TextMeshProUGUI thisSeasonIncome;
    public TMPro.TextMeshProUGUI thisSeasonExpenses;
    public TMPro.TextMeshProUGUI thisSeasonTotal;
    public TMPro.TextMeshProUGUI lastSeasonIncome;
    public TMPro.TextMeshProUGUI lastSeasonExpenses;
    public TMPro.TextMeshProUGUI lastSeasonTotal;
    public TMPro.TextMeshProUGUI currentBalance;

    public TMPro.TextMeshProUGUI stadiumIncomeThisSeasonText;
    public TMPro.TextMeshProUGUI stadiumIncomeLastSeasonText;
    public TMPro.TextMeshProUGUI sponsorIncomeThisSeasonText;
    public TMPro.TextMeshProUGUI sponsorIncomeLastSeasonText;
    public TMPro.TextMeshProUGUI tvMoneyIncomeThisSeasonText;
    public TMPro.TextMeshProUGUI tvMoneyIncomeLastSeasonText;
    public TMPro.TextMeshProUGUI prizeIncomeThisSeasonText;
    public TMPro.TextMeshProUGUI prizeIncomeLastSeasonText;
    public TMPro.TextMeshProUGUI transferIncomeThisSeasonText;
    public TMPro.TextMeshProUGUI transferIncomeLastSeasonText;
    public TMPro.TextMeshProUGUI cashInjectionThisSeasonText;
    public TMPro.TextMeshProUGUI cashInjectionLastSeasonText;

    public TMPro.TextMeshProUGUI maintenanceExpenseThisSeasonText;
    public TMPro.TextMeshProUGUI maintenanceExpenseLastSeasonText;
    public TMPro.TextMeshProUGUI wagesExpenseThisSeasonText;
    public TMPro.TextMeshProUGUI wagesExpenseLastSeasonText;
    public TMPro.TextMeshProUGUI transferExpenseThisSeasonText;
    public TMPro.TextMeshProUGUI transferEepxenseLastSeasonText;

    /// <summary>
    /// Each of these fields is filled only in OnFinancesDataSuccess. Income fields hold positive
    /// amounts, and expense fields hold positive amounts that the display code negates before
    /// showing them.
    /// </summary>
    private long stadiumIncomeThisSeason;
    private long sponsorIncomeThisSeason;
    private long tvMoneyIncomeThisSeason;
    private long maintenanceExpenseThisSeason;
    private long wagesExpenseThisSeason;
    private long transferIncomeThisSeason;
    private long transferExpenseThisSeason;
    private long cashInjectionIncomeThisSeason;

    private long stadiumIncomeLastSeason;
    private long sponsorIncomeLastSeason;
    private long tvMoneyIncomeLastSeason;
    private long maintenanceExpenseLastSeason;
    private long wagesExpenseLastSeason;
    private long transferIncomeLastSeason;
    private long transferExpenseLastSeason;
    private long cashInjectionIncomeLastSeason;

    private long prizeMoneyIncomeThisSeason;
    private long prizeMoneyIncomeLastSeason;

    private long stadiumIncomeToday;
    private long sponsorIncomeToday;
    private long tvMoneyIncomeToday;
    private long maintenanceExpenseToday;
    private long wagesExpenseToday;
    private long transferIncomeToday;
    private long transferExpenseToday;
    private long cashInjectionIncomeToday;

    private long stadiumIncomeYesterday;
    private long sponsorIncomeYesterday;
    private long tvMoneyIncomeYesterday;
    private long maintenanceExpenseYesterday;
    private long wagesExpenseYesterday;
    private long transferIncomeYesterday;
    private long transferExpenseYesterday;
    private long cashInjectionIncomeYesterday;


    private long prizeMoneyIncomeToday;
    private long prizeMoneyIncomeYesterday;

    /// <summary>
    /// Used for period totals at or below zero, so a total of exactly zero also shows in this
    /// colour.
    /// </summary>
    private Color32 NegativeColor = new Color32(216, 43, 43, 255);
    private Color32 PositiveColor = new Color32(71, 229, 8, 255);

    [Header("Windows")]
    public GameObject finances;
    /// <summary>
    /// Holds the last successful response. It is only read inside OnFinancesDataSuccess, while the
    /// long fields are filled.
    /// </summary>
    private JObject financesData;
    public ScrollRect financeScroller;

    [Header("FinanceButtons")]
    public MainButton expenseButton;
    public Sprite closeIcon;
    public Sprite openIcon;
    public GameObject expensesIcon;

    [Header("ExpansionObjects")]
    public GameObject incomeObjectButton;
    public GameObject expenseObjectButton;
    public GameObject backgroundObject;
    public GameObject incomeExpandedObject;
    public GameObject expenseExpandedObject;
    public GameObject totalObject;
    public GameObject currentBalanceObject;
    public GameObject frameBackground;
    public GameObject moneyIcon;
    /// <summary>
    /// Records whether the expense breakdown is open. ExpandExpense flips it, and it decides
    /// whether the next tap expands or collapses the breakdown.
    /// </summary>
    private bool incomeExpanded = false;
    private bool expenseExpanded = false;

    public GameObject financeContentObject;
    public GameObject financeHolderObject;

    public override string GetSlideName()
    {
        return ScriptLocalization.Get("Clubs/Finances/Finances");
    }

    /// <summary>
    /// The button handlers are assigned with = rather than added with +=, so enabling the slide
    /// several times replaces the handlers instead of stacking them.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        expenseButton.ButtonClick = () => { ExpandExpense(); };
        buttonMoneyInjection.ButtonClick = () => { ConfigManager.Instance.modalConfig.PopCashInjection(); };

        // Starts the request before the entry animation. The figures arrive later through
        // OnFinancesDataSuccess, and the loading overlay covers the panel until then.
        LoadData();
        // The finances object needs a CanvasGroup. It starts fully transparent and 150 units to
        // the left, and both values tween back to alpha 1 and x 0 over 0.2 seconds, so it fades in
        // while sliding right.
        finances.GetComponent<CanvasGroup>().alpha = 0f;
        finances.transform.localPosition = new Vector2(-150f, finances.transform.localPosition.y);

        LeanTween.alphaCanvas(finances.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCirc);
        LeanTween.moveLocalX(finances, 0f, 0.2f);

    }

    /// <summary>
    /// Each time the slide is shown, the figures are fetched again, so they reflect any change made
    /// since the last visit, such as a cash injection.
    /// </summary>
    protected override void OnShow() {

        LoadData();
    }

    /// <summary>
    /// Sends an empty form to the club/get-finances endpoint. The overlay shown here is hidden only
    /// in OnFinancesDataSuccess, and no failure callback is given here.
    /// </summary>
    private void LoadData() {

        ShowLoadingOverlay(true);
        Dictionary<string, string> dict = new Dictionary<string, string>();
        APICallManager.Instance.Post(dict, "club/get-finances", OnFinancesDataSuccess, null);
    }

    /// <summary>
    /// Reads every figure from data.finances, under the four sub-objects season, last_season, today
    /// and yesterday. Each of these must hold stadium, sponsor, tv_money, maintenance, wages,
    /// prize_money, cash_injections and transfer.in and transfer.out. If any key is missing, the
    /// ToObject call on that path fails partway, and the fields read before it keep their new
    /// values.
    /// </summary>
    private void OnFinancesDataSuccess(JObject data)
    {
        HideLoadingOverlay();

        // A response without a data node is ignored. The overlay is already hidden, and the
        // earlier figures stay on screen.
        if (data["data"] != null)
        {
            financesData = data;

            stadiumIncomeThisSeason = financesData["data"]["finances"]["season"]["stadium"].ToObject<long>();
            sponsorIncomeThisSeason = financesData["data"]["finances"]["season"]["sponsor"].ToObject<long>();
            tvMoneyIncomeThisSeason = financesData["data"]["finances"]["season"]["tv_money"].ToObject<long>();
            maintenanceExpenseThisSeason = financesData["data"]["finances"]["season"]["maintenance"].ToObject<long>();
            wagesExpenseThisSeason = financesData["data"]["finances"]["season"]["wages"].ToObject<long>();
            // Transfer "out" counts as income and transfer "in" counts as an expense. The same
            // mapping is used in all four periods below.
            transferIncomeThisSeason = financesData["data"]["finances"]["season"]["transfer"]["out"].ToObject<long>();
            transferExpenseThisSeason = financesData["data"]["finances"]["season"]["transfer"]["in"].ToObject<long>();
            cashInjectionIncomeThisSeason = financesData["data"]["finances"]["season"]["cash_injections"].ToObject<long>();

            stadiumIncomeLastSeason = financesData["data"]["finances"]["last_season"]["stadium"].ToObject<long>();
            sponsorIncomeLastSeason = financesData["data"]["finances"]["last_season"]["sponsor"].ToObject<long>();
            tvMoneyIncomeLastSeason = financesData["data"]["finances"]["last_season"]["tv_money"].ToObject<long>();
            maintenanceExpenseLastSeason = financesData["data"]["finances"]["last_season"]["maintenance"].ToObject<long>();
            wagesExpenseLastSeason = financesData["data"]["finances"]["last_season"]["wages"].ToObject<long>();
            transferIncomeLastSeason = financesData["data"]["finances"]["last_season"]["transfer"]["out"].ToObject<long>();
            transferExpenseLastSeason = financesData["data"]["finances"]["last_season"]["transfer"]["in"].ToObject<long>();
            cashInjectionIncomeLastSeason = financesData["data"]["finances"]["last_season"]["cash_injections"].ToObject<long>();

            prizeMoneyIncomeThisSeason = financesData["data"]["finances"]["season"]["prize_money"].ToObject<long>();
            prizeMoneyIncomeLastSeason = financesData["data"]["finances"]["last_season"]["prize_money"].ToObject<long>();

            stadiumIncomeToday = financesData["data"]["finances"]["today"]["stadium"].ToObject<long>();
            sponsorIncomeToday = financesData["data"]["finances"]["today"]["sponsor"].ToObject<long>();
            tvMoneyIncomeToday = financesData["data"]["finances"]["today"]["tv_money"].ToObject<long>();
            maintenanceExpenseToday = financesData["data"]["finances"]["today"]["maintenance"].ToObject<long>();
            wagesExpenseToday = financesData["data"]["finances"]["today"]["wages"].ToObject<long>();
            transferIncomeToday = financesData["data"]["finances"]["today"]["transfer"]["out"].ToObject<long>();
            transferExpenseToday = financesData["data"]["finances"]["today"]["transfer"]["in"].ToObject<long>();
            cashInjectionIncomeToday = financesData["data"]["finances"]["today"]["cash_injections"].ToObject<long>();

            stadiumIncomeYesterday = financesData["data"]["finances"]["yesterday"]["stadium"].ToObject<long>();
            sponsorIncomeYesterday = financesData["data"]["finances"]["yesterday"]["sponsor"].ToObject<long>();
            tvMoneyIncomeYesterday = financesData["data"]["finances"]["yesterday"]["tv_money"].ToObject<long>();
            maintenanceExpenseYesterday = financesData["data"]["finances"]["yesterday"]["maintenance"].ToObject<long>();
            wagesExpenseYesterday = financesData["data"]["finances"]["yesterday"]["wages"].ToObject<long>();
            transferIncomeYesterday = financesData["data"]["finances"]["yesterday"]["transfer"]["out"].ToObject<long>();
            transferExpenseYesterday = financesData["data"]["finances"]["yesterday"]["transfer"]["in"].ToObject<long>();
            cashInjectionIncomeYesterday = financesData["data"]["finances"]["yesterday"]["cash_injections"].ToObject<long>();


            prizeMoneyIncomeToday = financesData["data"]["finances"]["today"]["prize_money"].ToObject<long>();
            prizeMoneyIncomeYesterday = financesData["data"]["finances"]["yesterday"]["prize_money"].ToObject<long>();
            // After every successful load the panel shows the daily view, whatever view was open
            // before, and the toggle flag is reset to match.
            SetDailyValues();

            // The balance comes from DataManager's cached cash value, not from this response. It
            // is set after the daily figures are drawn.
            currentBalance.text = ConvertToCurrency(DataManager.Instance.CASH);
        }
    }

    /// <summary>
    /// Draws the season view into the shared labels. It sums six income sources and three expenses
    /// for each season, shows expenses as a negative number, and colours each total by its sign.
    /// For example, income 500 with expenses 300 shows "-300" for expenses and a total of 200 in
    /// PositiveColor.
    /// </summary>
    private void SetSeasonValues() {
        headerForCurrentPeriod.text = I2.Loc.ScriptLocalization.Get("Clubs/This season");
        headerForLastPeriod.text = I2.Loc.ScriptLocalization.Get("Clubs/Last season");

        //This season

        long seasonIncome =
            stadiumIncomeThisSeason +
            sponsorIncomeThisSeason +
            prizeMoneyIncomeThisSeason +
            tvMoneyIncomeThisSeason +
            transferIncomeThisSeason +
            cashInjectionIncomeThisSeason;

        // The expense sum is negated here, so the total on the next lines is a plain addition of
        // income and this negative value.
        long seasonExpense = 
            - (maintenanceExpenseThisSeason +
            wagesExpenseThisSeason +
            transferExpenseThisSeason);

        thisSeasonIncome.text = ConvertToCurrency(seasonIncome);
        thisSeasonExpenses.text = ConvertToCurrency(seasonExpense);

        long seasonTotal = seasonIncome + seasonExpense;
        // Totals at or below zero get NegativeColor. Only the total labels are recoloured, and the
        // income and expense labels keep their own colour.
        if (seasonTotal <= 0)
        {
            thisSeasonTotal.color = NegativeColor;
        }
        else
        {
            thisSeasonTotal.color = PositiveColor;
        }
        thisSeasonTotal.text = ConvertToCurrency(seasonTotal);

        //Last season
        long lastSeasonIncomeVal =
            stadiumIncomeLastSeason +
            sponsorIncomeLastSeason +
            prizeMoneyIncomeLastSeason +
            tvMoneyIncomeLastSeason +
            transferIncomeLastSeason +
            cashInjectionIncomeLastSeason;

        long lastSeasonExpenseVal = -(
            maintenanceExpenseLastSeason +
            wagesExpenseLastSeason +
            transferExpenseLastSeason);

        lastSeasonIncome.text = ConvertToCurrency(lastSeasonIncomeVal);
        lastSeasonExpenses.text = ConvertToCurrency(lastSeasonExpenseVal);

        long lastSeasonTotalVal = lastSeasonIncomeVal + lastSeasonExpenseVal;
        if (lastSeasonTotalVal <= 0)
        {
            lastSeasonTotal.color = NegativeColor;
        }else
        {
            lastSeasonTotal.color = PositiveColor;
        }
        lastSeasonTotal.text = ConvertToCurrency(lastSeasonTotalVal);

        // The per-source rows reuse the "ThisSeason" and "LastSeason" label names for whichever
        // period is being shown.
        stadiumIncomeThisSeasonText.text = ConvertToCurrency(stadiumIncomeThisSeason);
        stadiumIncomeLastSeasonText.text = ConvertToCurrency(stadiumIncomeLastSeason);
        sponsorIncomeThisSeasonText.text = ConvertToCurrency(sponsorIncomeThisSeason);
        sponsorIncomeLastSeasonText.text = ConvertToCurrency(sponsorIncomeLastSeason);
        tvMoneyIncomeThisSeasonText.text = ConvertToCurrency(tvMoneyIncomeThisSeason);
        tvMoneyIncomeLastSeasonText.text = ConvertToCurrency(tvMoneyIncomeLastSeason);
        prizeIncomeThisSeasonText.text = ConvertToCurrency(prizeMoneyIncomeThisSeason);
        prizeIncomeLastSeasonText.text = ConvertToCurrency(prizeMoneyIncomeLastSeason);
        transferIncomeThisSeasonText.text = ConvertToCurrency(transferIncomeThisSeason);
        transferIncomeLastSeasonText.text = ConvertToCurrency(transferIncomeLastSeason);
        cashInjectionThisSeasonText.text = ConvertToCurrency(cashInjectionIncomeThisSeason);
        cashInjectionLastSeasonText.text = ConvertToCurrency(cashInjectionIncomeLastSeason);

        // Each expense row is negated before formatting, so it reads as a negative amount, for
        // example a maintenance value of 80 shows as "-80".
        maintenanceExpenseThisSeasonText.text = ConvertToCurrency(-maintenanceExpenseThisSeason);
        maintenanceExpenseLastSeasonText.text = ConvertToCurrency(-maintenanceExpenseLastSeason);
        wagesExpenseThisSeasonText.text = ConvertToCurrency(-wagesExpenseThisSeason);
        wagesExpenseLastSeasonText.text = ConvertToCurrency(-wagesExpenseLastSeason);
        transferExpenseThisSeasonText.text = ConvertToCurrency(-transferExpenseThisSeason);
        transferEepxenseLastSeasonText.text = ConvertToCurrency(-transferExpenseLastSeason);
    }

    /// <summary>
    /// Mirrors SetSeasonValues using the today and yesterday fields, with the same sums, signs and
    /// colour rule. It also sets periodSeasonBool to false itself, because OnFinancesDataSuccess
    /// calls it directly rather than through PeriodToggle.
    /// </summary>
    private void SetDailyValues() {
        periodSeasonBool = false;
        // The headers are swapped to "today" and "yesterday" localisation keys, because the labels
        // below are the same ones the season view uses.
        headerForCurrentPeriod.text = I2.Loc.ScriptLocalization.Get("Misc/Time/Today");
        headerForLastPeriod.text = I2.Loc.ScriptLocalization.Get("Misc/Time/Yesterday");

        //Today
        long todayIncomeVal = 
            stadiumIncomeToday +
            sponsorIncomeToday +
            prizeMoneyIncomeToday +
            tvMoneyIncomeToday +
            transferIncomeToday +
            cashInjectionIncomeToday;

        long todayExpenseVal = 
            -(maintenanceExpenseToday +
            wagesExpenseToday +
            transferExpenseToday);

        thisSeasonIncome.text = ConvertToCurrency(todayIncomeVal);
        thisSeasonExpenses.text = ConvertToCurrency(todayExpenseVal);
        thisSeasonTotal.text = ConvertToCurrency(todayIncomeVal + todayExpenseVal);

        long todayTotalVal = todayIncomeVal + todayExpenseVal;
        if (todayTotalVal <= 0)
        {
            thisSeasonTotal.color = NegativeColor;
        }
        else
        {
            thisSeasonTotal.color = PositiveColor;
        }
        thisSeasonTotal.text = ConvertToCurrency(todayTotalVal);

        //Yesturday
        long yesterdayIncomeVal =
            stadiumIncomeYesterday +
            sponsorIncomeYesterday +
            prizeMoneyIncomeYesterday +
            tvMoneyIncomeYesterday +
            transferIncomeYesterday +
            cashInjectionIncomeYesterday;

        // Yesterday's expense sum is negated in the same way as today's, so the total on the
        // following lines is income plus a negative number.
        long yesterdayExpenseVal =  
            -(maintenanceExpenseYesterday +
            wagesExpenseYesterday +
            transferExpenseYesterday);

        lastSeasonIncome.text = ConvertToCurrency(yesterdayIncomeVal);
        lastSeasonExpenses.text = ConvertToCurrency(yesterdayExpenseVal);


        long yesterdayTotalVal = yesterdayIncomeVal + yesterdayExpenseVal;
        if (yesterdayTotalVal <= 0)
        {
            lastSeasonTotal.color = NegativeColor;
        }
        else
        {
            lastSeasonTotal.color = PositiveColor;
        }
        lastSeasonTotal.text = ConvertToCurrency(yesterdayTotalVal);

        // Overwrites every per-source row that the season view may have filled, so no season
        // figure stays on screen in the daily view.
        stadiumIncomeThisSeasonText.text = ConvertToCurrency(stadiumIncomeToday);
        stadiumIncomeLastSeasonText.text = ConvertToCurrency(stadiumIncomeYesterday);
        sponsorIncomeThisSeasonText.text = ConvertToCurrency(sponsorIncomeToday);
        sponsorIncomeLastSeasonText.text = ConvertToCurrency(sponsorIncomeYesterday);
        tvMoneyIncomeThisSeasonText.text = ConvertToCurrency(tvMoneyIncomeToday);
        tvMoneyIncomeLastSeasonText.text = ConvertToCurrency(tvMoneyIncomeYesterday);
        prizeIncomeThisSeasonText.text = ConvertToCurrency(prizeMoneyIncomeToday);
        prizeIncomeLastSeasonText.text = ConvertToCurrency(prizeMoneyIncomeYesterday);
        transferIncomeThisSeasonText.text = ConvertToCurrency(transferIncomeToday);
        transferIncomeLastSeasonText.text = ConvertToCurrency(transferIncomeYesterday);
        cashInjectionThisSeasonText.text = ConvertToCurrency(cashInjectionIncomeToday);
        cashInjectionLastSeasonText.text = ConvertToCurrency(cashInjectionIncomeYesterday);

        maintenanceExpenseThisSeasonText.text = ConvertToCurrency(-maintenanceExpenseToday);
        maintenanceExpenseLastSeasonText.text = ConvertToCurrency(-maintenanceExpenseYesterday);
        wagesExpenseThisSeasonText.text = ConvertToCurrency(-wagesExpenseToday);
        wagesExpenseLastSeasonText.text = ConvertToCurrency(-wagesExpenseYesterday);
        transferExpenseThisSeasonText.text = ConvertToCurrency(-(transferExpenseToday));
        transferEepxenseLastSeasonText.text = ConvertToCurrency(-transferExpenseYesterday);
    }

    /// <summary>
    /// Bound to the toggle control. It draws the other view and mirrors toggleImage horizontally,
    /// using scale x -1 for the season view and 1 for the daily view. The y scale is copied from
    /// periodToggle rather than from toggleImage.
    /// </summary>
    public void PeriodToggle() {
        if (periodSeasonBool == false)
        {
            SetSeasonValues();
            toggleImage.transform.localScale = new Vector2(-1, periodToggle.transform.localScale.y);
            periodSeasonBool = true;
        }
        else if (periodSeasonBool == true)
        {
            SetDailyValues();
            toggleImage.transform.localScale = new Vector2(1, periodToggle.transform.localScale.y);
            periodSeasonBool = false;
        }
    }

    public void ExpandIncome() { 
        
    
    }

    /// <summary>
    /// Used as the per-frame callback of LeanTween.value. It sets the content height to the tweened
    /// value and keeps the width, which lets the scroll area grow or shrink with the expense
    /// breakdown.
    /// </summary>
    public void ExtendContentObjectMin(float val) {
        financeContentObject.GetComponent<RectTransform>().sizeDelta = new Vector2(financeContentObject.GetComponent<RectTransform>().sizeDelta.x, val - 0);
    }

    /// <summary>
    /// Does the same as ExtendContentObjectMin, setting the content height to the given value and
    /// keeping the width.
    /// </summary>
    public void ExtendContentObjectMax(float val)
    {
        financeContentObject.GetComponent<RectTransform>().sizeDelta = new Vector2(financeContentObject.GetComponent<RectTransform>().sizeDelta.x, val + 0);
    }

    /// <summary>
    /// Also a LeanTween.value callback. It sets the bottom offset of the frame background, so a
    /// lower value stretches the frame further downward.
    /// </summary>
    public void ExtendBackground(float val)
    {
        frameBackground.GetComponent<RectTransform>().offsetMin = new Vector2(frameBackground.GetComponent<RectTransform>().offsetMin.x, val - 0);
    }

    /// <summary>
    /// Hides the expanded income section.
    /// </summary>
    public void DisableIncome() {
        incomeExpandedObject.SetActive(false);
    }

    public void ShrinkIncome() {
    }

    /// <summary>
    /// Opens the expense breakdown, or closes it if it is already open. Both directions run
    /// 0.2-second tweens.
    /// </summary>
    public void ExpandExpense() {
        // Every move here is computed from the current position, so a second tap during a running
        // tween would start from a midway point and leave objects shifted. Ignoring taps while
        // totalObject or frameBackground is animating avoids this.
        if (LeanTween.isTweening(totalObject) || LeanTween.isTweening(frameBackground))
        {
            return;
        }
        if (expenseExpanded == false)
        {
            // Scrolling is turned on only while a section is expanded, because the content is then
            // taller than the view.
            financeScroller.enabled = true;
            expenseExpanded = true;
            // The breakdown must be active before its CanvasGroup alpha is tweened, or the fade-in
            // would not be visible.
            expenseExpandedObject.SetActive(true);

            expensesIcon.GetComponent<UnityEngine.UI.Image>().sprite = closeIcon;

            // The total, balance and money icon each move down 120 units to make room for the
            // breakdown. ShrinkExpense moves them back up by the same 120 units.
            LeanTween.moveLocalY(totalObject, totalObject.transform.localPosition.y - 120f, 0.2f).setEase(LeanTweenType.easeInCubic);
            LeanTween.moveLocalY(currentBalanceObject, currentBalanceObject.transform.localPosition.y - 120f, 0.2f).setEase(LeanTweenType.easeInCubic);
            LeanTween.moveLocalY(moneyIcon, moneyIcon.transform.localPosition.y - 120f, 0.2f).setEase(LeanTweenType.easeInCubic);
            LeanTween.alphaCanvas(expenseExpandedObject.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCubic);


            // The frame's bottom edge is lowered by 117.25 units and the content height is raised
            // by the same amount. ShrinkExpense reverses both with the opposite sign, so repeated
            // open and close cycles return to the starting size.
            LeanTween.value(frameBackground, ExtendBackground, frameBackground.GetComponent<RectTransform>().offsetMin.y,
frameBackground.GetComponent<RectTransform>().offsetMin.y - 117.25f, 0.2f).setEase(LeanTweenType.easeInCubic);
            LeanTween.value(financeContentObject, ExtendContentObjectMin,financeContentObject.GetComponent<RectTransform>().sizeDelta.y,
                financeContentObject.GetComponent<RectTransform>().sizeDelta.y + 117.25f, 0.2f).setEase(LeanTweenType.easeInCubic);

        }else
        {
            expenseExpanded = false;
            // The breakdown is collapsed first, and then the scroll area is reset only if the
            // income section is also closed.
            ShrinkExpense();
            if (incomeExpanded == false)
            {
                financeScroller.enabled = false;
                // Snaps the content back to local y 360 over 0.2 seconds, so the list is not left
                // scrolled to a point that no longer exists once it shrinks.
                LeanTween.moveLocalY(financeContentObject, 360, 0.2f).setEase(LeanTweenType.easeInCubic);
                
            }
        }

    }

    /// <summary>
    /// Reverses each movement and size change made when the breakdown opened, using the same 120
    /// and 117.25 amounts. It also restores the open icon.
    /// </summary>
    public void ShrinkExpense()
    {
        expensesIcon.GetComponent<UnityEngine.UI.Image>().sprite = openIcon;
        LeanTween.moveLocalY(totalObject, totalObject.transform.localPosition.y + 120f, 0.2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(currentBalanceObject, currentBalanceObject.transform.localPosition.y + 120f, 0.2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.moveLocalY(moneyIcon, moneyIcon.transform.localPosition.y + 120f, 0.2f).setEase(LeanTweenType.easeInCubic);
        // The fade-out is shorter than the 0.2-second moves. When it completes it calls
        // DisableExpense, so the breakdown is hidden only after it has turned transparent.
        LeanTween.alphaCanvas(expenseExpandedObject.GetComponent<CanvasGroup>(), 0f, 0.125f).setEase(LeanTweenType.easeInCubic).setOnComplete(DisableExpense);

        LeanTween.value(frameBackground, ExtendBackground, frameBackground.GetComponent<RectTransform>().offsetMin.y,
frameBackground.GetComponent<RectTransform>().offsetMin.y + 117.25f, 0.2f).setEase(LeanTweenType.easeInCubic);
        LeanTween.value(financeContentObject, ExtendContentObjectMin, financeContentObject.GetComponent<RectTransform>().sizeDelta.y,
            financeContentObject.GetComponent<RectTransform>().sizeDelta.y - 117.25f, 0.2f).setEase(LeanTweenType.easeInCubic);
    }

    /// <summary>
    /// Called when the fade-out tween completes, and hides the expense breakdown.
    /// </summary>
    public void DisableExpense() {
        expenseExpandedObject.SetActive(false);
    }

    //Converting to currency
    private string ConvertToCurrency(long inputValue) {
        // Formats the value with the current culture's currency pattern and no decimal places. The
        // regular expression then strips every character except digits, dots and commas, which
        // removes the currency symbol and any sign or brackets the culture uses. The minus sign is
        // then added back on its own. For example, -1234567 under a culture that groups thousands
        // with commas becomes "-1,234,567", and 0 becomes "0".
        string currencyString = inputValue.ToString("C0");
        if (inputValue < 0)
        {
            return currencyString = "-" + System.Text.RegularExpressions.Regex.Replace(currencyString, "[^0-9.,]", string.Empty);
        }
        return currencyString = System.Text.RegularExpressions.Regex.Replace(currencyString, "[^0-9.,]", string.Empty);
    }
}
