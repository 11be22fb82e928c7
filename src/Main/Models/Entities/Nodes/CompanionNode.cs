/*
 * Node type for entities that have companion, walker and state components, which the companion
 * system iterates over.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models.Entities.Components;

namespace StaRTS.Main.Models.Entities.Nodes
{
	public class CompanionNode : Node<CompanionNode>
	{
		public CompanionNode()
		{
		}

		public CompanionComponent Companion { get; set; }

		public WalkerComponent Walker { get; set; }

		public StateComponent State { get; set; }
	}
}
