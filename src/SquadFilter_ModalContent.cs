/*
 * Sorting and display-mode modal for the squad view. Set switches on the toggles that match the
 * current sort option and display mode, then attaches listeners. Any toggle switched on reports
 * its choice through OnFilterSelect or OnDisplaySelect and then calls OnClose after 0.1 s. The
 * close button calls OnClose at once. Actually hiding the modal is left to whoever assigns
 * OnClose.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SquadFilter_ModalContent : MonoBehaviour
{
    public MainButton buttonClose;
    public Toggle toggleQuality, togglePosition, toggleAge, toggleValue, togglePotential;
    public Toggle toggleDispByBinder, toggleDispBySkills;
    public TextMeshProUGUI labelHeader;
    public TextMeshProUGUI labelQuality, labelPosition, labelAge, labelValue, labelPotential;

    public System.Action<Binder.SortingOption> OnFilterSelect;
    public System.Action OnClose;
    public System.Action<Squad_Slide.DisplayOption> OnDisplaySelect;

    public void Set(Binder.SortingOption startingValue, Squad_Slide.DisplayOption dispStartingValue)
    {
        // A sorting option not listed here leaves every sort toggle as it was.
        switch (startingValue)
        {
            case Binder.SortingOption.QUALITY:
                toggleQuality.isOn = true;
                break;
            case Binder.SortingOption.POSITION:
                togglePosition.isOn = true;
                break;
            case Binder.SortingOption.AGE:
                toggleAge.isOn = true;
                break;
            case Binder.SortingOption.VALUE:
                toggleValue.isOn = true;
                break;
            case Binder.SortingOption.POTENTIAL:
                togglePotential.isOn = true;
                break;
        }

        // Any display option other than BOOK turns on the skills toggle.
        if (dispStartingValue == Squad_Slide.DisplayOption.BOOK)
        {
            toggleDispByBinder.isOn = true;
        }
        else
        {
            toggleDispBySkills.isOn = true;
        }

        // Listeners are attached after the starting values are set, so that setup does not report
        // a choice or start closing. Each listener acts only when its toggle turns on; a toggle
        // turning off reports nothing.
        toggleDispByBinder.onValueChanged.AddListener(delegate (bool toggle) { if (toggle) ChangeDisplayOptions(Squad_Slide.DisplayOption.BOOK); });
        toggleDispBySkills.onValueChanged.AddListener(delegate (bool toggle) { if (toggle) ChangeDisplayOptions(Squad_Slide.DisplayOption.LIST ); });
        toggleQuality.onValueChanged.AddListener(delegate (bool toggle) { if (toggle) ChangeSelection(Binder.SortingOption.QUALITY); });
        togglePosition.onValueChanged.AddListener(delegate (bool toggle) { if (toggle) ChangeSelection(Binder.SortingOption.POSITION); });
        toggleAge.onValueChanged.AddListener(delegate (bool toggle) { if (toggle) ChangeSelection(Binder.SortingOption.AGE); });
        toggleValue.onValueChanged.AddListener(delegate (bool toggle) { if (toggle) ChangeSelection(Binder.SortingOption.VALUE); });
        togglePotential.onValueChanged.AddListener(delegate (bool toggle) { if (toggle) ChangeSelection(Binder.SortingOption.POTENTIAL); });

        buttonClose.ButtonClick = delegate {
            if (OnClose != null)
                OnClose();
        };
    }

    void ChangeSelection(Binder.SortingOption sortMethod)
    {
        if(OnFilterSelect != null)
            OnFilterSelect(sortMethod);

        // The close callback follows 0.1 s after the choice is reported, not in the same frame.
        StartCoroutine(CloseModal());
    }

    void ChangeDisplayOptions(Squad_Slide.DisplayOption dispMethod)
    {
        if (OnDisplaySelect != null)
            OnDisplaySelect(dispMethod);

        StartCoroutine(CloseModal());
    }

    IEnumerator CloseModal()
    {
        yield return new WaitForSeconds(.1f);
        if (OnClose != null)
            OnClose();
    }
}
