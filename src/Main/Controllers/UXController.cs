using StaRTS.Main.Views.UX;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// Holds the interface parts that live outside screens.
	/// </summary>
	public class UXController
	{
		public MiscElementsManager MiscElementsManager
		{
			get;
			private set;
		}

		public HUD HUD
		{
			get;
			private set;
		}

		public UXController()
		{
			Service.Set<UXController>(this);
			this.MiscElementsManager = new MiscElementsManager();
			this.HUD = new HUD();
		}
	}
}
