/*
 * Country picker modal. Set adds one button per country suffix under buttonHolder and marks the
 * one equal to the current selection. A click reports the suffix through OnSortSelection,
 * highlights that button and hides the modal 0.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SortByCountry_ModalContent : MonoBehaviour
{
    public MainButton closeButton;
    public CountrySelecterButton countryButton;
    public Transform buttonHolder;
    public TextMeshProUGUI headerLabel;

    private IEnumerator closeModalCoroutine;

    public System.Action<string> OnSortSelection;

    void OnEnable()
    {
        closeModalCoroutine = CloseModal();
        headerLabel.text = I2.Loc.ScriptLocalization.Get("Clubs/Select Country");
    }

    public void Set(string selectedCountry, List<string> countrySuffixes)
    {
        closeButton.ButtonClick = delegate {
            Modal.Instance.Hide();
        };

        for (int i = 0; i < countrySuffixes.Count; i++)
        {
            CountrySelecterButton b = Instantiate(countryButton);
            b.transform.SetParent(buttonHolder, false);
            b.Set(countrySuffixes[i]);
            b.SetSelected(countrySuffixes[i].Equals(selectedCountry));
            // j copies i so each closure keeps its own index; capturing i would see Count and
            // index past the list.
            int j = i;
            b.mainButton.ButtonClick = delegate {
                if (OnSortSelection != null)
                    OnSortSelection(countrySuffixes[j]);
                b.SetSelected(true);
                StartCoroutine(closeModalCoroutine);
            };
        }
    }

    IEnumerator CloseModal()
    {
        yield return new WaitForSeconds(0.2f);
        Modal.Instance.Hide();
    }
}
