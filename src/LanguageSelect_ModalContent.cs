/*
 * Shows languages two per row in a modal by acting as the EnhancedScroller's delegate. Set wires
 * the close button, records the current language from DataManager, and then either renders the
 * given list or fetches one from "user/get-languages" behind a loading overlay. Each cell pairs
 * two consecutive list entries. A click turns the previously tracked button green, marks the
 * clicked one blue and reports the language through OnLanguage. _currentSelectedMainButton holds
 * the button last shown as selected, across cells.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using EnhancedUI.EnhancedScroller;
using Newtonsoft.Json.Linq;
using System;

public class LanguageSelect_ModalContent : MonoBehaviour, IEnhancedScrollerDelegate {
    public LanguageButton languageBtn;

    public MainButton closeButton;

    private List<LocalizeHelper.Language> languageList;

    private string _selected;
    private MainButton _currentSelectedMainButton;

    public EnhancedScroller scroller;

    public Action<LocalizeHelper.Language> OnLanguage;

    public void Set(LocalizeHelper.Language language, List<LocalizeHelper.Language> languages = null) {
        closeButton.ButtonClick = () => {
            Modal.Instance.Hide();
        };
        _selected = DataManager.Instance.LANGUAGE;

        if (languages == null) {
            LoadData();
        } else {
            Render(languages);
        }
    }

    private void LoadData() {
        
        PageManager.ShowLoadingOverlay(true);
        APICallManager.Instance.Get("user/get-languages", OnData);

    }

    private void OnData(JObject data) {
        PageManager.HideLoadingOverlay();
        // If the response has no data.languages, the overlay is still hidden, but nothing is
        // rendered and languageList keeps its previous value.
        if (data["data"] != null && data["data"]["languages"] != null) {
            List<LocalizeHelper.Language> languages = LocalizeHelper.Language.CreateList(data["data"]["languages"]);

            Render(languages);
        }
    }

    private void Render(List<LocalizeHelper.Language> languages) {
        // The delegate is assigned before ReloadData so the scroller asks this object for the cell
        // count and the cell views.
        scroller.Delegate = this;
        languageList = languages;
        scroller.ReloadData();
    }

    public int GetNumberOfCells(EnhancedScroller scroller) {
        if (languageList == null) {
            return 0;
        }
        // Two languages per row, rounded up: 5 languages gives 5/2 + 5%2 = 2 + 1 = 3 rows, and the
        // last row has only a left entry.
        return languageList.Count / 2 + (languageList.Count % 2);
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        return 75f;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        LanguageButton row = scroller.GetCellView(languageBtn) as LanguageButton;
        
        
        //setting left and right languages

        //left
        LocalizeHelper.Language languageLeft = languageList[cellIndex * 2];

        // Matches by suffix against the language read in Set, and remembers the button so a later
        // click can turn it back to green.
        if (languageLeft.suffix.Equals(_selected)) {
            row.SetSelected(true, row.buttonLeft);
            _currentSelectedMainButton = row.buttonLeft;
        }
        
        // The closure captures this row and this language, so each click reports its own entry.
        row.buttonLeft.ButtonClick = () => {
            if (_currentSelectedMainButton != null) {
                _currentSelectedMainButton.ButtonColor = MainButton.ButtonColors.Green;
            }
            row.SetSelected(true, row.buttonLeft);
            if (OnLanguage != null) {
                OnLanguage(languageLeft);
            }
        };

        //right
        LocalizeHelper.Language languageRight = null;
        
        // The right slot exists only when index 2n+1 is inside the list. With 5 languages, row 2
        // would need index 5, so languageRight stays null and LanguageButton.Set hides the right
        // button.
        if ((cellIndex * 2 + 1 <= languageList.Count - 1)) {
             languageRight = languageList[cellIndex * 2 + 1];

            if (languageRight.suffix.Equals(_selected)) {
                row.SetSelected(true, row.buttonRight);
                _currentSelectedMainButton = row.buttonRight;
            }

            row.buttonRight.ButtonClick = () => {
                if (_currentSelectedMainButton != null) {
                    _currentSelectedMainButton.ButtonColor = MainButton.ButtonColors.Green;
                }
                row.SetSelected(true, row.buttonRight);
                if (OnLanguage != null) {
                    OnLanguage(languageRight);
                }
            }; 
        }

        // Set repaints both buttons and recomputes blue or green from the same suffix comparison
        // against _selected.
        row.Set(languageLeft, languageRight, _selected);

        return row;
    }
}
