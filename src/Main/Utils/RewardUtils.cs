using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Controls;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Utils
{
	/// <summary>
	/// Shows rewards in the interface.
	/// </summary>
	public static class RewardUtils
	{
		/// <summary>
		/// A reward with geometry shows its model in the sprite's frame, and the sprite's Tag keeps
		/// the GeometryControl that shows it; any other reward shows its icon as the sprite. A model
		/// the sprite showed before is taken away.
		/// </summary>
		public static void SetRewardIcon(UXSprite sprite, string assetName, IGeometryVO geometry)
		{
			GeometryControl shown = sprite.Tag as GeometryControl;
			if (shown != null)
			{
				shown.DestroyGeometry();
			}
			if (geometry == null)
			{
				sprite.SpriteName = assetName;
				return;
			}
			GeometryControl control = new GeometryControl(sprite);
			control.SetAsset(assetName);
			sprite.Tag = control;
		}
	}
}
