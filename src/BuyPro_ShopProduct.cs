/*
 * Fills one shop tile from an FMUProduct, as created by the purchase modal. SetProduct picks one
 * of three layouts from the product's flags (starter pack, special pack or normal), then sets the
 * price and loads the product image from the CDN. SetGift fills a free gift layout instead and, in
 * gift mode, moves a looping tutorial arrow onto the current modal content. The tile expects a
 * CanvasGroup on its own GameObject: SetProduct hides it at alpha 0, and Disable and Enable fade
 * it while toggling the click box.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class BuyPro_ShopProduct : MonoBehaviour {

	[Header("Texts")]
	public TextMeshProUGUI 	creditAmountText;
	public TextMeshProUGUI 	bonusText;
	public TextMeshProUGUI 	savingText;
	public TextMeshProUGUI 	priceText;
	
	[Header("Images")]
	public Image 			productImage;
	public Image 			strokeImage;
	public Image			buttonImage;
	
	[Header("Button")]
	public ClickableRow		box;

	[Header("Starter things")]
	public TextMeshProUGUI 	starterPackNameText;
	public TextMeshProUGUI 	starterOneTimeOfferText;
	public TextMeshProUGUI 	starterCreditAmountText;
	public TextMeshProUGUI 	starterCashAmountText;
	public TextMeshProUGUI 	starterPlayerText;
	public TextMeshProUGUI 	starterPriceBeforeText;
	public TextMeshProUGUI 	starterSavingText;
	public Image			starterBeforeStrokeImage;

	[Header("Starter things")]
	public TextMeshProUGUI 	rewardTextAmout;

	/// <summary>
	/// Set only by SetGift; the modal checks it to send a click to gift claiming instead of a store
	/// purchase, and OnDestroy checks it to hide the arrow.
	/// </summary>
	public bool				productIsGift;
	
	/// <summary>
	/// The product last passed to SetProduct or SetGift; the modal reads its id to name the tile
	/// and to buy it.
	/// </summary>
	public FMUProduct		product;
	private FMUProduct		_product;
	
	/// <summary>
	/// SetGift reparents this arrow onto the modal content, so it is no longer under this tile;
	/// that is why Disable and OnDestroy hide it explicitly.
	/// </summary>
	public GameObject		giftTutorialArrow;

	public bool IsDisabled { get; private set; }

	public void SetProduct(FMUProduct product) {
		this.product = product;

		// Starts transparent; within this class only the path with no image URI fades it back in.
		GetComponent<CanvasGroup>().alpha = 0;
		if (product.isStarterPack) {
			RenderStarterpack(product);
		} else if (product.isSpecialPack) {
			RenderSpecialpack(product);
		} else { 
			RenderNormalProduct(product);
		}
		priceText.text = ShopManager.Instance.GetLocalizedPriceString(product.id);

		// With no image URI the tile is simply faded in; otherwise the CDN callbacks decide the
		// image colour, and only normal products are resized to the sprite's native size.
		if (!string.IsNullOrEmpty (product.imageUri)) {
			CDNManager.Instance.SetImageSprite (product.imageUri, productImage).OnSuccess (() => {
				if(!product.isStarterPack && !product.isSpecialPack)
					productImage.SetNativeSize ();
				productImage.color = Color.white;
			}).OnFail((err, code) => {
				// Unity's null check guards against the image having been destroyed before the
				// load failed.
				if(productImage != null)
					productImage.color = ColorSwatches.Transparent;
			});
		} else
			LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1, 0.5f);
	}
	
	void RenderStarterpack(FMUProduct product) {
		
		starterPackNameText.text 					= I2.Loc.ScriptLocalization.Get("Game/Shop/Starter pack");
		starterOneTimeOfferText.text				= I2.Loc.ScriptLocalization.Get("Game/Shop/One time offer");
		starterCreditAmountText.text 				= UtilityFunctions.CashToString(product.credits, false, "n0") + " " + SpriteHelper.CREDIT_COIN;
		if (product.bonusCash > 0) {
			starterCashAmountText.text 				= UtilityFunctions.CashToString(product.bonusCash, true, "n0") + " " + SpriteHelper.CASH_COIN;
		}
		// Without braces the else pairs with the inner if, so the default star player text is used
		// only when bonusPlayer is set and bonusPlayerText is empty.
		if (product.bonusPlayer)
			if (!string.IsNullOrEmpty(product.bonusPlayerText))
				starterPlayerText.text = product.bonusPlayerText;
			else
				starterPlayerText.text 				= I2.Loc.ScriptLocalization.Get("Game/Shop/Star Player");
		
		decimal price    = ShopManager.Instance.GetLocalizedPrice(product.id);
		decimal referencePrice     = ShopManager.Instance.GetLocalizedPrice(product.starterPackBeforeId);
		// For example, a price of 4.99 against a reference of 9.99 gives floor(100 - 49.95) = 50,
		// shown as "-50%"; a reference of zero or less shows "-0%".
		int saving = (referencePrice > 0) ? (int)Mathf.Floor(100-(float)price/(float)referencePrice * 100) : 0;
		starterPriceBeforeText.text					= ShopManager.Instance.GetLocalizedPriceString(product.starterPackBeforeId);
		starterSavingText.text						= "-" + saving + "%";
	}

	void RenderSpecialpack(FMUProduct product) {

		string headerText = I2.Loc.ScriptLocalization.Get(product.specialPackHeaderI2L);
		if (string.IsNullOrEmpty(headerText))
			headerText = product.specialPackHeaderFallback;
		
		starterPackNameText.text = headerText;

		if (product.specialPackOneTimeOnly) {
			string headerOnetimetext = null;
			if (!string.IsNullOrEmpty(product.specialPackOneTimeHeaderI2l))
				headerOnetimetext = I2.Loc.ScriptLocalization.Get(product.specialPackOneTimeHeaderI2l);
			if (string.IsNullOrEmpty(headerOnetimetext))
				headerOnetimetext = I2.Loc.ScriptLocalization.Get("Game/Shop/One time offer");
			
			starterOneTimeOfferText.text = headerOnetimetext;
		} else
			starterOneTimeOfferText.text = null;

		starterCreditAmountText.text = UtilityFunctions.CashToString(product.credits, false, "n0") + " " + SpriteHelper.CREDIT_COIN;
		starterCashAmountText.text = null;
		starterPlayerText.text = null;
		// Bonus lines fill two slots in order, the cash text and then the player text, and n
		// counts the filled slots. With only training and booster set, training goes to the cash
		// text and booster to the player text; once both slots are filled, later bonuses are
		// skipped.
		TextMeshProUGUI nextUnassignedText = starterCashAmountText;
		int n = 0;
		if (product.bonusCash > 0) {
			nextUnassignedText.text = UtilityFunctions.CashToString(product.bonusCash, true, "n0") + " " + SpriteHelper.CASH_COIN;
			nextUnassignedText = starterPlayerText;
			n++;
		}
		if (product.bonusPlayer) {
			string bonusText = I2.Loc.ScriptLocalization.Get(product.bonusPlayerTextI2L);
			if (string.IsNullOrEmpty(bonusText))
				bonusText = product.bonusPlayerText;
			if (string.IsNullOrEmpty(bonusText))
				bonusText = I2.Loc.ScriptLocalization.Get("Game/Shop/Star Player");
			
			nextUnassignedText.text = bonusText;
			nextUnassignedText = starterPlayerText;
			n++;
		}
		if (n < 2 && product.bonusTraining) {
			string trainingCampText = I2.Loc.ScriptLocalization.Get(product.bonusTrainingTextI2L);
			if (string.IsNullOrEmpty(trainingCampText))
				trainingCampText = product.bonusTrainingText;
			if (string.IsNullOrEmpty(trainingCampText))
				trainingCampText = I2.Loc.ScriptLocalization.Get("Players/Training/TrainingCamp");
			
			nextUnassignedText.text = trainingCampText;
			nextUnassignedText = starterPlayerText;
			n++;
		}
		if (n < 2 && product.bonusBooster) {
			string bonusBoosterText = I2.Loc.ScriptLocalization.Get(product.bonusBoosterTextI2L);
			if (string.IsNullOrEmpty(bonusBoosterText))
				bonusBoosterText = product.bonusBoosterText;

			// Unlike the other bonuses, the booster has no localized default, so this line can end
			// up empty.
			nextUnassignedText.text = bonusBoosterText;
			nextUnassignedText = starterPlayerText;
			n++;
		}
		
		// Price save %
		decimal price    = ShopManager.Instance.GetLocalizedPrice(product.id);
		if (!string.IsNullOrEmpty(product.specialPackBeforeId)) {
			decimal referencePrice = ShopManager.Instance.GetLocalizedPrice(product.specialPackBeforeId);
			int saving = (referencePrice > 0) ? (int)Mathf.Floor(100 - (float)price/(float)referencePrice * 100) : 0;
			starterPriceBeforeText.text = ShopManager.Instance.GetLocalizedPriceString(product.specialPackBeforeId);
			starterSavingText.text = "-" + saving + "%";
		} else {
			// With no reference product, the earlier price is rebuilt from savePercent and shown
			// as a bare truncated number with no currency formatting. For example, a price of 3.00
			// with 25 percent gives 3 / 75 * 100 = 4. A value of 100 or more leaves it blank
			// instead of dividing by zero.
			if (product.savePercent > 0) {
				starterSavingText.text = "-" + product.savePercent + "%";
				if (product.savePercent < 100)
					starterPriceBeforeText.text = "" + (int)((float)price / (100 - product.savePercent) * 100);
				else
					starterPriceBeforeText.text = string.Empty;
			} else {
				starterSavingText.text = string.Empty;
				// Only this branch hides the strike-through stroke over the earlier price.
				starterBeforeStrokeImage.gameObject.SetActive(false);
				starterPriceBeforeText.text = string.Empty;
			}
		}
	}

	void RenderNormalProduct(FMUProduct product) {

		creditAmountText.text = product.credits.ToString("n0") + SpriteHelper.CREDIT_COIN;

		bonusText.text = string.Empty;
		// Resets the bonus line before the chain below picks at most one bonus, in this order:
		// creditsBefore, bonusCash, bonusPlayer, bonusTraining. If none applies, the line is
		// hidden.
		bonusText.GetComponent<CanvasGroup>().alpha = 1;
		bonusText.gameObject.SetActive(true);
		strokeImage.gameObject.SetActive(false);

		// savingPercent is computed by the modal against the highest cost per credit among the
		// loaded products, so the dearest product shows no discount text.
		savingText.text = (product.savingPercent > 0) ? I2.Loc.ScriptLocalization.Get("Game/Shop/%discount").Replace("[percentage]", product.savingPercent + "%") : string.Empty;

		// The old credit amount appears in the bonus line with the stroke image over it and a
		// smaller font, while the new amount is highlighted.
		if (product.creditsBefore > 0) {
			creditAmountText.text = "<color=#FFFF37>" + creditAmountText.text + "</color>";

			bonusText.text        = UtilityFunctions.CashToString(product.creditsBefore, false, "n0") + " " + SpriteHelper.CREDIT_COIN;
			strokeImage.gameObject.SetActive(true);
			bonusText.fontSize = 30;
		} else if (product.bonusCash > 0) {
			bonusText.text = "<color=#FFFF37>+" + UtilityFunctions.CashToString(product.bonusCash, true, "n0") + "</color>" + SpriteHelper.CASH_COIN;
			bonusText.fontSize = 40;

		} else if (product.bonusPlayer) {
			if (!string.IsNullOrEmpty(product.bonusPlayerText))
				bonusText.text = "<color=#FFFF37>" + product.bonusPlayerText + "</color>";
			else
				bonusText.text = "<color=#FFFF37>+1 Youth player</color>";
			bonusText.fontSize = 40;
		} else if (product.bonusTraining) {
			bonusText.text = "<color=#FFFF37>+1 Training Camp</color>";
			bonusText.fontSize = 40;
		} else
			bonusText.gameObject.SetActive(false);
	}



	public void SetReward(int amount) {

	}
	
	/// <summary>
	/// The modal passes giftMode as true while the shop reward tutorial event is not yet completed.
	/// </summary>
	public void SetGift(FMUProduct product, bool giftMode = false) {
		this.product = product;
		productIsGift = product.isGift;
		if (giftMode)
		{
			// After 0.4 seconds, the arrow is reparented with worldPositionStays false, so the
			// positions below are local to the modal content; then it moves back and forth without
			// end.
			LeanTween.delayedCall(0.4f, () =>
			{
				giftTutorialArrow.SetActive(true);
				giftTutorialArrow.transform.SetParent(Modal.Instance.CurrentContent.transform, false);
				giftTutorialArrow.transform.localPosition = new Vector2(-297, -124);

				LeanTween.moveLocal(giftTutorialArrow, new Vector2(-278, -111), 0.5f).setLoopPingPong();
			});
			
		}
		else
		{
			giftTutorialArrow.SetActive(false);
		}

		creditAmountText.text = string.Empty;

		rewardTextAmout.text = string.Empty;

		if (product.credits > 0)
			rewardTextAmout.text = product.credits.ToString("n0") + SpriteHelper.CREDIT_COIN;

		// Cash goes on a second line after any credits; if there are no credits, the text starts
		// with a line break.
		if (product.bonusCash > 0)
			rewardTextAmout.text += "\n" + product.bonusCash.ToString("n0") + SpriteHelper.CASH_COIN;
		
		bonusText.text = string.Empty;
		strokeImage.gameObject.SetActive(false);
		savingText.text = string.Empty;
		bonusText.gameObject.SetActive(false);

		// Gifts show a localized free label where the store price would be.
		priceText.text = I2.Loc.ScriptLocalization.Get("Misc/Free");

		// Moves and stretches the image to fit the gift layout; SetProduct does not restore these
		// values.
		productImage.transform.localPosition = new Vector3(-13f, -70f, 0f);
		productImage.transform.localScale = new Vector3(1, 1.3f, 1);
		buttonImage.sprite = ConfigManager.Instance.colorConfig.buttonOrange;
	}

	public void Disable() {
		if (Config.DEBUG)
			AlreRix.Log("Product disable");
		IsDisabled = true;
		box.interactable = false;
		LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0.5f, 0.5f);
		if (giftTutorialArrow != null)
		{
			// The arrow's ping-pong tween loops forever, so it is cancelled here before the arrow
			// is hidden.
			LeanTween.cancel(giftTutorialArrow);
			giftTutorialArrow.gameObject.SetActive(false);
		}
	}

	public void Enable() {
		if (Config.DEBUG)
			AlreRix.Log("Product enable");
		IsDisabled = false;
		box.interactable = true;
		LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.5f);
	}

	public void OnDestroy()
	{
		// Because the arrow lives under the modal content, destroying this tile would leave it
		// visible unless it is hidden here.
		if (productIsGift)
		{
			giftTutorialArrow.gameObject.SetActive(false);
		}
	}

}
