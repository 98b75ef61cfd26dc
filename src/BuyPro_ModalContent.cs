using Facebook.Unity;
using I2.Loc;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BuyPro_ModalContent : MonoBehaviour {

	public delegate void OnProClose();
	public static OnProClose proWasClosed;

	[Header("Products")]
	public BuyPro_ShopProduct		product;
	public BuyPro_ShopProduct		productStarter;
	public BuyPro_ShopProduct		productRewardedVid;

	[Header("Containers")]
	public Transform				productList;
	public ScrollRect				scrollRect;

	[Header("Texts")]
	public Countdown				countdown;
	public TextMeshProUGUI			issuesText;

	[Header("Buttons")]
	public MainButton				btnLeft;
	public MainButton				btnRight;
	public MainButton				closeBtn;

	[Header("Gift")]
	public bool						giftModeLockOn							= false;

	private List<FMUProduct>		_products;
	private int						_firstIndex							= 0;
	private int						_videoIndex							= 0;
	private int						_currentIndex						= 0;
	private List<BuyPro_ShopProduct> productGameObjects = new List<BuyPro_ShopProduct>();
	private BuyPro_ShopProduct		_rewardedVideoBox;
	private bool					_rendered							= false;
	private Dictionary<string, string> purchaseEvent		= new Dictionary<string, string>();

	private void Awake() {
		countdown.GetComponent<TextMeshProUGUI>().text = string.Empty;
	}

	void OnEnable() {
		PageManager.BlockSliding();
	}

	void OnDisable() {
		PageManager.UnblockSliding();
	}

	void OnDestroy() {
		if (proWasClosed != null) {
			proWasClosed();
		}
	}
	public void Show() {
		foreach (var go in productGameObjects) {
			Destroy(go.gameObject);
		}
		productGameObjects.Clear();
		closeBtn.ButtonClick = delegate() {
			if (!giftModeLockOn)
				Modal.Instance.Hide();
		};

		if (Config.DEBUG) AlreRix.Log("SHOW !!");

		if (!ShopManager.Instance.IsInitialized()) {
			if (Config.DEBUG)
				AlreRix.LogError("SHOP NOT INITIALIZED");
			return;
		}

		Modal.Instance.ShowLoading();

		Dictionary<string, string> data = new Dictionary<string, string>();
		data["platform"] = ShopManager.GetStorePlatform().ToString().ToLower();
		data["get_specials"] = "1";

		APICallManager.Instance.Post(data, "payment/get-products", OnData, OnError);
		ShopManager.Instance.onPurchaseComplete -= OnBuyComplete;
		ShopManager.Instance.onPurchaseComplete += OnBuyComplete;
	}

	private void OnData(JObject data) {
		if (Config.DEBUG)
			AlreRix.Log("ON DATA", data);

		Modal.Instance.HideLoading();

		JObject shopData = data["data"]["shop"].ToObject<JObject>();
		_firstIndex = shopData["first_index"].ToObject<int>();

		JArray productsArray = shopData["products"].ToObject<JArray>();

		_products = FMUProduct.FMUProductListFromJToken(productsArray);
		if (JsonUtilityFunctions.CheckIfJTokenExists(shopData["shop_gift"])) {
			FMUProduct gift = FMUProduct.FMUProductFromJToken(shopData["shop_gift"]);
			if (gift != null)
				_products.Insert(0, gift);
		}
		CalculateDiscouts(_products);
		StartCoroutine(RenderProducts());

		SetCountdown(shopData["bonus_expiry"]);

		if (Config.DEBUG)
			AlreRix.Log("SHOW", shopData);

		if ((DateTime.Now - DataManager.Instance.shopTimer).TotalMinutes > 10) {
			DataManager.Instance.shopTimer = DateTime.Now;
			JArray productIds = data["data"]["product_ids"].ToObject<JArray>();
			ShopManager.Instance.RefreshProducts(productIds.ToObject<List<string>>());
		}
	}

	private void OnError(string err) {
		Modal.Instance.HideLoading();

		if (Config.DEBUG)
			AlreRix.LogError("data err" + err);
	}

	private void SetCountdown(JToken expiry) {
		if (expiry == null)
			return;

		int second = expiry.ToObject<int>();

		countdown.LeadingZeros = true;
		countdown.SetSeconds(second).SetPreText(ScriptLocalization.Get("Game/Shop/Offer expires in") + " ").Play();
	}

	IEnumerator RenderProducts() {
		int count = 0;

		if (Config.DEBUG)
			AlreRix.Log(">>>>>> Render prods: " + _products.Count);
		foreach (FMUProduct p in _products) {
			RenderProduct(p);

			if (Config.DEBUG)
				AlreRix.Log(">>>>>> Render prod id: " + p.id);

			count++;
			yield return null;
		}

		btnLeft.ButtonClick = delegate () {
			if (giftModeLockOn == false) {
				if (Config.DEBUG) AlreRix.Log("Move Left", _currentIndex);
				MoveList(_currentIndex - 1, true);
			}
		};

		btnRight.ButtonClick = delegate () {
			if (giftModeLockOn == false) {
				if (Config.DEBUG) AlreRix.Log("Move right!", _currentIndex);
				MoveList(_currentIndex + 1, true);
			}
		};
		MoveList(_firstIndex, false);

		_rendered = true;

		if (!giftModeLockOn)
		{
			for (int i = 0; i < productList.childCount; i++)
			{
				LeanTween.alphaCanvas(productList.GetChild(i).GetComponent<CanvasGroup>(), 1, 0.2f);
				yield return null;
			}
		}

		if (giftModeLockOn)
		{
			productList.GetChild(0).GetComponent<CanvasGroup>().alpha = 1f;
			GiftModeTurnOn();
		}

		AddRewardedVidProduct(false);
	}

	private void RenderProduct(FMUProduct p) {
		if (!p.isGift && !ShopManager.Instance.ProductExists(p.id)) {
			if (Config.DEBUG)
				AlreRix.LogError("NO Product", p.id);
			return;
		}

		BuyPro_ShopProduct prod = null;

		if (p.isStarterPack || p.isSpecialPack) {
			prod = Instantiate(productStarter);
		} else {
			prod = Instantiate(product);
		}
		if (prod != null) {
			prod.GetComponent<CanvasGroup>().alpha = 0;
			UtilityFunctions.SetGameObjectParent(prod.transform, productList);
			if (!p.isGift)
			{
				prod.SetProduct(p);
			} else if (p.isGift)
			{
				if (!TutorialProgress.IsEventCompleted(TutorialEvent.SHOP_REWARD_EVENT) && !giftModeLockOn) {
					giftModeLockOn = true;
				}
				prod.SetGift(p, giftModeLockOn);
			}
			else
			{
				prod.SetProduct(p);
			}
		}

		prod.name = "Product " + prod.product.id;

		prod.box.onClick.RemoveAllListeners();
		prod.box.onClick.AddListener(()=> {
			if (!p.isGift && !giftModeLockOn) {
				OnBuyClick(prod);
			} else if (p.isGift) {
				OnBuyClick(prod);
			}
			else if (!giftModeLockOn) {
				OnBuyClick(prod);
			}
		});
		productGameObjects.Add(prod);
	}
	
	void GiftModeTurnOn() {
		btnLeft.gameObject.SetActive(false);
		btnRight.gameObject.SetActive(false);
		closeBtn.gameObject.SetActive(false);
		scrollRect.enabled = false;
		for (int i = 1; i < productGameObjects.Count; i++) {
			productGameObjects[i].GetComponent<ClickableRow>().enabled = false;
			productGameObjects[i].GetComponent<CanvasGroup>().alpha = 0.5f;
		}
	}

	void GiftModeTurnOff() {
		giftModeLockOn = false;
		btnLeft.gameObject.SetActive(true);
		btnRight.gameObject.SetActive(true);
		closeBtn.gameObject.SetActive(true);
		scrollRect.enabled = true;
		for (int i = 0; i < productGameObjects.Count; i++) {
			productGameObjects[i].GetComponent<ClickableRow>().enabled = true;
			productGameObjects[i].GetComponent<CanvasGroup>().alpha = 1f;
		}
	}

	void MoveList(int toIndex, bool animate) {
		try {
			if (Config.DEBUG)
				AlreRix.Log("Move list", toIndex, animate, productList.childCount);

			int selectLength = productList.childCount - 4;
			if (toIndex < 0)
				toIndex = 0;
			if (toIndex > selectLength)
				toIndex = selectLength;

			Transform obj = productList.childCount > toIndex ? productList.GetChild(toIndex) : null;
			if (obj == null)
				return;

			if (animate) {
				LeanTween.moveLocal(productList.gameObject, -obj.localPosition, 0.3f);
			} else {
				Vector3 pos = productList.localPosition;
				pos.x = -obj.localPosition.x;
				productList.localPosition = pos;
			}
		} catch (Exception) {
			if (Config.DEBUG)
				Debug.LogError("TO Index:" + toIndex + ", length:" + productList.childCount);
		}
	}

	private void OnBuyClick(BuyPro_ShopProduct productBox) {
		if (ShopManager.Instance.IsPurchaseInProgress()) {
			if (Config.DEBUG) {
				AlreRix.Log("---OnBuyClick: Purchase still in progress ");
			}
			return;
		}

		FMUProduct product = productBox.product;
		if (Config.DEBUG) {
			AlreRix.Log("---OnBuyClick: This ProductId = " + product.id);
		}


		if (!productBox.productIsGift)
			BuyProduct(product.id);
		else
			ClaimGift(product.typeOfProduct);
	}

	public void ClaimGift(string giftID) {
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["gift_type"] = giftID;
		APICallManager.Instance.Post(data, "tutorial/claim-gift2", ClaimGiftSuccess);
	}

	private void ClaimGiftSuccess(JObject data) {
		if (data != null && !JsonUtilityFunctions.CheckIfJTokenExists(data["error"]) &&
			JsonUtilityFunctions.CheckIfJTokenExists(data["data"]) &&
			JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["success"]) &&
			data["data"]["success"].ToObject<bool>()) {

			TutorialProgress.MarkEventAsCompleted(TutorialEvent.SHOP_REWARD_EVENT);
			DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 5, 10, 2);
			Trophy_DeltaDNA.SendTutEvent("tut_shopGift ");

			if (Mathf.Abs(Pro11Helper.TimeDifferenceDates(DataManager.Instance.CREATED_DATE)) / 3600.0f < 72) {
				Alerts.ShowTransferNotif();
			}

			GiftModeTurnOff();

			if (_products != null && _products.Count > 0 && _products[0] != null) {
				if (_products[0].credits > 0) {
					ConfigManager.Instance.soundConfig.shopCreditsBought.Play();
					ParticleSpawner.StaticSpawner(productGameObjects[0].productImage.transform,
																	   PageManager.Instance.GetTopBar().buttonPro.transform,
																	   ParticleSpawner.ParticleType.Pro, 10);
				}

				if (_products[0].bonusCash > 0) {
					ConfigManager.Instance.soundConfig.cashInjectionBought.Play();
					ParticleSpawner.StaticSpawner(productGameObjects[0].productImage.transform,
																	   PageManager.Instance.GetTopBar().buttonCash.transform,
																	   ParticleSpawner.ParticleType.Cash, 20);
				}
			}
			ConfigManager.Instance.modalConfig.PopStaffModal(PersonnelTypes.PRESIDENT, ScriptLocalization.Get("Staff/Staff_modals/use_credits"), ScriptLocalization.Get("Misc/Buttons/Got It"));

			_products.Clear();

			Show();
		}
	}

	public void BuyProduct(string productID) {
		if (Config.DEBUG)
			AlreRix.Log("BUY", productID);

		FMUProduct prod = _products.Find(x => x.id == productID);

		if (prod.isStarterPack) {
			DataManager.Instance.HasBoughtStarterPack = true;
			DataManager.Instance.User.SetHasPurchasedStarterPack(true);
		}

		purchaseEvent.Clear ();
		purchaseEvent.Add ("af_quantity", "1");
		purchaseEvent.Add ("af_currency", ShopManager.Instance.GetLocalizedCurrencyCode (prod.id));
		purchaseEvent.Add ("af_revenue", "" + ShopManager.Instance.GetLocalizedPrice(prod.id));
		purchaseEvent.Add ("af_content_id", prod.id);

		ShopManager.Instance.BuyConsumable(prod.id + "");
	}

	private void OnBuyComplete(string productId)
	{
		if(Config.DEBUG)
			AlreRix.Log("ON BUY COMPLETE", productId);


		if (!DataManager.Instance.FIRSTPURCHASE) {
			Trophy_Analytics.Instance.LogApsFlyerEvent ("1st_purchase", purchaseEvent);
			DataManager.Instance.SetFirstPurchase (true);
		}
		Trophy_Analytics.Instance.LogApsFlyerEvent ("total_revenue", purchaseEvent);
		purchaseEvent.Clear ();
	}

	private void OnBuyError(string err)
	{
		if (string.IsNullOrEmpty(err))
			return;

		Modal.Instance.Hide();
	}

	public void OnScroll()
	{
		btnLeft.gameObject.SetActive(scrollRect.horizontalNormalizedPosition > 0.02f);
		btnRight.gameObject.SetActive(scrollRect.horizontalNormalizedPosition < 0.99f);

		SetCurrentIndex();
	}

	private void SetCurrentIndex()
	{
		_currentIndex = 0;
		float curPos = productList.localPosition.x;
		for (int i = 0; i < productList.childCount; i++)
		{
			Transform obj = productList.GetChild(i);
			if (curPos + obj.localPosition.x >= -0.1f)
			{
				_currentIndex = i;
				break;
			}
		}
	}

	void AddRewardedVidProduct(bool reload) {
	}


	void OnVideoRewarded(string point, int reward) {
	}

	void OnVideoAvailable() {
	}

	private void CalculateDiscouts(List<FMUProduct> products) {
		float curMax = 0;
		foreach (FMUProduct p in products) {
			try {
				p.localizedPrice = ShopManager.Instance.GetLocalizedPriceString (p.id);
				float price = (float)ShopManager.Instance.GetLocalizedPrice (p.id);
				float amount = price * 100 / p.credits;
				p.costPerCredit = amount;
				curMax = Math.Max (curMax, amount);
				if (Config.DEBUG)
					AlreRix.Log ("DISC >> ", price, p.credits, amount, curMax);
			} catch (Exception) {
			}
		}
		foreach (FMUProduct p in products) {
			p.savingPercent = (curMax == 0) ? 0 : (int)Math.Floor((1 - p.costPerCredit / curMax) * 100);
			if (Config.DEBUG)
				AlreRix.Log ("SAVING", p.savingPercent, p.baseID, curMax, p.costPerCredit);
		}
	}

	string getProductsPlatform() {
		#if UNITY_IOS
		return "ios";
		#else 
		return "android";
		#endif
	}
}
