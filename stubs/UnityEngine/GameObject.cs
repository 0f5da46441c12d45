using System.Collections.Generic;

// Stand-in for the Unity engine: an object in the scene that holds components.
namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            FrameLoop.objects.Add(this);
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return null;
        }

        internal GameObject Clone(Transform parent, bool worldPositionStays)
        {
            var clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.localPosition = worldPositionStays ? transform.position : transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.eulerAngles = transform.eulerAngles;
            clone.transform.SetParent(parent, worldPositionStays);
            // The Transform comes first and is made by the constructor; the other components are
            // copied with their field values.
            for (var i = 1; i < components.Count; i++)
            {
                var component = components[i].Copy();
                component.gameObject = clone;
                clone.components.Add(component);
            }

            foreach (var child in transform.children)
            {
                child.gameObject.Clone(clone.transform, false);
            }

            return clone;
        }

        internal void Remove()
        {
            destroyed = true;
            FrameLoop.objects.Remove(this);
            foreach (var child in transform.children)
            {
                child.gameObject.Remove();
            }
        }
    }
}
