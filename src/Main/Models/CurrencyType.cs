namespace StaRTS.Main.Models
{
	/// <summary>
	/// The player's currencies; None names no currency.
	/// </summary>
	public enum CurrencyType
	{
		None,
		Credits,
		Materials,
		Contraband,
		Crystals
	}
}
