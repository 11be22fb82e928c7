namespace StaRTS.Main.Models
{
	/// <summary>
	/// What a contract delivers: a building's next level.
	/// </summary>
	public enum DeliveryType
	{
		Building
	}
}
