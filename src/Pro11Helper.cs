using System;
using System.Globalization;
using I2.Loc;
using Privelia;
using TMPro;
using UnityEngine;

/// <summary>
/// Game-wide helpers: times and dates from the server's Unix seconds, rarity and player type
/// texts, tournament headers, transfer price drops, and the small tweens (button press, shakes)
/// and re-parenting into the top view that many views share.
/// </summary>
public static class Pro11Helper
{
    public enum TimeConvertOptionsEnum
    {
        /// <summary>"05 Mar 19"</summary>
        DateMonthAbbrYearAbbar,
        /// <summary>"5 Mar 2019"</summary>
        DateMonthAbbrYear,
        /// <summary>"5"</summary>
        DayNumber,
        /// <summary>"Mar"</summary>
        MonthAbbrOnly,
        /// <summary>"14:05 05/03/2019"</summary>
        HourMinuteDateMonthYear
    }

    /// <summary>
    /// The achievement types, numbered as their icons in IconsConfig.achievements (index 1 is not
    /// used; locked is the last icon).
    /// </summary>
    public enum AchievementIndex
    {
        fairplay = 0,
        tikitaka = 2,
        safesecure,
        ibracadabra,
        hattrickhero,
        uprising,
        easypeasy,
        fergietime,
        stonecold,
        giantkiller,
        champion,
        mvp,
        goldenboot,
        knockoutking,
        bigear,
        clough,
        steaua,
        treble,
        catenaccio,
        buffon,
        comebackkid,
        golazo,
        totti,
        dynasty,
        majestic,
        alien,
        locked
    }

    /// <summary>
    /// Quest types that have a text; non_existing marks a quest type the game has no text for,
    /// which the manager hub leaves out. Each name is the server's quest "type" and the last part
    /// of its text's term, "Game/Quests/&lt;type&gt;".
    /// </summary>
    public enum I2LConversionTypes
    {
        non_existing,
        play_matches,
        win_matches,
        win_league_matches,
        win_cup_matches,
        play_friendlies,
        score_goals,
        keep_clean_sheets,
        train_players,
        buy_players,
        sell_players,
        youth_pulls,
        use_boosters
    }

    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static long NowUnixSeconds()
    {
        return (long)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
    }

    /// <summary>
    /// Seconds from now until the given Unix time: positive for a time still to come (an expiry),
    /// negative for one past (a creation date), so callers take Mathf.Abs for an age.
    /// </summary>
    public static long TimeDifferenceDates(long unixSeconds)
    {
        return unixSeconds - NowUnixSeconds();
    }

    /// <summary>
    /// Whole days from the given Unix time until now, e.g. 5 for a club created five and a half
    /// days ago. With calendarDays the local calendar dates are compared instead, so a club made
    /// late yesterday is already 1 day old this morning.
    /// </summary>
    public static int TimeDifferenceTwoDates(long unixSeconds, bool calendarDays = false)
    {
        if (calendarDays)
        {
            DateTime then = UnixEpoch.AddSeconds(unixSeconds).ToLocalTime().Date;
            return (int)(DateTime.Now.Date - then).TotalDays;
        }
        return (int)((NowUnixSeconds() - unixSeconds) / 86400);
    }

    /// <summary>
    /// A countdown as hours, minutes and seconds, e.g. 3725 gives "01:02:05" and 90000 gives
    /// "25:00:00"; a negative time shows as "00:00:00".
    /// </summary>
    public static string SecondsToHours(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long hours = seconds / 3600;
        long minutes = (seconds % 3600) / 60;
        long secs = seconds % 60;
        return hours.ToString("00") + ":" + minutes.ToString("00") + ":" + secs.ToString("00");
    }

    /// <summary>
    /// Seconds until the next midnight (UTC), when the daily searches and quests renew.
    /// </summary>
    public static long TimeUntilEndOfToday()
    {
        DateTime now = DateTime.UtcNow;
        return (long)(now.Date.AddDays(1) - now).TotalSeconds;
    }

    /// <summary>
    /// A Unix time as a local date text in the chosen form; month names are the English
    /// abbreviations. upperCase gives "MAR" for a calendar icon.
    /// </summary>
    public static string TimeConverter(long unixSeconds, TimeConvertOptionsEnum option, bool upperCase = false)
    {
        DateTime time = UnixEpoch.AddSeconds(unixSeconds).ToLocalTime();
        string format;
        switch (option)
        {
            case TimeConvertOptionsEnum.DateMonthAbbrYearAbbar:
                format = "dd MMM yy";
                break;
            case TimeConvertOptionsEnum.DateMonthAbbrYear:
                format = "d MMM yyyy";
                break;
            case TimeConvertOptionsEnum.DayNumber:
                format = "%d";
                break;
            case TimeConvertOptionsEnum.MonthAbbrOnly:
                format = "MMM";
                break;
            default:
                format = "HH:mm dd/MM/yyyy";
                break;
        }
        string text = time.ToString(format, CultureInfo.InvariantCulture);
        return upperCase ? text.ToUpperInvariant() : text;
    }

    /// <summary>
    /// The localized name of rarity 0 (common) to 6 (mythical); other values have no name.
    /// </summary>
    public static string GetPlayerRarityName(int rarity)
    {
        switch (rarity)
        {
            case 0: return ScriptLocalization.Get("Players/Rarity/Common");
            case 1: return ScriptLocalization.Get("Players/Rarity/Uncommon");
            case 2: return ScriptLocalization.Get("Players/Rarity/Rare");
            case 3: return ScriptLocalization.Get("Players/Rarity/SuperRare");
            case 4: return ScriptLocalization.Get("Players/Rarity/Epic");
            case 5: return ScriptLocalization.Get("Players/Rarity/Legendary");
            case 6: return ScriptLocalization.Get("Players/Rarity/Mythical");
            default: return string.Empty;
        }
    }

    /// <summary>
    /// The localization key of a player type (Player.PlayerType, 0 to 17), e.g. 4 gives
    /// "Players/Types/powerful_defender".
    /// </summary>
    public static string GetPlayerTypeI2LKey(int playerType)
    {
        return "Players/Types/" + ((Player.PlayerType)playerType).ToString();
    }

    /// <summary>
    /// The achievement type named in an inbox message: the type name itself ("Tikitaka" gives
    /// "tikitaka") or its AchievementIndex number.
    /// </summary>
    public static string AchievementConverter(string achievementToken)
    {
        string token = (achievementToken ?? string.Empty).Trim();
        int index;
        if (int.TryParse(token, out index) && Enum.IsDefined(typeof(AchievementIndex), index))
        {
            return ((AchievementIndex)index).ToString();
        }
        return token.ToLowerInvariant();
    }

    /// <summary>
    /// The champions league round, as the cup status counts it: 1 final, 2 semi final, 3 quarter
    /// final, 4 round of 16; 0 (no round yet) or 5 is the group stage, followed by the group
    /// letter when the match has one.
    /// </summary>
    public static string SetChampionsLeagueHeader(string intCup, int cupRound)
    {
        switch (cupRound)
        {
            case 1: return ScriptLocalization.Get("Tournaments/RoundNames/Final");
            case 2: return ScriptLocalization.Get("Tournaments/RoundNames/SemiFinal");
            case 3: return ScriptLocalization.Get("Tournaments/RoundNames/QuarterFinal");
            case 4: return ScriptLocalization.Get("Tournaments/RoundNames/Roundof16");
        }

        string header = ScriptLocalization.Get("Tournaments/RoundNames/Group Stage");
        string group = (intCup ?? string.Empty).Trim();
        if (group.Length == 1 && char.IsLetter(group[0]))
        {
            header += " - " + ScriptLocalization.Get("Tournaments/Group") + " " + group.ToUpperInvariant();
        }
        return header;
    }

    /// <summary>
    /// A cup round named by the server ("final", "semi_final", "quarter_final", "round_of_16",
    /// "round_of_32", "round_3"...) as its localized name; an unknown name is looked up as is
    /// under Tournaments/RoundNames.
    /// </summary>
    public static string SetCupRoundHeader(string roundName)
    {
        string name = (roundName ?? string.Empty).Trim();
        string key = name.Replace("_", string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty).ToLowerInvariant();
        switch (key)
        {
            case "final": return ScriptLocalization.Get("Tournaments/RoundNames/Final");
            case "semifinal": return ScriptLocalization.Get("Tournaments/RoundNames/SemiFinal");
            case "quarterfinal": return ScriptLocalization.Get("Tournaments/RoundNames/QuarterFinal");
            case "roundof16": return ScriptLocalization.Get("Tournaments/RoundNames/Roundof16");
            case "roundof32": return ScriptLocalization.Get("Tournaments/RoundNames/Roundof32");
        }
        int roundNumber;
        if (key.StartsWith("round") && int.TryParse(key.Substring(5), out roundNumber))
        {
            return ScriptLocalization.Get("Tournaments/RoundNames/Round") + " " + roundNumber;
        }
        return ScriptLocalization.Get("Tournaments/RoundNames/" + name);
    }

    /// <summary>
    /// How much a listed player's price has dropped over the elapsed seconds: drop_per_second
    /// for each second, never below the minimum price. 0 when there is no drop.
    /// </summary>
    public static long AmountPlayePriceHasBeenReduced(float secondsElapsed, Player.Transfer transfer)
    {
        if (transfer == null || secondsElapsed <= 0f || transfer.drop_per_second <= 0)
        {
            return 0;
        }
        long drop = (long)(transfer.drop_per_second * secondsElapsed);
        long room = transfer.price - transfer.min_price;
        if (room <= 0)
        {
            return 0;
        }
        return Math.Min(drop, room);
    }

    /// <summary>
    /// Shows a price drop: the price label (the object's text, or the first text below it) gets
    /// the new price, and shakeTarget (or the label) jolts sideways by shakeDistance and settles
    /// back over duration seconds.
    /// </summary>
    public static void ShakeIt(long amountReduced, long priceBefore, GameObject priceObject, int shakeDistance, float duration = 0.5f, Transform shakeTarget = null)
    {
        if (priceObject == null)
        {
            return;
        }
        TextMeshProUGUI label = priceObject.GetComponent<TextMeshProUGUI>();
        if (label == null)
        {
            label = priceObject.GetComponentInChildren<TextMeshProUGUI>();
        }
        if (label != null)
        {
            label.text = "<sprite=3>" + UtilityFunctions.CashToString(priceBefore - amountReduced);
        }

        GameObject target = shakeTarget != null ? shakeTarget.gameObject : priceObject;
        Vector3 restPosition = target.transform.localPosition;
        LeanTween.moveLocalX(target, restPosition.x + shakeDistance, duration).setEase(LeanTweenType.punch).setOnComplete(() =>
        {
            target.transform.localPosition = restPosition;
        });
    }

    /// <summary>
    /// Shakes the object (the camera, or a panel) and puts it back where it was. strength is in
    /// the object's own units: world units for a camera, canvas units for a panel.
    /// </summary>
    public static void ScreenShake(GameObject target, float strength = 10f)
    {
        if (target == null)
        {
            return;
        }
        Vector3 restPosition = target.transform.localPosition;
        LeanTween.moveLocalX(target, restPosition.x + strength, 0.4f).setEase(LeanTweenType.punch);
        LeanTween.moveLocalY(target, restPosition.y + strength * 0.5f, 0.4f).setEase(LeanTweenType.punch).setOnComplete(() =>
        {
            target.transform.localPosition = restPosition;
        });
    }

    /// <summary>
    /// The press feedback of buttons and rows: shrinks a little while pressed and springs back to
    /// full size on release.
    /// </summary>
    public static void ButtonInteractTween(GameObject button, bool pressed)
    {
        if (button == null)
        {
            return;
        }
        LeanTween.cancel(button);
        if (pressed)
        {
            LeanTween.scale(button, Vector3.one * 0.95f, 0.1f).setEase(LeanTweenType.easeOutQuad);
        }
        else
        {
            LeanTween.scale(button, Vector3.one, 0.2f).setEase(LeanTweenType.easeOutBack);
        }
    }

    public static void CancelTweens(GameObject target)
    {
        if (target != null)
        {
            LeanTween.cancel(target);
        }
    }

    public static void CancelTweens(GameObject[] targets)
    {
        if (targets == null)
        {
            return;
        }
        foreach (GameObject target in targets)
        {
            CancelTweens(target);
        }
    }

    /// <summary>
    /// Moves the object into the top view (PageManager's top camera layer, above the pages) as
    /// its last child, so it shows over the page. worldPositionStays as in Transform.SetParent.
    /// </summary>
    public static void SetModalInTopView(this GameObject target, bool worldPositionStays = true)
    {
        if (target == null)
        {
            return;
        }
        target.transform.SetParent(PageManager.Instance.topCameraManager.transform, worldPositionStays);
        target.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Puts child under parent at the parent's origin and scale 1, e.g. a presenter spawned into
    /// its container.
    /// </summary>
    public static void SetParent(GameObject child, GameObject parent)
    {
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }
}
