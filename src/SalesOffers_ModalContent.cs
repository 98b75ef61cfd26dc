/*
 * Shows a timed sales-offer modal whose header, picture and thanks-button action come from the
 * offer's type. SetSales reads the offer token's expires_in seconds and type, then fills the view
 * through SwitchOfferText. It also starts a countdown that hides the modal when it ends. Cash
 * offers open the cash-injection modal once this one has hidden, while training and youth offers
 * hide it and move to the matching page.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine.Events;


public class SalesOffers_ModalContent : MonoBehaviour
{
    [Header("Text Elements")]
    public TextMeshProUGUI mainHeader;
    public TextMeshProUGUI secondaryHeader;

    [Header("Main pic and offer chosen")]
    public Image mainPicture;

    [Header("Buttons")]
    public MainButton buttonClose;
    public MainButton thanksButton;

    //Modal MISC data
    private JToken offerData;
    private long timeLeftOfOffer;
    /// <summary>
    /// Drives the on-screen expiry time, and its end event is routed to HideModal.
    /// </summary>
    public Countdown countDownOffer;

    public Sprite offerCash, offerCamp, offerTraining, offerYouth;
        void Awake()
        {
            // The header gets the localized expires-in text followed by a colon.
            mainHeader.text = ScriptLocalization.Get("Game/Shop/Offer expires in") +":";

            buttonClose.ButtonClick = () => {
                Modal.Instance.Hide();
            };
        }

        /// <summary>
        /// Matches the countdown's end event, which passes a float; the value is not used.
        /// </summary>
        private void HideModal(float value){
            Modal.Instance.Hide();
        }

        public void SetSales(JToken dataFromOffers){
        offerData = dataFromOffers;
        // expires_in is read as whole seconds and passed straight to the countdown, which shows
        // leading zeros.
        timeLeftOfOffer = offerData["expires_in"].ToObject<long>();
        SwitchOfferText(offerData["type"].ToObject<string>());
        countDownOffer.LeadingZeros = true;
        countDownOffer.SetSeconds(timeLeftOfOffer).Play();
        // When the countdown ends, the modal hides itself.
        countDownOffer.OnCountdownEnd += HideModal;       
        }


        /// <summary>
        /// Each known type sets a localized subtitle, one of three sprites and what the thanks
        /// button does. The discount and boosted variants of one kind share a sprite and an action.
        /// </summary>
        public void SwitchOfferText(string offerType){

            switch(offerType){
              case "cash_price":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_cashinjectdiscount");
              mainPicture.sprite = offerCash;
              thanksButton.ButtonClick = () => {  
                // OnAfterHide is set before Hide, so the cash-injection modal pops only after this
                // modal has finished hiding.
                Modal.Instance.OnAfterHide = () => {
                ConfigManager.Instance.modalConfig.PopCashInjection();
              };
              Modal.Instance.Hide();
              };
              break;

              case "cash_extra":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_cashinjectboosted");
              mainPicture.sprite = offerCash;
              thanksButton.ButtonClick = () => {  
              Modal.Instance.OnAfterHide = () => {
              ConfigManager.Instance.modalConfig.PopCashInjection();
              };
              Modal.Instance.Hide();
              };
              break;

              case "training_price":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_personaltrainingdiscount");
              mainPicture.sprite = offerTraining;
              thanksButton.ButtonClick = () => {  
              // Training and youth offers hide the modal, then open the page where the offer
              // applies.
              Modal.Instance.Hide();
              PageManager.Instance.ShowPage(PageState.Page_Training_Personal);
              };
              break;

              case "training_ti":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_personaltrainingboosted");
              mainPicture.sprite = offerTraining;
              thanksButton.ButtonClick = () => {  
              Modal.Instance.Hide();
              PageManager.Instance.ShowPage(PageState.Page_Training_Personal);
              };
              break;

              case "training_camp_ti":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_trainingcampboosted");
              mainPicture.sprite = offerCamp;
              thanksButton.ButtonClick = () => {  
              Modal.Instance.Hide();
              PageManager.Instance.ShowPage(PageState.Page_Training_Camp);
              };
              break;

              case "training_camp_price":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_trainingcampdiscount");
              mainPicture.sprite = offerCamp;
              thanksButton.ButtonClick = () => {  
              Modal.Instance.Hide();
              PageManager.Instance.ShowPage(PageState.Page_Training_Camp);
              };
              break;

              case "youth_price":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_youthdiscount");
              mainPicture.sprite = offerYouth;
              thanksButton.ButtonClick = () => {  
              Modal.Instance.Hide();
              PageManager.Instance.ShowPage(PageState.Page_Youth);
              };
              break;

              case "youth_pot":
              secondaryHeader.text = ScriptLocalization.Get("Push/offer_youthboosted");
              mainPicture.sprite = offerYouth;
              thanksButton.ButtonClick = () => {  
              Modal.Instance.Hide();
              PageManager.Instance.ShowPage(PageState.Page_Youth);
              };
              break;

              default:
              // An unknown type shows ERROR and leaves the thanks button's handler as it was.
              secondaryHeader.text = "ERROR";
              break;
            }
            // The picture is enabled for every type, including the default case, where its sprite
            // is left unchanged.
            mainPicture.enabled = true;
        }
    }
