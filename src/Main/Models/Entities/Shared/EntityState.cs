/*
 * Values of StateComponent.CurState: an entity is either idle or moving.
 */
namespace StaRTS.Main.Models.Entities.Shared
{
	public enum EntityState
	{
		Idle,
		Moving
	}
}
