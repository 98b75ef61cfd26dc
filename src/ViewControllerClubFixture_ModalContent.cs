/*
 * Filter modal for club fixtures. Update calls OnFilterUpdated, if set, then hides the modal,
 * while close only hides it. OnFilterClose runs from OnDisable whenever this component is
 * disabled, whichever button was used.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class ViewControllerClubFixture_ModalContent : MonoBehaviour
{
    public MainButton updateButton;
    public MainButton closeButton;
    public Toggle[] filterToggles;
    public Action OnFilterUpdated;
    public Action OnFilterClose;

    private void OnEnable()
	{
        updateButton.ButtonClick = () => 
        {
            if (OnFilterUpdated != null)
            {
                OnFilterUpdated();
            }
            
            Modal.Instance.Hide();
        };
        closeButton.ButtonClick = () => { Modal.Instance.Hide(); };
        // The label is prefixed with an inline TextMeshPro sprite tag.
        updateButton.SetLabel("<sprite=" + "9" + ">" + ScriptLocalization.Get("Misc/Buttons/Update"));
    }

    private void OnDisable() 
    {
        if(OnFilterClose != null) 
        {
            OnFilterClose();
        }
    }
}
