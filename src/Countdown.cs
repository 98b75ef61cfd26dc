/*
 * Runs a countdown on a TextMeshPro label, advancing elapsed time each frame while running and
 * rendering the remaining time as a days/hours/minutes/seconds string. The fluent setters
 * configure the target seconds, the splitters and the surrounding text. Play, Pause and Reset
 * toggle the flag that Update checks. OnApplicationPause adds the wall-clock time spent suspended,
 * because Update does not run then.
 */
using System;
using TMPro;
using UnityEngine;

public class Countdown : MonoBehaviour
{
    [Header("Splitters")] public bool _splittersSet;
    public bool showOnlyDays;
    private bool _hitZero;
    private float _timeGoneBy;
    private float _secondsRemaining;
    private TextMeshProUGUI _timeText;
    private bool _running;


    public CountdownEvent OnCountdownEnd;
    public CountdownEvent OnCountdownUpdate;
    public float newTime;

    [Header("Time")] public float seconds = 1000;

    public string splitterDays = " ";
    public string splitterHours = ":";
    public string splitterMinutes = ":";
    public string splitterSeconds = string.Empty;

    [Header("Options")] public bool hideOnZero = true;
    public bool HideSeconds { get; set; }

    public string onZero = "We're done!";
    public bool showText = true;

    public bool LeadingZeros { get; set; }
    public bool LeadingZeroExceptOnDays { get; set; }

    private string _postText = string.Empty;
    private string _preText = string.Empty;

    private void Awake()
    {
        _timeText = GetComponent<TextMeshProUGUI>();
        _timeGoneBy = 0;

        // Unless _splittersSet was ticked in the inspector or set by SetSplitterText before Awake,
        // the serialized splitters are replaced, and the days splitter becomes the localized day
        // abbreviation plus a space.
        if (!_splittersSet)
        {
            splitterDays = I2.Loc.ScriptLocalization.Get("Misc/Time/days.abbr") + " ";
            splitterHours = ":";
            splitterMinutes = ":";
            splitterSeconds = string.Empty;
        }
    }

    private void Update()
    {
        if (!_running) return;

        newTime = _timeGoneBy + Time.deltaTime;

        // Fires only on crossing a whole-second boundary and passes elapsed time, not remaining
        // time: 2.9 plus a 0.2 delta gives 3.1, and floor 2 < 3 fires with 3.1.
        if (Mathf.Floor(_timeGoneBy) < Mathf.Floor(newTime))
            if (OnCountdownUpdate != null)
                OnCountdownUpdate.Invoke(newTime);

        _timeGoneBy = newTime;

        // The display and the end event are both inside this check, so without a TextMeshProUGUI
        // on the object OnCountdownEnd never fires.
        if (_timeText != null)
        {
            var secondsLeft = seconds - _timeGoneBy;

            if (showText) _timeText.text = _hitZero ? onZero : SecondsToTimeString(secondsLeft);

            // _hitZero is assigned only after this check, so OnCountdownEnd fires once, on the
            // first frame where remaining time is at or below zero.
            if (!_hitZero && secondsLeft <= 0)
                if (OnCountdownEnd != null)
                    OnCountdownEnd.Invoke(0);

            _hitZero = secondsLeft <= 0;
        }
    }

    public float GetTimePassed()
    {
        return newTime;
    }

    public Countdown Play()
    {
        _running = true;
        return this;
    }

    public Countdown Pause()
    {
        _running = false;
        return this;
    }

    public Countdown Reset()
    {
        Pause();
        _timeGoneBy = 0;
        return this;
    }

    public Countdown ResetSeconds(float seconds)
    {
        Reset();
        SetSeconds(seconds);

        return this;
    }

    public Countdown SetSeconds(float seconds)
    {
        this.seconds = seconds;
        return this;
    }

    public Countdown SetSplitterText(string days, string hours, string minutes, string seconds)
    {
        splitterDays = days;
        splitterHours = hours;
        splitterMinutes = minutes;
        splitterSeconds = seconds;
        _splittersSet = true;

        return this;
    }

    public Countdown SetPreText(string text)
    {
        _preText = text;
        return this;
    }

    public Countdown SetPostText(string text)
    {
        _postText = text;
        return this;
    }

    /// <summary>
    /// Subtracts the lower units before dividing: 3725 gives s 5, m 2, h 1 and d 0. With hideOnZero
    /// the days part is skipped, giving 1:2:5, or 01:02:05 with LeadingZeros. With hideOnZero set,
    /// values under one second or below zero produce no digits, leaving only the pre and post text.
    /// </summary>
    public string SecondsToTimeString(float sec)
    {
        var s = (int) Mathf.Floor(sec % 60);
        var m = (int) Mathf.Floor((sec - s) / 60 % 60);
        var h = (int) Mathf.Floor((sec - s - m * 60) / 3600 % 24);
        var d = (int) Mathf.Floor((sec - s - m * 60 - h * 3600) / 86400);

        var output = string.Empty;

        if (d > 0 || !hideOnZero)
            output += ((LeadingZeros && !LeadingZeroExceptOnDays)
                          ? d.ToString("00")
                          : d + string.Empty) +
                            splitterDays;

        if (d > 0 || h > 0 || !hideOnZero)
            output += ((LeadingZeros || LeadingZeroExceptOnDays)
                          ? h.ToString("00")
                          : h + string.Empty) + splitterHours;

        if (d > 0 || h > 0 || m > 0 || !hideOnZero)
            output += ((LeadingZeros || LeadingZeroExceptOnDays)
                          ? m.ToString("00")
                          : m + string.Empty) +
                            splitterMinutes;

        if (!HideSeconds)
            if (d > 0 || h > 0 || m > 0 || s > 0 || !hideOnZero)
                output += ((LeadingZeros || LeadingZeroExceptOnDays)
                              ? s.ToString("00")
                              : s + string.Empty) +
                                splitterSeconds;

        // For a full day or more, this discards the built string and shows only the day count with
        // the localized days word, ignoring the splitters and HideSeconds.
        if (showOnlyDays && sec >= 86400)
            output = (LeadingZeros ? d.ToString("00") : d + string.Empty) + " " +
                     I2.Loc.ScriptLocalization.Get("Misc/Time/days") +
                     string.Empty;

        return _preText + output + _postText;
    }

    public delegate void CountdownEvent(float seconds);

    private DateTime dateTimePause;

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // default(DateTime) marks that the timer was not running at suspension, so resuming
            // adds nothing. Otherwise a 90-second suspension adds 90 to the elapsed time.
            dateTimePause = _running ? DateTime.Now : default(DateTime);
        }
        else
        {
            if (!_running || dateTimePause == default(DateTime)) return;
            var diffToPause = DateTime.Now - dateTimePause;
            _timeGoneBy += (float)(diffToPause.TotalMilliseconds / 1000);
            dateTimePause = default(DateTime);
        }
    }
}
