/*
 * Modal for choosing a tactics focus side. SetContent gives each of the four choice buttons a
 * number, 1 balanced, 2 left, 3 center and 4 right; a click writes it to the given tactics, posts
 * it to the server and, if a listener is set, passes the localized label and closes the modal.
 * With no listener the modal stays open after a choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class TacticsFocusSelect_ModalContent : MonoBehaviour
{
    public MainButton buttonClose;
    public MainButton buttonBalanced;
    public MainButton buttonLeft;
    public MainButton buttonCenter;
    public MainButton buttonRight;
    /// <summary>
    /// Receives the localized label of the chosen side; closing the modal after a choice happens
    /// only when this is set.
    /// </summary>
    public System.Action<string> OnButtonClicked;

    public void SetContent(TacticsStyle.Tactics tactics){
        
        buttonClose.ButtonClick = delegate { Modal.Instance.Hide(); };

        buttonBalanced.ButtonClick = delegate { 

            tactics.focusSide = 1;
            SetFocusSide(1);
            if(OnButtonClicked != null){
                OnButtonClicked(I2.Loc.ScriptLocalization.Get("Matches/Balanced"));
                Modal.Instance.Hide();
            }

        };
        buttonLeft.ButtonClick = delegate { 
            
            tactics.focusSide = 2;
            SetFocusSide(2);
            if(OnButtonClicked != null){
                OnButtonClicked(I2.Loc.ScriptLocalization.Get("Matches/FocusSide/Left"));
                Modal.Instance.Hide();
            }

        };
        buttonCenter.ButtonClick = delegate {

            tactics.focusSide = 3;
            SetFocusSide(3);
            if(OnButtonClicked != null){
                OnButtonClicked(I2.Loc.ScriptLocalization.Get("Matches/FocusSide/Central"));
                Modal.Instance.Hide();
            }

        };
        buttonRight.ButtonClick = delegate { 

            tactics.focusSide = 4;
            SetFocusSide(4);
            if(OnButtonClicked != null){
                OnButtonClicked(I2.Loc.ScriptLocalization.Get("Matches/FocusSide/Right"));
                Modal.Instance.Hide();
            }

        };
    }

    /// <summary>
    /// Posts the number as the "focus_side" string field; the success callback does nothing with
    /// the reply.
    /// </summary>
    public void SetFocusSide(int focus)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["focus_side"] = focus + string.Empty;
        APICallManager.Instance.Post(dict, "tactics/set-focus-side", SetValueSucces);
    }

    void SetValueSucces(Newtonsoft.Json.Linq.JObject data)
    {
        
    }
}
