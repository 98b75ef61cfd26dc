/*
 * Requests DeltaDNA engagements for a decision point and acts on the response. Engage lowercases
 * the point, sends the request through Trophy_DeltaDNA and hands the response to CheckEngagement.
 * CheckEngagement ignores non-200 or empty replies and picks one handler by which JSON key is
 * present: image first, then heading, then parameters. The game-parameter handler maps the action
 * parameter to in-game modals, an app-rating prompt or a rewarded-video offer on OffersManager,
 * and the text handler filters discount offers by shop products. Exceptions from sending the
 * request or from handling the reply are caught and logged, not rethrown.
 */
namespace Privelia
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using DeltaDNA;
    using Newtonsoft.Json.Linq;

    public class DeltaDNA_Engage
    {
        /// <summary>
        /// Decision point names passed to Engage; GetDecisionPointString lowercases its input, so
        /// these already-lowercase values pass through unchanged.
        /// </summary>
        public class DecisionPoints
        {

            public const string LEAGUE = "league";
            public const string TRAINING = "training";
            public const string MANAGER_HUB = "manager_hub";
            public const string HOME = "home";
            public const string ADS = "ads";
            public const string TEST = "test";
            public const string REWARDED_AD_REQUEST = "rewarded_ad_request";
            public const string REWARDED_VIDEOS = "rewarded_videos";

        }
        /// <summary>
        /// Keys used in engagement parameter dictionaries; within this class, only ACTION and
        /// PRODUCT_ID are read.
        /// </summary>
        private class Parameters
        {
            public const string ACTION = "action";
            public const string USER_ID = "userID";
            public const string VERSION = "engage_version";
            public const string IS_MOBILE = "engage_is_mobile";
            public const string CREDITS = "engage_credits";
            public const string CREDITS_SPENT = "engage_credits_spent";
            public const string CASH = "engage_cash";
            public const string CASH_SPENT = "engage_cash_spent";
            public const string AMOUNT = "amount";
            public const string PERSONNEL_TYPE = "personnel_type";
            public const string PRODUCT_ID = "product_id";
            public const string BTN_MAIN_LABEL = "button_main_label";
            public const string BTN_CANCEL_LABEL = "button_cancel_label";
            public const string MODAL_BACKGROUND_IMAGE = "bg_image";
            public const string PAGE = "pageName";
            public const string SLIDE = "slideName";
            public const string USER_CASH = "userCash";
            public const string USER_CREDITS = "userCredits";
            public const string ACTION_TYPE = "actionType";
            public const string UI_NAME = "UIName";
            public const string UI_TYPE = "UIType";
            public const string ACCEPT = "accept";
			public const string rewarded_ad_provider = "ad_provider";

        }

        /// <summary>
        /// Values of the action parameter that the Run handlers switch on; any value not listed
        /// here falls to a default branch.
        /// </summary>
        private class EngageActions
        {
            public const string BONUS_OFFER = "bonus_offer";
            public const string SHOW_STORE = "show_store";
            public const string SHOW_BUY_CASH = "show_buy_cash";
            public const string APP_RATING = "app_rating";
            public const string INTERSTITIAL_AD = "show_interstitial_ad";
            public const string REWARDED_AD = "show_rewarded_ad";
			public const string MIXED_REWARDED_INTERSTITIAL_AD = "mixed_rewarded_interstitial_ad";
            public const string DISCOUNT_PURCHASE = "discount_purchase";
            public const string RETENTION_OFFER_PRO = "retention_offer_pro";
            public const string RETENTION_OFFER_CASH = "retention_offer_cash";
            public const string MESSAGE_PLAIN = "message_plain";
            public const string REWARDED_VIDEO = "rewarded_video";
        }

        static System.Action<Engagement> OnEngage;
        static System.Action<JObject> OnGetEngagementDataSuccess;
        static System.Action<String> OnGetEngagementDataFail;


        public static void Engage(string point)
        {
            try
            {

                // The response handler has its own try, so a failure while handling a reply is
                // logged separately from a failure to send the request.
                Trophy_DeltaDNA.RequestEngagement(GetDefaultEngagement(point), (response) =>
                {
                    try
                    {
                        CheckEngagement(response);
                    }
                    catch (System.Exception ex)
                    {
                        UnityEngine.Debug.LogError("DDNA Error: check engagement response:" + ex.Message);
                    }
                }, null);
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogError("DDNA Error: Engage " + ex.Message);
            }

        }

        static Engagement GetDefaultEngagement(string point)
        {
            return new Engagement(GetDecisionPointString(point));
        }

        static string GetDecisionPointString(string point)
        {
            // Lowercases with the current culture, so "Manager_Hub" becomes "manager_hub".
            return point.ToLower();
        }



        static void CheckEngagement(Engagement response)
        {
            if (Config.DEBUG) AlreRix.Log(">> ENGAGE RESPONSE", response.DecisionPoint, response.Raw, response.StatusCode, response.Flavour);

            if (response.StatusCode != 200) return;

            if (response.JSON == null || response.JSON.Count == 0) return;

            // Order decides the handler: a reply holding both image and parameters is handled only
            // as an image, never as game parameters.
            if (response.JSON.ContainsKey("image"))
            {

                RunImageEngagement(response);
            }
            else if (response.JSON.ContainsKey("heading"))
            {
                RunTextEngagement(response);
            }
            else if (response.JSON.ContainsKey("parameters"))
            {
                RunGameParEngagement(response);
            }
        }

        static void RunGameParEngagement(Engagement response)
        {

            if (Config.DEBUG) AlreRix.Log("GAME PAR", response.JSON["parameters"]);
            // Expects the parameters entry to be a Dictionary<string, object>; the as cast gives
            // null for any other type.
            Dictionary<string, object> pars = response.JSON["parameters"] as Dictionary<string, object>;
            if (pars.ContainsKey(Parameters.ACTION))
            {
                // Concatenating with an empty string turns the value into text and turns null into
                // an empty string, so a null action matches no case.
                string action = pars[Parameters.ACTION] + "";
                if (Config.DEBUG) AlreRix.Log("ACTION=", action);
				switch (action)
                {
                    case EngageActions.APP_RATING:
                        if (Config.DEBUG) AlreRix.Log("APPRATING!", DataManager.Instance.LANGUAGE);

                        // Amazon builds get the Amazon store; every other ANDROID_STORE value uses
                        // Google Play.
                        DraroLin.AppRating.AndroidStore store = Config.ANDROID_STORE == ANDROID_STORES.AMAZON ? DraroLin.AppRating.AndroidStore.AMAZON : DraroLin.AppRating.AndroidStore.GOOGLEPLAY;
                        DraroLin.AppRating appRating = DraroLin.AppRating.Create(PageManager.Instance.topCameraManager, store);
                        appRating.iOSAppID = "IOS_APP_ID";
                        appRating.winStoreID = "WINDOWS_STORE_ID";
                        appRating.ForceRunIfNotShown(null, DataManager.Instance.LANGUAGE);
                        break;

                    case DeltaDNA_Engage.EngageActions.SHOW_BUY_CASH:
                        ConfigManager.Instance.modalConfig.PopCashInjection();

                        break;
                    case DeltaDNA_Engage.EngageActions.SHOW_STORE:
                        ConfigManager.Instance.modalConfig.PopBuyPro();

                        break;

                    case DeltaDNA_Engage.EngageActions.BONUS_OFFER:
						// The offer object is converted to a JToken for the bonus-offer modal. A
						// missing or null offer shows nothing, yet the break still leads to the
						// displayed log below.
						if (pars.ContainsKey ("offer") && pars ["offer"] != null) 
						{
							Newtonsoft.Json.Linq.JToken offer = Newtonsoft.Json.Linq.JToken.FromObject (pars ["offer"]);
							ConfigManager.Instance.modalConfig.PopBonusOffer (offer);
							AlreRix.LogWithColor ("#f0f", "BONUS OFFER!", offer);
						}

                        break;

                    case DeltaDNA_Engage.EngageActions.REWARDED_VIDEO:
                        // The transaction id is kept on OffersManager, and setting VideoOfferable
                        // to true fires its availability event if it was false. Without a
                        // transactionID nothing changes, but the display is still logged.
                        if (response.JSON.ContainsKey("transactionID"))
                        {
                                OffersManager.Instance.TransactionId = response.JSON["transactionID"].ToString();
                                OffersManager.Instance.VideoOfferable = true;
                        }

                        break;

                    default:
                        // Returning here skips both the displayed log and the debug dump below, so
                        // unrecognised actions are not reported as displayed.
                        return;
                }


                // Reached after every recognised action, even when that case showed nothing.
                Trophy_DeltaDNA.LogEngagementDisplayed(response.DecisionPoint);
            }
            if (Config.DEBUG) AlreRix.LogWithColor("#0ff", "pars", pars.GetType(), pars.ToString());
        }


        static void RunTextEngagement(Engagement response)
        {
            // A missing action becomes an empty string, which falls to the default branch and pops
            // the engagement.
            Dictionary<string, object> pars = response.JSON["parameters"] as Dictionary<string, object>;

            string action = pars.ContainsKey(Parameters.ACTION) ? pars[Parameters.ACTION] + "" : string.Empty;
            switch (action)
            {

				// Rewarded and mixed ad actions end here without showing anything or logging a
				// display.
				case EngageActions.REWARDED_AD:
					break;
				case EngageActions.MIXED_REWARDED_INTERSTITIAL_AD:
					break;

                case EngageActions.DISCOUNT_PURCHASE:

                    string productID = pars.ContainsKey(Parameters.PRODUCT_ID) ? pars[Parameters.PRODUCT_ID] + "" : string.Empty;
                    // A discount is shown only once the shop is initialised and knows the product;
                    // an absent product_id is looked up as an empty id.
                    if (ShopManager.Instance.IsInitialized() && ShopManager.Instance.ProductExists(productID))
                    {
                        PopDeltaEngagement(response, pars);
                    }

                    break;
                default:
                    PopDeltaEngagement(response, pars);
                    break;
            }
        }

        static void RunImageEngagement(Engagement response)
        {
            // The handler is attached before FetchResources, so even a fetch that finishes at once
            // triggers Show. The display is logged when the fetch starts, not when the image
            // appears.
            ImageMessage image = ImageMessage.Create(response);
            if (image != null)
            {
                image.OnDidReceiveResources += () =>
                {
                    image.Show();
                };

                image.FetchResources();
                Trophy_DeltaDNA.LogEngagementDisplayed(response.DecisionPoint);
            }

        }

        /// <summary>
        /// Reads transactionID, defaulting to "0" when it is absent, and the parameters, then
        /// forwards both to the overload. Exceptions are logged only when Config.DEBUG is set.
        /// </summary>
        static void AcceptEngagement(Engagement response)
        {
            if (Config.DEBUG) AlreRix.Log("RAW", response.Raw);
            try
            {

                string transactionID = "0";
                if (response.JSON.ContainsKey("transactionID"))
                {

                    transactionID = response.JSON["transactionID"].ToString();
                }
                Dictionary<string, object> pars = response.JSON["parameters"] as Dictionary<string, object>;
                if (Config.DEBUG) AlreRix.Log("PARS LENGTH", pars.Count);
                AcceptEngagement(transactionID, pars);
            }
            catch (Exception ex)
            {
                if (Config.DEBUG) AlreRix.LogError(ex.Message);
            }
        }

        static void AcceptEngagement(string transactionID, Dictionary<string, object> pars)
        {
            // Loading is shown before the post; only the error callback given here hides it.
            Modal.Instance.ShowLoading();

            Dictionary<string, string> data = new Dictionary<string, string>();

            if (Config.DEBUG) AlreRix.Log("ACCEPT OFFER");

            try
            {
                // Each value is turned into text, with null becoming an empty string; a failure
                // partway keeps the keys already copied.
                foreach (KeyValuePair<string, object> pair in pars)
                {
                    data[pair.Key] = pair.Value + "";
                }
            }
            catch (Exception ex)
            {
                if (Config.DEBUG) AlreRix.LogError(ex.Message, ex.StackTrace);
            }

            if (Config.DEBUG) AlreRix.Log("ACCEPT OFFER1");

            // Written after the copy, so it replaces any transaction_id key that came in with the
            // parameters.
            data["transaction_id"] = transactionID;

            if (Config.DEBUG) AlreRix.Log("ACCEPT OFFER2");

            // Example: parameters {product_id: "x"} with no transactionID post product_id=x and
            // transaction_id=0 to get/engagement.
            APICallManager.Instance.Post(data, "get/engagement", OnAcceptEngagementData, (err) =>
            {
                Modal.Instance.HideLoading();
            });

        }

        static void OnAcceptEngagementData(JObject data)
        {

        }

        static void PopDeltaEngagement(Engagement response, Dictionary<string, object> pars = null)
        {
        }

        public class RewardedAdWrapper
        {

        }
    }
}
