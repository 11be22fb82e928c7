/*
 * On each update, companions whose parent lacks a TransformComponent are destroyed. For the
 * others, Delay is counted down, and the next queued path is popped once Delay falls below the
 * frame's dt.
 */
using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers.Entities.Systems
{
	public class CompanionSystem : SimSystemBase
	{
		public CompanionSystem()
		{
		}

		public override void AddToGame(IGame game)
		{
			this.companionNodeList = Service.Get<EntityController>().GetNodeList<CompanionNode>();
		}

		public override void RemoveFromGame(IGame game)
		{
		}

		protected override void Update(uint dt)
		{
			CompanionNode next;
			CompanionController companionController = Service.Get<CompanionController>();
			for (CompanionNode companionNode = this.companionNodeList.Head; companionNode != null; companionNode = next)
			{
				// Next is read first because DestroyCompanion may take this node out of the list.
				next = companionNode.Next;
				if (!companionNode.Companion.Parent.Has<TransformComponent>())
				{
					companionController.DestroyCompanion(companionNode);
				}
				else if (companionNode.Companion.Delay >= dt)
				{
					companionNode.Companion.Delay -= dt;
					// Example: Delay 500 with dt 200 becomes 300, then 100, which is below 200, so
					// the path pops. A Delay already below dt is left as it is.
					if (companionNode.Companion.Delay < dt)
					{
						companionController.PopPathForFollower(companionNode);
					}
				}
			}
		}

		private NodeList<CompanionNode> companionNodeList;
	}
}
