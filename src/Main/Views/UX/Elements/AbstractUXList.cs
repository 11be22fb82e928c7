using StaRTS.Main.Views.Cameras;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A list of items cloned from a hidden template item under its root (a check box item is a
	/// UXCheckbox). Added items are kept in ascending order of the order key given with them.
	/// </summary>
	public abstract class AbstractUXList : UXElement
	{
		private GameObject templateItem;

		private Dictionary<string, UXElement> clones = new Dictionary<string, UXElement>();

		protected List<UXElement> items = new List<UXElement>();

		private List<int> orders = new List<int>();

		private UIScrollView scrollView;

		private UXDragFinishedDelegate onDragFinished;

		/// <summary>
		/// Whether an added item keeps the local position it was cloned with, rather than starting
		/// at the list's origin until the list is repositioned.
		/// </summary>
		public bool BypassLocalPositionOnAdd
		{
			get;
			set;
		}

		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		/// <summary>
		/// Called when a drag of the scroll view that holds the list ends.
		/// </summary>
		public UXDragFinishedDelegate OnDragFinished
		{
			get
			{
				return this.onDragFinished;
			}
			set
			{
				if (this.scrollView == null)
				{
					this.scrollView = this.FindScrollView();
					this.scrollView.onDragFinished += new UIScrollView.OnDragFinished(this.DragFinished);
				}
				this.onDragFinished = value;
			}
		}

		public AbstractUXList(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
		}

		public void SetTemplateItem(string name)
		{
			this.templateItem = UXFactory.Find(base.Root, name);
			this.templateItem.SetActive(false);
		}

		public UXElement CloneTemplateItem(string name)
		{
			return this.Clone(name, this.templateItem);
		}

		public UXElement CloneItem(string name, UXElement template)
		{
			return this.Clone(name, template.Root);
		}

		private UXElement Clone(string name, GameObject template)
		{
			GameObject gameObject = Object.Instantiate<GameObject>(template);
			gameObject.name = name;
			gameObject.transform.parent = base.Root.transform;
			gameObject.SetActive(true);
			UXElement item = (gameObject.GetComponent<UIToggle>() != null) ? this.uxFactory.Wrap<UXCheckbox>(gameObject) : this.uxFactory.Wrap<UXElement>(gameObject);
			this.clones[name] = item;
			return item;
		}

		/// <summary>
		/// The element of that name inside the cloned item, or null when there is none.
		/// </summary>
		public T GetSubElement<T>(string itemName, string name) where T : UXElement
		{
			UXElement item;
			GameObject gameObject = this.clones.TryGetValue(itemName, out item) ? UXFactory.Find(item.Root, name) : null;
			return (gameObject == null) ? null : this.uxFactory.Wrap<T>(gameObject);
		}

		public void AddItem(UXElement item, int order)
		{
			int i = this.items.Count;
			while (i > 0 && this.orders[i - 1] > order)
			{
				i--;
			}
			this.items.Insert(i, item);
			this.orders.Insert(i, order);
			if (!this.BypassLocalPositionOnAdd)
			{
				item.Root.transform.localPosition = Vector3.zero;
			}
		}

		/// <summary>
		/// Takes the item out of the list; the caller destroys it.
		/// </summary>
		public void RemoveItem(UXElement item)
		{
			int i = this.items.IndexOf(item);
			this.items.RemoveAt(i);
			this.orders.RemoveAt(i);
			this.clones.Remove(item.Root.name);
		}

		public UXElement GetItem(int index)
		{
			return this.items[index];
		}

		/// <summary>
		/// Destroys every cloned item; the template stays.
		/// </summary>
		public void Clear()
		{
			foreach (UXElement item in this.clones.Values)
			{
				this.uxFactory.DestroyElement(item);
			}
			this.clones.Clear();
			this.items.Clear();
			this.orders.Clear();
		}

		public abstract void RepositionItems();

		protected UIScrollView FindScrollView()
		{
			UIScrollView found = null;
			for (Transform t = base.Root.transform.parent; t != null && found == null; t = t.parent)
			{
				found = t.gameObject.GetComponent<UIScrollView>();
			}
			return found;
		}

		private void DragFinished()
		{
			if (this.onDragFinished != null)
			{
				this.onDragFinished(this);
			}
		}
	}
}
