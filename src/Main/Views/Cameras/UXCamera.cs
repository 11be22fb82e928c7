using UnityEngine;

namespace StaRTS.Main.Views.Cameras
{
	/// <summary>
	/// A camera for interface layouts: they hang under its main anchor, and its event camera lets
	/// taps through to them while it receives events.
	/// </summary>
	public class UXCamera
	{
		private const string UX_NAME = "UX";

		private const int UX_DEPTH = 12;

		private const int UX_LAYER = 1;

		protected Camera unityCamera;

		private UICamera eventCamera;

		private GameObject mainAnchor;

		public Camera Camera
		{
			get
			{
				return this.unityCamera;
			}
		}

		public bool ReceiveEvents
		{
			get
			{
				return this.eventCamera.enabled;
			}
			set
			{
				this.eventCamera.enabled = value;
			}
		}

		public virtual void Init(float offset)
		{
			this.InitHelper(offset, UX_NAME, UX_DEPTH, UX_LAYER);
			this.unityCamera.enabled = true;
			this.ReceiveEvents = true;
		}

		/// <summary>
		/// Makes the camera object, disabled and deaf until Init turns it on, placed offset along x
		/// so that each camera sees only its own layouts.
		/// </summary>
		protected void InitHelper(float offset, string name, int depth, int layer)
		{
			GameObject cameraObject = new GameObject(name + "Camera");
			cameraObject.layer = layer;
			cameraObject.transform.localPosition = new Vector3(offset, 0f, 0f);
			this.unityCamera = cameraObject.AddComponent<Camera>();
			this.unityCamera.depth = depth;
			this.unityCamera.enabled = false;
			this.eventCamera = cameraObject.AddComponent<UICamera>();
			this.eventCamera.enabled = false;
			this.mainAnchor = new GameObject(name + "MainAnchor");
			this.mainAnchor.layer = layer;
			this.mainAnchor.transform.parent = cameraObject.transform;
		}

		public void AttachToMainAnchor(GameObject gameObject)
		{
			gameObject.transform.parent = this.mainAnchor.transform;
		}
	}
}
