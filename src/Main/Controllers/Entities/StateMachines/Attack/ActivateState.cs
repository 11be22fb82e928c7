/*
 * Attack state that stays locked for the shooter's arming delay, which GetDuration reports. On
 * entry it sets the entity idle and forces its animation to update.
 */
using StaRTS.Main.Models.Entities.Components;
using StaRTS.Main.Models.Entities.Shared;

namespace StaRTS.Main.Controllers.Entities.StateMachines.Attack
{
	public class ActivateState : AttackFSMState
	{
		public ActivateState(AttackFSM owner) : base(owner, owner.ShooterComp.ShooterVO.ArmingDelay)
		{
		}

		public uint GetDuration()
		{
			return base.LockDuration;
		}

		public override void OnEnter()
		{
			base.OnEnter();
			base.AttackFSMOwner.StateComponent.CurState = EntityState.Idle;
			base.AttackFSMOwner.StateComponent.ForceUpdateAnimation = true;
		}
	}
}
