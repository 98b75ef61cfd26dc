/*
 * Switches a country flag between an expanded state and a closed state. ExpandCountry tweens to
 * the expanded state and ExpandCountryInstantly sets the same end values directly. CloseCountry
 * returns to the narrow layout, then shows the points and stamp through CompletedCountry and pops
 * the stamp from double size down to normal.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FlagBehavior : MonoBehaviour {

    public Image flag;
    public LayoutElement layoutElement;
    public HorizontalLayoutGroup topHolder;
    float currentPos;
    Vector2 originalPos;
    public string countryNameString;

    [Header("CountryComplete")]
    public GameObject pointHolder;
    [HideInInspector] public int points = 0;
    public TextMeshProUGUI pointsLabel;
    public GameObject completetionStamp;
    public TextMeshProUGUI pts;

    [Header("SelectedCountry")]
    public GameObject topGlow;
    public TextMeshProUGUI countryName;

    public int spacingWhenExpanded;
    public int spacingWhenClosed;

    public void ExpandCountry() {

        this.topHolder.spacing = this.spacingWhenExpanded;
        // The expanded width is 380, against 37 once closed.
        layoutElement.minWidth = 380;
        // The flag is offset 30 units right of its half-width; a 40-wide flag ends at x = 30 - 20
        // = 10, then doubles in scale.
        this.flag.rectTransform.localPosition = new Vector3(30 - (flag.rectTransform.sizeDelta.x / 2), -12f, 0);
        LeanTween.scale(this.flag.gameObject, new Vector3(2, 2, 1), .2f).setEase(LeanTweenType.easeInOutCirc);
        this.topGlow.SetActive(true);
        LeanTween.scaleX(this.topGlow, 1, .5f).setEase(LeanTweenType.easeInOutCirc);
        this.countryName.gameObject.SetActive(true);
        this.countryName.text = countryNameString + string.Empty;
    }

    public void ExpandCountryInstantly() {
        this.topHolder.spacing = this.spacingWhenExpanded;
        layoutElement.minWidth = 380;
        this.flag.rectTransform.localPosition = new Vector3(30 - (flag.rectTransform.sizeDelta.x / 2), -12f, 0);
        this.flag.transform.localScale = Vector3.one * 2;
        this.topGlow.transform.localScale = Vector3.one;
        this.topGlow.SetActive(true);
        this.countryName.gameObject.SetActive(true);
        this.countryName.text = countryNameString + string.Empty;
    }

    public void CompletedCountry(int countryPoints) {
        this.pointHolder.SetActive(true);
        this.points = countryPoints;
        this.pointsLabel.text = points.ToString();
        // The points label and the pts label get the same fixed color.
        this.pointsLabel.color = new Color32(204, 204, 204, 255);
        this.pts.color = new Color32(204, 204, 204, 255);
        this.completetionStamp.SetActive(true);
    }

    public void HidePointsAndStamp() {
        this.pointHolder.SetActive(false);
        this.completetionStamp.SetActive(false);
    }

    public void CloseCountry(int countryPoints) {
        ConfigManager.Instance.soundConfig.sponsorStamp.Play();
        this.topHolder.spacing = this.spacingWhenClosed;
        layoutElement.minWidth = 37;
        // Applies the new spacing and width immediately instead of waiting for the next layout
        // pass.
        this.topHolder.SetLayoutHorizontal();
        this.flag.transform.localScale = Vector3.one;
        // Closed, the flag sits at minus its half-width; a 40-wide flag goes to x = -20.
        this.flag.rectTransform.localPosition = new Vector3(-(flag.rectTransform.sizeDelta.x / 2), 0);
        this.topGlow.SetActive(false);
        this.countryName.gameObject.SetActive(false);
        this.CompletedCountry(countryPoints);

        // The zero-duration scale snaps the stamp to 2x, then it eases down to 1x over 0.5 s.
        LeanTween.scale(this.completetionStamp, new Vector3(2, 2, 2), 0);
        LeanTween.scale(this.completetionStamp, new Vector3(1, 1, 1), .5f).setEase(LeanTweenType.easeOutExpo);
    }
}
