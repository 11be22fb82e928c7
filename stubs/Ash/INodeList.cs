// Stand-in for the Ash entity framework's node-list upkeep (Net.RichardLord.Ash.Core): what a game tells every list.
namespace Net.RichardLord.Ash.Core
{
    public interface INodeList
    {
        /// <summary>Takes the entity in, refreshes its node or drops it, as its components now are.</summary>
        void Update(Entity entity);

        void Remove(Entity entity);
    }
}
