/*
 * Wraps a toggle so callers read or set its state through Selected and hear about changes through
 * OnSelected.
 */
using StaRTS.Main.Views.Cameras;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A check box (NGUI UIToggle): OnSelected is told each change of state.
	/// </summary>
	public class UXCheckbox : UXElement
	{
		private UIToggle toggle;

		public UXCheckboxSelectedDelegate OnSelected
		{
			get;
			set;
		}

		public bool Selected
		{
			get
			{
				return this.toggle.value;
			}
			set
			{
				this.toggle.Set(value);
			}
		}

		public UXCheckbox(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
			this.toggle = root.GetComponent<UIToggle>();
			this.toggle.onChange += this.OnChange;
		}

		private void OnChange()
		{
			// When no callback is set, changes pass silently.
			if (this.OnSelected != null)
			{
				// Passes the value read after the change, so the callback sees the new state.
				this.OnSelected(this, this.toggle.value);
			}
		}
	}
}
