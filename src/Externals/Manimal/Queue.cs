using StaRTS.Externals.Manimal.TransferObjects.Request;
using System.Collections.Generic;

namespace StaRTS.Externals.Manimal
{
	// Token: 0x02000EA7 RID: 3751
	public class Queue
	{
		// Token: 0x06006BA3 RID: 27555 RVA: 0x0042408F File Offset: 0x0042248F
		public Queue()
		{
			this.Reset();
		}

		// Token: 0x17001043 RID: 4163
		// (get) Token: 0x06006BA4 RID: 27556 RVA: 0x004240A5 File Offset: 0x004224A5
		// (set) Token: 0x06006BA5 RID: 27557 RVA: 0x004240AD File Offset: 0x004224AD
		public bool MarkedAsReady { get; set; }

		// Token: 0x06006BA6 RID: 27558 RVA: 0x004240B6 File Offset: 0x004224B6
		public void Reset()
		{
			// A new list is made rather than clearing the old one, so a Batch already given this
			// list keeps its commands.
			this.commands = new List<ICommand>();
			this.startTime = 0u;
			this.MarkedAsReady = false;
		}

		// Token: 0x06006BA7 RID: 27559 RVA: 0x004240D2 File Offset: 0x004224D2
		public void Add(ICommand command, uint commandTime)
		{
			// startTime is taken only from the first command with a nonzero time; commands added
			// with time 0 leave the wait clock unset.
			if (this.startTime == 0u && commandTime > 0u)
			{
				this.startTime = commandTime;
			}
			this.commands.Add(command);
		}

		// Token: 0x06006BA8 RID: 27560 RVA: 0x004240F1 File Offset: 0x004224F1
		public bool IsReady(uint serverTime)
		{
			// Ready when non-empty and marked, holding 5 commands, or 3 time units past startTime
			// (start 100, server 103 is ready). Unsigned subtraction: with startTime 0 this almost
			// always passes.
			return this.commands.Count != 0 && (this.MarkedAsReady || this.commands.Count >= 5 || serverTime - this.startTime >= 3u);
		}

		// Token: 0x06006BA9 RID: 27561 RVA: 0x0042412E File Offset: 0x0042252E
		public Batch ToBatch()
		{
			return new Batch
			{
				Commands = this.commands
			};
		}

		// Token: 0x04005AD0 RID: 23248
		private const int MAX_SIZE = 5;

		// Token: 0x04005AD1 RID: 23249
		private const uint MAX_WAIT_TIME = 3u;

		// Token: 0x04005AD2 RID: 23250
		private uint startTime;

		// Token: 0x04005AD3 RID: 23251
		private List<ICommand> commands;
	}
}
