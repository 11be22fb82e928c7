using StaRTS.Main.Views.Cameras;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A text field (NGUI UIInput): Text is what the player typed.
	/// </summary>
	public class UXInput : UXElement
	{
		private UIInput input;

		public string Text
		{
			get
			{
				return this.input.value;
			}
			set
			{
				this.input.value = value;
			}
		}

		public UXInput(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
			this.input = root.GetComponent<UIInput>();
		}
	}
}
