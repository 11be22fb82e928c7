/*
 * Sets up the scene camera under the name "Clean", then enables its Unity camera and its event
 * handling.
 */
using UnityEngine;

namespace StaRTS.Main.Views.Cameras
{
	public class UXCleanCamera : UXSceneCamera
	{
		private const string UX_CLEAN_NAME = "Clean";

		public override void Init(float offset)
		{
			base.InitHelper(offset, UX_CLEAN_NAME, 14, 3);
			this.unityCamera.enabled = true;
			this.ReceiveEvents = true;
		}
	}
}
