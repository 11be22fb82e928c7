using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.Cameras
{
	/// <summary>
	/// Holds the interface cameras: the UX camera for screens and the clean camera drawn above the
	/// blur.
	/// </summary>
	public class CameraManager
	{
		private const float CLEAN_CAMERA_OFFSET = 1000f;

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
			this.UXCamera = new UXCamera();
			this.UXCamera.Init(0f);
			this.UXCleanCamera = new UXCleanCamera();
			this.UXCleanCamera.Init(CLEAN_CAMERA_OFFSET);
		}
	}
}
