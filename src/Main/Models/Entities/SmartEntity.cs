using Net.RichardLord.Ash.Core;

namespace StaRTS.Main.Models.Entities
{
	/// <summary>
	/// An entity of the game (troop, building, companion); its components say what it is.
	/// </summary>
	public class SmartEntity : Entity
	{
	}
}
