/*
 * Blurs the current view over several frames. StartBlur points the main, UX and any active holo
 * camera at a source texture and attaches a BlurComponent, whose render callback drives
 * InternalOnRenderImage. Each later pass applies the blur material with growing strength and
 * copies the result back and forth between the source and destination textures until full strength
 * is reached. StopBlur removes the component and undoes what StartBlur set up.
 */
using StaRTS.Main.Controllers;
using StaRTS.Main.Models;
using StaRTS.Utils.Core;
using UnityEngine;

namespace StaRTS.Main.Views.Cameras
{
	public class BlurCamera : QuadCamera
	{
		private const string BLUR_NAME = "Blur";

		private const float TARGET_SCREEN_SIZE = 2000f;

		private const float TARGET_PIXEL_RADIUS = 7f;

		private const float BLUR_RADIUS = 0.0035f;

		private const float BLUR_ITERATIONS = 7f;

		private float blurIter;

		private bool complete;

		public BlurCamera(Vector3 position) : base(BLUR_NAME, position, 13, 2)
		{
		}

		/// <summary>
		/// Calling this while a blur is already rendering stops that blur first, so every call
		/// restarts from an unblurred frame.
		/// </summary>
		public void StartBlur()
		{
			if (base.IsRendering())
			{
				this.StopBlur();
			}
			this.SetupCamerasToBlur();
			this.srcRenderTexture = base.PrepareCameras(this.srcCameras);
			this.dstRenderTexture = base.PrepareCameras(this.dstCameras);
			base.CreateMaterial("Blur");
			base.StartRendering(false);
			this.quadMaterial.mainTexture = this.srcRenderTexture;
			this.quadMaterial.SetFloat("_radius", BLUR_RADIUS);
			this.blurIter = 0f;
			this.complete = false;
			this.unityCamera.gameObject.AddComponent<BlurComponent>().BlurCam = this;
		}

		/// <summary>
		/// The destination camera list is left empty; only the source cameras feed the captured
		/// frame.
		/// </summary>
		private void SetupCamerasToBlur()
		{
			CameraManager cameraManager = Service.Get<CameraManager>();
			Camera activeCamera = Service.Get<HoloController>().GetActiveCamera();
			this.srcCameras.Clear();
			this.srcCameras.Add(cameraManager.MainCamera.Camera);
			this.srcCameras.Add(cameraManager.UXCamera.Camera);
			if (activeCamera != null)
			{
				this.srcCameras.Add(activeCamera);
			}
			this.dstCameras.Clear();
		}

		public void StopBlur()
		{
			if (!base.IsRendering())
			{
				return;
			}
			Object.Destroy(this.unityCamera.gameObject.GetComponent<BlurComponent>());
			this.blurIter = 0f;
			this.complete = false;
			base.RestoreCameras(this.srcCameras, true, false);
			this.srcCameras.Clear();
			base.RestoreCameras(this.dstCameras, false, false);
			this.dstCameras.Clear();
			base.DestroyRenderObjects();
		}

		public void InternalOnRenderImage(RenderTexture src, RenderTexture dst)
		{
			if (!this.complete)
			{
				// The first pass copies the source into the destination without blur and restores
				// the source cameras, so later passes reuse this one captured frame.
				if (this.blurIter == 0f)
				{
					this.dstRenderTexture.DiscardContents();
					Graphics.Blit(this.srcRenderTexture, this.dstRenderTexture);
					base.RestoreCameras(this.srcCameras, false, false);
					this.blurIter += 1f;
				}
				else
				{
					// Blur strength rises in sevenths: pass 1 gives about 0.14, and pass 7 gives 1
					// and marks the blur complete, after which no more passes run.
					float value = this.blurIter / BLUR_ITERATIONS;
					this.complete = (value >= 1f);
					if (this.complete)
					{
						value = 1f;
					}
					this.quadMaterial.SetFloat("_blur", value);
					this.dstRenderTexture.DiscardContents();
					Graphics.Blit(this.srcRenderTexture, this.dstRenderTexture, this.quadMaterial);
					if (this.complete)
					{
						Service.Get<CameraManager>().ReleaseRenderTexture(this.srcRenderTexture, false);
						this.srcRenderTexture = null;
					}
					else
					{
						// Copying the result back into the source makes the next pass blur an
						// already blurred image, so the effect builds up.
						this.srcRenderTexture.DiscardContents();
						Graphics.Blit(this.dstRenderTexture, this.srcRenderTexture);
					}
					this.blurIter += 1f;
				}
			}
			// Every frame ends here, including after completion, so the screen keeps showing the
			// final destination texture.
			Graphics.Blit(this.dstRenderTexture, dst);
		}
	}
}
