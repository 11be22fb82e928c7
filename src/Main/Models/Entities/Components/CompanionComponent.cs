using Net.RichardLord.Ash.Core;
using StaRTS.GameBoard.Pathfinding;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Entities.Components
{
	// Token: 0x0200067B RID: 1659
	public class CompanionComponent : ComponentBase
	{
		// Token: 0x06002E15 RID: 11797 RVA: 0x000FE432 File Offset: 0x000FC832
		public CompanionComponent(Entity parent)
		{
			// Delay starts at 0, so CompanionSystem pops nothing until something raises it, such
			// as PushPathToFollower setting 500. Paths are taken in queue order, and Parent is the
			// leader being followed.
			this.Delay = 0u;
			this.Parent = parent;
			this.Paths = new Queue<Path>();
		}

		// Token: 0x17000849 RID: 2121
		// (get) Token: 0x06002E16 RID: 11798 RVA: 0x000FE452 File Offset: 0x000FC852
		// (set) Token: 0x06002E17 RID: 11799 RVA: 0x000FE45A File Offset: 0x000FC85A
		public Queue<Path> Paths { get; set; }

		// Token: 0x1700084A RID: 2122
		// (get) Token: 0x06002E18 RID: 11800 RVA: 0x000FE463 File Offset: 0x000FC863
		// (set) Token: 0x06002E19 RID: 11801 RVA: 0x000FE46B File Offset: 0x000FC86B
		public uint Delay { get; set; }

		// Token: 0x1700084B RID: 2123
		// (get) Token: 0x06002E1A RID: 11802 RVA: 0x000FE474 File Offset: 0x000FC874
		// (set) Token: 0x06002E1B RID: 11803 RVA: 0x000FE47C File Offset: 0x000FC87C
		public Entity Parent { get; set; }
	}
}
