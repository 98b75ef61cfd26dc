/*
 * Modal for choosing a franchise to follow. SetData stores the callback and requests the franchise
 * list, and OnData saves it into DataManager and reads an optional price. Render then fills the
 * country and popular-club scrollers and fades the panels in. SetFranchiseConfirm, given a chosen
 * franchise, shows its name and kit and posts the choice through a free or a priced button.
 * OnChangeSuccess copies the returned club into DataManager, invokes the callback with the chosen
 * franchise and hides the modal.
 */
using UnityEngine;
using TMPro;
using I2.Loc;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Privelia;

public class FranchiseFan_ModalContent : MonoBehaviour
{
    [Header("Main Buttons")]
    public MainButton close;
    public MainButton select;

    [Header("Franchise Select")]
    public ClubCreateScrollerController teamSelecetScrollerController;
    public CanvasGroup clubSelect;
    public CanvasGroup countrySelect;
    public MagicScroll magicScrollTeams;

    [Header("Franchise Confirm")]
    public CanvasGroup confirm;
    public MainButton btnCancel;
    public MainButton btnConfirm;
    public MainButton btnConfirmPro;
    public TextMeshProUGUI clubName;

    [Header("Shirt and Player")]
    public GameObject teamShirtPictureHolder;
    public GameObject tshirtModel;
    public GameObject teamPlayerModelHolder;

    Franchise currentFranchise;

    public PhotoShootRequester psRequester;

    /// <summary>
    /// Supplied by SetData and invoked in OnChangeSuccess only when the response has no error.
    /// </summary>
    System.Action<Franchise> _callback;

    /// <summary>
    /// Cost of changing franchise. It stays 0, or keeps its last value, when the response has no
    /// set_franchise_price; a value of 0 selects the free confirm button.
    /// </summary>
    int _price;

    /// <summary>
    /// Both panels start invisible each time the modal is enabled, and StartTweens fades them in
    /// after the data arrives.
    /// </summary>
    void OnEnable()
    {
        clubSelect.alpha = 0f;
        countrySelect.alpha = 0f;
    }

    public void SetData(System.Action<Franchise> callback)
    {
        _callback = callback;

        // Select and close only hide the modal; the actual choice is posted from the confirm
        // panel.
        select.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

        close.ButtonClick = delegate
        {
            Modal.Instance.Hide();
        };

        LoadData();
    }


    void LoadData()
    {
        Dictionary<string, string> _params = new Dictionary<string, string>();
        APICallManager.Instance.Post(_params, "club/get-franchises", OnData);
    }

    void OnData(JObject data)
    {
        // Render runs even when data is missing, drawing whatever franchises DataManager already
        // holds.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]))
        {
            DataManager.Instance.SetFranchises(data["data"]);

            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["set_franchise_price"]))
            {
                _price = data["data"]["set_franchise_price"].ToObject<int>();
            }
        }
        Render();

    }

    void Render()
    {
        List<string> countryNames = new List<string>();
        // Country names follow the dictionary's enumeration order and are passed along with that
        // same dictionary.
        foreach (KeyValuePair<string, List<Franchise>> entry in DataManager.Instance.franchisesByCountry)
        {
            countryNames.Add(entry.Key);
        }

        teamSelecetScrollerController.FillScrollerCountries(countryNames, DataManager.Instance.franchisesByCountry);
        teamSelecetScrollerController.ClubScrollerFiller.FillPopularClubs(DataManager.Instance.PopularFranchises);
        magicScrollTeams.Set();
        StartTweens();
    }

    void StartTweens()
    {
        // The club panel animates only after the country panel has slid in. The zero-length fade's
        // onStart slides the countries from x 600 to 0, and that move's onComplete fades and
        // slides the club panel.
        LeanTween.alphaCanvas(countrySelect, 1, 0f).setEase(LeanTweenType.easeOutQuint).setDelay(0f).onStart = delegate
        {
            LeanTween.moveLocalX(countrySelect.gameObject, 0f, 0.005f).setFrom(600f).setEase(LeanTweenType.easeOutQuint).onComplete = delegate
            {
                LeanTween.alphaCanvas(clubSelect, 1, 0.05f).setEase(LeanTweenType.easeOutQuint);
                LeanTween.moveLocalX(clubSelect.gameObject, 0f, 0.005f).setFrom(600f).setEase(LeanTweenType.easeOutQuint);
            };
        };
    }

    public void SetFranchiseConfirm(Franchise info)
    {
        confirm.gameObject.SetActive(true);
        currentFranchise = info;
        clubName.text = info.name + string.Empty;

        teamShirtPictureHolder.SetActive(true);
        psRequester.CustomRenderSize = 1024;
        psRequester.SetTexture(info.kit, true);
        
        // Cancel only hides the confirm panel and leaves the franchise lists as they were.
        btnCancel.ButtonClick = delegate
        {
            confirm.alpha = 0f;
            confirm.gameObject.SetActive(false);
        };

        // A positive price shows the pro button labelled with that price; otherwise the free
        // button is shown. Both post the same request.
        if (_price > 0)
        {
            btnConfirmPro.gameObject.SetActive(true);
            Debug.Log("PRICE PRO: " + _price);
            btnConfirmPro.SetLabelPro(_price);
           btnConfirmPro.ButtonClick = delegate
            {
                Dictionary<string, string> _params = new Dictionary<string, string>();
                // The id is read from currentFranchise at click time, so the request sends the
                // franchise set most recently.
                _params["franchise_id"] = currentFranchise.id + string.Empty;

                APICallManager.Instance.Post(_params, "club/set-franchise", OnChangeSuccess);
                // Disabled after posting, so further clicks on the same button send nothing.
                btnConfirmPro.IsInteractable = false; 
            };
        }
        else
        {
            btnConfirm.gameObject.SetActive(true);
            btnConfirm.ButtonClick = delegate
            {
                Dictionary<string, string> _params = new Dictionary<string, string>();
                _params["franchise_id"] = currentFranchise.id + string.Empty;

                APICallManager.Instance.Post(_params, "club/set-franchise", OnChangeSuccess);
                btnConfirm.IsInteractable = false;
            };

        }


        confirm.alpha = 1f;
    }

    void OnChangeSuccess(JObject data)
    {
        // Sent at most once, guarded by the DataManager flag. It runs before the response is
        // checked, so it fires even when the response has an error.
        if(!DataManager.Instance.FIRST_FAN_OF_FRANCHISE)
        {
            DeltaDNAEventHelper.SendTutorialEvent(DataManager.Instance.ApiToken, DataManager.Instance.USERID.ToString(), 3, 7, 20, 2);
            DataManager.Instance.SetFirstFanOfFranchse(true);
        }

        // On error nothing happens here: the modal stays open and the callback is not called.
        if (JsonUtilityFunctions.CheckIfJTokenExists(data["error"]))
        {
            
        }
        else
        {
            // Without a club in the response, DataManager is left unchanged, but the callback
            // still runs and the modal still closes.
            if (JsonUtilityFunctions.CheckIfJTokenExists(data["data"]["club"]))
            {
                Privelia.Club clubData = Privelia.Club.ClubFromToken(data["data"]["club"]);

                DataManager.Instance.Club = clubData;

                DataManager.Instance.SetClubId(clubData.id);
                DataManager.Instance.SetClubName(clubData.name);
                DataManager.Instance.SetClubNameMed(clubData.nameMed);
                DataManager.Instance.SetCountry(clubData.country);
                DataManager.Instance.SetClubKit(clubData.kit);

                DataManager.Instance.SetClubFranchiseID(clubData.franchise.id);
                DataManager.Instance.SetFranchiseName(clubData.franchise.name);
                DataManager.Instance.SetFranchiseNameMed(clubData.franchise.nameMed);
                // The franchise kit is looked up by id among allFranchiseClubs rather than read
                // from clubData.
                DataManager.Instance.SetFranchiseKit(DataManager.Instance.allFranchiseClubs.FirstOrDefault(x => x.id == clubData.franchise.id).kit);
            }

            _callback(currentFranchise);
            Modal.Instance.Hide();
        }
    } 
    
    /// <summary>
    /// Cancels any Invoke calls pending on this component when it is disabled.
    /// </summary>
    void OnDisable() {
        CancelInvoke();
    }
}
