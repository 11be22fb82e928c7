using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UserInput;
using StaRTS.Utils.Core;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A button (NGUI UIButton): a tap that the input inhibitor lets through calls OnClicked.
	/// </summary>
	public class UXButton : UXElement
	{
		public UXButtonClickedDelegate OnClicked
		{
			get;
			set;
		}

		public UXButton(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
			root.GetComponent<UIButton>().onClick += this.OnTap;
		}

		private void OnTap()
		{
			if (this.OnClicked != null && Service.Get<UserInputInhibitor>().IsAllowable(this))
			{
				this.OnClicked(this);
			}
		}
	}
}
