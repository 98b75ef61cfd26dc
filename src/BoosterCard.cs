/*
 * Runs one match booster card through its on-screen life. SetCard fills in art and localized text
 * for a defence, midfield or attack card and wires its buttons. Toggle raises or lowers the card,
 * or starts activation, and reports each of these through OnBoosterClick. Move flies the card to
 * the centre, plays effects, then docks it small on the team container. SetActiveCard shows an
 * already active booster straight in that docked form. Toggle, Move and retractCard use the
 * controller and containers stored by SetCard, so SetCard must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class BoosterCard : MonoBehaviour 
{
	/// <summary>
	/// Full-size effects, one per card type, played by CardAnimation when the card reaches the
	/// centre container.
	/// </summary>
	[Header("Main Elements")]
	public ParticleSystem defSysm;
	public ParticleSystem midSysm;
	public ParticleSystem attSysm;

	/// <summary>
	/// Small effects played once the card sits shrunk on its container.
	/// </summary>
	public ParticleSystem miniDdefSysm;
	public ParticleSystem miniMidSysm;
	public ParticleSystem miniAttSysm;

	public enum MatchBooster
	{
		NONE,
		DCARD,
		MCARD,
		ACARD
	}

	/// <summary>
	/// Receives the card type, plus true for activation or false for a raise or lower from a card
	/// click.
	/// </summary>
	public delegate void OnBoosterClickDelegate(MatchBooster selected, bool activate);
	public OnBoosterClickDelegate OnBoosterClick;

	[Header("Main Elements")]
	public Button boosterClick;
	public Image boosterGrapic;
	public TextMeshProUGUI cardTitle;

	public TextMeshProUGUI dropShadow;
	public TextMeshProUGUI effectTextHolder;
	public TextMeshProUGUI effectShadowHolder;
	public MainButton activateButton;

	/// <summary>
	/// True while the card is raised to local Y -160; Toggle(false) flips it and retractCard clears
	/// it.
	/// </summary>
	public bool boosterSelected;
	/// <summary>
	/// Blocks only the card's own click; the activate button still calls Toggle(true).
	/// </summary>
	public bool boostersDisabled;

	public MatchBooster cardType;

	private GameObject _centerContainer;
	private GameObject _teamContainer;

	public GameObject colliderImage;
	private MatchController _controller;

	private void OnAwake()
	{
		GetComponent<CanvasGroup>().alpha = 0f;
	}

	public void SetCard(MatchBooster type, GameObject centerContainer, GameObject homeCon, MatchController con)
	{
		// Under the WSM config, the mini defence effect and every child system of defSysm get one
		// shared start colour; the defSysm root and the other systems keep theirs.
		if (Config.GAME == Config.GAMES.WSM)
		{
			var mainMini = miniDdefSysm.main;
			mainMini.startColor = UtilityFunctions.HexToColor("09D009FF");

			foreach (Transform child in defSysm.transform)
			{
				var main = child.GetComponent<ParticleSystem>().main;
				main.startColor = UtilityFunctions.HexToColor("09D009FF");

			}

		}


		_controller = con;

		cardType = type;
		this._centerContainer = centerContainer;
		this._teamContainer = homeCon;

		switch(type)
		{
		case MatchBooster.DCARD:
			boosterGrapic.sprite = ConfigManager.Instance.iconsConfig.defenceCard;
			cardTitle.text = I2.Loc.ScriptLocalization.Get ("Players/Quality/Defense");
            dropShadow.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Defense");
            effectTextHolder.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Defense") + "!";
            effectShadowHolder.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Defense") + "!";
            break;
		case MatchBooster.MCARD:
			boosterGrapic.sprite = ConfigManager.Instance.iconsConfig.midCard;
			cardTitle.text = I2.Loc.ScriptLocalization.Get ("Players/Quality/Midfield");
            dropShadow.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Midfield");
            effectTextHolder.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Midfield") + "!";
            effectShadowHolder.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Midfield") + "!";
            break;
		case MatchBooster.ACARD:
			boosterGrapic.sprite = ConfigManager.Instance.iconsConfig.attackCard;
			cardTitle.text = I2.Loc.ScriptLocalization.Get ("Players/Quality/Attack");
            dropShadow.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Attack");
            effectTextHolder.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Attack") + "!";
            effectShadowHolder.text = I2.Loc.ScriptLocalization.Get("Players/Quality/Attack") + "!";
            break;
		default:
			break;
		}

		// AddListener adds to any listeners already on the button, whereas ButtonClick below is
		// assigned and so replaces any earlier handler.
		boosterClick.onClick.AddListener (() => 
		{
			if(!boostersDisabled)
				Toggle (false);
		});

		activateButton.SetLabel(I2.Loc.ScriptLocalization.Get("Misc/Activate"));
		activateButton.ButtonClick = () => 
		{
			Toggle (true);
		};
	}

	/// <summary>
	/// Unlike SetCard, this sets neither cardType nor the controller and skips the centre flight.
	/// </summary>
	public void SetActiveCard(MatchBooster type, GameObject con, bool topBarOnly)
	{ 
		switch (type) {
		case MatchBooster.DCARD:
			boosterGrapic.sprite = ConfigManager.Instance.iconsConfig.defenceCard;
			miniDdefSysm.Play ();
			break;
		case MatchBooster.MCARD:
			boosterGrapic.sprite = ConfigManager.Instance.iconsConfig.midCard;
			miniMidSysm.Play ();
			break;
		case MatchBooster.ACARD:
			boosterGrapic.sprite = ConfigManager.Instance.iconsConfig.attackCard;
			miniAttSysm.Play ();
			break;
		default:
			break;
		}

		Pro11Helper.SetModalInTopView (gameObject, false);
		transform.SetSiblingIndex (0);

		// With topBarOnly the scale and move take zero seconds, and alpha is set to 1 only when
		// the move completes. Otherwise the card is visible at once, turns to 170 degrees on Y and
		// back, shrinks at 0.5 s and travels for 1 s.
		if (topBarOnly) {
			LeanTween.scale (gameObject, new Vector3(0.15f, 0.15f, 0.15f), 0f);
			LeanTween.move (gameObject, con.GetComponent<RectTransform> (), 0f).onComplete = () => 
			{
				GetComponent<CanvasGroup>().alpha = 1f;
			};
		} else {

			GetComponent<CanvasGroup> ().alpha = 1f;

			LeanTween.rotateY (gameObject, 170f, 0.8f).setLoopPingPong (1).setEase (LeanTweenType.easeInOutSine);
			LeanTween.scale (gameObject, new Vector3(0.15f, 0.15f, 0.15f), 0f).setDelay (0.5f);
			LeanTween.move (gameObject, con.GetComponent<RectTransform> (), 1f);
			GetComponent<CanvasGroup> ().alpha = 1f;
		}

		// Sibling index 0 draws the card behind its siblings, so the graphic gets its own Canvas
		// with overrideSorting and order 3 to lift it above lower sorting orders.
		boosterGrapic.gameObject.layer = 12;
		boosterGrapic.gameObject.AddComponent<Canvas>();
		var canv = boosterGrapic.GetComponent<Canvas>();
		canv.overrideSorting = true;
		canv.sortingOrder = 3;
	}

	private void CancelTween()
	{
		LeanTween.cancel (gameObject);
	}

	/// <summary>
	/// Nothing happens, callback included, while tactics are locked. With false the card moves
	/// between local Y -250 and -160 over 0.2 s; with true its controls are hidden, the effect text
	/// shown and Move started.
	/// </summary>
	public void Toggle(bool activate)
	{
		if (!_controller.tacticsLocked)
		{
			if (!activate)
			{
				if (boosterSelected)
				{
					boosterSelected = false;
					LeanTween.moveLocalY (gameObject, -250, .2f).setEase (LeanTweenType.easeInCubic);
				}
				else
				{
					boosterSelected = true;
					LeanTween.moveLocalY (gameObject, -160, .2f).setEase (LeanTweenType.easeInCubic);
					colliderImage.SetActive(true);
				}
			}
			else
			{
				cardTitle.gameObject.SetActive (false);
				activateButton.gameObject.SetActive (false);
				boosterClick.gameObject.SetActive (false);
				colliderImage.gameObject.SetActive(false);

				effectTextHolder.gameObject.SetActive (true);
				effectShadowHolder.gameObject.SetActive (true);
				Move();
			}

			if (OnBoosterClick != null)
			{
				OnBoosterClick(cardType, activate);
			}
		}
	}

	/// <summary>
	/// Lowers the card without firing OnBoosterClick; in a tutorial match it returns at once and
	/// the card stays put.
	/// </summary>
	public void retractCard()
	{
		if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH)
		{
			return;
		}

		colliderImage.SetActive(false);
		Debug.Log("Retracting Card");
		boosterSelected = false;
		LeanTween.moveLocalY (gameObject, -250, .2f).setEase (LeanTweenType.easeInCubic);
	}

	/// <summary>
	/// Timeline: the card reaches the centre at 0.2 s and calls CardAnimation. It spins three 1 s
	/// turns from 0.1 s to 3.1 s. At 3.5 s it moves and scales to 0.15 over 0.3 s, then
	/// OnBoosterAnimComplete runs.
	/// </summary>
	private void Move()
	{
		LeanTween.move (gameObject, _centerContainer.GetComponent<RectTransform> (), .2f).setEase (LeanTweenType.easeInCubic).setOnComplete (CardAnimation);
		LeanTween.rotateAroundLocal (gameObject, Vector3.down, -360f, 1f).setEase (LeanTweenType.linear).setLoopCount (3).setDelay(0.1f);

		Pro11Helper.SetModalInTopView (gameObject, false);
		transform.SetSiblingIndex (0);
		boosterGrapic.gameObject.layer = 12;
		boosterGrapic.gameObject.AddComponent<Canvas>();
		var canv = boosterGrapic.GetComponent<Canvas>();
		canv.overrideSorting = true;
		canv.sortingOrder = 3;



		LeanTween.move (gameObject, _teamContainer.GetComponent<RectTransform> (), .3f).setDelay (3.5f);
		LeanTween.scale (gameObject, new Vector3(0.15f, 0.15f, 0.15f), .3f).setDelay (3.5f).onComplete = OnBoosterAnimComplete;
	}
		
	/// <summary>
	/// NONE plays only the booster sound.
	/// </summary>
	private void CardAnimation()
	{
		switch (cardType) {
		case MatchBooster.DCARD:
			defSysm.Play ();
			break;
		case MatchBooster.MCARD:
			midSysm.Play ();
			break;
		case MatchBooster.ACARD:
			attSysm.Play ();
			break;
		default:
			break;
		}


		ConfigManager.Instance.soundConfig.matchBooster.Play();
	}

	private void OnBoosterAnimComplete()
	{ 
		switch (cardType) {
		case MatchBooster.DCARD:
			miniDdefSysm.Play ();
			break;
		case MatchBooster.MCARD:
			miniMidSysm.Play ();
			break;
		case MatchBooster.ACARD:
			miniAttSysm.Play ();
			break;
		default:
			break;
		}

		// In a tutorial match, docking the card advances the controller through OnContinue when
		// that is set.
		if (_controller.matchRunningType == MatchController.MatchRunningType.TUTORIALMATCH && _controller.OnContinue != null)
		{
			_controller.OnContinue ();
		}
	}

	private void DisableEffectText()
	{
		effectTextHolder.gameObject.SetActive (false);
		effectShadowHolder.gameObject.SetActive (false);
	}


}
