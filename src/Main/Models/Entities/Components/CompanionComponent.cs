/*
 * Holds a companion's parent entity, a first-in-first-out queue of paths waiting to be walked, and
 * a countdown Delay that starts at zero.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.GameBoard.Pathfinding;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Entities.Components
{
	public class CompanionComponent : ComponentBase
	{
		public CompanionComponent(Entity parent)
		{
			this.Delay = 0u;
			this.Parent = parent;
			this.Paths = new Queue<Path>();
		}

		public Queue<Path> Paths { get; set; }

		public uint Delay { get; set; }

		public Entity Parent { get; set; }
	}
}
