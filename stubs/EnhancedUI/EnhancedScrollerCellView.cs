// Stand-in for EnhancedScroller (EnhancedUI): the base of a cell view the scroller shows and recycles.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public class EnhancedScrollerCellView : MonoBehaviour
	{
		/// <summary>Index of the data this view shows, set by the scroller.</summary>
		public int dataIndex;
		/// <summary>Index of the view's slot in the scroller, set by the scroller.</summary>
		public int cellIndex;

		public virtual void RefreshCellView () { }
	}
}
