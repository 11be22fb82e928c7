using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Nodes;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers.Entities.Systems
{
	// Token: 0x0200082A RID: 2090
	public class CompanionSystem : SimSystemBase
	{
		// Token: 0x06003B43 RID: 15171 RVA: 0x000043CD File Offset: 0x000027CD
		public CompanionSystem()
		{
		}

		// Token: 0x06003B44 RID: 15172 RVA: 0x001A2E54 File Offset: 0x001A1254
		public override void AddToGame(IGame game)
		{
			this.companionNodeList = Service.Get<EntityController>().GetNodeList<CompanionNode>();
		}

		// Token: 0x06003B45 RID: 15173 RVA: 0x000AC333 File Offset: 0x000AA733
		public override void RemoveFromGame(IGame game)
		{
		}

		// Token: 0x06003B46 RID: 15174 RVA: 0x001A2E78 File Offset: 0x001A1278
		protected override void Update(uint dt)
		{
			CompanionNode next;
			CompanionController companionController = Service.Get<CompanionController>();
			for (CompanionNode companionNode = this.companionNodeList.Head; companionNode != null; companionNode = next)
			{
				// Next is read first because DestroyCompanion removes this node from the list.
				next = companionNode.Next;
				// A leader without a TransformComponent counts as gone, and the companion fades
				// out.
				if (!companionNode.Companion.Parent.Has<TransformComponent>())
				{
					companionController.DestroyCompanion(companionNode);
				}
				else if (companionNode.Companion.Delay >= dt)
				{
					// Counts down only while Delay is at least dt. With Delay 500 and dt 16, tick
					// 31 leaves 4, which is below 16, so the next path is popped and Delay reset
					// to 500. A Delay already below dt never fires.
					companionNode.Companion.Delay -= dt;
					if (companionNode.Companion.Delay < dt)
					{
						companionController.PopPathForFollower(companionNode);
					}
				}
			}
		}

		// Token: 0x04002988 RID: 10632
		private NodeList<CompanionNode> companionNodeList;
	}
}
