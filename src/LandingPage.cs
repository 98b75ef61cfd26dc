/*
 * While shown, the landing slide disables the top bar's pro and cash buttons and opens a staff
 * modal in which the president welcomes the player; OnDisable turns them back on.
 */
using Privelia;
using UnityEngine;

public class LandingPage_Slide : Slide
{
    private static System.Action acb;

	/// <summary>
	/// Undoes the four top-bar changes made in Start, after the base disable logic has run.
	/// </summary>
	protected override void OnDisable()
    {
        base.OnDisable();
        PageManager.Instance.GetTopBar().proClickBlocker = false;
        PageManager.Instance.GetTopBar().cashClickBlocker = false;
        
        PageManager.Instance.GetTopBar().buttonPro.IsInteractable = true;
        PageManager.Instance.GetTopBar().buttonCash.IsInteractable = true;
    }

    void Start()
    {
        PageManager.Instance.GetTopBar().buttonPro.IsInteractable = false;
        PageManager.Instance.GetTopBar().buttonCash.IsInteractable = false;
        PageManager.Instance.GetTopBar().proClickBlocker = true;
        PageManager.Instance.GetTopBar().cashClickBlocker = true;

        StaffModal_ModalContent generalStaffModal = GameObject.Instantiate<StaffModal_ModalContent>(ConfigManager.Instance.modalConfig.staffModal);
        // OnHide is assigned before Show, so closing the modal activates the top bar's tutorial
        // arrow.
        Modal_Staff.Instance.OnHide = () =>
        { 
            PageManager.Instance.GetTopBar().ActivateTutorialArrow();
        };
        Modal_Staff.Instance.SetContent(generalStaffModal.gameObject).Show();
        generalStaffModal.Set(PersonnelTypes.PRESIDENT,
                           I2.Loc.ScriptLocalization.Get ("Staff/Staff_modals/Welcome to the club"),
                           I2.Loc.ScriptLocalization.Get ("Misc/Buttons/Thanks"),
                           PageState.Page_Empty, 0, "2.1.10"
        );
    }
}

public class LandingPage_Page : TalbeTo
{
    public override string GetPageName()
    {
        // This page has an empty title.
        return "";
    }
}
