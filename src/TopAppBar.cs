/*
 * Runs the top app bar: page title, slide position markers, cash and pro currency buttons, back
 * button, tutorial arrows and a lift up/down move. PageManager events drive it. PageDataUpdated
 * rebuilds the markers when the page or its slides change, or else just moves the highlight, and
 * OnSwipe tracks the swipe as it happens. Currency labels count from the last shown values to
 * DataManager's totals with LeanTween. While they count, the currency canvas is raised above the
 * other canvases.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TopAppBar : MonoBehaviour
{
        /// <summary>
        /// Parent of the cloned slide markers and the highlight marker. All of its children are
        /// destroyed each time the markers are rebuilt.
        /// </summary>
        [Header("Internal References")] public RectTransform       ScrollContainer;
        /// <summary>
        /// Prefab cloned once per slide and once for the highlight. It needs a Button component and
        /// an Image on its first child.
        /// </summary>
        public                                 RectTransform       slideMarker;
        public                                 MainButton          buttonBack;
        public                                 MainButton          buttonCash;
        public                                 MainButton          buttonPro;
        public                                 GameObject          playerCardOverlay;

        /// <summary>
        /// Picked by name "slide_marker_" plus the slide count. For example, a 3-slide page uses
        /// "slide_marker_3". If no sprite has that name, the container gets a null sprite.
        /// </summary>
        public List<Sprite> markerBgs;

        #region Topbar Blocker

        [Header("Topbar Blocker")] public GameObject blockerOfTheTopBar;

        /// <summary>
        /// When true, these flags stop the cash and pro buttons from opening their modals.
        /// </summary>
        public bool cashClickBlocker = false;
        public bool proClickBlocker  = false;

        public bool isTopBarUp = false;

        #endregion

        // Title of the page
        public TextMeshProUGUI pageTitle;

        private long _cash;
        private int _pro;

        /// <summary>
        /// True while a marker-click tween moves the highlight. OnPageSwipe leaves the highlight
        /// alone meanwhile, so swipe events don't fight the tween.
        /// </summary>
        private bool activeSliderIsAnimating = false;

        public float                              activeSlideSpeed            = 0.2f;
        public List<RectTransform> _listOfScrollMarkerRecs = new List<RectTransform>();
        private float                             markerHeight                = 75f;
        /// <summary>
        /// Gap in pixels between markers. It is used both to split the width and as part of each
        /// slide's position step.
        /// </summary>
        private float                             separatorW                  = 5f;
        /// <summary>
        /// While true, UpdateCurrencies stops after the first setup instead of animating.
        /// UpdateCurrencyLabelsNow clears it.
        /// </summary>
        public  bool                              delayCurrencyCount          = false;

        public UnityEngine.UI.Image slideArrowImage;
        public GameObject        tutorialArrow;
        public GameObject        tutorialArrowShop;
        public GameObject        imageBlocker;
        /// <summary>
        /// Recorded in world space in OnEnable, so DisableTutorialArrow can put the arrow back
        /// after its ping-pong tween.
        /// </summary>
        public Vector2 originalTutArrowPos;
        [HideInInspector] [SerializeField] private int      _numberOfSlides;
        /// <summary>
        /// Last page seen by OnPageDataUpdated. A different state means the markers must be
        /// rebuilt.
        /// </summary>
        private                                    PageState _currentPageState;

        private RectTransform activeSlide;

        /// <summary>
        /// Needs PageManager.Instance. The button handlers are assigned, not added, so enabling
        /// again replaces them instead of stacking them. The two event subscriptions are undone in
        /// OnDisable.
        /// </summary>
        private void OnEnable()
        {
                PageManager.Instance.PageDataUpdated += OnPageDataUpdated;

                buttonBack.ButtonClick = () => { BackToPreviousPage(); };
                buttonPro.ButtonClick = () =>
                        {
                                if (!proClickBlocker)
                                {
                                        ConfigManager.Instance.modalConfig.PopBuyPro();
                                        // DisableTutorialArrowShop also shows the main tutorial
                                        // arrow again.
                                        if (tutorialArrowShop.gameObject.activeSelf) DisableTutorialArrowShop();
                                }
                        };
                buttonCash.ButtonClick = () =>
                        {
                                if (!cashClickBlocker)
                                {
                                        ConfigManager.Instance.modalConfig.PopCashInjection();
                                }
                        };

                PageManager.Instance.OnSwipe += OnPageSwipe;
                originalTutArrowPos          =  tutorialArrow.GetComponent<RectTransform>().position;
        }

        private void OnDisable()
        {
                // Only unsubscribes when a PageManager exists, so disabling during teardown
                // doesn't reach a missing instance.
                if (PageManager.IsInstantiated)
                {
                        PageManager.Instance.PageDataUpdated -= OnPageDataUpdated;
                        PageManager.Instance.OnSwipe         -= OnPageSwipe;
                }
        }

        public void SetTopBarBlocking(bool isEnabled)
        {
                if (blockerOfTheTopBar != null)
                {
                        blockerOfTheTopBar.SetActive(isEnabled);
                }
        }

        public void GoToHomePage(PageState page)
        {
                PageManager.Instance.ShowPage(page);
        }

        /// <summary>
        /// Shows the totals at once with no animation. The stored values become the baseline that
        /// UpdateCurrencies compares against later.
        /// </summary>
        public void UpdateCurrencyLabelsNow()
        {
                currentlyDisplayedCash = DataManager.Instance.CASH;
                currentlyDisplayedPro  = DataManager.Instance.PRO;
                
                buttonCash.SetLabel("<sprite=3>" + UtilityFunctions.CashToString(currentlyDisplayedCash));
                buttonPro.SetLabel("<sprite=12>" + currentlyDisplayedPro.ToString("n0"));
                delayCurrencyCount = false;
        }

        /// <summary>
        /// Both are in seconds. Counting starts 0.8 s after the call and lasts 0.5 s, so it ends at
        /// 1.3 s.
        /// </summary>
        public const float CURRENCY_ANIMATION_SPEED = 0.5f;
        public const float CURRENCY_ANIMATION_DELAY = 0.8f;

        private long currentlyDisplayedCash;
        private long currentlyDisplayedPro;

        private bool currencyCountersInitialized;

        /// <summary>
        /// The first call, or any call while the top bar panel is hidden, sets the labels at once.
        /// Later calls animate only the currencies that changed. For example, cash shown as 100
        /// with a new total of 250 counts 100 to 250 from 0.8 s to 1.3 s. The final label is then
        /// written from the exact total.
        /// </summary>
        public void UpdateCurrencies()
        {
                if (!currencyCountersInitialized || !PageManager.Instance.panelTopBar.gameObject.activeSelf)
                {
                        UpdateCurrencyLabelsNow();
                        currencyCountersInitialized = true;
                        return;
                }
                
                if (delayCurrencyCount) return;

                if (currentlyDisplayedCash != DataManager.Instance.CASH || currentlyDisplayedPro != DataManager.Instance.PRO)
                {
                        // Stops any counting still running on this object. It also stops a
                        // LiftTopBarUp/Down move, because those tween the same object.
                        LeanTween.cancel(gameObject);
                        
                        SurfaceCurrencyCounters(true);
                        
                        if (currentlyDisplayedCash != DataManager.Instance.CASH)
                        {
                                LeanTween.value(gameObject, currentlyDisplayedCash, DataManager.Instance.CASH, CURRENCY_ANIMATION_SPEED)
                                    .setDelay(CURRENCY_ANIMATION_DELAY)
                                    .setEase(LeanTweenType.easeOutQuad)
                                    .setOnStart(() =>
                                            {
                                                    if (currentlyDisplayedCash < DataManager.Instance.CASH)
                                                    {
                                                            buttonCash.labelText.transform.localScale = new Vector3(2f, 2f, 2f);
                                                    }
                                                    else
                                                    {
                                                            buttonCash.labelText.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                                                    }

                                                    // Whatever scale was set above, the label bounces
                                                    // back to normal size over 0.2 s when counting
                                                    // starts.
                                                    LeanTween.scale(buttonCash.labelText.gameObject, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutBounce);
                                            }
                                    )
                                    .setOnUpdate((float value) => buttonCash.SetLabel("<sprite=3>" + UtilityFunctions.CashToString(value)))
                                    .setOnComplete(() => buttonCash.SetLabel("<sprite=3>" + UtilityFunctions.CashToString(DataManager.Instance.CASH)));
                        }

                        if (currentlyDisplayedPro != DataManager.Instance.PRO)
                        {
                                LeanTween.value(gameObject, currentlyDisplayedPro, DataManager.Instance.PRO, CURRENCY_ANIMATION_SPEED)
                                    .setDelay(CURRENCY_ANIMATION_DELAY)
                                    .setEase(LeanTweenType.easeOutQuad)
                                    .setOnStart(() =>
                                            {
                                                    if (currentlyDisplayedCash < DataManager.Instance.PRO)
                                                    {
                                                            buttonPro.labelText.transform.localScale = new Vector3(2f, 2f, 2f);
                                                    }
                                                    else
                                                    {
                                                            buttonPro.labelText.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                                                    }

                                                    LeanTween.scale(buttonPro.labelText.gameObject, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutBounce);
                                            }
                                    )
                                    .setOnUpdate((float value) => buttonPro.SetLabel("<sprite=12>" + ((long)value).ToString("n0")))
                                    .setOnComplete(() => buttonPro.SetLabel("<sprite=12>" + DataManager.Instance.PRO.ToString("n0")));
                        }

                        // 2.3 s covers the 1.3 s count plus the bounce, and then the canvas drops
                        // back to its usual sorting order.
                        LeanTween.delayedCall(2.3f, () =>
                        {
                                SurfaceCurrencyCounters(false);
                        });
                        
                        // Updated right away, not on completion, so a call during the animation
                        // compares against the new totals rather than the label's in-between
                        // value.
                        currentlyDisplayedCash = DataManager.Instance.CASH;
                        currentlyDisplayedPro  = DataManager.Instance.PRO;
                }
        }

        public Canvas currencyCanvas;
        
        /// <summary>
        /// Sorting order 1000 draws the currency canvas over the rest of the UI while counting.
        /// false restores order 103.
        /// </summary>
        private void SurfaceCurrencyCounters(bool toggle)
        {
                if (toggle)
                {
                        currencyCanvas.sortingOrder = 1000;
                }
                else
                {
                        currencyCanvas.sortingOrder = 103;
                }
        }

        public void ShowDarknessOverlay(bool toggle)
        {
                playerCardOverlay.SetActive(toggle);
        }

        public void BackToPreviousPage()
        {
                PageManager.Instance.GoBackHistory();
                if (tutorialArrow.activeSelf) DisableTutorialArrow();
        }

        /// <summary>
        /// Sets the title, adding the slide name on multi-slide pages. A new page state, or
        /// PageSlidesUpdated, rebuilds the markers. Otherwise it only moves the highlight to the
        /// current slide.
        /// </summary>
        private void OnPageDataUpdated()
        {
                // Show the page title in upper case
                pageTitle.text = PageManager.Instance.CurrentPageName.ToUpper();

                _numberOfSlides = PageManager.Instance.CurrentNumberOfSlides;

                if (_numberOfSlides > 1)
                        pageTitle.text = PageManager.Instance.CurrentPageName.ToUpper() + " " + PageManager.Instance.CurrentSlideName.ToUpper();

                if (PageManager.Instance.CurrentPageState != _currentPageState || PageManager.Instance.PageSlidesUpdated)
                {
                        _currentPageState = PageManager.Instance.CurrentPageState;
                        InitializeTopAppBar();
                }
                else
                {
                        OnPageSwipe(0f, PageManager.Instance.CurrentSlideIndex);
                }
                
                UpdateTopBar();
        }

        private void UpdateTopBar()
        {
                // The back button is switched on once TRANSFER_TUTORIAL_4 is done and is never
                // hidden here. It can be clicked only when there is history to go back to.
                if (!buttonBack.gameObject.activeSelf && TutorialProgress.IsEventCompleted(TutorialEvent.TRANSFER_TUTORIAL_4))
                        buttonBack.gameObject.SetActive(true);
                
                buttonBack.IsInteractable = PageManager.Instance.HistoryExists();
        }

        /// <summary>
        ///  Initiaize the top bar if it is the first time a new page has been loaded!
        /// </summary>
        private void InitializeTopAppBar()
        {
                // Clear the list of the scroll markers
                _listOfScrollMarkerRecs.Clear();

                // No need for a scroll view if the page has only one slide
                // So the top app bar would look normal
                if (_numberOfSlides <= 1)
                {
                        // Hides the markers instead of destroying them. The cleared list makes
                        // OnPageSwipe do nothing on single-slide pages.
                        ScrollContainer.GetComponent<CanvasGroup>().alpha = 0f;
                        UpdateCurrencies();

                        return;
                }


                ScrollContainer.GetComponent<CanvasGroup>().alpha = 1f;

                // Find the slide marker container's background image
                Image markerContainer = ScrollContainer.GetComponent<Image>();

                markerContainer.color = new Color(255, 255, 255, 1);

                // Find the correspondent background according to the size of the scroll view
                Sprite correspondentBg = markerBgs.Find(x => x.name.Equals("slide_marker_" + _numberOfSlides));
                markerContainer.sprite               = correspondentBg;


                // Store the size of the scrollbar, do the calculations for the top container size and add the element markers with their size
                Vector2 scrollBarSize = ScrollContainer.sizeDelta;
                // The slide gaps are taken off the width first. For example, width 400, 3 slides
                // and a 5 px gap give (400 - 10) / 3 = 130 per marker.
                float   markerWidth   = (scrollBarSize.x - (separatorW * (_numberOfSlides - 1))) / _numberOfSlides;

                // Remove the existing scrollmarkers
                foreach (Transform child in ScrollContainer)
                {
                        // Destroy happens at the end of the frame. It removes the old markers and
                        // the old highlight along with them.
                        Destroy(child.gameObject);
                }

                // Fill the scroll markers for each numbers of slides
                for (int i = 0; i < _numberOfSlides; i++)
                {
                        RectTransform slideMarkerClone = Instantiate(slideMarker);

                        slideMarkerClone.SetParent(ScrollContainer);
                        slideMarkerClone.localScale = Vector3.one;

                        // Each marker is 0.5 px narrower and shifted by 0.25 px, which leaves a
                        // small edge. With width 130 the x positions are 0.25, 135.25 and 270.25,
                        // and the last marker ends at 399.75.
                        slideMarkerClone.sizeDelta = new Vector2(markerWidth - .5f, markerHeight);
                        slideMarkerClone.localPosition = new Vector3(
                                i * (markerWidth + separatorW) + .25f,
                                0,
                                slideMarkerClone.localPosition.z);

                        // Add the slider to the list of items in case we want to do some animations with them later
                        _listOfScrollMarkerRecs.Add(slideMarkerClone);
                        slideMarkerClone.transform.GetChild(0).GetComponent<Image>().color = ConfigManager.Instance.colorConfig.topBarSliderDefault;
                        AddButtonClick(slideMarkerClone.transform, i);
                }

                // Created after the slide markers, so as a later sibling it draws on top of them.
                activeSlide = Instantiate(slideMarker);
                activeSlide.transform.SetParent(ScrollContainer);
                activeSlide.transform.localScale = Vector3.one;

                activeSlide.transform.localPosition = Vector3.zero;

                activeSlide.transform.GetChild(0).GetComponent<Image>().color = ConfigManager.Instance.colorConfig.topBarSliderActive;

                activeSlide.sizeDelta = new Vector2(markerWidth, markerHeight);

                // Puts the highlight on the current slide with no swipe offset.
                OnPageSwipe(0, PageManager.Instance.CurrentSlideIndex);

                UpdateCurrencies();
        }

        /// <summary>
        /// Clicks do nothing while the page blocks sliding. Otherwise the flag is set, PageManager
        /// moves to the slide, and the highlight tweens over the page's SwipeTime. Completion
        /// clears the flag and reports the slide index.
        /// </summary>
        private void AddButtonClick(Transform marker, int slide)
        {
                marker.GetComponent<Button>().onClick.AddListener(delegate
                {
                        if (PageManager.Instance.CurrentUI_Page.GetBlockSliding()) return;

                        activeSliderIsAnimating = true;
                        PageManager.Instance.GoToSlide(slide);

                        LeanTween.moveLocalX(activeSlide.gameObject,
                            (slide * (activeSlide.sizeDelta.x + separatorW)),
                            PageManager.Instance.CurrentUI_Page.SwipeTime)
                                .setEase(LeanTweenType.easeOutExpo)
                                .setOnComplete(() =>
                                {
                                        activeSliderIsAnimating = false;
                                        PageManager.Instance.UpdateOptionsSlideIndex(PageManager.Instance.CurrentSlideIndex);
                                });
                });
        }

        private void OnPageSwipe(float position, int index)
        {
                if (_listOfScrollMarkerRecs.Count < 1)
                        return;

                if (!activeSliderIsAnimating)
                {
                        // The step is one marker width plus a gap, and the swipe position adds a
                        // fraction of a step. For example, width 130, gap 5, index 1 and position
                        // 0.5 give 135 + 67.5 = 202.5.
                        var offset = index * (activeSlide.sizeDelta.x + separatorW) + (activeSlide.sizeDelta.x + separatorW) * position;
                        activeSlide.transform.localPosition = new Vector3(offset, 0f);
                }
        }

        public void ActivateTutorialArrow()
        {
                tutorialArrow.SetActive(true);

                // Loops forever between the arrow's current position and this local point until
                // DisableTutorialArrow cancels it.
                LeanTween
                    .moveLocal(tutorialArrow,
                        new Vector3(506.1f, 232.8f, 0), 0.6f)
                    .setLoopPingPong(-1);

                // The blocker is shown only on the next-match page, and only while neither
                // tutorial step is done. It is moved to the TopLevel2D layer.
                if (!TutorialProgress.IsEventCompleted(TutorialEvent.NEXTMATCH_ARROW) 
                    && !TutorialProgress.IsEventCompleted(TutorialEvent.TACTICS_LONGPRESS_TUTORIAL_A)
                    && PageManager.Instance.CurrentPageState == PageState.Page_Next_Match)
                {
                        imageBlocker.SetActive(true);
                        imageBlocker.layer = LayerMask.NameToLayer("TopLevel2D");
                }
        }

        public void ActivateTutorialArrowShop()
        {
                tutorialArrowShop.SetActive(true);

                LeanTween
                    .moveLocal(tutorialArrowShop,
                        new Vector3(352f, 226f, 0), 0.6f)
                    .setLoopPingPong(-1);
        }

        /// <summary>
        /// Stops both arrows, puts the main arrow back at its recorded position and hides it
        /// together with the blocker.
        /// </summary>
        public void DisableTutorialArrow()
        {
                if (tutorialArrow != null)
                {
                        LeanTween.cancel(tutorialArrow);
                        tutorialArrow.GetComponent<RectTransform>().position = originalTutArrowPos;
                        tutorialArrow.SetActive(false);
                        imageBlocker.SetActive(false);
                }

                if (tutorialArrowShop != null)
                {
                        LeanTween.cancel(tutorialArrowShop);
                        tutorialArrowShop.SetActive(false);
                }
        }

        /// <summary>
        /// Shows the main arrow again but doesn't restart its ping-pong tween.
        /// </summary>
        public void DisableTutorialArrowShop()
        {
                if (tutorialArrowShop != null)
                {
                        LeanTween.cancel(tutorialArrowShop);
                        tutorialArrowShop.SetActive(false);
                        tutorialArrow.SetActive(true);
                }
        }

        /// <summary>
        /// The flag is set even when the move is skipped. Unity's overloaded null check skips the
        /// move once this component or its object has been destroyed.
        /// </summary>
        public void LiftTopBarUp()
        {
                isTopBarUp = true;
                
                if (this != null && gameObject != null)
                {
                        LeanTween.moveLocalY(gameObject, 150, .5f);
                }
        }

        public void LiftTopBarDown()
        {
                isTopBarUp = false;
                
                if (this != null && gameObject != null)
                {
                        LeanTween.moveLocalY(gameObject, 0, .5f);
                }
        }
}
