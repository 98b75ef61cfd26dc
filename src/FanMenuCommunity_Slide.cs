/*
 * Screen of community links. On enable it localizes and places the button labels, moves the frame
 * off to the left, wires three buttons that open social pages, and asks the server for the links.
 * The response fills the news and international group ids. When the response has a national group
 * id, it is stored and a flag for the user's language is shown; without one, the national button
 * is hidden and the international one is enlarged. The frame then fades and slides into place.
 */
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FanMenuCommunity_Slide : Slide
{
    [Header("Main Windows")] public GameObject frameHolder;
    public                          CanvasGroup frameCanvas;

    public MainButton        news;                
    public MainButton        engDebate;           
    public MainButton        localDebate;         
    public TextMeshProUGUI   gameNewsText;        
    public TextMeshProUGUI   localDebateText;       
    public TextMeshProUGUI   engDebateText;         
    public GameObject        localDebateObject;                
    /// <summary>
    /// Set in the inspector, but replaced by the server's national link when the response has one;
    /// otherwise it keeps the inspector value.
    /// </summary>
    public string            facebookLinkWebsite;   
    
    /// <summary>
    /// Page and group ids from the response, which the button handlers add to the end of an app or
    /// web address.
    /// </summary>
    private string           mainPageLink;                    
    private string           internationalGroupLink;          
    [Header("Flags")]
    public Image             nationalityLocal;      
    public Image             nationalityEng;  
    [Header("Large Eng")]
    public GameObject        engDebateMask;         
    public GameObject        backgroundImage;       
    public TextMeshProUGUI   engDebateTextLarge;    
    public RectTransform     touchableArea;         

	public override string GetSlideName ()
	{
		return string.Empty;
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		
		I2lTranslations();
		
		frameCanvas.alpha      = 0f;
		frameHolder.transform.localPosition = new Vector3(-150, 0, 0);
		
        // Each handler uses the app URL scheme when the Facebook app is marked as installed, and a
        // web address otherwise; the id from the response is added to the end.
        news.ButtonClick      = () => {
	        if (DataManager.Instance.FACEBOOK_APP_IS_PRESENT_ON_DEVICE)
	        {
		        Application.OpenURL("fb://page/" + mainPageLink);
	        }
	        else
	        {
				Application.OpenURL("http://www.facebook.com/" + mainPageLink);
			}
        };
        engDebate.ButtonClick = () => {
	        if (DataManager.Instance.FACEBOOK_APP_IS_PRESENT_ON_DEVICE)
	        {
		        Application.OpenURL("fb://group/" + internationalGroupLink);
	        }
	        else
	        {
				Application.OpenURL("http://www.facebook.com/groups/" + internationalGroupLink);
			}
        };
        
        localDebate.ButtonClick = () => {
	        if (DataManager.Instance.FACEBOOK_APP_IS_PRESENT_ON_DEVICE)
	        {
		        Application.OpenURL("fb://group/" + facebookLinkWebsite);
	        }
	        else
	        {
				Application.OpenURL("http://www.facebook.com/groups/" + facebookLinkWebsite);
			}
        };

	    LoadData();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	#region INIT
	
	private void LoadData()
	{
		ShowLoadingOverlay(true);
		
		var sendData = new Dictionary<string, string>();
		APICallManager.Instance.Post(sendData, "user/get-community-links", (result) => {
			OnDataSuccess(result);
		}, null);
	}
	
	private void OnDataSuccess(JObject data)
	{
		// news and int are read without a check; only national is optional.
		mainPageLink = data["data"]["news"].ToObject <string>();
		internationalGroupLink = data["data"]["int"].ToObject <string>();

		if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["national"]))
		{
			
			facebookLinkWebsite = data["data"]["national"].ToObject <string>();
			nationalityLocal.sprite = ConfigManager.Instance.flagConfig.GetFlagSpriteFromLanguage(DataManager.Instance.LANGUAGE);
		}
		else
		{
			SetToNoNationalLinkMode();
		}

		HideLoadingOverlay();
		RenderPage();
	}

	private void RenderPage()
	{
		// Fades the frame in over 0.2s, then after a 0.1s delay slides it back from the -150 set
		// in OnEnable to x = 0.
		LeanTween.alphaCanvas (frameCanvas.GetComponent<CanvasGroup>(), 1f, 0.2f).setEase(LeanTweenType.easeInCirc);
		LeanTween.moveLocalX(frameHolder, -0f, 0.1f).setDelay(0.1f);
	}
	
	#endregion

	public void I2lTranslations()
	{
        news.SetLabel("<sprite=30>" + ScriptLocalization.Get ("Clubs/FanSection/Community/Game news"));
		engDebate.SetLabel(ScriptLocalization.Get ("Clubs/FanSection/Community/Debate group"));
		localDebate.SetLabel(ScriptLocalization.Get ("Clubs/FanSection/Community/Debate group"));
		// Each flag sits 5 units left of the label's left edge, so a preferred width of 180 gives
		// x = -95. Both flags use the English label's width and the English flag's y, and both
		// labels come from the same localization key.
		nationalityEng.rectTransform.localPosition = new Vector2(-(engDebate.labelText.preferredWidth/2)-5, nationalityEng.rectTransform.localPosition.y);
		nationalityLocal.rectTransform.localPosition = new Vector2(-(engDebate.labelText.preferredWidth/2)-5, nationalityEng.rectTransform.localPosition.y);
	}

	public void SetToNoNationalLinkMode()
	{
		localDebateObject.SetActive(false);
		// Fixed layout values enlarge the English debate mask, text, background and touch area to
		// fill the space left by the hidden local debate button.
		engDebateMask.GetComponent<RectTransform>().sizeDelta = new Vector2(727f, 585.51f);
		engDebateMask.GetComponent<RectTransform>().localPosition = new Vector2(256.3f, -40.75f);
		backgroundImage.GetComponent<RectTransform>().localPosition = new Vector2(-1, -14.8f);
		engDebateTextLarge.GetComponent<RectTransform>().sizeDelta = new Vector2(616f, 145f);
		engDebateTextLarge.GetComponent<RectTransform>().localPosition = new Vector2(17f, 179f);
		engDebateTextLarge.fontSizeMax = 23;
		touchableArea.sizeDelta = new Vector2(725f, 594f);
		touchableArea.localPosition = new Vector2(-0.8f, 247f);
		engDebate.GetComponent<RectTransform>().localPosition = new Vector2(1f, -249f);
		}
}
