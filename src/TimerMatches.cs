/*
 * Counts down to a match: each enable restarts at 80000 seconds, and each frame subtracts the
 * frame time and shows the remaining time as h:mm:ss, or m:ss under an hour. At zero it hides the
 * timer and shows the button.
 */
using UnityEngine;
using TMPro;

public class TimerMatches : MonoBehaviour
{
    [Header("Timer")]
    public TextMeshProUGUI timeLeftText;
    public GameObject timerObject;
    public GameObject timerButtonObject;

    float timeLeftBeforeMatch; 
    int hours, minutes, seconds;
    string stringHours, stringMinutes, stringSeconds;

    public void OnEnable()
    {
        timeLeftBeforeMatch = 80000;
    }
    void MatchTimer()
    {
        timeLeftBeforeMatch -= Time.deltaTime;

        if (timeLeftBeforeMatch > 0)
        {
            hours = (int)(timeLeftBeforeMatch / 3600);
            // With 3725.4 seconds left this gives 1 hour, 2 minutes and 5 seconds, shown as
            // 1:02:05.
            minutes = (int)((timeLeftBeforeMatch % 3600) / 60);
            seconds = (int)(timeLeftBeforeMatch % 60);

            

            if (hours > 0)
                stringHours = hours + ":";
            else
                stringHours = string.Empty;

            // Minutes are padded only when hours are shown, so 125 seconds appears as 2:05.
            if (hours > 0 && minutes < 10)
            {
                stringMinutes = "0" + minutes + ":";
            }
            else
                stringMinutes = minutes + ":";

            if (seconds < 10)
            {
                stringSeconds = "0" + seconds + string.Empty;
            }
            else
                stringSeconds = seconds + string.Empty;

            timeLeftText.text = stringHours + stringMinutes + stringSeconds;
        }
        else
        {
            // Update keeps running after expiry, so these SetActive calls repeat on every later
            // frame.
            timerObject.SetActive(false);
            timerButtonObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
            MatchTimer();
    }
}
