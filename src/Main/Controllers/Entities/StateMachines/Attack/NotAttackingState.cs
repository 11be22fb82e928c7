/*
 * Attack state with no lock time: it is always unlocked and clears the next unlock time on entry.
 */
namespace StaRTS.Main.Controllers.Entities.StateMachines.Attack
{
	public class NotAttackingState : AttackFSMState
	{
		public NotAttackingState(AttackFSM owner) : base(owner, 0u)
		{
		}

		public override void OnEnter()
		{
			base.NextUnlockTime = 0u;
		}

		public override bool IsUnlocked()
		{
			return true;
		}
	}
}
