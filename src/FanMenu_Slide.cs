/*
 * Fan hub screen. It colours a scarf from the franchise kit, titles the screen with the franchise
 * name and wires buttons to the fan league, fan section and community pages. On show it fades and
 * slides the frame in, draws the kit shirt, offers a franchise change and shows alert badges. It
 * also plans one star animation a second later, which disabling the slide cancels. Without a
 * franchise, a notice with its own change button is also shown.
 */
using Privelia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class FanMenu_Slide : Slide
{
    [Header("Main Windows")] public GameObject  frameHolder;
    public                           CanvasGroup frameCanvas;
                                     
    public GameObject    notificationFanLeague; 
    public GameObject    notificationFanSection;     
    public MainButton    buttonFanLeague;        
    public MainButton    buttonFanSection;       
    public MainButton    buttonCommunity;        

    public GameObject starElement;              
    
    public TextMeshProUGUI clubNameText;        
    [Header("Scarf")]
    public GameObject     scarfMainColor;         
    public GameObject     scarfSecondaryColor;    
    public TextMeshProUGUI scarfTextColor;        
    [Header("Support")]
    public TextMeshProUGUI supportingClub;        
    public TextMeshProUGUI supporting;            
    public PhotoShootRequester photoForShirt;      
    public MainButton          changeFranchise;    
    
    [Header("No Fran")]
    public GameObject     changeFranchiseObj;   
    public TextMeshProUGUI  changeFranchiseText;   
    public MainButton       changeFranchiseBtn;   

    public override string GetSlideName ()
	{
		return string.Empty;
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
        // Uses the default kit when no franchise kit is set.
        ClubKit franchiseKit = ClubKit.ReturnDefault();
        if (DataManager.Instance.FRANCHISEKIT != null) franchiseKit = DataManager.Instance.FRANCHISEKIT;         
        SetColors(franchiseKit);
        frameCanvas.alpha = 0f;
        // The -150 offset and zero alpha are undone by the tweens in OnShow.
        frameHolder.transform.localPosition = new Vector3 (-150, 0, 0);
        clubNameText.text = ScriptLocalization.Get("Clubs/FanSection/[franchise] Fan Section");
        clubNameText.text = clubNameText.text.Replace("[franchise]", DataManager.Instance.FRANCHISENAMEMED + "");
        buttonFanLeague.ButtonClick = () => {
	        PageManager.Instance.ShowPage(PageState.Page_Fan_League,true);
        };
        buttonFanSection.ButtonClick = () => {
	        PageManager.Instance.ShowPage(PageState.Page_FanSection,true);
        };
        buttonCommunity.ButtonClick = () => {
	        PageManager.Instance.ShowPage(PageState.Page_Fan_Community,true);
        };
    }

	public void SetColors(ClubKit kit)
	{
		scarfTextColor.text = DataManager.Instance.FRANCHISENAMEMED;
		// Kit colours are hex strings; the scarf text takes the secondary colour, the same as the
		// secondary stripe.
		scarfMainColor.GetComponent<Image>().color = UtilityFunctions.HexToColor(kit.two_colors_1);
		scarfSecondaryColor.GetComponent<Image>().color = UtilityFunctions.HexToColor(kit.two_colors_2);
		scarfTextColor.color = UtilityFunctions.HexToColor(kit.two_colors_2);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
        // Cancels a pending StarShine call and any running star tweens, so nothing animates the
        // star once the slide is disabled.
        CancelInvoke("StarShine");
        LeanTween.cancel(starElement);
    }

	protected override void OnShow ()
	{
		
		LeanTween.alphaCanvas (frameCanvas.GetComponent<CanvasGroup> (), 1f, 0.2f).setEase (LeanTweenType.easeInCirc);
		LeanTween.moveLocalX (frameHolder, -0f, 0.1f).setDelay(0.1f);
		
		// A franchise id of zero or less shows the no-franchise notice, whose button opens the
		// same franchise modal as changeFranchise.
		if (DataManager.Instance.CLUBFRANCHISEID <= 0) { 
			changeFranchiseObj.SetActive(true);
			changeFranchiseBtn.ButtonClick = () => {
				ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange);
			};	
			string label = ScriptLocalization.Get("Staff/Staff_modals/nofranchise_chosen_txt");
			changeFranchiseText.text = label.Replace ("[franchise_medium]", DataManager.Instance.FRANCHISENAMEMED);
		}
		
		photoForShirt.CustomRenderSize = 512;
		photoForShirt.SetTexture(DataManager.Instance.FRANCHISEKIT, true);
		
		supporting.text = ScriptLocalization.Get ("Clubs/Supporting");
		supportingClub.text = DataManager.Instance.FRANCHISENAMEMED;

        changeFranchise.ButtonClick = () => {
			ConfigManager.Instance.modalConfig.PopFranchiseFanModal(OnFranchiseChange);
        };
        
        // Each badge is turned on when its alert type is in the current alerts set.
        if (Alerts.currentAlerts.Contains(Alerts.AlertType.Fan_League))
	    {
		    notificationFanLeague.SetActive(true);
	    }
	    
	    if (Alerts.currentAlerts.Contains(Alerts.AlertType.Fan_Section))
	    {
		    notificationFanSection.SetActive(true);
	    }
	    
	    // Invoke, not InvokeRepeating, so the star plays once for each show.
	    Invoke("StarShine", 1.0f);
	}

    private void OnFranchiseChange(Franchise fran)
    {
	    PageManager.Instance.ReloadPage();
    }

	private void StarShine()
	{
		// Timeline: over 0.5s the star fades in and grows to full size while it spins two full
		// turns (720 degrees) over 0.7s. From 0.5s it shrinks to zero and fades out over 0.4s,
		// ending about 0.9s after the start.
		LeanTween.alpha(starElement.GetComponent<RectTransform>(), 1f, 0.5f).setEase(LeanTweenType.easeInCubic);
		LeanTween.rotate(starElement, new Vector3(0f, 0f, 720f), 0.7f);
		LeanTween.scale (starElement, new Vector3(1f, 1f, 1f), 0.5f);
		LeanTween.scale (starElement, new Vector3(0f, 0f, 0f), 0.4f).setDelay(0.5f);
		LeanTween.alpha (starElement.GetComponent<RectTransform> (), 0f, 0.4f).setEase (LeanTweenType.easeOutCubic).setDelay (0.5f);
	}
}
