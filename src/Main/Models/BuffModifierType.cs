/*
 * Enumerates buff modifier kinds; troop defense is its only member.
 */
namespace StaRTS.Main.Models
{
	public enum BuffModifierType
	{
		ModTroopDefense
	}
}
