// Stand-in for the Ash entity framework's NodeList (Net.RichardLord.Ash.Core): the entities that carry every component a node type declares.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Net.RichardLord.Ash.Core
{
    public class NodeList<T> : INodeList where T : Node<T>, new()
    {
        private static readonly PropertyInfo[] componentProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.DeclaringType != typeof(Node<T>) && p.CanWrite).ToArray();

        private readonly Dictionary<Entity, T> nodes = new Dictionary<Entity, T>();
        /// <summary>
        /// This stub keeps the tail private and raises no node-added or node-removed signals, while
        /// Ash's NodeList exposes tail next to head and signals each node added or removed.
        /// </summary>
        private T tail;

        public T Head { get; private set; }

        public void Update(Entity entity)
        {
            T node;
            this.nodes.TryGetValue(entity, out node);
            if (!componentProperties.All(p => entity.Get(p.PropertyType) != null))
            {
                this.Remove(entity);
                return;
            }
            if (node == null)
            {
                node = new T { Entity = entity, Previous = this.tail };
                if (this.tail == null)
                {
                    this.Head = node;
                }
                else
                {
                    this.tail.Next = node;
                }
                this.tail = node;
                this.nodes.Add(entity, node);
            }
            foreach (PropertyInfo property in componentProperties)
            {
                property.SetValue(node, entity.Get(property.PropertyType));
            }
        }

        public void Remove(Entity entity)
        {
            T node;
            if (!this.nodes.Remove(entity, out node))
            {
                return;
            }
            if (node.Previous == null)
            {
                this.Head = node.Next;
            }
            else
            {
                node.Previous.Next = node.Next;
            }
            if (node.Next == null)
            {
                this.tail = node.Previous;
            }
            else
            {
                node.Next.Previous = node.Previous;
            }
        }
    }
}
