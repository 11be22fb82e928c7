using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models.Entities.Components;

namespace StaRTS.Main.Models.Entities.Nodes
{
	// Token: 0x02000684 RID: 1668
	public class CompanionNode : Node<CompanionNode>
	{
		// Token: 0x0600300A RID: 12298 RVA: 0x000054DA File Offset: 0x000038DA
		public CompanionNode()
		{
		}

		// Token: 0x1700085E RID: 2142
		// (get) Token: 0x0600300B RID: 12299 RVA: 0x000FEB07 File Offset: 0x000FCF07
		// (set) Token: 0x0600300C RID: 12300 RVA: 0x000FEB0F File Offset: 0x000FCF0F
		public CompanionComponent Companion { get; set; }

		// Token: 0x1700085F RID: 2143
		// (get) Token: 0x0600300D RID: 12301 RVA: 0x000FEB18 File Offset: 0x000FCF18
		// (set) Token: 0x0600300E RID: 12302 RVA: 0x000FEB20 File Offset: 0x000FCF20
		public WalkerComponent Walker { get; set; }

		// Token: 0x17000860 RID: 2144
		// (get) Token: 0x0600300F RID: 12303 RVA: 0x000FEB29 File Offset: 0x000FCF29
		// (set) Token: 0x06003010 RID: 12304 RVA: 0x000FEB31 File Offset: 0x000FCF31
		public StateComponent State { get; set; }
	}
}
