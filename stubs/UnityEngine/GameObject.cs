// Stand-in for the Unity engine's GameObject: a named node with a transform, components and an active flag.
using System;
using System.Collections.Generic;
using System.Reflection;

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

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            this.activeSelf = true;
            this.transform = new Transform();
            this.Attach(this.transform);
        }

        /// <summary>
        /// Only the flag changes: unlike Unity, no OnEnable or OnDisable is sent to its scripts or
        /// those of its children.
        /// </summary>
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
            return this.Add((Component)Activator.CreateInstance(type));
        }

        private Component Add(Component component)
        {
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

        /// <summary>Calls the named method, if it has one, on each script of this object.</summary>
        public T[] GetComponents<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Component component in this.components)
            {
                if (component is T)
                {
                    found.Add(component as T);
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            foreach (Component component in this.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    PlayerLoop.SendMessage(behaviour, methodName);
                }
            }
        }

        /// <summary>A copy of this object and its children; a component keeps its public plain fields, as Unity's serialisation would.</summary>
        internal override Object Clone()
        {
            // The copy keeps the exact name, whereas Unity's Instantiate adds "(Clone)" to the
            // root object's name.
            GameObject copy = new GameObject(this.name);
            copy.activeSelf = this.activeSelf;
            copy.layer = this.layer;
            copy.transform.localPosition = this.transform.localPosition;
            foreach (Component component in this.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component part = (Component)Activator.CreateInstance(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    // Only public value-type and string fields are copied; Unity's Instantiate
                    // also copies serialized references, arrays and private [SerializeField]
                    // fields, which here stay at the new component's defaults.
                    if (field.FieldType.IsValueType || field.FieldType == typeof(string))
                    {
                        field.SetValue(part, field.GetValue(component));
                    }
                }
                copy.Add(part);
            }
            for (int i = 0; i < this.transform.childCount; i++)
            {
                ((GameObject)this.transform.GetChild(i).gameObject.Clone()).transform.parent = copy.transform;
            }
            return copy;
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
