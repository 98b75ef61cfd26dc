/*
 * Counts elapsed time upward from startFromSeconds on a legacy UI Text label and writes a
 * minutes-and-seconds string each running frame. Play, Pause and Reset drive the flag that Update
 * checks, and Reset also arms a one-frame skip. OnCountupUpdate is raised on each whole-second
 * boundary. JumpToNextMinute and the setters change the elapsed value or the formatting between
 * frames.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Countup : MonoBehaviour
{
    [Header("Time")] public float startFromSeconds;
    [Header("Splitters")] public bool _splittersSet;
    private bool _hitZero;
    private float _timeGoneBy;
    private Text _timeText;
    private bool _running;
    private bool _skipOneFrame;

    public bool HideSeconds = false;

    public Action<float> OnCountupUpdate;

    public string splitterDays = ":";
    public string splitterHours = ":";
    public string splitterMinutes = ":";
    public string splitterSeconds = string.Empty;

    [Header("Show elements options")]
    public bool ShowSecondsOnZero = false;
    public bool ShowMinutesOnZero = false;
    public bool ShowHoursOnZero = false;
    public bool ShowDaysOnZero = false;

    [Header("Options")] public bool hideOnZero = true;
    public bool LeadingZeros = true;

    private void Awake()
    {
        _timeText = GetComponent<Text>();
        _timeGoneBy = startFromSeconds;

        if (!_splittersSet)
        {
            splitterDays = " ";
            splitterHours = ":";
            splitterMinutes = ":";
            splitterSeconds = string.Empty;
        }
    }

    private void Update()
    {
        if (!_running) return;

        // After a Reset, the first running frame is dropped, so its delta is not added to the
        // freshly restored start value.
        if (_skipOneFrame)
        {
            _skipOneFrame = false;
            return;
        }

        var newGoneBy = _timeGoneBy + Time.deltaTime;
        var floor = Mathf.Floor(_timeGoneBy);
        _timeGoneBy = newGoneBy;

        // Compares whole seconds before and after this frame's delta: 4.95 plus 0.1 crosses into 5
        // and passes 5.05.
        if (Mathf.Floor(floor) < Mathf.Floor(newGoneBy))
            if (OnCountupUpdate != null)
                OnCountupUpdate(newGoneBy);

        if (_timeText != null)
        {
            _timeText.text = SecondsToTimeString(_timeGoneBy);
        }
    }

    public Countup Play()
    {
        _running = true;
        return this;
    }

    public Countup Pause()
    {
        _running = false;
        return this;
    }

    public Countup Reset()
    {
        Pause();
        _timeGoneBy = startFromSeconds;
        _skipOneFrame = true;
        return this;
    }

    /// <summary>
    /// The start is set before Reset so that Reset restores the new value. In the reverse order it
    /// would restore the old one. The timer stays paused until Play is called.
    /// </summary>
    public Countup ResetSeconds(float seconds)
    {
        SetStartFromSeconds(seconds);
        Reset();

        return this;
    }

    Countup SetStartFromSeconds(float seconds)
    {
        startFromSeconds = seconds;
        return this;
    }

    public Countup SetSplitterText(string days, string hours, string minutes, string seconds)
    {
        splitterDays = days;
        splitterHours = hours;
        splitterMinutes = minutes;
        splitterSeconds = seconds;
        _splittersSet = true;

        return this;
    }

    public Countup JumpToNextMinute()
    {
        // Always moves forward: both 125.3 and exactly 120 become 180. The label is written at
        // once, so a Text component must be present.
        _timeGoneBy = (Mathf.Floor(_timeGoneBy / 60) + 1) * 60;
        _timeText.text = SecondsToTimeString(_timeGoneBy);

        return this;
    }

    /// <summary>
    /// Only minutes and seconds are derived. Minutes are not wrapped, and hours and days stay zero,
    /// so 3725 becomes 62:05 with LeadingZeros and hideOnZero. Each ShowXOnZero flag forces its
    /// unit to appear even at zero; for example, ShowHoursOnZero turns 65 into 00:01:05.
    /// </summary>
    private string SecondsToTimeString(float sec)
    {
        var seconds = (int) Mathf.Floor(sec % 60);
        var minutes = (int) Mathf.Floor((sec - seconds) / 60);

        var hours = 0;
        var days = 0;


        var output = string.Empty;

        if (days > 0 || !hideOnZero || ShowDaysOnZero)
            output += (LeadingZeros
                          ? days
                                .ToString("00")
                          : days + string.Empty) +
                            splitterDays;

        if (days > 0 || hours > 0 || !hideOnZero || ShowHoursOnZero)
            output += (LeadingZeros
                          ? hours
                                .ToString("00")
                          : hours + string.Empty) +
                            splitterHours;

        if (days > 0 || hours > 0 || minutes > 0 || !hideOnZero || ShowMinutesOnZero)
            output += (LeadingZeros
                          ? minutes
                                .ToString("00")
                          : minutes + string.Empty) +
                            splitterMinutes;

        if (!HideSeconds)
            if (days > 0 || hours > 0 || minutes > 0 || seconds > 0 || !hideOnZero || ShowSecondsOnZero)
                output += (LeadingZeros
                              ? seconds
                                    .ToString("00")
                              : seconds + string.Empty) +
                                splitterSeconds;

        return output;
    }
}
