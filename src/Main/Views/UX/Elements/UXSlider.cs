/*
 * Value reads and writes the UISlider on the element's root directly, so a screen sets a fraction
 * of fill and the slider draws it.
 */
using StaRTS.Main.Views.Cameras;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A bar filled from 0 to 1 (NGUI UISlider).
	/// </summary>
	public class UXSlider : UXElement
	{
		private UISlider slider;

		public float Value
		{
			get
			{
				return this.slider.value;
			}
			set
			{
				this.slider.value = value;
			}
		}

		public UXSlider(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
			this.slider = root.GetComponent<UISlider>();
		}
	}
}
