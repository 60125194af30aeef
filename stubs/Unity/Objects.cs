// Stand-in for UnityEngine's scene objects: Object, GameObject, Component, Transform and Instantiate/Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => base.Equals(o);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroys at once (Unity waits for the frame's end), calling OnDestroy.</summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject)
                ((GameObject)obj).DestroyTree();
            else if (obj is Component)
                ((Component)obj).DestroyComponent();
        }

        /// <summary>Copies the whole object tree into the scene at root level; the root gets "(Clone)".</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Component component = original as Component;
            GameObject copy = (component == null ? (GameObject)(Object)original : component.gameObject).Clone();
            // This gives the first component of that type on the copy's root, which need not be
            // the copy of the one passed in when the object holds two of that type; Unity returns
            // the copy of the very component passed in.
            return (T)(component == null ? copy : (Object)copy.GetComponent(component.GetType()));
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        /// <summary>Loaded from Resources: outside the scene, its behaviours never wake.</summary>
        readonly bool asset;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform();
            Attach(transform);
            if (!asset)
                scene.Add(this);
        }

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in its
        /// tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake runs now when the object is active in the scene, else on its activation.</summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (!asset && activeInHierarchy && component is MonoBehaviour)
                ((MonoBehaviour)component).Wake();
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        /// <summary>Deactivating stops the coroutines below; activating wakes behaviours not yet woken.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (asset)
                return;
            foreach (MonoBehaviour behaviour in Tree<MonoBehaviour>(false))
            {
                if (!value)
                    behaviour.StopAllCoroutines();
                else if (behaviour.gameObject.activeInHierarchy)
                    behaviour.Wake();
            }
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal IEnumerable<T> Tree<T>(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy)
                yield break;
            foreach (T found in components.OfType<T>().ToArray())
                yield return found;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (T found in child.gameObject.Tree<T>(activeOnly))
                    yield return found;
            }
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            foreach (Component component in components.ToArray())
                component.DestroyComponent();
            scene.Remove(this);
            destroyed = true;
        }

        /// <summary>Components are made fresh; public fields are copied, references into the tree remapped.</summary>
        internal GameObject Clone()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(map, null);
            copy.name = name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                // Only public instance fields are copied, so private fields marked SerializeField
                // stay at their defaults and public fields marked NonSerialized are copied; Unity
                // does the opposite for both.
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!field.IsInitOnly)
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                }
            }
            foreach (MonoBehaviour behaviour in copy.Tree<MonoBehaviour>(true))
                behaviour.Wake();
            return copy;
        }

        /// <summary>Serializable class values are copied field by field, as the engine does.</summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object)
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            // Lists, arrays and other enumerables come back as they are, so the original and the
            // clone share them; Unity gives the clone its own copies of serialized lists and
            // arrays.
            if (value == null || !value.GetType().IsSerializable || !value.GetType().IsClass || value is string || value is Delegate || value is System.Collections.IEnumerable)
                return value;
            object copy = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                field.SetValue(copy, Remap(field.GetValue(value), map));
            return copy;
        }

        GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject copy = new GameObject(name, false) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component fresh = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(fresh);
                map[component] = fresh;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(map, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>On this object or below it, active objects only.</summary>
        public T GetComponentInChildren<T>() => gameObject.Tree<T>(true).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => gameObject.Tree<T>(true).ToArray();

        internal virtual void DestroyComponent()
        {
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    /// <summary>Position and scale relative to the parent (rotation is not kept).</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set { localPosition = parent == null ? value : Divide(value - parent.position, parent.lossyScale); }
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Vector3 scale = lossyScale;
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                localScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
            }
        }

        /// <summary>The descendant at a "child/grandchild" path of names, or null.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
                found = found == null ? null : found.children.FirstOrDefault(c => c.name == part);
            return found;
        }

        internal override void DestroyComponent()
        {
            if (parent != null)
                parent.children.Remove(this);
            base.DestroyComponent();
        }

        static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }
}
