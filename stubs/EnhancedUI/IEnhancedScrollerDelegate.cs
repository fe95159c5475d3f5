// Stand-in for EnhancedScroller (EnhancedUI): the delegate a scroller asks for its cells.
namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells (EnhancedScroller scroller);
		float GetCellViewSize (EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex);
	}
}
