namespace StaRTS.Main.Controllers.Entities.StateMachines.Attack
{
	// Token: 0x0200083F RID: 2111
	public class NotAttackingState : AttackFSMState
	{
		// Token: 0x06003B88 RID: 15240 RVA: 0x001A45BF File Offset: 0x001A29BF
		public NotAttackingState(AttackFSM owner) : base(owner, 0u)
		{
		}

		// Token: 0x06003B89 RID: 15241 RVA: 0x001A45CC File Offset: 0x001A29CC
		public override void OnEnter()
		{
			// Lock duration is 0 and the unlock time is cleared, so this state never holds the
			// machine.
			base.NextUnlockTime = 0u;
		}

		// Token: 0x06003B8A RID: 15242 RVA: 0x000AC2C7 File Offset: 0x000AA6C7
		public override bool IsUnlocked()
		{
			// Always unlocked, so any transition out is allowed at once.
			return true;
		}
	}
}
