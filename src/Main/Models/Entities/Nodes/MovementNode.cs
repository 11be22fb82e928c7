/*
 * Ash node for entities that hold both a PathingComponent and a StateComponent.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models.Entities.Components;

namespace StaRTS.Main.Models.Entities.Nodes
{
	public class MovementNode : Node<MovementNode>
	{
		public PathingComponent Path { get; set; }

		public StateComponent State { get; set; }
	}
}
