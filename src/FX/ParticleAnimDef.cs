using UnityEngine;

namespace StaRTS.FX
{
	// Token: 0x02000575 RID: 1397
	public class ParticleAnimDef
	{
		// Token: 0x0600293B RID: 10555 RVA: 0x000E8B47 File Offset: 0x000E6F47
		public ParticleAnimDef(ParticleSystem system, EmitterPool pool)
		{
			// ID is not set here and stays 0 until a caller assigns it.
			this.System = system;
			this.Pool = pool;
		}

		// Token: 0x0400201C RID: 8220
		public EmitterPool Pool;

		// Token: 0x0400201D RID: 8221
		public ParticleSystem System;

		// Token: 0x0400201E RID: 8222
		public int ID;
	}
}
