// Stand-in for the Ash entity framework's Entity (Net.RichardLord.Ash.Core): a set of components, one of each type.
using System;
using System.Collections.Generic;

namespace Net.RichardLord.Ash.Core
{
    public class Entity
    {
        private static uint lastId;

        private readonly Dictionary<Type, object> components = new Dictionary<Type, object>();

        /// <summary>A number of its own, given in the order entities are made.</summary>
        public uint ID { get; } = ++lastId;

        /// <summary>Raised after a component is added, replaced or removed.</summary>
        public event Action<Entity> ComponentsChanged;

        public Entity Add(object component)
        {
            this.components[component.GetType()] = component;
            this.ComponentsChanged?.Invoke(this);
            return this;
        }

        public T Get<T>() where T : class
        {
            return this.Get(typeof(T)) as T;
        }

        public bool Has<T>()
        {
            return this.components.ContainsKey(typeof(T));
        }

        public object Remove<T>()
        {
            object component;
            if (this.components.Remove(typeof(T), out component))
            {
                this.ComponentsChanged?.Invoke(this);
            }
            return component;
        }

        internal object Get(Type type)
        {
            object component;
            this.components.TryGetValue(type, out component);
            return component;
        }
    }
}
