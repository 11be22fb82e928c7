/*
 * Tells four building layouts apart: with or without a squad, each either plain or upgrading.
 */
namespace StaRTS.Main.Models
{
	public enum SquadBuildingLayouts
	{
		Squad,
		NoSquad,
		UpgradingSquad,
		UpgradingNoSquad
	}
}
