// Stand-in for the Unity engine's object model (not the engine): GameObjects, components and the
// transform tree of the one loaded scene. There are no scene files, so a scene holds whatever its
// scripts look up: a missing object or component is made the first time it is asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Absent objects, components and children are made when asked for, where Unity gives null.
    /// Instantiate copies a whole tree, maps each original to its copy, and then points the copied
    /// components' Object fields at those copies.
    /// </summary>
    public class Object
    {
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Copies the object (or a component's object) with its components and children.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.CopyTree(map);
            copy.name = source.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
                component.Remap(map);
            copy.transform.SetParent(parent, false);
            return (T)map[original];
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.scene.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, whereas Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>The loaded scene's object of that name, active or not; made (active) if there is none.</summary>
        public static GameObject Find(string name) =>
            Engine.scene.AllObjects().FirstOrDefault(o => o.name == name) ?? new GameObject(name);

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
                Engine.Added(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds a component of that type when none is found, where Unity returns null.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault() ?? Add<T>();

        /// <summary>An object that has none of these gets two.</summary>
        public T[] GetComponents<T>()
        {
            var found = components.OfType<T>().ToArray();
            return found.Length > 0 ? found : new[] { Add<T>(), Add<T>() };
        }

        /// <summary>
        /// Also searches inactive children, and adds the component to this object when nothing
        /// matches. Unity skips inactive children by default and returns null.
        /// </summary>
        public T GetComponentInChildren<T>() => Tree().SelectMany(o => o.components).OfType<T>().FirstOrDefault() ?? Add<T>();

        public T[] GetComponentsInChildren<T>()
        {
            var found = Tree().SelectMany(o => o.components).OfType<T>().ToArray();
            return found.Length > 0 ? found : new[] { Add<T>(), Add<T>() };
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (found != null)
                    return found;
            }
            // When nothing up the chain matches, a new object named after the type is put between
            // this object and its parent to hold the component, where Unity returns null.
            var holder = new GameObject(typeof(T).Name);
            holder.transform.SetParent(transform.parent, false);
            transform.SetParent(holder.transform, false);
            return holder.Add<T>();
        }

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        T Add<T>() => (T)(object)AddComponent(typeof(T));

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var component in components.Skip(1))
            {
                var clone = component.CloneInto(copy);
                map[component] = clone;
                if (clone is MonoBehaviour behaviour)
                    Engine.Added(behaviour, fill: false);
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.CopyTree(map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual Component CloneInto(GameObject target)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = target;
            target.components.Add(clone);
            return clone;
        }

        /// <summary>Points the copy's references to objects inside the copied tree at their copies.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (var type = GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(this) is Object value && map.TryGetValue(value, out var copy))
                        field.SetValue(this, copy);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>The child of that name, else a new child.</summary>
        public Transform Find(string name) =>
            children.FirstOrDefault(c => c.name == name) ?? NewChild(name);

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>
        /// worldPositionStays is ignored, since there are no positions to keep.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent != null)
                parent.children.Remove(this);
            else
                Engine.scene.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
            else
                Engine.scene.roots.Add(gameObject);
        }

        Transform NewChild(string name)
        {
            var child = new GameObject(name).transform;
            child.SetParent(this, false);
            return child;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }
}
