/*
 * Shows both clubs' shirts and counts down to a finale, then starts the match. SetupFinale must
 * run first: it stores the match id and controller and arms the countdown. Update then renders the
 * remaining seconds each frame and, once they run out, calls SetMatch on the stored controller
 * exactly once.
 */
using UnityEngine;
using TMPro;
using Privelia;

public class MatchFinalePreparation : MonoBehaviour
{
    public PlayerModel club1tShirtModel;
    public PlayerModel club2tShirtModel;
    private string timeLeft;
    private string stringHours;
    private string stringMinutes;
    private string stringSeconds;
    private string totalTimeLeft;
    private double timeToStartFromSetup;
    public TextMeshProUGUI timerLabel;
    private MatchController _matchController;
    private long _matchID;
    private bool startCountDown;

    bool isPaused = false;
    float savedTime;

    public void SetupFinale(Club home, Club away, long timeToStart, long matchID, MatchController matchController)
    {
        _matchID = matchID;
        _matchController = matchController;
        club1tShirtModel.SetShirt(home.kit, false);
        club2tShirtModel.SetShirt(away.kit, false);

        // A value of -1 leaves the countdown unarmed, so Update neither shows the timer nor starts
        // the match.
        if (timeToStart != -1)
        {
            startCountDown = true;
            timeToStartFromSetup = timeToStart;
        }
    }

    /// <summary>
    /// When focus returns, the real seconds spent unfocused are taken off the remaining time; for
    /// example, 120 s left and 30 s away leaves 90.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;

        if (isPaused)
        {
            savedTime = Time.realtimeSinceStartup;
        }
        else
        {
            timeToStartFromSetup = timeToStartFromSetup - (Time.realtimeSinceStartup - savedTime);
        }
    }

    private void Update()
    {
        if (timeToStartFromSetup > 0 && startCountDown)
        {
            // For 3725 seconds that gives 1, 2 and 5, shown as "1:02:05".
            long hours = (long)(timeToStartFromSetup / 3600);
            long minutes = (long)((timeToStartFromSetup % 3600) / 60);
            long seconds = (long)(timeToStartFromSetup % 60);

            if (hours > 0)
            {
                stringHours = hours.ToString() + ":";
            }
            else
            {
                stringHours = string.Empty;
            }

            // Minutes are zero-padded only when hours are shown, so 65 seconds reads "1:05", not
            // "01:05".
            if (hours > 0 && minutes < 10)
            {
                stringMinutes = "0" + minutes.ToString() + ":";
            }
            else
            {
                stringMinutes = minutes.ToString() + ":";
            }

            if (seconds < 10)
            {
                stringSeconds = "0" + seconds.ToString() + string.Empty;
            }
            else
            {
                stringSeconds = seconds.ToString() + string.Empty;
            }

            totalTimeLeft = stringHours + stringMinutes + stringSeconds;

            timerLabel.text = totalTimeLeft;
            timeToStartFromSetup -= Time.deltaTime;
        }
        //start the match
        else if (startCountDown)
        {
            // Clearing the flag first keeps SetMatch from being called again on later frames; a
            // timeToStart of 0 reaches this branch on the first Update.
            startCountDown = false;
            _matchController.SetMatch(_matchID);
        }
    }
}
