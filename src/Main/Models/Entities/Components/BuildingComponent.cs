using StaRTS.Main.Models.Player;
using StaRTS.Main.Models.ValueObjects;

namespace StaRTS.Main.Models.Entities.Components
{
	/// <summary>
	/// Makes an entity one of the player's buildings: its current level and its entry in the
	/// player's base.
	/// </summary>
	public class BuildingComponent : ComponentBase
	{
		public BuildingTypeVO BuildingType { get; set; }

		public Building BuildingTO { get; set; }

		public BuildingComponent(BuildingTypeVO buildingType, Building buildingTO)
		{
			this.BuildingType = buildingType;
			this.BuildingTO = buildingTO;
		}
	}
}
