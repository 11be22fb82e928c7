/*
 * Declares a void callback type that receives a single Ash Entity.
 */
using Net.RichardLord.Ash.Core;

namespace StaRTS.Main.Views.Entities
{
	public delegate void EntityFadeDelegate(Entity entity);
}
