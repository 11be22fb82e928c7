using Net.RichardLord.Ash.Core;
using StaRTS.Utils.Core;

namespace StaRTS.Main.Controllers.Entities
{
	public class EntityFactory
	{
		public EntityFactory()
		{
			Service.Set<EntityFactory>(this);
		}

		/// <summary>
		/// Takes the entity out of the game and out of every node list. What the two flags mean
		/// cannot be told from the callers, which both pass (true, false).
		/// </summary>
		public void DestroyEntity(Entity entity, bool flagA, bool flagB)
		{
			Service.Get<EntityController>().RemoveEntity(entity);
		}
	}
}
