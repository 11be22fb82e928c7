/*
 * Wraps the UILabel found on the element's root, so reading or setting Text goes straight to the
 * label with no copy kept here.
 */
using StaRTS.Main.Views.Cameras;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A text label (NGUI UILabel).
	/// </summary>
	public class UXLabel : UXElement
	{
		private UILabel label;

		public string Text
		{
			get
			{
				return this.label.text;
			}
			set
			{
				this.label.text = value;
			}
		}

		public UXLabel(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
			this.label = root.GetComponent<UILabel>();
		}
	}
}
