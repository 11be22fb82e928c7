using StaRTS.Utils.Core;
using UnityEngine;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Owns the camera that draws the holographic characters; it is active only while it renders.
	/// </summary>
	public class HoloController
	{
		private const string HOLO_NAME = "HoloCamera";

		private const int HOLO_DEPTH = 11;

		private Camera holoCamera;

		public HoloController()
		{
			Service.Set<HoloController>(this);
			this.holoCamera = new GameObject(HOLO_NAME).AddComponent<Camera>();
			this.holoCamera.depth = HOLO_DEPTH;
			this.holoCamera.enabled = false;
		}

		public Camera GetActiveCamera()
		{
			return this.holoCamera.enabled ? this.holoCamera : null;
		}
	}
}
