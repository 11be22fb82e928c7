using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers.Entities.StateMachines.Attack
{
	/// <summary>
	/// A state of the attack machine. Entering it locks the machine for LockDuration
	/// milliseconds of simulation time.
	/// </summary>
	public class AttackFSMState
	{
		public AttackFSMState(AttackFSM owner, uint lockDuration)
		{
			this.AttackFSMOwner = owner;
			this.LockDuration = lockDuration;
		}

		public AttackFSM AttackFSMOwner { get; private set; }

		public uint LockDuration { get; private set; }

		public uint NextUnlockTime { get; set; }

		public virtual void OnEnter()
		{
			this.NextUnlockTime = Service.Get<EntityController>().SimTime + this.LockDuration;
		}

		public virtual bool IsUnlocked()
		{
			return Service.Get<EntityController>().SimTime >= this.NextUnlockTime;
		}
	}
}
