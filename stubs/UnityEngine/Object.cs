// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, Transform,
// RectTransform): the object tree the scripts walk. Not Unity's code; written from what the
// scripts call. The frame loop that drives it is in player/Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        // Objects and components whose Destroy takes effect at the end of the frame.
        internal static readonly List<Object> doomed = new List<Object>();

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }

        public static void Destroy(Object obj)
        {
            if (obj is not null && !obj.destroyed && !doomed.Contains(obj))
                doomed.Add(obj);
        }

        /// <summary>
        /// Unity only warns for an object that is not a root, while this stub marks that object's
        /// root to be kept across loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
                go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            GameObject copy = Cloner.Clone(source, position, rotation);
            if (original is Component)
                return copy.components[source.components.IndexOf((Component)(Object)original)] as T;
            return copy as T;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => obj != null;
        /// <summary>
        /// Equals compares references only, so a destroyed object is not Equals to null here,
        /// unlike Unity.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, unlike Unity, which appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        // Every live object of the loaded scenes, in creation order.
        internal static readonly List<GameObject> all = new List<GameObject>();
        // While the player builds a scene, Awake waits until the scene's fields are wired.
        internal static bool loading;
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new RectTransform());
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (!loading && activeInHierarchy)
                component.Wake();
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default;
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value && !loading)
                WakeTree();
        }

        // Awake runs once, the first time the object is active in the hierarchy.
        internal void WakeTree()
        {
            if (!activeInHierarchy || destroyed)
                return;
            foreach (Component c in components.ToList())
                c.Wake();
            foreach (Transform child in transform.children.ToList())
                child.gameObject.WakeTree();
        }

        /// <summary>
        /// Matches the whole name only; Unity also takes a path with slashes through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            all.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag nobody defined gives null here, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            all.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Wake() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing enabled sends no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// Moving, turning or scaling a parent leaves its children where they are, unlike Unity.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; } = Quaternion.identity;

        // Positions are kept in world space; localPosition is the offset from the parent.
        public Vector3 localPosition
        {
            get => parentTransform == null ? position : position - parentTransform.position;
            set => position = parentTransform == null ? value : parentTransform.position + value;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// A root object reports index 0 and cannot be reordered here, whereas Unity orders root
        /// objects among the scene's roots.
        /// </summary>
        int Siblings(out List<Transform> list)
        {
            list = parentTransform != null ? parentTransform.children : null;
            return list == null ? 0 : list.IndexOf(this);
        }

        public int GetSiblingIndex() => Siblings(out _);

        public void SetSiblingIndex(int index)
        {
            Siblings(out List<Transform> list);
            if (list == null)
                return;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    // Every object's transform is a RectTransform here, so UI lookups of RectTransform find it.
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}

namespace UnityEngine
{
    // Instantiate's copy: the object with its children and components; fields that point inside
    // the copied tree are pointed at the copies, the others keep their targets.
    static class Cloner
    {
        internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoading = GameObject.loading;
            GameObject.loading = true;
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    CopyFields(from, (Component)pair.Value, map);
            GameObject.loading = wasLoading;
            if (!wasLoading)
                copy.WakeTree();
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            map[from] = to;
            to.SetParent(parent);
            to.position = from.position;
            to.rotation = from.rotation;
            to.localScale = from.localScale;
            to.anchoredPosition = from.anchoredPosition;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in source.components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, to, map);
            copy.SetActive(source.activeSelf);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            bool script = from.GetType().Assembly != typeof(Cloner).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    // UnityEvent fields are not copied, unlike Unity's Instantiate, which copies
                    // their serialized listeners.
                    if ((script && !serialized) || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType))
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Other values, such as an instance of a serializable class, are shared with the
            // original, where Unity's Instantiate copies them.
            return value;
        }
    }
}
