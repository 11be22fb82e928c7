using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using UnityEngine;

namespace StaRTS.Main.Views.UX.Controls
{
	/// <summary>
	/// Shows a model in a frame of a screen: the model's object is put in the frame, turned to the
	/// rotation given, and turned round slowly when it is to move.
	/// </summary>
	public class GeometryControl : IViewFrameTimeObserver
	{
		public static readonly Vector3 TROOP_ROTATION = new Vector3(0f, 150f, 0f);

		public static readonly Vector3 STARSHIP_ROTATION = new Vector3(20f, 135f, 0f);

		private const float SPIN_DEGREES_PER_SECOND = 30f;

		private UXSprite frame;

		private GameObject geometry;

		public bool Enabled
		{
			get
			{
				return this.frame.Visible;
			}
			set
			{
				this.frame.Visible = value;
			}
		}

		public GeometryControl(UXSprite frame)
		{
			this.frame = frame;
		}

		public void SetAsset(string assetName)
		{
			this.SetAsset(assetName, false, Vector3.zero);
		}

		/// <summary>
		/// Replaces the model; a null asset leaves the frame empty.
		/// </summary>
		public void SetAsset(string assetName, bool spin, Vector3 rotation)
		{
			this.DestroyGeometry();
			if (assetName == null)
			{
				return;
			}
			this.geometry = new GameObject(assetName);
			this.geometry.transform.parent = this.frame.Root.transform;
			this.geometry.transform.localEulerAngles = rotation;
			if (spin)
			{
				Service.Get<ViewTimeEngine>().RegisterFrameTimeObserver(this);
			}
		}

		public void OnViewFrameTime(float dt)
		{
			this.geometry.transform.localEulerAngles.y += SPIN_DEGREES_PER_SECOND * dt;
		}

		public void DestroyGeometry()
		{
			Service.Get<ViewTimeEngine>().UnregisterFrameTimeObserver(this);
			if (this.geometry != null)
			{
				Object.Destroy(this.geometry);
				this.geometry = null;
			}
		}
	}
}
