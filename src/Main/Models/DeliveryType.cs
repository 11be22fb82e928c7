namespace StaRTS.Main.Models
{
	/// <summary>
	/// What a contract delivers: a building's next level, a hero or a starship.
	/// </summary>
	public enum DeliveryType
	{
		Building,
		Hero,
		Starship
	}
}
