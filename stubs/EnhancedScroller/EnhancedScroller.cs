// Stand-in for EnhancedUI.EnhancedScroller.EnhancedScroller (EnhancedScroller list plug-in): asks its delegate for the cells and builds every one of them in data order (no virtualisation, no drag); cell views are recycled per prefab.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    public class EnhancedScroller : MonoBehaviour
    {
        public enum ScrollDirectionEnum
        {
            Vertical,
            Horizontal
        }

        public enum TweenType
        {
            immediate
        }

        public ScrollDirectionEnum scrollDirection;
        public float spacing;
        public RectOffset padding = new RectOffset();

        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        public ScrollerScrolledDelegate scrollerScrolled;

        // Per-scroller runtime state; a copy made by Instantiate gets its own on first use.
        sealed class State
        {
            public EnhancedScroller owner;
            public IEnhancedScrollerDelegate scrollerDelegate;
            public ScrollRect scrollRect;
            public float scrollPosition;
            public float contentSize;
            public bool reloadData;
            public readonly List<EnhancedScrollerCellView> activeCellViews = new List<EnhancedScrollerCellView>();
            public readonly List<EnhancedScrollerCellView> recycledCellViews = new List<EnhancedScrollerCellView>();
            public readonly Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> prefabOfCellView = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();
            public readonly List<float> cellViewSizes = new List<float>();
            public readonly List<float> cellViewOffsets = new List<float>();
        }

        [NonSerialized]
        State state;

        State S
        {
            get
            {
                if (state == null || !ReferenceEquals(state.owner, this))
                {
                    state = new State();
                    state.owner = this;
                }
                return state;
            }
        }

        public IEnhancedScrollerDelegate Delegate
        {
            get { return S.scrollerDelegate; }
            set { S.scrollerDelegate = value; S.reloadData = true; }
        }

        // As the plug-in does: a list whose delegate was set is built on the next Update unless
        // ReloadData ran first.
        void Update()
        {
            if (S.reloadData)
            {
                ReloadData();
            }
        }

        // The scroll rect on the scroller's object (added if the object has none, as the plug-in requires one).
        public ScrollRect ScrollRect
        {
            get
            {
                if (S.scrollRect == null)
                {
                    S.scrollRect = GetComponent<ScrollRect>();
                    if (S.scrollRect == null)
                    {
                        S.scrollRect = gameObject.AddComponent<ScrollRect>();
                    }
                }
                return S.scrollRect;
            }
        }

        // Visible length of the list along its scroll direction.
        public float ScrollRectSize
        {
            get
            {
                RectTransform rectTransform = GetComponent<RectTransform>();
                if (rectTransform == null)
                {
                    return 0f;
                }
                return scrollDirection == ScrollDirectionEnum.Vertical ? rectTransform.rect.height : rectTransform.rect.width;
            }
        }

        // How far the list can scroll: content length beyond the visible length.
        public float ScrollSize
        {
            get { return Mathf.Max(0f, S.contentSize - ScrollRectSize); }
        }

        public float ScrollPosition
        {
            get { return S.scrollPosition; }
            set
            {
                float newPosition = Mathf.Clamp(value, 0f, ScrollSize);
                if (newPosition == S.scrollPosition)
                {
                    return;
                }
                S.scrollPosition = newPosition;
                if (scrollerScrolled != null)
                {
                    float normalized = ScrollSize > 0f ? S.scrollPosition / ScrollSize : 0f;
                    Vector2 val = scrollDirection == ScrollDirectionEnum.Vertical ? new Vector2(0f, 1f - normalized) : new Vector2(normalized, 0f);
                    scrollerScrolled(this, val, S.scrollPosition);
                }
            }
        }

        public int NumberOfCells
        {
            get { return S.cellViewSizes.Count; }
        }

        // Every cell is built, so the shown range is the whole list.
        public int StartDataIndex
        {
            get { return 0; }
        }

        public int EndDataIndex
        {
            get { return S.cellViewSizes.Count - 1; }
        }

        // Nothing is dragged or tweened in the stand-in.
        public bool IsScrolling
        {
            get { return false; }
        }

        public bool IsTweening
        {
            get { return false; }
        }

        public float LinearVelocity
        {
            get { return 0f; }
        }

        // A cell view for the given prefab: a recycled one made from that prefab, or a new copy,
        // placed under the list's content and active.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cellView = null;
            for (int i = 0; i < S.recycledCellViews.Count; i++)
            {
                EnhancedScrollerCellView candidate = S.recycledCellViews[i];
                if (candidate == null)
                {
                    S.recycledCellViews.RemoveAt(i);
                    i--;
                    continue;
                }
                EnhancedScrollerCellView prefab;
                if (S.prefabOfCellView.TryGetValue(candidate, out prefab) && prefab == cellPrefab)
                {
                    cellView = candidate;
                    S.recycledCellViews.RemoveAt(i);
                    break;
                }
            }
            if (cellView == null)
            {
                GameObject copy = Instantiate(cellPrefab.gameObject);
                cellView = copy.GetComponent<EnhancedScrollerCellView>();
                S.prefabOfCellView[cellView] = cellPrefab;
                copy.transform.SetParent(Content, false);
            }
            cellView.transform.SetAsLastSibling();
            cellView.gameObject.SetActive(true);
            return cellView;
        }

        // Recycles the current cells and builds the list again from the delegate.
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            S.reloadData = false;
            _Resize(false);
            ScrollPosition = scrollPositionFactor * ScrollSize;
        }

        public void RefreshActiveCellViews()
        {
            foreach (EnhancedScrollerCellView cellView in S.activeCellViews.ToArray())
            {
                if (cellView != null)
                {
                    cellView.RefreshCellView();
                }
            }
        }

        // Moves the scroll position so the cell of that data index sits at scrollerOffset (0 = start,
        // 1 = end of the visible area); there is no tween, so jumpComplete runs at once.
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true, TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            if (S.cellViewOffsets.Count > 0)
            {
                int index = Mathf.Clamp(dataIndex, 0, S.cellViewOffsets.Count - 1);
                float cellPosition = S.cellViewOffsets[index];
                if (useSpacing && index > 0)
                {
                    cellPosition -= spacing * scrollerOffset;
                }
                ScrollPosition = cellPosition - scrollerOffset * ScrollRectSize + cellOffset * S.cellViewSizes[index];
            }
            if (jumpComplete != null)
            {
                jumpComplete();
            }
        }

        // Asks the delegate again for the count and sizes and rebuilds every cell view.
        public void _Resize(bool keepPosition = false)
        {
            float oldPosition = S.scrollPosition;
            RecycleAllCells();
            S.cellViewSizes.Clear();
            S.cellViewOffsets.Clear();
            S.contentSize = 0f;
            if (S.scrollerDelegate == null)
            {
                S.scrollPosition = 0f;
                return;
            }
            int count = S.scrollerDelegate.GetNumberOfCells(this);
            float offset = scrollDirection == ScrollDirectionEnum.Vertical ? padding.top : padding.left;
            for (int i = 0; i < count; i++)
            {
                float size = S.scrollerDelegate.GetCellViewSize(this, i);
                S.cellViewSizes.Add(size);
                S.cellViewOffsets.Add(offset);
                offset += size + (i < count - 1 ? spacing : 0f);
            }
            S.contentSize = offset + (scrollDirection == ScrollDirectionEnum.Vertical ? padding.bottom : padding.right);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView cellView = S.scrollerDelegate.GetCellView(this, i, i);
                if (cellView == null)
                {
                    continue;
                }
                cellView.dataIndex = i;
                cellView.cellIndex = i;
                cellView.active = true;
                cellView.transform.SetAsLastSibling();
                S.activeCellViews.Add(cellView);
                if (cellViewVisibilityChanged != null)
                {
                    cellViewVisibilityChanged(cellView);
                }
            }
            S.scrollPosition = keepPosition ? Mathf.Clamp(oldPosition, 0f, ScrollSize) : 0f;
        }

        Transform Content
        {
            get
            {
                RectTransform content = ScrollRect.content;
                return content != null ? (Transform)content : transform;
            }
        }

        void RecycleAllCells()
        {
            foreach (EnhancedScrollerCellView cellView in S.activeCellViews.ToArray())
            {
                if (cellView == null)
                {
                    continue;
                }
                cellView.active = false;
                if (cellViewVisibilityChanged != null)
                {
                    cellViewVisibilityChanged(cellView);
                }
                cellView.gameObject.SetActive(false);
                S.recycledCellViews.Add(cellView);
            }
            S.activeCellViews.Clear();
        }
    }
}
