/*
 * Holds inspector-set references for one staff hiring entry: title and boost text, an image, a
 * hire button and two integer fields, with no behaviour of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClubStaffHires : MonoBehaviour
{
    public TextMeshProUGUI title;

    public TextMeshProUGUI boost;

    public Image staffImage;

    public MainButton hireButton;

    public int typeOfStaff;

    public int internalNumber;
}
