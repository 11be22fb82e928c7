using Net.RichardLord.Ash.Core;

namespace StaRTS.Main.Models.Entities.Components
{
	/// <summary>
	/// Carried by a leader: Child is the companion that follows it.
	/// </summary>
	public class FollowerComponent : ComponentBase
	{
		public FollowerComponent(Entity child)
		{
			this.Child = child;
		}

		public Entity Child { get; private set; }
	}
}
