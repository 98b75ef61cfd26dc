/*
 * Sends analytics events through Trophy_DeltaDNA. Each method builds an EventBuilder, may add
 * parameters, sends a named event with false as the third argument and swallows any
 * UnityException. The public pair marks a rewarded video starting and closing with no parameters.
 * The private app-rating reply adds the accept flag plus the player's cash and credits.
 */
namespace Privelia
{
    public class DeltaDNA_Events
    {
        /// <summary>
        /// Parameter keys for events; the two rewarded-video constants carry trailing spaces, while
        /// the send methods below pass their event names as literals.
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

			public const string REWARDED_AD_PROVIDER = "ad_provider";
			public const string REWARDED_VIDEO_START = "adShow_iS ";
			public const string REWARDED_VIDEO_CLOSED = "adClosed_iS     ";


        }


        private static void AppRating(bool accept)
        {
            try
            {
                Trophy_DeltaDNA.EventBuilder eventparams = new Trophy_DeltaDNA.EventBuilder();
                // The accept flag goes under the key "accept", followed by the balances from
                // AddUserValues.
                eventparams.AddParam(Parameters.ACCEPT, accept);

                AddUserValues(eventparams);
                Trophy_DeltaDNA.SendEvent("app_rating_reponse", eventparams, false);
            }
            catch (UnityEngine.UnityException)
            {

            }
        }

        /// <summary>
        /// Adds the current CASH and PRO values from DataManager under userCash and userCredits,
        /// read at the moment the event is built.
        /// </summary>
        private static void AddUserValues(Trophy_DeltaDNA.EventBuilder eventparams)
        {
            eventparams.AddParam(Parameters.USER_CASH, DataManager.Instance.CASH);
            eventparams.AddParam(Parameters.USER_CREDITS, DataManager.Instance.PRO);
        }

		public static void VideoStartEvent()
		{
			try {
				Trophy_DeltaDNA.EventBuilder eventparams = new Trophy_DeltaDNA.EventBuilder();
				// No parameters are added, so the event is identified by its name alone.
				Trophy_DeltaDNA.SendEvent ("adShow_iS", eventparams, false);
			}
			catch (UnityEngine.UnityException) {
			}
		}

		public static void VideoFinishedEvent()
		{
			try {
				Trophy_DeltaDNA.EventBuilder eventparams = new Trophy_DeltaDNA.EventBuilder();
				// Pairs with VideoStartEvent; it likewise adds no parameters and ignores a
				// UnityException.
				Trophy_DeltaDNA.SendEvent ("adClosed_iS", eventparams, false);
			} 
			catch (UnityEngine.UnityException) {
			}
		}

    }
}
