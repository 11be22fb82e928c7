namespace StaRTS.Main.Models
{
	/// <summary>
	/// What a building is for.
	/// </summary>
	public enum BuildingType
	{
		HQ,
		ResourceGenerator,
		Storage,
		Barracks,
		Squad,
		FleetCommand,
		HeroMobilizer,
		Turret
	}
}
