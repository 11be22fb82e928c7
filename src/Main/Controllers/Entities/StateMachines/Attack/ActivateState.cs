using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Shared;

namespace StaRTS.Main.Controllers.Entities.StateMachines.Attack
{
	// Token: 0x0200082C RID: 2092
	public class ActivateState : AttackFSMState
	{
		// Token: 0x06003B51 RID: 15185 RVA: 0x001A36C3 File Offset: 0x001A1AC3
		public ActivateState(AttackFSM owner) : base(owner, owner.ShooterComp.ShooterVO.ArmingDelay)
		{
		}

		// Token: 0x06003B52 RID: 15186 RVA: 0x001A36DC File Offset: 0x001A1ADC
		public uint GetDuration()
		{
			// Equals the shooter's ArmingDelay, passed to the base as the lock duration.
			return base.LockDuration;
		}

		// Token: 0x06003B53 RID: 15187 RVA: 0x001A36E4 File Offset: 0x001A1AE4
		public override void OnEnter()
		{
			base.OnEnter();
			// The unit shows Idle while arming; the forced update makes the animation follow the
			// state change.
			base.AttackFSMOwner.StateComponent.CurState = EntityState.Idle;
			base.AttackFSMOwner.StateComponent.ForceUpdateAnimation = true;
		}
	}
}
