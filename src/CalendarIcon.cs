/*
 * Writes a day and a month into two TextMeshPro labels; the day takes a number or text.
 */
using UnityEngine;
using TMPro;

public class CalendarIcon : MonoBehaviour
{

    public TextMeshProUGUI dateLabel;
    public TextMeshProUGUI monthLabel;

    public void SetDate(int date)
    {
        dateLabel.text = date + "";
    }
    public void SetDate(string date)
    {
        dateLabel.text = date + "";
    }

    public void SetMonth(string month)
    {
        monthLabel.text = month + "";
    }

}
