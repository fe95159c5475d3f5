/*
 * Callback type taking the cell view whose visibility changed.
 */
namespace EnhancedUI.EnhancedScroller
{
	public delegate void CellViewVisibilityChangedDelegate (EnhancedScrollerCellView cellView);
}
