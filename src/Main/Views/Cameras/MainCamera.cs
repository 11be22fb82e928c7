using UnityEngine;

namespace StaRTS.Main.Views.Cameras
{
	/// <summary>
	/// The camera that looks at the game world, drawn below the interface.
	/// </summary>
	public class MainCamera
	{
		private const string MAIN_NAME = "MainCamera";

		public Camera Camera
		{
			get;
			private set;
		}

		public MainCamera()
		{
			this.Camera = new GameObject(MAIN_NAME).AddComponent<Camera>();
		}
	}
}
