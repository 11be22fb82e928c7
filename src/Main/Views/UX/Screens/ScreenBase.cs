using StaRTS.Main.Controllers;
using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX.Screens
{
	/// <summary>
	/// A screen: its layout loads under the UX camera and OnScreenLoaded runs once it is there.
	/// Close takes it off the screen stack, destroys it and hands the result to OnModalResult.
	/// </summary>
	public abstract class ScreenBase : UXFactory
	{
		protected Lang lang;

		public OnScreenModalResult OnModalResult
		{
			get;
			set;
		}

		public object ModalResultCookie
		{
			get;
			set;
		}

		public ScreenBase(string assetName) : base(Service.Get<CameraManager>().UXCamera)
		{
			this.lang = Service.Get<Lang>();
			base.Load(assetName);
		}

		protected override void OnAssetLoaded(object asset, object cookie)
		{
			base.OnAssetLoaded(asset, cookie);
			this.OnScreenLoaded();
		}

		protected abstract void OnScreenLoaded();

		public virtual void Close(object modalResult)
		{
			Service.Get<ScreenController>().RemoveScreen(this);
			this.OnDestroyElement();
			if (this.OnModalResult != null)
			{
				this.OnModalResult(modalResult, this.ModalResultCookie);
			}
		}
	}
}
