// Stand-in for UnityEngine (engine core): GameObject — components, activation, hierarchy searches, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// GameObject keeps its components in a list whose first entry is always the transform, and it
    /// answers lookups by walking that list and the transform hierarchy; tags here are free strings
    /// with no project tag list behind them.
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool dontDestroyOnLoad;
        internal bool destroyPending;
        private string objectTag = "Untagged";
        private Transform objectTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = typeof(Transform);
            foreach (Type t in components)
                if (typeof(Transform).IsAssignableFrom(t))
                    transformType = t;
            objectTransform = (Transform)World.CreateComponent(transformType, this);
            this.components.Add(objectTransform);
            World.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        // Used by the cloner: a bare object with the given transform type, not yet activated.
        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            objectTransform = transform;
            transform.go = this;
            components.Add(transform);
            World.Register(this);
        }

        public Transform transform
        {
            get { return objectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            // Any string is accepted as a tag in this stub, unlike Unity, which throws a
            // UnityException for a tag that is not defined in the project.
            set { objectTag = value; }
        }

        public bool CompareTag(string tag)
        {
            // An undefined tag simply compares unequal here, where Unity reports an error that the
            // tag is not defined.
            return objectTag == tag;
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = objectTransform; t != null; t = t.parentTransform)
                    if (!t.go.active)
                        return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
                return;
            bool was = activeInHierarchy;
            active = value;
            World.HierarchyActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = World.CreateComponent(componentType, this);
            components.Add(c);
            World.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), list, false, true);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(this, type, list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(this, type, list, includeInactive, false);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), list, includeInactive, false);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Collect(this, type, list, includeInactive, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            T[] all = GetComponentsInParent<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = objectTransform; t != null; t = t.parentTransform)
                if (t.go.activeInHierarchy)
                {
                    Component c = t.go.GetComponent(type);
                    if (c != null)
                        return c;
                }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = objectTransform; t != null; t = t.parentTransform)
                if (includeInactive || t.go.activeInHierarchy)
                    foreach (Component c in t.go.components)
                        if (c is T && !c.destroyed)
                            list.Add((T)(object)c);
            return list.ToArray();
        }

        // Depth-first over the object and its descendants; inactive objects are skipped unless asked for.
        private static void Collect<T>(GameObject go, Type type, List<T> list, bool includeInactive, bool selfOnly)
        {
            if (!selfOnly && !includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go.components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    list.Add((T)(object)c);
            if (selfOnly)
                return;
            foreach (Transform child in go.objectTransform.children)
                Collect(child.go, type, list, includeInactive, false);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in World.Objects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                if (parts.Length == 1)
                    return go;
                if (go.transform.parentTransform != null)
                    continue;
                Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // Calls the method on every component of this object that has it (public or not, disabled ones too);
        // an inactive object gets no messages.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in activeInHierarchy ? components.ToArray() : new Component[0])
            {
                if (c.destroyed)
                    continue;
                MethodInfo m = Messages.Find(c.GetType(), methodName, value);
                if (m == null)
                    continue;
                received = true;
                Messages.Call(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
