// Stand-in for the Unity engine: objects, game objects, components and the MonoBehaviour lifecycle.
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

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only the name is returned; Unity's ToString adds the type in brackets after it, as
            // "Cube (UnityEngine.GameObject)".
            return name;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
                return Host.Clone(go);
            if (original is Component c)
            {
                GameObject clone = Host.Clone(c.gameObject);
                // The first component of the original's type on the copy is returned, which is not
                // the matching copy when the object holds several of that type; Unity returns the
                // copy of the given component.
                return clone.GetComponent(c.GetType());
            }
            // Only game objects and components can be copied here, and any other Object throws,
            // whereas Unity copies it.
            throw new NotSupportedException("Instantiate of " + original.GetType().Name);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj)
        {
            Host.ScheduleDestroy(obj);
        }

        public static void Destroy(Object obj, float delay)
        {
            Host.ScheduleDestroy(obj, delay);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // With GameObject as the type argument this finds nothing, since game objects are not
            // among the components, while Unity returns the active game objects.
            return Host.LiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string t) { return owner.tag == t; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (owner != null)
                    Host.Refresh(owner);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Host.CancelInvoke(this, methodName);
        }

        public void CancelInvoke()
        {
            Host.CancelInvoke(this, null);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Finds a Unity message (Awake, Update...) on the object's own type as Unity does: the most derived declaration wins.
        internal static MethodInfo FindMessage(Type type, string methodName)
        {
            var key = (type, methodName);
            if (messages.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (found != null)
                    break;
            }
            messages[key] = found;
            return found;
        }

        internal bool Call(string methodName, object arg = null)
        {
            MethodInfo m = FindMessage(GetType(), methodName);
            if (m == null)
                return false;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Host.Report(e.InnerException);
            }
            return true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isActive = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        internal Func<GameObject> builder;
        Transform trans;

        /// <summary>
        /// Any string is taken as a tag here; Unity throws when a tag not defined in the project is
        /// set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            trans = new Transform();
            trans.owner = this;
            components.Add(trans);
            Host.Created(this);
        }

        public Transform transform { get { return trans; } }
        public bool activeSelf { get { return isActive; } }

        public bool activeInHierarchy
        {
            get { return isActive && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (isActive == value)
                return;
            isActive = value;
            Host.Refresh(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(trans is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.owner = this;
                    trans.MoveTo(rect);
                    components[components.IndexOf(trans)] = rect;
                    trans = rect;
                }
                return trans;
            }
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            if (c is UI.Graphic || c is UI.Selectable)
                AddComponent(typeof(RectTransform));
            Host.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            yield return this;
            foreach (Transform child in trans.children.ToList())
            {
                if (!includeInactive && !child.gameObject.isActive)
                    continue;
                foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive))
                    yield return g;
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A missing receiver is silently ignored here, whereas Unity's default SendMessage
            // logs an error when no component has the method.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed)
                    b.Call(methodName, value);
        }

        // Finds an active object by name, or by a path from a root ("/Canvas/HUD").
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Host.LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
                {
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
                return null;
            }
            return Host.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }
}
