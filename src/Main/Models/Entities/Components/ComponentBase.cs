namespace StaRTS.Main.Models.Entities.Components
{
	/// <summary>
	/// The base of the game's components: what an entity carries, one of each type.
	/// </summary>
	public class ComponentBase
	{
	}
}
