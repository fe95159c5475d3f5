// Stand-in for EnhancedScroller (EnhancedUI): the base of a cell view the scroller shows and recycles.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public virtual void RefreshCellView () { }
	}
}
