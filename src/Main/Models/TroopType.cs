namespace StaRTS.Main.Models
{
	/// <summary>
	/// What kind of unit a troop is.
	/// </summary>
	public enum TroopType
	{
		Infantry,
		Vehicle,
		Mercenary,
		Hero
	}
}
