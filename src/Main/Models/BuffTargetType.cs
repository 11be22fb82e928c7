/*
 * Enumerates buff targets: enemy units, or the buff's own holder.
 */
namespace StaRTS.Main.Models
{
	public enum BuffTargetType
	{
		EnemyUnits,
		Self
	}
}
