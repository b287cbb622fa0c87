// A plain stand-in for the Unity engine: objects, game objects, components and transforms.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        /// <summary>
        /// Unity also overloads == so that a destroyed object equals null. Here == still compares
        /// references, and only this conversion treats a destroyed object as gone.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.Gone;

        // Clones the whole object, with its components and children, and points the clone's references
        // to its own parts at the clone's.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(original as GameObject ?? (original as Component).gameObject, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>().ToList())
            {
                component.Cloned();
                for (var type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value != null && map.TryGetValue(value, out object own))
                        {
                            field.SetValue(component, own);
                        }
                    }
                }
            }
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components)
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                GameObject childCopy = Clone(child.gameObject, map);
                childCopy.transform.position = child.position;
                childCopy.transform.rotation = child.rotation;
                childCopy.transform.SetParent(copy.transform);
            }
            return copy;
        }

        // The object goes at the end of the frame; until then it still runs.
        public static void Destroy(Object obj)
        {
            // Unlike Unity's Destroy, a component or any other non-GameObject passed here is left
            // as it is.
            if (obj is GameObject gameObject)
            {
                gameObject.destroyed = true;
                foreach (var child in gameObject.transform.children)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.Objects.Where(Engine.Alive).SelectMany(o => o.components.OfType<T>()).FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Unity throws for a tag missing from its tag list; this stub accepts any string and
        /// returns null when no live object carries it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects.FirstOrDefault(o => Engine.Alive(o) && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Gone => gameObject.destroyed;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
        internal Component Copy() => (Component)MemberwiseClone();

        // A clone gets its own copy of what the engine keeps per component.
        internal virtual void Cloned()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class Transform : Component
    {
        /// <summary>
        /// Positions are world positions with no local offset, so, unlike in Unity, moving a parent
        /// leaves its children where they are.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void SetParent(Transform parent)
        {
            this.parent = parent;
            // Unlike Unity's SetParent, the old parent keeps this transform in its children, and a
            // null parent throws instead of moving the transform to the root.
            parent.children.Add(this);
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Vector3 worldPosition)
        {
            // Like the engine, a target at the object's own position leaves the rotation as it is.
            if (Vector3.Distance(worldPosition, position) > 0)
            {
                rotation = Quaternion.LookRotation(worldPosition - position);
            }
        }
    }
}
