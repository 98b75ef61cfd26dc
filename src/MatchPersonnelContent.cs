/*
 * Holds inspector-assigned references to text fields and a carousel for match personnel; it
 * contains no logic.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MatchPersonnelContent : MonoBehaviour
{
    [Header("Personell")]
    public UnityEngine.UI.Text text_NotificationText;
    public UnityEngine.UI.Text text_PersonnelName;
    public UnityEngine.UI.Text text_PersonnelPosition;

    public Carousel carousel_Personnel;
}
