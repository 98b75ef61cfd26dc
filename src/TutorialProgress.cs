using System;
using UnityEngine;

/// <summary>
/// Remembers which tutorial events are done, in PlayerPrefs under "TutorialEvent_" plus the event
/// name, so the progress outlives a restart. An event never marked counts as not done.
/// </summary>
public static class TutorialProgress
{
    private const string PREFS_PREFIX = "TutorialEvent_";

    public static bool IsEventCompleted(TutorialEvent tutorialEvent)
    {
        return PlayerPrefs.GetInt(GetKey(tutorialEvent), 0) == 1;
    }

    public static void MarkEventAsCompleted(TutorialEvent tutorialEvent)
    {
        PlayerPrefs.SetInt(GetKey(tutorialEvent), 1);
    }

    /// <summary>
    /// Clears the mark, so the event counts as not done again.
    /// </summary>
    public static void MarkEventAsUncompleted(TutorialEvent tutorialEvent)
    {
        PlayerPrefs.DeleteKey(GetKey(tutorialEvent));
    }

    /// <summary>
    /// Marks every event as done, which switches all tutorials off (the debug button in the game
    /// settings).
    /// </summary>
    public static void MarkALLEventsAsCompleted()
    {
        foreach (TutorialEvent tutorialEvent in Enum.GetValues(typeof(TutorialEvent)))
        {
            MarkEventAsCompleted(tutorialEvent);
        }
        AlreRix.Log("TutorialProgress: all events marked as completed");
    }

    private static string GetKey(TutorialEvent tutorialEvent)
    {
        return PREFS_PREFIX + tutorialEvent.ToString();
    }
}
