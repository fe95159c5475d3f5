// Stand-in for EnhancedScroller (EnhancedUI): a list that asks its delegate for the cell count, sizes
// and views, shows the cells that fit its height from the index it jumps to, and recycles cell views.
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public class EnhancedScroller : MonoBehaviour
	{
		/// <summary>Height of the visible area: the window holds the cells whose sizes fit in it.</summary>
		public float height = 1000f;

		public IEnhancedScrollerDelegate Delegate { get; set; }

		private int startIndex;
		// Every view made, in the order made (the order of the children), with the prefab it came from.
		private List<EnhancedScrollerCellView> views = new List<EnhancedScrollerCellView>();
		private Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> prefabs = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();
		private List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();

		/// <summary>Asks the delegate again and shows the list from the top.</summary>
		public void ReloadData ()
		{
			startIndex = 0;
			Refresh();
		}

		/// <summary>Shows the window starting at dataIndex (moved back when the end of the list is near).</summary>
		public void JumpToDataIndex (int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f)
		{
			startIndex = dataIndex;
			Refresh();
		}

		/// <summary>A view of cellPrefab: a recycled one if there is one, otherwise a new copy under the scroller.</summary>
		public EnhancedScrollerCellView GetCellView (EnhancedScrollerCellView cellPrefab)
		{
			for (int i = 0; i < recycled.Count; ++i) {
				EnhancedScrollerCellView view = recycled[i];
				if (prefabs[view] == cellPrefab) {
					recycled.RemoveAt(i);
					view.gameObject.SetActive(true);
					return view;
				}
			}
			GameObject go = (GameObject)Instantiate(cellPrefab.gameObject);
			go.transform.SetParent(transform);
			go.SetActive(true);
			EnhancedScrollerCellView created = go.GetComponent<EnhancedScrollerCellView>();
			views.Add(created);
			prefabs[created] = cellPrefab;
			return created;
		}

		private void Refresh ()
		{
			// Every view may be reused, first made first; the ones left over are hidden.
			recycled.Clear();
			for (int i = 0; i < views.Count; ++i) {
				if (views[i] != null) {
					recycled.Add(views[i]);
				}
			}
			int count = Delegate == null ? 0 : Delegate.GetNumberOfCells(this);
			int first = startIndex < count ? startIndex : count - 1;
			if (first < 0) {
				first = 0;
			}
			int last = first;
			float used = 0f;
			while (last < count && (last == first || used + Delegate.GetCellViewSize(this, last) <= height)) {
				used += Delegate.GetCellViewSize(this, last);
				last++;
			}
			while (first > 0 && used + Delegate.GetCellViewSize(this, first - 1) <= height) {
				first--;
				used += Delegate.GetCellViewSize(this, first);
			}
			for (int i = first; i < last; ++i) {
				Delegate.GetCellView(this, i, i);
			}
			for (int i = 0; i < recycled.Count; ++i) {
				recycled[i].gameObject.SetActive(false);
			}
		}
	}
}
