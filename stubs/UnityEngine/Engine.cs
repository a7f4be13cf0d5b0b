// Stand-in for Unity's engine internals (the native player loop): message dispatch, activation,
// deferred destruction, Instantiate's cloning, and coroutines (Coroutine, WaitForSeconds,
// CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> Pending = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The most derived method of that name (private ones too), as Unity looks up messages.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
            return _methods[(type, name)] = found;
        }

        internal static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            return m == null ? null : Invoke(mb, m);
        }

        /// <summary>Runs a message; like the engine, an exception is logged and the frame goes on.</summary>
        internal static object Invoke(object target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void Propagate(GameObject go, bool active)
        {
            foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToList())
            {
                if (mb._destroyed) continue;
                if (!active) mb.Deactivate(true);
                else if (go.Live) mb.Activate();
            }
            foreach (Transform child in go.transform._children.ToList())
                if (child.gameObject._activeSelf) Propagate(child.gameObject, active);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj._destroyed) return;
            Pending.Add((obj, t <= 0f ? float.NegativeInfinity : Time.time + t));
        }

        internal static void FlushDestroy()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                var due = Pending.Where(p => p.at <= Time.time).ToList();
                if (due.Count == 0) return;
                Pending.RemoveAll(p => p.at <= Time.time);
                foreach (var p in due) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj._destroyed) return;
            switch (obj)
            {
                case GameObject g:
                    foreach (Component c in g._components.Skip(1).ToList()) Kill(c);
                    foreach (Transform child in g.transform._children.ToList()) DestroyNow(child.gameObject);
                    g.transform._parent?._children.Remove(g.transform);
                    Objects.Remove(g);
                    g.transform._destroyed = g._destroyed = true;
                    break;
                case Component c:
                    Kill(c);
                    c.gameObject._components.Remove(c);
                    break;
                default:
                    obj._destroyed = true;
                    break;
            }
        }

        private static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.Deactivate(true);
                if (mb._awoken) Call(mb, "OnDestroy");
            }
            c._destroyed = true;
        }

        internal static void StepCoroutines()
        {
            foreach (Coroutine c in Coroutines.ToList())
                if (!c._done) c.Step();
        }

        /// <summary>Instantiate: a GameObject is copied with its components, their serialized fields
        /// and its children; references into the copied tree point at the copies.</summary>
        internal static GameObject Clone(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            var copies = new List<(Component from, Component to)>();
            GameObject root = CloneTree(src, map, copies);
            root.name = src.name + "(Clone)";
            root._activeSelf = false;
            foreach (var (from, to) in copies)
            {
                if (to is Behaviour b) b._enabled = ((Behaviour)from)._enabled;
                foreach (FieldInfo f in CopiedFields(from.GetType()))
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
            }
            root.SetActive(src._activeSelf);
            return root;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> copies)
        {
            var g = new GameObject(src.name, src.transform is RectTransform) { _activeSelf = src._activeSelf, tag = src.tag };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.CopyFrom(src.transform);
            foreach (Component c in src._components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
                copies.Add((c, copy));
            }
            foreach (Transform child in src.transform._children)
            {
                Transform t = CloneTree(child.gameObject, map, copies).transform;
                t._parent = g.transform;
                g.transform._children.Add(t);
            }
            return g;
        }

        private static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (IsEngineType(t) ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : IsSerialized(f))
                        yield return f;
        }

        /// <summary>The engine's own components keep all their state in a copy.</summary>
        private static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        /// <summary>Unity's rule: public or [SerializeField], not [NonSerialized]/readonly/static, of a serializable type.</summary>
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType);

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // This recursion also accepts nested containers such as int[][] or List<int[]>, which
            // Unity's serializer does not serialize.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (IsEngineType(t)) return t.IsValueType || typeof(UnityEvent).IsAssignableFrom(t);
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                // A UnityEvent field becomes a new, empty event in this stub, whereas Unity's
                // Instantiate copies the event's serialized persistent listeners.
                case UnityEvent e: return Activator.CreateInstance(e.GetType());
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                    return copy;
            }
            Type type = v.GetType();
            if (type.IsValueType || depth > 8 || !IsSerializable(type)) return v;
            object clone = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsStatic) f.SetValue(clone, CopyValue(f.GetValue(v), map, depth + 1));
            return clone;
        }
    }

    /// <summary>
    /// This stub's WaitForSeconds derives from nothing, while Unity's derives from
    /// YieldInstruction.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    /// <summary>Any yielded object with keepWaiting: the coroutine resumes once it turns false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>
    /// This stub's Coroutine derives from nothing, while Unity's derives from YieldInstruction.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _root;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private Func<bool> _wait;
        private Coroutine _waiter;
        private int _resumeFrame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _root = routine;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            _done = true;
            Engine.Coroutines.Remove(this);
            if (_waiter != null && !_waiter._done) _waiter.Step();
        }

        /// <summary>Runs the routine until its next yield that has to wait: null waits a frame,
        /// WaitForSeconds scaled time, a Coroutine its end, an IEnumerator runs nested.</summary>
        internal void Step()
        {
            while (!_done)
            {
                if (_wait != null)
                {
                    if (_wait()) return;
                    _wait = null;
                }
                if (Time.frameCount < _resumeFrame) return;
                IEnumerator top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Stop();
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        _stack.Push(nested);
                        break;
                    case Coroutine other:
                        other._waiter = this;
                        _wait = () => !other._done;
                        break;
                    case WaitForSeconds w:
                        float end = Time.time + w._seconds;
                        _wait = () => Time.time < end;
                        _resumeFrame = Time.frameCount + 1;
                        break;
                    default:
                        _resumeFrame = Time.frameCount + 1;
                        break;
                }
            }
        }
    }
}
