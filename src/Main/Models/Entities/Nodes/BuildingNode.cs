/*
 * Ash node matching entities that carry a BuildingComponent, exposed as BuildingComp.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models.Entities.Components;

namespace StaRTS.Main.Models.Entities.Nodes
{
	public class BuildingNode : Node<BuildingNode>
	{
		public BuildingComponent BuildingComp { get; set; }
	}
}
