using StaRTS.Utils.Core;
using System.Collections.Generic;
using UnityEngine;

namespace StaRTS.Main.Views.Cameras
{
	/// <summary>
	/// A camera of its own that shows, on a quad, what source cameras rendered into a texture.
	/// It renders only while its camera is enabled.
	/// </summary>
	public class QuadCamera
	{
		protected Camera unityCamera;

		protected Material quadMaterial;

		protected RenderTexture srcRenderTexture;

		protected RenderTexture dstRenderTexture;

		protected List<Camera> srcCameras = new List<Camera>();

		protected List<Camera> dstCameras = new List<Camera>();

		public QuadCamera(string name, Vector3 position, int depth, int layer)
		{
			GameObject cameraObject = new GameObject(name + "Camera");
			cameraObject.layer = layer;
			cameraObject.transform.localPosition = position;
			this.unityCamera = cameraObject.AddComponent<Camera>();
			this.unityCamera.depth = depth;
			this.unityCamera.enabled = false;
		}

		public bool IsRendering()
		{
			return this.unityCamera.enabled;
		}

		/// <summary>
		/// Points the cameras at one render texture and gives it.
		/// </summary>
		protected RenderTexture PrepareCameras(List<Camera> cameras)
		{
			RenderTexture renderTexture = Service.Get<CameraManager>().GetRenderTexture();
			for (int i = 0; i < cameras.Count; i++)
			{
				cameras[i].targetTexture = renderTexture;
			}
			return renderTexture;
		}

		protected void CreateMaterial(string shaderName)
		{
			this.quadMaterial = new Material(Shader.Find(shaderName));
		}

		/// <summary>
		/// Turns the quad camera on. Unless stopSources is set, the source cameras render one more
		/// frame into their texture.
		/// </summary>
		protected void StartRendering(bool stopSources)
		{
			this.unityCamera.enabled = true;
			if (stopSources)
			{
				this.RestoreCameras(this.srcCameras, false, true);
			}
		}

		protected void RestoreCameras(List<Camera> cameras, bool enable, bool keepTarget)
		{
			for (int i = 0; i < cameras.Count; i++)
			{
				if (!keepTarget)
				{
					cameras[i].targetTexture = null;
				}
				cameras[i].enabled = enable;
			}
		}

		protected void DestroyRenderObjects()
		{
			this.unityCamera.enabled = false;
			CameraManager cameraManager = Service.Get<CameraManager>();
			if (this.srcRenderTexture != null)
			{
				cameraManager.ReleaseRenderTexture(this.srcRenderTexture, false);
				this.srcRenderTexture = null;
			}
			if (this.dstRenderTexture != null)
			{
				cameraManager.ReleaseRenderTexture(this.dstRenderTexture, false);
				this.dstRenderTexture = null;
			}
			this.quadMaterial = null;
		}
	}
}
