// Stand-in for the Unity engine's Transform: position, rotation and the parent/child tree of game objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;

        public Vector3 localEulerAngles;

        /// <summary>The position in the scene: the local positions summed up the parent chain.</summary>
        public Vector3 position
        {
            get { return this.parentTransform == null ? this.localPosition : this.parentTransform.position + this.localPosition; }
        }

        public Transform parent
        {
            get { return this.parentTransform; }
            set
            {
                if (this.parentTransform != null)
                {
                    this.parentTransform.children.Remove(this);
                }
                this.parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public int childCount
        {
            get { return this.children.Count; }
        }

        public void SetSiblingIndex(int index)
        {
            this.parentTransform.children.Remove(this);
            this.parentTransform.children.Insert(index, this);
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }
    }
}
