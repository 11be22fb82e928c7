using StaRTS.Main.Models.Entities;
using StaRTS.Main.Models.Entities.Components;

namespace StaRTS.Main.Controllers.Entities.StateMachines.Attack
{
	/// <summary>
	/// The attack state machine of one shooting entity.
	/// </summary>
	public class AttackFSM
	{
		public AttackFSM(SmartEntity entity)
		{
			this.ShooterComp = entity.Get<ShooterComponent>();
			this.StateComponent = entity.Get<StateComponent>();
		}

		public ShooterComponent ShooterComp { get; private set; }

		public StateComponent StateComponent { get; private set; }
	}
}
