/*
 * Callback types that each take the scroller first, then either a scroll vector and position, a
 * scrolling or tweening flag, or snapped cell and data indices.
 */
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public delegate void ScrollerScrolledDelegate (EnhancedScroller scroller, Vector2 val, float scrollPosition);
	public delegate void ScrollerScrollingChangedDelegate (EnhancedScroller scroller, bool scrolling);
	public delegate void ScrollerTweeningChangedDelegate (EnhancedScroller scroller, bool tweening);
	public delegate void ScrollerSnappedDelegate (EnhancedScroller scroller, int cellIndex, int dataIndex);
}
