using StaRTS.Main.Views.UX.Elements;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Controls
{
	/// <summary>
	/// Shows a model in a sprite's frame. Models are art, so a model here is a blank object named
	/// for its asset, placed under the frame.
	/// </summary>
	public class GeometryControl
	{
		private UXSprite frame;

		private GameObject model;

		public GeometryControl(UXSprite frame)
		{
			this.frame = frame;
		}

		public void SetAsset(string assetName)
		{
			this.DestroyGeometry();
			this.model = new GameObject(assetName);
			this.model.transform.parent = this.frame.Root.transform;
		}

		public void DestroyGeometry()
		{
			Object.Destroy(this.model);
			this.model = null;
		}
	}
}
