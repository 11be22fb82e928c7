// Stand-in for the Unity engine's GameObject: a named node with a transform, components and an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        public bool activeInHierarchy
        {
            get { return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public bool Destroyed { get; private set; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            this.activeSelf = true;
            this.transform = new Transform();
            this.Attach(this.transform);
        }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)this.AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            this.Attach(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                PlayerLoop.Add(behaviour);
            }
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
        }

        internal void Detach(Component component)
        {
            this.components.Remove(component);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in this.components)
            {
                T found = component as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal override void OnDestroyed()
        {
            this.Destroyed = true;
            foreach (Component component in this.components.ToArray())
            {
                component.OnRemoved();
            }
            while (this.transform.childCount > 0)
            {
                Object.Destroy(this.transform.GetChild(0).gameObject);
            }
            this.transform.parent = null;
        }
    }
}
