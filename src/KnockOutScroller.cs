/*
 * Pages a wide board of vertical division scroll rects sideways, three columns at a time, and
 * keeps the visible columns scrolling together vertically. A horizontal drag past a per-event
 * threshold moves currentDivisionAnchor by one and tweens the board and its headers to the new
 * offset. It also fades columns in and out through their CanvasGroup and tweens each column's
 * layout spacing, so columns further right spread their cells wider apart. Dragging stays locked
 * from the start of a page move until both the tween has finished and the pointer drag has ended,
 * so each gesture moves at most one column. In every LateUpdate, the active column's normalized
 * vertical position is copied to the other visible columns.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KnockOutScroller : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public delegate void ShowColumnCallback(int index);

    public delegate void KnockoutScrollEvent();

    private enum ScrollDirection
    {
        Forward,
        Back
    }

    /// <summary>
    /// Set by CheckDragDirection just before HorizontalDrag; it decides which columns are resized
    /// and shown during the move.
    /// </summary>
    private ScrollDirection scrollDirection;

    public event ShowColumnCallback OnShowContentGroup;

    /// <summary>
    /// Raised when a forward move is asked for but the last three columns already show; the left
    /// one is raised when the anchor is already zero.
    /// </summary>
    public KnockoutScrollEvent ScrollBeyondRightSide;
    public KnockoutScrollEvent ScrollBeyondLeftSide;
    
    public RectTransform scheduleBoard;
    public RectTransform scheduleBoardHeaders;
    public Vector2 matchCellSize;

    public Pro11ScrollRect[] divisionScrollRects;

    /// <summary>
    /// The column whose vertical scrolling drives the others; it is assigned only in StartSyncDrag,
    /// and OnDrag reads its content, so StartSyncDrag must run before the first drag.
    /// </summary>
    private Pro11ScrollRect currentScrollRect;

    private bool allowedToDrag;
    private bool dragEnded;
    /// <summary>
    /// Both flags are cleared when a page move starts; whichever of OnEndDrag or
    /// DragAnimationFinished runs second re-enables dragging.
    /// </summary>
    private bool dragAnimationFinished;
    /// <summary>
    /// Set by fast vertical movement or by hitting either end, and cleared only when the pointer
    /// drag ends.
    /// </summary>
    private bool dragBlockedByScroll;

    private const float DRAG_THRESHOLD_PERCENT = 0.25f;
    private float dragThreshold;
    private const int VISIBLE_DIVISIONS = 3;
    /// <summary>
    /// Index of the leftmost visible column, kept between 0 and divisionScrollRects.Length - 3.
    /// </summary>
    private int currentDivisionAnchor;
    private int startDivisionOffset;
    public float dragAnimationTime;

    /// <summary>
    /// Vertical position of the column that was leftmost before the move, reapplied to the columns
    /// that get resized.
    /// </summary>
    private float previousScrollPosition;

    /// <summary>
    /// Start is inclusive and end exclusive in ResizeAnimatedEnhancedScrollers.
    /// </summary>
    private int scrollRectResizeStartIndex;
    private int scrollRectResizeEndIndex;

    private int cupStartPositionIndex;

    [HideInInspector]
    public int currentRoundCup;

    [HideInInspector]
    public int currentRoundClub;

    /// <summary>
    /// Visible columns other than currentScrollRect; they copy its vertical position.
    /// </summary>
    private List<Pro11ScrollRect> scrollRectsToScroll = new List<Pro11ScrollRect>();

    public void SetupScroller()
    {
        // Gives 2.5 percent of the screen width, so on a 1080 pixel screen a single drag event
        // must move more than 27 pixels sideways to page.
        dragThreshold = Screen.width * (DRAG_THRESHOLD_PERCENT / 10);

        // Board and headers span every column at matchCellSize.x each; for example, 6 columns of
        // 300 give 1800.
        scheduleBoard.sizeDelta = new Vector2(matchCellSize.x * divisionScrollRects.Length, scheduleBoard.sizeDelta.y);
        scheduleBoardHeaders.gameObject.SetActive(true);
        scheduleBoardHeaders.sizeDelta = new Vector2(matchCellSize.x * divisionScrollRects.Length,
            scheduleBoardHeaders.sizeDelta.y);

        // Puts the current round second from the left where it can, but clamps it so three columns
        // still fit: with 6 columns, round 4 starts at 3, round 2 at 1 and round 0 at 0.
        cupStartPositionIndex = currentRoundClub;
        if (cupStartPositionIndex > divisionScrollRects.Length - VISIBLE_DIVISIONS)
        {
            cupStartPositionIndex = divisionScrollRects.Length - VISIBLE_DIVISIONS;
        }
        else if (cupStartPositionIndex != 0)
        {
            cupStartPositionIndex--;
        }

        AdjustStartPosition(cupStartPositionIndex);

        ContentGroupsVisibility(currentDivisionAnchor, currentDivisionAnchor + VISIBLE_DIVISIONS - 1);

        SetupCellOffsets(false);

        allowedToDrag = true;
    }

    /// <summary>
    /// Takes its argument out of 100, unlike the threshold in SetupScroller.
    /// </summary>
    private float DragDistanceScreenPercentage(float screenPercent)
    {
        return Screen.width * (screenPercent / 100);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // No paging while locked, or while the active column is pulled more than 10 units past
        // either end of its range, measured against the board height.
        if (!allowedToDrag || dragBlockedByScroll ||
            currentScrollRect.content.GetComponent<RectTransform>().anchoredPosition.y <= -10 ||
            currentScrollRect.content.GetComponent<RectTransform>().anchoredPosition.y >=
            currentScrollRect.content.GetComponent<RectTransform>().sizeDelta.y - scheduleBoard.sizeDelta.y + 10)
        {
        }
        else if (eventData.delta.x > dragThreshold)
        {
            // Paging needs mostly horizontal movement; a rightward drag goes back one column and a
            // leftward drag goes forward.
            if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
                CheckDragDirection(-1);
        }
        else if (eventData.delta.x < -dragThreshold)
        {
            if (Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y))
                CheckDragDirection(1);
        }

        // The limit is Screen.width * (dragThreshold / 3) / 100; with width 1080 and a threshold
        // of 27, that is about 97 pixels of vertical movement in one event, which then blocks
        // paging for the rest of the gesture.
        if (Mathf.Abs(eventData.delta.y) > DragDistanceScreenPercentage(dragThreshold / VISIBLE_DIVISIONS))
        {
            dragBlockedByScroll = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // If the page tween is still running, DragAnimationFinished re-enables dragging instead.
        dragEnded = true;
        dragBlockedByScroll = false;

        if (dragAnimationFinished)
        {
            ToggleScrolling(true);
        }
    }

    private void CheckDragDirection(int direction)
    {
        if (direction > 0)
        {
            // Forward is allowed only while a full window of three still fits; with 6 columns the
            // anchor can reach 3 but not 4.
            if (currentDivisionAnchor + direction <= divisionScrollRects.Length - VISIBLE_DIVISIONS)
            {
                scrollDirection = ScrollDirection.Forward;
                // Read before the anchor changes, so it holds the position of the column the user
                // was scrolling.
                previousScrollPosition = divisionScrollRects[currentDivisionAnchor].verticalNormalizedPosition;
                currentDivisionAnchor++;
                HorizontalDrag();
                // The new leftmost column becomes the sync source for the new window, then the
                // spacings tween toward their new offsets.
                StartSyncDrag(divisionScrollRects[currentDivisionAnchor]);
                SetupCellOffsets(true);
            }
            else
            {
                // Keeps the edge event from firing again during this gesture.
                dragBlockedByScroll = true;
                if (ScrollBeyondRightSide != null) ScrollBeyondRightSide();
            }
        }
        else
        {
            if (currentDivisionAnchor + direction >= 0)
            {
                scrollDirection = ScrollDirection.Back;
                previousScrollPosition = divisionScrollRects[currentDivisionAnchor].verticalNormalizedPosition;
                currentDivisionAnchor--;
                HorizontalDrag();
                StartSyncDrag(divisionScrollRects[currentDivisionAnchor]);
                SetupCellOffsets(true);
            }
            else
            {
                dragBlockedByScroll = true;
                if (ScrollBeyondLeftSide != null) ScrollBeyondLeftSide();
            }
        }
    }

    private void HorizontalDrag()
    {
        dragEnded = false;
        dragAnimationFinished = false;

        // Uses the already changed anchor, so it must follow the anchor update in
        // CheckDragDirection.
        ResizeAnimatedEnhancedScrollersSetup();

        ToggleScrolling(false);

        ResizeBorderEnhancedScrollers();

        // Four columns are visible during the slide: going forward, the column leaving on the left
        // stays shown; going back, the one leaving on the right does.
        if (scrollDirection == ScrollDirection.Forward)
            ContentGroupsVisibility(currentDivisionAnchor - 1, currentDivisionAnchor + VISIBLE_DIVISIONS - 1);
        else
            ContentGroupsVisibility(currentDivisionAnchor, currentDivisionAnchor + VISIBLE_DIVISIONS);

        // Both transforms tween to -matchCellSize.x * anchor, for example -600 for anchor 2 with
        // 300-wide cells; only the board tween reports completion.
        LeanTween.moveX(scheduleBoardHeaders, -(matchCellSize.x * currentDivisionAnchor), dragAnimationTime)
            .setEase(LeanTweenType.easeOutQuad);
        LeanTween.moveX(scheduleBoard, -(matchCellSize.x * currentDivisionAnchor), dragAnimationTime)
            .setOnComplete(DragAnimationFinished)
            .setEase(LeanTweenType.easeOutQuad);

        ConfigManager.Instance.soundConfig.cupSwipe.Play();
    }

    /// <summary>
    /// Places board and headers at once, without a tween.
    /// </summary>
    private void AdjustStartPosition(int startPosition)
    {
        currentDivisionAnchor = startPosition;
        scheduleBoardHeaders.GetComponent<RectTransform>().anchoredPosition =
            new Vector3(-(matchCellSize.x * currentDivisionAnchor),
                scheduleBoardHeaders.GetComponent<RectTransform>().anchoredPosition.y, 0);
        scheduleBoard.GetComponent<RectTransform>().anchoredPosition =
            new Vector3(-(matchCellSize.x * currentDivisionAnchor), scheduleBoard.GetComponent<RectTransform>().anchoredPosition.y, 0);
    }

    /// <summary>
    /// Both bounds are inclusive, and bounds outside the array match no column; OnShowContentGroup
    /// fires for every shown column on each call, even ones already shown.
    /// </summary>
    private void ContentGroupsVisibility(int startIndex, int endIndex)
    {
        for (var i = 0; i < divisionScrollRects.Length; i++)
            if (i >= startIndex && i <= endIndex)
            {
                divisionScrollRects[i].gameObject.GetComponent<CanvasGroup>().alpha = 1;
                if (OnShowContentGroup != null) OnShowContentGroup(i);
            }
            else
            {
                divisionScrollRects[i].gameObject.GetComponent<CanvasGroup>().alpha = 0;
            }
    }

    private void DragAnimationFinished()
    {
        dragAnimationFinished = true;
        if (dragEnded)
        {
            ToggleScrolling(true);
        }

        // Reapplies the resize and saved position to the shared columns, then hides the column
        // that slid out of view.
        ResizeAnimatedEnhancedScrollers();

        ContentGroupsVisibility(currentDivisionAnchor, currentDivisionAnchor + VISIBLE_DIVISIONS - 1);
    }

    /// <summary>
    /// Also turns inertia off on every column, so a flick cannot keep scrolling while the page
    /// moves.
    /// </summary>
    private void ToggleScrolling(bool enabled)
    {
        allowedToDrag = enabled;
        foreach (var scrollRect in divisionScrollRects)
        {
            scrollRect.inertia = enabled;
        }
    }

    /// <summary>
    /// The spacing step doubles each time, so the three visible columns get offsets of 0, 1 and 3
    /// cell heights; with matchCellSize.y of 100 the spacings are 0, 100 and 300.
    /// </summary>
    private void SetupCellOffsets(bool animate)
    {
        float baseLineSpacing = 1;
        float currentOffset = 0;

        for (var i = currentDivisionAnchor; i < currentDivisionAnchor + VISIBLE_DIVISIONS; i++)
        {
            if (i != currentDivisionAnchor)
            {
                currentOffset += baseLineSpacing;
                baseLineSpacing = baseLineSpacing * 2;
            }

            // Animated changes reach only the visible window; columns to its left keep their
            // previous spacing.
            if (animate)
                ResizeDivision(i, matchCellSize.y * currentOffset);
            else
                ResizeDivisionUpdater(new Vector2(i, matchCellSize.y * currentOffset));
        }

        //set offset is same for divisions rendered out of view
        if (!animate)
        {
            for (var i = currentDivisionAnchor + VISIBLE_DIVISIONS; i < divisionScrollRects.Length; i++)
                ResizeDivisionUpdater(new Vector2(i, matchCellSize.y * currentOffset));
        }
    }

    /// <summary>
    /// The column index rides in the x component of the tweened vector, so one updater serves every
    /// column; x stays fixed while y moves from the current spacing to the target.
    /// </summary>
    private void ResizeDivision(int scrollRectId, float spacingTo)
    {
        LeanTween.value(gameObject, ResizeDivisionUpdater,
            new Vector2(scrollRectId,
                divisionScrollRects[scrollRectId].content.GetComponent<VerticalLayoutGroup>().spacing),
            new Vector2(scrollRectId, spacingTo),
            dragAnimationTime).setEase(LeanTweenType.easeOutQuad);
    }

    /// <summary>
    /// Half the spacing goes above the first cell and half below the last; the cast happens before
    /// the division, so 150.7 becomes 150 and each padding becomes 75.
    /// </summary>
    private void ResizeDivisionUpdater(Vector2 idAndSpacing)
    {
        divisionScrollRects[(int) idAndSpacing.x].content.GetComponent<VerticalLayoutGroup>().spacing = idAndSpacing.y;
        divisionScrollRects[(int) idAndSpacing.x].content.GetComponent<VerticalLayoutGroup>().padding.top = (int) idAndSpacing.y / 2;
        divisionScrollRects[(int) idAndSpacing.x].content.GetComponent<VerticalLayoutGroup>().padding.bottom = (int) idAndSpacing.y / 2;
    }

    /// <summary>
    /// The follower list is rebuilt so that columns from the previous window stop following.
    /// </summary>
    public void StartSyncDrag(Pro11ScrollRect activeScrollRect)
    {
        scrollRectsToScroll.Clear();
        
        currentScrollRect = activeScrollRect;
        // Only the driving column can overscroll elastically; followers are clamped, so copied
        // positions stay inside their range.
        currentScrollRect.movementType = ScrollRect.MovementType.Elastic;
        
        for (var i = currentDivisionAnchor; i < currentDivisionAnchor + VISIBLE_DIVISIONS; i++)
            if (divisionScrollRects[i] != currentScrollRect)
            {
                scrollRectsToScroll.Add(divisionScrollRects[i]);

                divisionScrollRects[i].movementType = ScrollRect.MovementType.Clamped;
            }
    }

    private void SyncDrag()
    {
        if (currentScrollRect != null)
        {
            foreach (var scrollRect in scrollRectsToScroll) scrollRect.verticalNormalizedPosition = currentScrollRect.verticalNormalizedPosition;
        }
        
    }

    /// <summary>
    /// Moves only the active column; the followers pick up the change in the next SyncDrag.
    /// </summary>
    public void SetNormalizedVerticalPosition(float scrollDistance)
    {
        if (currentScrollRect != null)
        {
            currentScrollRect.verticalNormalizedPosition = scrollDistance;
        }
        
    }

    /// <summary>
    /// Going forward this covers anchor and anchor+1, and going back anchor+1 and anchor+2: the two
    /// columns visible both before and after the move. Moving forward from 1 to 2, for example, the
    /// window 1-3 becomes 2-4, so 2 and 3 are shared.
    /// </summary>
    private void ResizeAnimatedEnhancedScrollersSetup()
    {
        if (scrollDirection == ScrollDirection.Forward)
        {
            scrollRectResizeStartIndex = currentDivisionAnchor;
            scrollRectResizeEndIndex = currentDivisionAnchor + VISIBLE_DIVISIONS - 1;
        }
        else
        {
            scrollRectResizeStartIndex = currentDivisionAnchor + 1;
            scrollRectResizeEndIndex = currentDivisionAnchor + VISIBLE_DIVISIONS;
        }
    }

    private void ResizeAnimatedEnhancedScrollers()
    {
        for (var i = scrollRectResizeStartIndex; i < scrollRectResizeEndIndex; i++)
        {
            divisionScrollRects[i].GetComponent<EnhancedScroller>()._Resize(true);
            divisionScrollRects[i].verticalNormalizedPosition = previousScrollPosition;
        }
    }

    /// <summary>
    /// Handles the column entering view (anchor+2 going forward, the new anchor going back) and
    /// gives it the saved position.
    /// </summary>
    private void ResizeBorderEnhancedScrollers()
    {
        //enhanced scroller out of frame need to be resized without scrolling responsiveness
        if (scrollDirection == ScrollDirection.Forward)
        {
            divisionScrollRects[currentDivisionAnchor + VISIBLE_DIVISIONS - 1].GetComponent<EnhancedScroller>()
                ._Resize(true);
            divisionScrollRects[currentDivisionAnchor + VISIBLE_DIVISIONS - 1].verticalNormalizedPosition =
                previousScrollPosition;
        }
        else
        {
            divisionScrollRects[currentDivisionAnchor].GetComponent<EnhancedScroller>()._Resize(true);
            divisionScrollRects[currentDivisionAnchor].verticalNormalizedPosition = previousScrollPosition;
        }
    }

    /// <summary>
    /// While dragging is locked, the shared columns are resized and pinned every frame so their
    /// content follows the spacing tween; syncing runs after that.
    /// </summary>
    private void LateUpdate()
    {
        if (!allowedToDrag) ResizeAnimatedEnhancedScrollers();
        
        SyncDrag();
    }
}
