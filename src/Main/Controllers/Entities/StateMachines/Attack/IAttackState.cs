/*
 * Declares one setup hook that an attack state receives along with a time value.
 */
namespace StaRTS.Main.Controllers.Entities.StateMachines.Attack
{
	public interface IAttackState
	{
		void Setup(uint now);
	}
}
