namespace StaRTS.Main.Models.Entities.Components
{
	/// <summary>
	/// Places the entity in the world; an entity without one is no longer on the board.
	/// </summary>
	public class TransformComponent : ComponentBase
	{
	}
}
