// Stand-in for the Ash entity framework's Node (Net.RichardLord.Ash.Core): one entity's entry in a node list.
namespace Net.RichardLord.Ash.Core
{
    public class Node<T> where T : Node<T>
    {
        public Entity Entity { get; internal set; }

        /// <summary>The next node; a removed node keeps it, so a loop that is at it can go on.</summary>
        public T Next { get; internal set; }

        internal T Previous { get; set; }
    }
}
