using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Utils;
using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Views.UX
{
	/// <summary>
	/// The interface over the base: the context buttons of the selected building, under its name
	/// and level.
	/// </summary>
	public class HUD : UXFactory
	{
		public HUD() : base(Service.Get<CameraManager>().UXCamera)
		{
			base.Load("gui_hud");
		}

		public void ShowContextButtons(Entity building)
		{
			BuildingTypeVO buildingType = building.Get<BuildingComponent>().BuildingType;
			base.GetElement<UXLabel>("LabelContextTitle").Text = Service.Get<Lang>().Get("BUILDING_INFO", new object[]
			{
				LangUtils.GetBuildingDisplayName(buildingType),
				buildingType.Lvl
			});
			base.GetElement<UXElement>("ContextButtons").Visible = true;
		}
	}
}
