using StaRTS.Main.Views.Cameras;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// An image from an atlas, named by its sprite (NGUI UISprite).
	/// </summary>
	public class UXSprite : UXElement
	{
		private UISprite sprite;

		public string SpriteName
		{
			get
			{
				return this.sprite.spriteName;
			}
			set
			{
				this.sprite.spriteName = value;
			}
		}

		public UXSprite(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
			this.sprite = root.GetComponent<UISprite>();
		}
	}
}
