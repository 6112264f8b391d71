// Stand-in for UnityEngine (engine core): the live objects, their lifecycle messages and pending destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Finds and calls message methods (Awake, Update, SendMessage targets …) by name, public or not, inherited too.
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        // The most derived method of that name; null when it cannot take the argument.
        internal static MethodInfo Find(Type type, string name, object arg)
        {
            (Type, string) key = (type, name);
            MethodInfo found;
            if (!cache.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && found == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name)
                        {
                            found = m;
                            break;
                        }
                cache[key] = found;
            }
            return found != null && Fits(found, arg) ? found : null;
        }

        private static bool Fits(MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0)
                return true;
            return ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg));
        }

        // Unity logs an exception thrown by a message and goes on with the next one.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Send(object b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, null);
            if (m != null && m.GetParameters().Length == 0)
                Call(b, m, null);
        }

        internal static void Send(MonoBehaviour b, string name, bool arg)
        {
            MethodInfo m = Find(b.GetType(), name, arg);
            if (m != null)
                Call(b, m, m.GetParameters().Length == 0 ? null : new object[] { arg });
        }
    }

    internal static class World
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Tuple<Object, float>> pendingDestroy = new List<Tuple<Object, float>>();
        private static bool loading;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return objects.ToArray();
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
                behaviours.Add(b);
            return c;
        }

        internal static IEnumerable<Object> FindActive(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c))
                        yield return c;
            }
        }

        // Awake (once) and OnEnable for a component whose object is active.
        internal static void Activate(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake");
            }
            if (b.enabledSelf && !b.onEnableCalled && b.go.activeInHierarchy && !b.destroyed)
            {
                b.onEnableCalled = true;
                Messages.Send(b, "OnEnable");
            }
        }

        private static void Deactivate(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null)
                return;
            Coroutines.StopAll(b);
            if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Messages.Send(b, "OnDisable");
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!loading && c.go.activeInHierarchy)
                Activate(c);
        }

        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || !b.go.activeInHierarchy || b.destroyed || (loading && b.enabledSelf))
                return;
            if (b.enabledSelf)
                Activate(b);
            else if (b.onEnableCalled)
            {
                b.onEnableCalled = false;
                Messages.Send(b, "OnDisable");
            }
        }

        // After an object was switched or moved: messages for the subtree if its activity in the hierarchy changed.
        internal static void HierarchyActivityChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive || (now && loading))
                return;
            Walk(go, now, true);
        }

        private static void Walk(GameObject go, bool activating, bool top)
        {
            if ((!top && !go.active) || go.destroyed)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (activating)
                {
                    if (!go.activeInHierarchy)
                        return;
                    Activate(c);
                }
                else
                    Deactivate(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                Walk(child.go, activating, false);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (delay <= 0f && go.destroyPending)
                    return;
                go.destroyPending |= delay <= 0f;
            }
            pendingDestroy.Add(Tuple.Create(obj, Time.time + delay));
        }

        // End of frame: destroys what is due.
        internal static void ProcessDestroys()
        {
            foreach (Tuple<Object, float> p in pendingDestroy.ToArray())
            {
                if (p.Item1.destroyed)
                {
                    pendingDestroy.Remove(p);
                    continue;
                }
                if (Time.time < p.Item2)
                    continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Item1);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.transform.parentTransform != null)
                    go.transform.parentTransform.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.go.name + "'.");
                    return;
                }
                MonoBehaviour b = comp as MonoBehaviour;
                if (b != null)
                {
                    Deactivate(b);
                    if (b.awoken)
                        Messages.Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                comp.destroyed = true;
                comp.go.components.Remove(comp);
            }
            else
            {
                ScriptableObject so = obj as ScriptableObject;
                if (so != null)
                {
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                }
                obj.destroyed = true;
            }
        }

        // OnDisable for the active part, then OnDestroy for every awoken behaviour; children first.
        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.go);
            foreach (Component c in go.components)
                Deactivate(c);
            foreach (Component c in go.components)
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    if (b.awoken)
                        Messages.Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static MonoBehaviour[] Behaviours()
        {
            return behaviours.ToArray();
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && b.onEnableCalled && !b.destroyed)
                {
                    b.started = true;
                    MethodInfo m = Messages.Find(b.GetType(), "Start", null);
                    IEnumerator routine = m == null ? null : Messages.Call(b, m, null) as IEnumerator;
                    if (routine != null)
                        b.StartCoroutine(routine);
                }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.onEnableCalled && !b.destroyed)
                    Messages.Send(b, message);
        }

        // Scene change: everything not kept by DontDestroyOnLoad goes; the builder makes and wires the new
        // objects, and then, as when Unity loads a scene, Awake and OnEnable run for all of them in order.
        internal static void LoadScene(Action build)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad)
                    DestroyNow(go);
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentTransform == null && go.activeInHierarchy)
                    Walk(go, true, true);
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            loading = false;
            pendingDestroy.Clear();
        }
    }
}
