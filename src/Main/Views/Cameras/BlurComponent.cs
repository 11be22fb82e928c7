/*
 * Passes Unity's OnRenderImage callback to the BlurCamera in BlurCam, which StartBlur sets right
 * after adding this component.
 */
using UnityEngine;

namespace StaRTS.Main.Views.Cameras
{
	public class BlurComponent : MonoBehaviour
	{
		public BlurCamera BlurCam
		{
			get;
			set;
		}

		private void OnRenderImage(RenderTexture src, RenderTexture dst)
		{
			this.BlurCam.InternalOnRenderImage(src, dst);
		}
	}
}
