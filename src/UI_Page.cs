/*
 * Drives a swipeable row of slides inside slideContainer. It counts the active children, lays them
 * out one canvas-width apart, moves the container with the first touch each frame, and on release
 * picks a neighbouring slide by travel distance, duration or a one-third-width drag, then eases
 * the container to it. Start waits one frame before placing slides, then chooses the first slide
 * from the page manager's current options, the page's default slide, or its start index.
 * _currentSlideIndex, _previousSlideIndex and _sliderAnimating carry state from the touch-end
 * frame into later easing frames, and UpdateUIData publishes the result to the PageManager
 * singleton. PageUIDefinition is a serializable record of page settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Page : MonoBehaviour {

    #region variables
    /// <summary>
    /// PlaceSlides sets this from the root canvas rect width. It is both the spacing between slides
    /// and the unit CallOnSwipe divides by.
    /// </summary>
    private float _slideWidth;
    private float _slideHeight;
    private Canvas _parentCanvas;
    /// <summary>
    /// Canvas scale factor: touch deltas in screen pixels are divided by it to get canvas units,
    /// and the one-third-slide flick threshold is multiplied by it to get back to pixels.
    /// </summary>
    private float _canvasScale;
    private CanvasGroup _pageCanvasGroup;
    /// <summary>
    /// Motion of the first touch for the current frame, rescaled to real frame time by
    /// EnqueueTouchDelta and zeroed when a touch ends.
    /// </summary>
    private Vector2 _touchDelta;
    private Queue<Vector2> _touchDeltaHistory;
    /// <summary>
    /// PlaceSlides sets this only when more than one active slide exists, and Update ignores all
    /// input and easing while it is false.
    /// </summary>
    private bool _allowMovement;
    private float _lerpSpeed = 5f;
    /// <summary>
    /// Overscroll bound in slide units: with 1, the container can be dragged at most one slide
    /// width or height past either end.
    /// </summary>
    private float _bounceLimit = 1f;
    /// <summary>
    /// Start overwrites this with 10% of screen width; it is the minimum horizontal travel in
    /// pixels for a release to change slide, e.g. 108 px on a 1080 px wide screen.
    /// </summary>
    private float _flickSensitivity = 60f;
    /// <summary>
    /// Releases shorter than this many real seconds count as a flick even when the drag covers less
    /// than a third of a slide.
    /// </summary>
    private float _flickTime = 0.2f;
    private float _swipeDefaultTime = 0.5f;
    /// <summary>
    /// Either of these two flags stops input handling in Update and makes GoToSlide and
    /// MoveSlideToIndex return without moving.
    /// </summary>
    public bool _blockMovement;
    public bool _hardBlockMovement;
    /// <summary>
    /// Start sets this to 1% of screen width; a touch delta larger than it registers the swipe and
    /// locks the scroll direction.
    /// </summary>
    private float _swipeLockingSensitivity = 3f;
    /// <summary>
    /// Real seconds between Update calls, so delta rescaling and easing do not depend on
    /// Time.timeScale.
    /// </summary>
    private float _deltaTimeIgnoreScale;
    private float _lastRecordedTime;
    private Slide[] _slideScripts;
    private bool swipeRegistered;

    public bool SwipeInProgress => swipeRegistered;
    public float SwipeTime => _swipeDefaultTime;
    public Slide[] SlideScripts => _slideScripts;
    private TalbeTo _currentPage;

    /// <summary>
    /// _numberOfSlides is the count of active children at Start or ReplacePagesIE and bounds every
    /// slide index; _visibleSlideCount is the number PlaceSlides actually positioned.
    /// </summary>
    private int _numberOfSlides, _visibleSlideCount;
    private int _startSlide;
    private int _currentSlideIndex;
    private int _previousSlideIndex;
    /// <summary>
    /// When true, Update drags and eases along y and PlaceSlides stacks slides vertically.
    /// </summary>
    private bool _useY;
    private float _startTouchTime;
    private Vector2 _startTouchPosition;
    private float _endTouchTime;
    private Vector2 _endTouchPosition;
    private Vector2 _transitTouchPosition;
    /// <summary>
    /// Local x of the target child chosen at touch end; easing stops once the container x rounds to
    /// the same magnitude.
    /// </summary>
    private float _endSliderPosition;
    /// <summary>
    /// True from touch end until the container settles. While it is true, a new release does not
    /// overwrite _previousSlideIndex, so progress stays relative to the slide where the first drag
    /// began.
    /// </summary>
    private bool _sliderAnimating;

    public RectTransform slideContainer;

    /// <summary>
    /// Decided once per touch when the delta first passes the locking threshold, and cleared when
    /// the touch ends.
    /// </summary>
    public bool scrollHorizontally;

    private bool _mouseBegan;

    public bool scrollDirectionAssigned;

    /// <summary>
    /// Copied from PageManager at the end of Start and called with normalised progress and a slide
    /// index.
    /// </summary>
    public PageManager.OnSwipeDelegate OnSwipe;
    #endregion

    #region Start & Update

    IEnumerator Start() {

        // adapt touch sensitivity to different screen densities
        _flickSensitivity = Screen.width * 0.1f;
        _swipeLockingSensitivity = Screen.width * 0.01f;

        // PlaceSlides reads this canvas's rect and scale factor, so the Canvas must sit on the
        // root transform.
        _parentCanvas = transform.root.GetComponent<Canvas>();
        _pageCanvasGroup = GetComponent<CanvasGroup>();

        _currentPage = GetComponent<TalbeTo>();

        // Only active children are counted, but later loops index children 0 to count-1 directly.
        int slideCount = 0;
        for (int i = 0; i < slideContainer.childCount; i++)
        {
            if (slideContainer.GetChild(i).gameObject.activeSelf)
            {
                slideCount++;
            }
        }
        _numberOfSlides = slideCount;

        _lastRecordedTime = Time.realtimeSinceStartup;
        _touchDeltaHistory = new Queue<Vector2>(4);

        GetSlideScripts();
        UpdateUIData(false); // don't trigger page updated event in case we want to perform actions as soon as the page inits

        // Alpha goes to 0 so slides are not seen before PlaceSlides runs one frame later.
        HidePage();

        yield return null;

        PlaceSlides();
        ShowPage();

        // Slide choice order: a hierarchy-name match, else a named slide from the page, else the
        // page's default slide, else its start index.
        var opts = PageManager.Instance.CurrentPageOptions;

        Slide slide = null;
        if (opts != null)
        {
            if (!String.IsNullOrEmpty(opts.SlideWithHierarchyName))
            {
                // Walks the first _numberOfSlides children by child index, inactive ones included.
                for (int i = 0; i < _numberOfSlides; i++)
                {
                    Transform slideChild = slideContainer.GetChild(i);
                    if (slideChild != null && slideChild.name == opts.SlideWithHierarchyName)
                    {
                        slide = slideChild.GetComponent<Slide>();
                        break;
                    }
                }
            }
            else if (!String.IsNullOrEmpty(opts.Slide))
            {
                slide = _currentPage.GetSlide(opts.Slide);
            }
        }

        if (slide == null && _currentPage != null)
        {
            slide = _currentPage.GetDefaultSlide();
        }

        if (slide != null)
        {
            Show(slide);
            // CheckOnShow runs only on this path, not when falling back to the start index.
            slide.CheckOnShow();
        }
        else
        {
            // Show resets an index at or above the slide count to 0.
            _startSlide = _currentPage.GetStartSlideIndex();
            Show(_startSlide);
        }

        // The first call skipped the page-updated event; this one fires it now that the starting
        // slide is set.
        UpdateUIData(true);

        // Assigned last, so any CallOnSwipe before this point finds OnSwipe null and reports
        // nothing.
        OnSwipe = PageManager.Instance.OnSwipe;
    }

    private void Update() {

        float time = Time.realtimeSinceStartup;
        _deltaTimeIgnoreScale = time - _lastRecordedTime;
        _lastRecordedTime = time;

        if (_allowMovement == true && !_blockMovement && !_hardBlockMovement) {

            // Runs before the phase checks so _touchDelta holds this frame's motion when the drag
            // code reads it.
            EnqueueTouchDelta();

            if (TouchOrMousePressed()) {

                // A Began phase also returns true here, after recording the start position and
                // time.
                if (TouchOrMouseMoved()) {

                    if (!swipeRegistered && _touchDelta.magnitude > _swipeLockingSensitivity) {

                        swipeRegistered = true;

                        SwipeStarted();

                        if (PageManager.Instance.OnSwipeStarted != null)
                        {
                            // Passes true when the finger moves left, meaning negative x.
                            PageManager.Instance.OnSwipeStarted(_touchDelta.x < 0 ? true : false);
                        }

                    }

                    if (scrollDirectionAssigned == false && _touchDelta.magnitude > _swipeLockingSensitivity) {
                        // Horizontal only if |x| exceeds twice |y|. A delta of (10, 4) locks
                        // horizontal; (10, 6) does not, and the container then stays put for the
                        // rest of the touch.
                        scrollHorizontally = Mathf.Abs(_touchDelta.x) > Mathf.Abs(_touchDelta.y) * 2.0f ? true : false;
                        scrollDirectionAssigned = true;
                    }

                    // left is the container x that shows the last slide, e.g. 3 slides of width
                    // 1080 give -2160; right (0) shows the first.
                    var left = -((_numberOfSlides - 1) * _slideWidth);
                    var right = 0f;

                    float deltaX = _touchDelta.x;
                    // Rubber-band effect: once the container is past either end, only 30% of the
                    // finger motion is applied.
                    float multiX = (slideContainer.localPosition.x > right || slideContainer.localPosition.x < left) ? 0.3f : 1f;
                    float newWorldDelta = deltaX * multiX;
                    float newDelta = newWorldDelta / _canvasScale;

                    if (_useY) {
                        left = -((_numberOfSlides - 1) * _slideHeight);

                        float deltaY = _touchDelta.y;
                        float multiY = (slideContainer.localPosition.y > right || slideContainer.localPosition.y < left) ? 0.3f : 1f;
                        // The vertical path uses the raw delta, without dividing by canvas scale.
                        newDelta = deltaY * multiY;

                        slideContainer.localPosition = Vector3.up * Mathf.Clamp(slideContainer.localPosition.y + newDelta, left - (_slideHeight * _bounceLimit), right + (_slideHeight * _bounceLimit));

                    } else if (scrollHorizontally) {
                        // With 3 slides of width 1080 the clamp range is -3240 to 1080, one slide
                        // beyond each end.
                        slideContainer.localPosition = Vector3.right * Mathf.Clamp(slideContainer.localPosition.x + newDelta, left - (_slideWidth * _bounceLimit), right + (_slideWidth * _bounceLimit));
                        // Progress is measured from _previousSlideIndex, the slide where the touch
                        // started.
                        CallOnSwipe(slideContainer.localPosition.x, _previousSlideIndex);
                        
                        // slide fading
                        if (_currentSlideIndex > 0 && _touchDelta.x > 0)
                        {
                            _slideScripts[_currentSlideIndex - 1].ShowSlide();
                        }
                        if (_currentSlideIndex < (_numberOfSlides - 1) && _touchDelta.x < 0)
                        {
                            _slideScripts[_currentSlideIndex + 1].ShowSlide();
                        }
                    }
                }

                if (TouchOrMouseEnded()) {

                    if (swipeRegistered) {
                        swipeRegistered = false;

                        SwipeEnded();
                    }

                    // Keep the earlier previous index if the container is still easing from the
                    // last release.
                    if (!_sliderAnimating)
                    {
                        _previousSlideIndex = _currentSlideIndex;
                    }

                    if (scrollHorizontally) {
                        // Rightward travel beyond _flickSensitivity pixels goes to the previous
                        // slide; leftward travel goes to the next.
                        if (_endTouchPosition.x - _startTouchPosition.x > _flickSensitivity) {

                            // horizontal flick
                            if ((_endTouchTime - _startTouchTime < _flickTime) || Mathf.Abs(_endTouchPosition.x - _startTouchPosition.x) > ((_slideWidth * _canvasScale) / 3f)) {
                                _currentSlideIndex--;

                                if (_currentSlideIndex >= 0 && _currentSlideIndex < _numberOfSlides) {
                                    ConfigManager.Instance.soundConfig.generalSwipe.Play();
                                }
                            }
                        } else if (_endTouchPosition.x - _startTouchPosition.x < -_flickSensitivity) {

                            // horizontal flick
                            if ((_endTouchTime - _startTouchTime < _flickTime) || Mathf.Abs(_endTouchPosition.x - _startTouchPosition.x) > ((_slideWidth * _canvasScale) / 3f)) {
                                _currentSlideIndex++;

                                if (_currentSlideIndex >= 0 && _currentSlideIndex < _numberOfSlides) {
                                    ConfigManager.Instance.soundConfig.generalSwipe.Play();
                                }
                            }
                        }

                        // The index can step past either end above, so it is clamped back before
                        // use as a child index.
                        if (_currentSlideIndex < 0) {
                            _currentSlideIndex = 0;
                        } else if (_currentSlideIndex >= _numberOfSlides) {
                            _currentSlideIndex = _numberOfSlides - 1;
                        }

                        // The container will ease toward minus this child x in the following
                        // frames, while no touch is present.
                        _endSliderPosition = slideContainer.GetChild(_currentSlideIndex).localPosition.x;
                        _sliderAnimating = true;
                    }

                    // Resets the direction lock so the next touch decides again.
                    if (scrollDirectionAssigned) {
                        scrollDirectionAssigned = false;
                        scrollHorizontally = false;
                    }
                }
            } else if (_useY) {
                // Vertical mode eases toward the current child every frame with no end condition.
                slideContainer.localPosition = Vector3.up * Mathfx.Berp(slideContainer.localPosition.y, -slideContainer.GetChild(_currentSlideIndex).localPosition.y, _lerpSpeed * _deltaTimeIgnoreScale);
            } else if (_sliderAnimating == true) {

                // Compares rounded magnitudes: a target of 2160 and a container x of -2159.6 both
                // round to 2160, so easing stops.
                if (Mathf.RoundToInt(Mathf.Abs(_endSliderPosition)) != Mathf.RoundToInt(Mathf.Abs(slideContainer.localPosition.x))) {
                    slideContainer.localPosition = Vector3.right * Mathfx.Berp(slideContainer.localPosition.x, -slideContainer.GetChild(_currentSlideIndex).localPosition.x, _lerpSpeed * _deltaTimeIgnoreScale);
                    CallOnSwipe(slideContainer.localPosition.x, _previousSlideIndex);
                } else {
                    _sliderAnimating = false;

                    // slide fading
                    if (_currentSlideIndex > 0)
                    {
                        // Once settled, the neighbours shown during the drag are hidden again.
                        _slideScripts[_currentSlideIndex - 1].HideSlide();
                    }
                    if (_currentSlideIndex < (_numberOfSlides - 1))
                    {
                        _slideScripts[_currentSlideIndex + 1].HideSlide();
                    }

                    // Publish only when the slide actually changed.
                    if (_previousSlideIndex != _currentSlideIndex)
                    {
                        UpdateUIData();
                        PageManager.Instance.UpdateOptionsSlideIndex(_currentSlideIndex);
                    }

                    // Reports the final offset, e.g. going from slide 0 to 1 at width 1080 gives
                    // (1080 - 0) / 1080 = 1.
                    CallOnSwipe(slideContainer.localPosition.x, _previousSlideIndex);
                }
            }
        }
    }
    #endregion

    #region ReplacePage

    public void ReplacePages()
    {
        StartCoroutine(ReplacePagesIE());
    }

    IEnumerator ReplacePagesIE()
    {
        // Waits one frame before recounting children, then recounts, re-places and re-shows the
        // slides.
        yield return null;

        // count the relevant slides
        int slideCount = 0;
        for (int i = 0; i < slideContainer.childCount; i++)
        {
            if (slideContainer.GetChild(i).gameObject.activeSelf)
            {
                slideCount++;
            }
        }
        _numberOfSlides = slideCount;
        GetSlideScripts();

        // The flag stays true only while placement and Show run, so other code can tell slides are
        // being rebuilt.
        PageManager.Instance.PageSlidesUpdated = true;

        PlaceSlides();

        // Show(Slide) returns on null, leaving the current index and container position unchanged.
        Show(PageManager.Instance.CurrentSlide);
        UpdateUIData();

        PageManager.Instance.PageSlidesUpdated = false;
    }

    #endregion

    #region GetSlides
    private void GetSlideScripts() {
        // Indexed by child index; an entry stays null for an inactive child or one with no Slide.
        _slideScripts = new Slide[_numberOfSlides];
        for (int i = 0; i < _numberOfSlides; i++) {
            if (slideContainer.GetChild(i).gameObject.activeSelf && slideContainer.GetChild(i).GetComponent<Slide>() != null) {
                _slideScripts[i] = slideContainer.GetChild(i).GetComponent<Slide>();
            }
        }
    }
    #endregion

    #region HidePage
    /// <summary>
    /// Only alpha changes; raycast blocking is left as is.
    /// </summary>
    public void HidePage() {
        if (_pageCanvasGroup != null) {
            _pageCanvasGroup.alpha = 0f;
        }
    }
    #endregion

    #region CallsOnSwipe
    /// <summary>
    /// Turns the container x into progress measured in slides from index. With width 1080, index 1
    /// and x -1620: delta = 1620 - 1080 = 540, so OnSwipe gets 0.5.
    /// </summary>
    private void CallOnSwipe(float x, int index, float max = -1f) {
        // calculate diference between  the 2nd slide and what is currently shopwing
        float delta = (-1f * x) - (index * _slideWidth);
        //Normalize to a 0-1 range
        float threshold = delta / _slideWidth;
        if (OnSwipe != null) {
            OnSwipe(threshold, index);
        }
    }
    #endregion

    #region PlaceSlides
    private void PlaceSlides() {
        // Width comes from the root canvas and height from the container's parent, so slides are
        // one canvas wide and one viewport tall.
        _slideWidth = (_parentCanvas.transform as RectTransform).rect.width;
        _slideHeight = (slideContainer.transform.parent as RectTransform).rect.size.y;
        _canvasScale = _parentCanvas.scaleFactor;

        // Place Slides
        int index = 0;

        for (int i = 0; i < _numberOfSlides; ++i)
        {
            Transform targetSlide = slideContainer.GetChild(i);
            if (!targetSlide.gameObject.activeSelf)
            {
                continue;
            }

            if (_useY)
            {
                targetSlide.transform.localPosition = new Vector3(0, _slideHeight * index, 0);
            }
            else
            {
                targetSlide.transform.localPosition = new Vector3(_slideWidth * index, 0, 0);
            }

            if (_slideScripts[i] != null)
            {
                _slideScripts[i].SetSlideVisibility();
            }

            index++;
        }

        _visibleSlideCount = index;
        // With one active slide or none, Update ignores touches entirely.
        _allowMovement = (_visibleSlideCount > 1) ? true : false;
    }
    #endregion

    #region Show
    /// <summary>
    /// Jumps with no animation and no events. An index at or above the count wraps to 0.
    /// </summary>
    private void Show(int slideIndex) {
        if (slideIndex >= _numberOfSlides) {
            slideIndex = 0;
        }

        _currentSlideIndex = slideIndex;

        slideContainer.localPosition = -slideContainer.GetChild(_currentSlideIndex).localPosition;
    }
    #endregion

    #region Show Slide
    public void Show(Slide slide)
    {
        if (slide == null)
        {
            return;
        }

        // The sibling index counts inactive children too and is used directly as the slide index.
        Show(slide.transform.GetSiblingIndex());
    }

    #endregion

    #region Navigation GoToSlide
    public void GoToSlide(int index, bool animate) {

        if (_blockMovement) {
            return;
        }

        if (_hardBlockMovement)
        {
            return;
        }

        // As in Show(int), an index past the end wraps to the first slide.
        if (index >= _numberOfSlides) {
            index = 0;
        }
        _currentSlideIndex = index;

        if (animate) {
            // Tweens the container x over SwipeTime (0.5 s) with easeOutExpo; OnGoToSlide
            // publishes UI data only after the tween completes.
            LeanTween.moveLocalX(this.slideContainer.gameObject, -slideContainer.GetChild(_currentSlideIndex).localPosition.x, SwipeTime).setEase(LeanTweenType.easeOutExpo).setOnComplete(OnGoToSlide).setOnUpdateVector2(GoToSlideUpdater).setOnUpdateParam(new Vector2(slideContainer.localPosition.x, _currentSlideIndex));
        } else {
            slideContainer.localPosition = -slideContainer.GetChild(_currentSlideIndex).localPosition;
            OnGoToSlide();
        }
    }

    void GoToSlideUpdater(Vector2 vec)
    {
    }

    /// <summary>
    /// Publishes UI data and reports zero progress at the new index through OnSwipe.
    /// </summary>
    void OnGoToSlide() {
        OnShowUpdateUIData();

        if (OnSwipe != null) {
			OnSwipe(0f, _currentSlideIndex);
        }
    }

    public void OnShowUpdateUIData() {
        UpdateUIData();
    }
    #endregion

    #region UpdateUIData
    private void UpdateUIData(bool triggerPageUpdate = true) {
        // Reads the Slide on the child at _currentSlideIndex, so the index must be a valid child
        // index.
        Slide currentSlide = slideContainer.GetChild(_currentSlideIndex).GetComponent<Slide>();


        PageManager.Instance.CurrentPage = _currentPage;
        PageManager.Instance.CurrentSlide = currentSlide;
        PageManager.Instance.CurrentNumberOfSlides = _numberOfSlides;
        PageManager.Instance.CurrentSlideIndex = _currentSlideIndex;
        PageManager.Instance.CurrentPageName = _currentPage != null ? _currentPage.GetPageName(): String.Empty;
        PageManager.Instance.CurrentSlideName = _currentPage != null && currentSlide != null ? currentSlide.GetSlideName() : String.Empty;

        PageManager.Instance.CurrentUI_Page = this;


        // The page-updated event fires only when requested and when a listener exists.
        if (triggerPageUpdate && PageManager.Instance.PageDataUpdated != null) {
			PageManager.Instance.PageDataUpdated();


        }
        // Any exception from the lookup or from CheckOnShow is caught and ignored, so UpdateUIData
        // finishes even when CurrentPage is null or lacks the component.
        try
        {
            TalbeTo newPage = PageManager.Instance.CurrentPage.GetComponent<TalbeTo>();
            newPage.CheckOnShow();
        }
        catch (Exception)
        {
            ;
        }
    }
    #endregion

    #region Input Events
    /// <summary>
    /// True whenever at least one touch exists; mouse input is not read.
    /// </summary>
    private bool TouchOrMousePressed() {

        if (Input.touchCount > 0) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both Began and Moved count as movement; Began also records the start time and position.
    /// </summary>
    private bool TouchOrMouseMoved() {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                RegisterStartTouch(false);
                return true;
            }
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                RegisterMoveTouch(false);
                return true;
            }
        }

        return false;
    }

    private bool TouchOrMouseEnded() {
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Ended) {
                RegisterEndTouchTime(false);
                return true;
            }
        }

        return false;
    }

    private void EnqueueTouchDelta() {

        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).deltaTime != 0.0f) {
                // Rescales deltaPosition to this frame's real time, e.g. 20 px over a 0.02 s touch
                // delta with a 0.016 s frame gives 16 px.
                _touchDelta = (Input.GetTouch(0).deltaPosition * (_deltaTimeIgnoreScale / Input.GetTouch(0).deltaTime));
            }
        }

        // A delta is appended on every unblocked frame, whether or not a touch exists.
        _touchDeltaHistory.Enqueue(_touchDelta);
    }

    /// <summary>
    /// The mouse flag only selects where the position is read from; the touch callers always pass
    /// false.
    /// </summary>
    private void RegisterStartTouch(bool mouse) {
        _startTouchTime = Time.realtimeSinceStartup;
        _mouseBegan = true;
        if (mouse)
        {
            _startTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else
        {
            _startTouchPosition = Input.GetTouch(0).position;
        }
    }

    private void RegisterEndTouchTime(bool mouse) {
        _mouseBegan = false;
        _endTouchTime = Time.realtimeSinceStartup;
        if (mouse)
        {
            _endTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        else
        {
            _endTouchPosition = Input.GetTouch(0).position;
            // Zeroing here stops the last motion from being replayed on frames with no touch.
            _touchDelta = Vector2.zero;
        }
    }

    private void RegisterMoveTouch(bool mouse)
	{
	}

    /// <summary>
    /// Raycasts are turned off while dragging so slide content does not receive taps mid-swipe;
    /// SwipeEnded turns them back on.
    /// </summary>
    private void SwipeStarted() {
        if (_pageCanvasGroup != null) {
            _pageCanvasGroup.blocksRaycasts = false;
        }
    }

    private void SwipeEnded() {
        if (_pageCanvasGroup != null) {
            _pageCanvasGroup.blocksRaycasts = true;
        }
    }

    private void RegisterStartTouch() {
        _startTouchTime = Time.realtimeSinceStartup;
        _mouseBegan = true;

        _startTouchPosition = Input.GetTouch(0).position;
    }

    private void RegisterEndTouchTime() {
        _mouseBegan = false;
        _endTouchTime = Time.realtimeSinceStartup;
        _endTouchPosition = Input.GetTouch(0).position;
    }

    private void RegisterMoveTouch() {
        _transitTouchPosition = Input.GetTouch(0).position;
    }
    #endregion

    #region Navigation MoveSlideToIndex

    /// <summary>
    /// Tweens to the index over a fixed 0.75 s with no bounds check, no OnSwipe call and no
    /// UpdateUIData.
    /// </summary>
    public void MoveSlideToIndex(int slideIndex)
    {
        if (_blockMovement)
        {
            return;
        }

        if (_hardBlockMovement)
        {
            return;
        }

        if (slideIndex == _currentSlideIndex)
        {
            return;
        }

        _currentSlideIndex = slideIndex;

        float posXNew = -slideContainer.GetChild(_currentSlideIndex).localPosition.x;

        LeanTween.moveLocalX(this.slideContainer.gameObject, posXNew, 0.75f);
    }


    #endregion


    #region Logic helper methods
    public int GetSlideIndex()
    {
        return _currentSlideIndex;
    }

    public int GetStartSlide()
    {
        return _startSlide;
    }

    public void SetStartSlide(int slideIndex)
    {
        _startSlide = slideIndex;
    }


    public int GetNumberOfSlides()
    {
        return _numberOfSlides;
    }

    public bool GetBlockSliding()
    {
        return _blockMovement;
    }

    public void BlockSliding()
    {
        _blockMovement = true;
    }

    public void UnblockSliding()
    {
        _blockMovement = false;
    }

    public void SetBlockSliding(bool block)
    {
        _blockMovement = block;
    }

    public void SetHardBlockMovement(bool block)
    {
        _hardBlockMovement = block;
    }
    #endregion

    #region FadePage
    /// <summary>
    /// Toggles the page fade: alpha 0 fades in, alpha 1 fades out, and any value in between snaps
    /// straight to 1.
    /// </summary>
    private void FadePage(float fadeSpeed) {
        if (_pageCanvasGroup != null) {
            if (_pageCanvasGroup.alpha == 0f) {
                LeanTween.alphaCanvas(_pageCanvasGroup, 1f, fadeSpeed);
            } else if (_pageCanvasGroup.alpha == 1f) {
                LeanTween.alphaCanvas(_pageCanvasGroup, 0f, fadeSpeed);
            } else {
                _pageCanvasGroup.alpha = 1f;
            }
        }
    }

    /// <summary>
    /// With resetAlpha the fade always starts from 0; otherwise it runs from the current alpha.
    /// </summary>
    private void FadePageIn(float fadeSpeed, bool resetAlpha = false) {
        if (_pageCanvasGroup == null) {
            return;
        }

        if (resetAlpha) {
            _pageCanvasGroup.alpha = 0f;
        }

        LeanTween.alphaCanvas(_pageCanvasGroup, 1f, fadeSpeed);
    }
    #endregion

    /// <summary>
    /// Returns this so calls can be chained.
    /// </summary>
    public UI_Page SetAlpha(float a) {
        if (_pageCanvasGroup == null) {
            return this;
        }

        _pageCanvasGroup.alpha = a;

        return this;
    }


    /// <summary>
    /// Resets alpha to 0 and fades in over 0.5 s.
    /// </summary>
    public UI_Page ShowPage() {
        FadePageIn(0.5f, true);

        return this;
    }

    public bool IsScrollingHorizontally() {
        return scrollHorizontally;
    }

    /// <summary>
    /// A positive direction moves to the previous slide and anything else to the next. The index is
    /// clamped to the slide range before the animated GoToSlide call.
    /// </summary>
    void PageSwipeFunc(int direction)
    {
        _previousSlideIndex = _currentSlideIndex;

        if (direction > 0)
        {
            _currentSlideIndex--;
        }
        else
        {
            _currentSlideIndex++;
        }

        if (_currentSlideIndex < 0)
        {
            _currentSlideIndex = 0;
        }

        if (_currentSlideIndex >= _numberOfSlides)
        {
            _currentSlideIndex = _numberOfSlides - 1;
        }

        GoToSlide(_currentSlideIndex, true);

        // UI data is published here at once and again by OnGoToSlide when the tween completes.
        if (_previousSlideIndex != _currentSlideIndex)
        {
            UpdateUIData();
            PageManager.Instance.UpdateOptionsSlideIndex(_currentSlideIndex);
        }
    }

}

/// <summary>
/// Serializable settings for a page: its state, load path and background. The top app bar is shown
/// unless showTopAppBar is cleared.
/// </summary>
[Serializable]
public class PageUIDefinition
{
    public PageState pageState;
    public string loadPath;
    public BackgroundConfig.Backgrounds background;
    public bool showTopAppBar = true;
}
