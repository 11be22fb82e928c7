using StaRTS.Main.Views.Cameras;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A list laid out by an NGUI grid, one cell per item in the list's order.
	/// </summary>
	public class UXGrid : AbstractUXList, IViewFrameTimeObserver
	{
		private UIGrid grid;

		public UXGrid(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
			this.grid = root.GetComponent<UIGrid>();
		}

		public override void RepositionItems()
		{
			for (int i = 0; i < this.items.Count; i++)
			{
				this.items[i].Root.transform.SetSiblingIndex(i);
			}
			this.grid.Reposition();
		}

		/// <summary>
		/// Repositions on the next frame, once the items added now are in place.
		/// </summary>
		public void RepositionItemsFrameDelayed()
		{
			Service.Get<ViewTimeEngine>().RegisterFrameTimeObserver(this);
		}

		public void OnViewFrameTime(float dt)
		{
			Service.Get<ViewTimeEngine>().UnregisterFrameTimeObserver(this);
			this.RepositionItems();
		}

		/// <summary>
		/// Moves the scroll view so that the item at this zero-based position of the laid-out list
		/// is at the view's centre.
		/// </summary>
		public void Scroll(float location)
		{
			UIScrollView scrollView = base.FindScrollView();
			Transform view = scrollView.transform.parent;
			Vector3 centre = (view == null) ? Vector3.zero : view.position;
			scrollView.MoveRelative(centre - (base.Root.transform.position + new Vector3(location * this.grid.cellWidth, 0f, 0f)));
		}
	}
}
