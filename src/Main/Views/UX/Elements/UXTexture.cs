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
	}
}
