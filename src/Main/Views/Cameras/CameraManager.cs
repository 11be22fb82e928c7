using StaRTS.Utils.Core;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Views.Cameras
{
	/// <summary>
	/// Holds the cameras: the main camera on the world, the UX camera for screens, the blur camera
	/// and the clean camera drawn above the blur.
	/// </summary>
	public class CameraManager
	{
		private const float CLEAN_CAMERA_OFFSET = 1000f;

		private const float BLUR_CAMERA_OFFSET = 2000f;

		private const int RENDER_TEXTURE_WIDTH = 1024;

		private const int RENDER_TEXTURE_HEIGHT = 768;

		private const int RENDER_TEXTURE_DEPTH = 24;

		private List<RenderTexture> freeRenderTextures = new List<RenderTexture>();

		public MainCamera MainCamera
		{
			get;
			private set;
		}

		public BlurCamera BlurCamera
		{
			get;
			private set;
		}

		public UXCamera UXCamera
		{
			get;
			private set;
		}

		public UXCleanCamera UXCleanCamera
		{
			get;
			private set;
		}

		public CameraManager()
		{
			Service.Set<CameraManager>(this);
			this.MainCamera = new MainCamera();
			this.UXCamera = new UXCamera();
			this.UXCamera.Init(0f);
			this.UXCleanCamera = new UXCleanCamera();
			this.UXCleanCamera.Init(CLEAN_CAMERA_OFFSET);
			this.BlurCamera = new BlurCamera(new Vector3(BLUR_CAMERA_OFFSET, 0f, 0f));
		}

		/// <summary>
		/// A render texture from the free ones, or a new one.
		/// </summary>
		public RenderTexture GetRenderTexture()
		{
			int last = this.freeRenderTextures.Count - 1;
			if (last < 0)
			{
				return new RenderTexture(RENDER_TEXTURE_WIDTH, RENDER_TEXTURE_HEIGHT, RENDER_TEXTURE_DEPTH);
			}
			RenderTexture renderTexture = this.freeRenderTextures[last];
			this.freeRenderTextures.RemoveAt(last);
			return renderTexture;
		}

		/// <summary>
		/// Gives a render texture back for reuse, or destroys it.
		/// </summary>
		public void ReleaseRenderTexture(RenderTexture renderTexture, bool destroy)
		{
			if (destroy)
			{
				Object.Destroy(renderTexture);
				return;
			}
			renderTexture.DiscardContents();
			this.freeRenderTextures.Add(renderTexture);
		}
	}
}
