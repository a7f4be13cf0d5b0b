// Stand-in for Unity's engine core (UnityEngine.CoreModule): Object, GameObject, Component,
// Transform/RectTransform hierarchy, Behaviour/MonoBehaviour messages and the editor attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private int _id = ++_nextId;
        private string _name = "";
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => _id;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
        internal static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in Engine.Objects.Where(g => g.Live))
            {
                if (type.IsInstanceOfType(g)) found.Add(g);
                found.AddRange(g._components.Where(type.IsInstanceOfType));
            }
            return found.ToArray();
        }

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);

        /// <summary>The root object stays when a scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target)._keptOnLoad = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _keptOnLoad;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(rect ? new RectTransform() : new Transform());
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// This stub accepts any string as a tag, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => Live;
        /// <summary>Active in the scene: only such objects get messages.</summary>
        internal bool Live => !_destroyed && _activeSelf && (transform._parent == null || transform._parent.gameObject.Live);

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            bool was = Live;
            _activeSelf = value;
            if (Live != was) Engine.Propagate(this, !was);
        }

        internal void Attach(Component c)
        {
            c._go = this;
            _components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? EnsureRect() : transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && Live) mb.Activate();
            return c;
        }

        private RectTransform EnsureRect()
        {
            if (transform is RectTransform rt) return rt;
            Transform old = transform;
            rt = new RectTransform();
            rt.CopyFrom(old);
            rt._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            foreach (Transform child in old._children) { child._parent = rt; rt._children.Add(child); }
            rt._go = this;
            _components[0] = rt;
            old._destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && t.gameObject.Live) return c;
            }
            return default;
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !Live) yield break;
            yield return this;
            foreach (Transform child in transform._children.ToList())
                foreach (GameObject g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        /// <summary>Finds an active object by name, or by path "A/B/C".</summary>
        public static GameObject Find(string name)
        {
            // A leading '/' gives an empty first part that no parent's name matches. For "/A/B"
            // with B under root A, the walk reaches A with i at 0, then stops because A has no
            // parent, so nothing is found. Unity instead reads a leading '/' as a path that starts
            // at a root object.
            string[] parts = name.Split('/');
            foreach (GameObject g in Engine.Objects.Where(o => o.Live && o.name == parts[parts.Length - 1]))
            {
                Transform t = g.transform;
                int i = parts.Length - 2;
                for (; i >= 0 && t._parent != null && t._parent.name == parts[i]; i--) t = t._parent;
                if (i < 0) return g;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public override string name { get => _go.name; set => _go.name = value; }
        public string tag { get => _go.tag; set => _go.tag = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && _go.Live && mb._awoken)
                {
                    if (value) mb.Activate(); else mb.Deactivate(false);
                }
            }
        }
        public bool isActiveAndEnabled => _enabled && _go.Live;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _started, _enableCalled;

        internal void Activate()
        {
            if (EngineDriver.Held != null)
            {
                EngineDriver.Held.Add(this);
                return;
            }
            if (!_awoken)
            {
                _awoken = true;
                Engine.Call(this, "Awake");
            }
            if (enabled && !_enableCalled && !_destroyed && _go.Live)
            {
                _enableCalled = true;
                Engine.Call(this, "OnEnable");
            }
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (stopCoroutines) StopAllCoroutines();
            if (!_enableCalled) return;
            _enableCalled = false;
            Engine.Call(this, "OnDisable");
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_go.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) => Engine.Coroutines.Where(c => c._owner == this && c._root == routine).ToList().ForEach(c => c.Stop());
        public void StopAllCoroutines() => Engine.Coroutines.Where(c => c._owner == this).ToList().ForEach(c => c.Stop());
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal virtual void CopyFrom(Transform t)
        {
            _localPosition = t._localPosition;
            _localRotation = t._localRotation;
            _localScale = t._localScale;
        }

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t._children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = _go.Live;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (_go.Live != was) Engine.Propagate(_go, !was);
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? q : _parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (!(t is RectTransform r)) return;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
            pivot = r.pivot;
            sizeDelta = r.sizeDelta;
        }

        /// <summary>The pivot's offset from the anchors; kept as the local x/y (anchors at the parent's pivot).</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>The upper right corner relative to the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }

        private Vector2 ParentSize => _parent is RectTransform p ? p.rect.size : Vector2.zero;
        public Rect rect
        {
            get
            {
                Vector2 s = sizeDelta + Vector2.Scale(ParentSize, anchorMax - anchorMin);
                return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 d = sizeDelta;
            d[i] = size - ParentSize[i] * (anchorMax[i] - anchorMin[i]);
            sizeDelta = d;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The object is only constructed here and gets neither Awake nor OnEnable, unlike Unity's
        /// CreateInstance, which calls both on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public abstract class PropertyAttribute : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The tooltip text is dropped in this stub, while Unity's TooltipAttribute keeps it in its
    /// tooltip field.
    /// </summary>
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// This stub's RequireComponent takes only one type, while Unity's also has constructors for
    /// two or three required types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}
