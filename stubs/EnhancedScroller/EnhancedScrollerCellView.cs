// Stand-in for EnhancedUI.EnhancedScroller.EnhancedScrollerCellView (EnhancedScroller list plug-in): a list cell that knows its data and cell index.
using System;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;

        [NonSerialized]
        public int cellIndex;

        [NonSerialized]
        public int dataIndex;

        // True while the cell is shown in the list, false once it has been recycled.
        [NonSerialized]
        public bool active;

        public virtual void RefreshCellView()
        {
        }
    }
}
