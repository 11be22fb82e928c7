using StaRTS.Main.Views.Cameras;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// Wraps one object of a layout. The factory that made it, if any, makes its sub-elements.
	/// </summary>
	public class UXElement
	{
		protected UXCamera uxCamera;

		protected UXFactory uxFactory;

		public GameObject Root
		{
			get;
			private set;
		}

		public object Tag
		{
			get;
			set;
		}

		public bool Visible
		{
			get
			{
				return this.Root.activeSelf;
			}
			set
			{
				this.Root.SetActive(value);
			}
		}

		/// <summary>
		/// Whether the object's NGUI part (its first script) is on; a disabled button ignores taps.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return this.Root.GetComponent<Behaviour>().enabled;
			}
			set
			{
				this.Root.GetComponent<Behaviour>().enabled = value;
			}
		}

		/// <summary>
		/// Called with the element's button, carrying the element's Tag, when the element is tapped.
		/// </summary>
		public UXButtonClickedDelegate OnElementClicked
		{
			get;
			set;
		}

		public int WidgetDepth
		{
			get
			{
				return this.Root.GetComponent<UIWidget>().depth;
			}
			set
			{
				this.Root.GetComponent<UIWidget>().depth = value;
			}
		}

		public UXElement(UXCamera uxCamera, GameObject root, UXFactory uxFactory)
		{
			this.uxCamera = uxCamera;
			this.Root = root;
			this.uxFactory = uxFactory;
		}

		/// <summary>
		/// Makes the element tappable through the button on its root.
		/// </summary>
		public void AddUXButton(UXButton button)
		{
			button.OnClicked = new UXButtonClickedDelegate(this.OnButtonClicked);
		}

		private void OnButtonClicked(UXButton button)
		{
			button.Tag = this.Tag;
			if (this.OnElementClicked != null)
			{
				this.OnElementClicked(button);
			}
		}
	}
}
