using StaRTS.Main.Views.Cameras;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Elements
{
	/// <summary>
	/// A whole-texture image (NGUI UITexture).
	/// </summary>
	public class UXTexture : UXElement
	{
		public UXTexture(UXCamera uxCamera, GameObject root, UXFactory uxFactory) : base(uxCamera, root, uxFactory)
		{
		}

		/// <summary>
		/// Shows the texture of that name. Textures are art: each is a blank one named for its asset.
		/// </summary>
		public void LoadTexture(string textureName)
		{
			base.Root.GetComponent<UITexture>().mainTexture = new Texture { name = textureName };
		}
	}
}
