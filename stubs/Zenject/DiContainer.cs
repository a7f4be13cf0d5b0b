// Stand-in for Zenject's DiContainer: a small working injection container with the binding calls
// the project makes, parent/child lookup, and the host's Inject/InjectGameObject/Resolve/ResolveRoots.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Args = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Type, object>>;

namespace Zenject
{
    /// <summary>
    /// Unlike Zenject's attribute, this one has no Id or Optional settings, so fields and
    /// properties marked with it are always required and nothing is looked up by id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute { }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Args NoArgs = new Args();
        readonly List<Binding> _bindings = new List<Binding>();

        public DiContainer ParentContainer { get; private set; }

        /// <summary>Where new GameObjects made by this container's bindings are put (a context's own object).</summary>
        public Transform DefaultParent { get; set; }

        public DiContainer() : this(null) { }

        public DiContainer(DiContainer parent)
        {
            ParentContainer = parent;
            BindInstance(this);
            BindInstance(new TickableManager());
        }

        public BindingBuilder<T> Bind<T>()
        {
            var binding = new Binding(this, typeof(T));
            _bindings.Add(binding);
            return new BindingBuilder<T>(binding);
        }

        public BindingBuilder<T> BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        public BindingBuilder<TValue> BindFactory<TValue, TFactory>() where TFactory : FactoryBase => BindFactory<TValue>(typeof(TFactory));
        public BindingBuilder<TValue> BindFactory<TParam1, TParam2, TValue, TFactory>() where TFactory : FactoryBase => BindFactory<TValue>(typeof(TFactory));

        // The factory itself is a single; the returned builder says how it makes each product.
        BindingBuilder<TValue> BindFactory<TValue>(Type factoryType)
        {
            var product = new Binding(this, typeof(TValue));
            _bindings.Add(new Binding(this, factoryType) { Single = true, Product = product });
            return new BindingBuilder<TValue>(product);
        }

        // Bindings made WithId are not found here: nothing asks for an id.
        Binding Find(Type type)
        {
            for (DiContainer c = this; c != null; c = c.ParentContainer)
            {
                // When a contract is bound more than once, the first binding wins in this stub,
                // whereas Zenject's single Resolve throws on finding several matches.
                Binding found = c._bindings.FirstOrDefault(b => b.ContractType == type && b.Id == null);
                if (found != null) return found;
            }
            return null;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));
        /// <summary>
        /// A List&lt;T&gt; type is looked up here as a single contract of its own and fails unless
        /// bound directly, unlike Zenject, which fills a list with every binding of T.
        /// </summary>
        public object Resolve(Type type) => ResolveValue(type, false, null, type.Name);

        // Extra arguments (a factory's parameters) are matched first, by type, each used once.
        internal object ResolveValue(Type type, bool optional, Args args, string where)
        {
            int index = args == null ? -1 : args.FindIndex(a => type.IsAssignableFrom(a.Key));
            if (index >= 0)
            {
                object value = args[index].Value;
                args.RemoveAt(index);
                return value;
            }
            Binding binding = Find(type);
            if (binding != null) return binding.Get(NoArgs);
            if (optional) return type.IsValueType ? Activator.CreateInstance(type) : null;
            throw new ZenjectException("Unable to resolve " + type.Name + " while building " + where);
        }

        public void Inject(object injectable) => Inject(injectable, NoArgs);

        // Fields and properties, then methods, base class first, private members included.
        internal void Inject(object injectable, Args extraArgs)
        {
            var args = new Args(extraArgs);
            var chain = new List<Type>();
            for (Type t = injectable.GetType(); t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            string where = injectable.GetType().Name;
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                    if (f.IsDefined(typeof(InjectAttribute))) f.SetValue(injectable, ResolveValue(f.FieldType, false, args, where));
                foreach (PropertyInfo p in t.GetProperties(Members))
                    if (p.IsDefined(typeof(InjectAttribute))) p.SetValue(injectable, ResolveValue(p.PropertyType, false, args, where));
            }
            // An overridden [Inject] method runs once (the override, by virtual dispatch).
            foreach (MethodInfo m in chain.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(InjectAttribute)))
                .GroupBy(m => m.GetBaseDefinition()).Select(g => g.First()).ToList())
                m.Invoke(injectable, ResolveParameters(m.GetParameters(), args, where));
        }

        object[] ResolveParameters(ParameterInfo[] parameters, Args args, string where) => parameters.Select(p =>
        {
            object value = ResolveValue(p.ParameterType, p.HasDefaultValue, args, where);
            return value == null && p.HasDefaultValue ? p.DefaultValue : value;
        }).ToArray();

        // A plain object: the [Inject] or public constructor with most parameters, then member injection.
        internal object Construct(Type type, Args extraArgs, Action<object> beforeInject)
        {
            var args = new Args(extraArgs);
            ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderByDescending(c => c.IsDefined(typeof(InjectAttribute))).ThenByDescending(c => c.IsPublic)
                .ThenByDescending(c => c.GetParameters().Length).First();
            object obj = ctor.Invoke(ResolveParameters(ctor.GetParameters(), args, type.Name));
            beforeInject(obj);
            Inject(obj, args);
            return obj;
        }

        // The object is made inactive, its whole tree injected, then activated, so Awake and OnEnable
        // see the injected values (as in Zenject). A null prefab means a new GameObject with a new
        // component of componentType.
        internal Component Spawn(Object prefab, string name, Type componentType, Args args, Action<object> beforeInject)
        {
            GameObject go;
            Component result;
            if (prefab == null)
            {
                go = new GameObject(name ?? componentType.Name);
                go.SetActive(false);
                result = go.AddComponent(componentType);
            }
            else
            {
                GameObject source = ((Component)prefab).gameObject;
                bool wasActive = source.activeSelf;
                source.SetActive(false);
                go = Object.Instantiate(source);
                source.SetActive(wasActive);
                go.name = name;
                result = go.GetComponentsInChildren<Component>(true).First(componentType.IsInstanceOfType);
            }
            if (DefaultParent != null) go.transform.SetParent(DefaultParent, false);
            beforeInject(result);
            foreach (MonoBehaviour behaviour in go.GetComponentsInChildren<MonoBehaviour>(true)) Inject(behaviour, behaviour == result ? args : NoArgs);
            go.SetActive(true);
            return result;
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) Inject(behaviour);
        }

        public void ResolveRoots() => _bindings.Where(b => b.IsNonLazy).ToList().ForEach(b => b.Get(NoArgs));
    }

    enum BindMode { New, Instance, NewComponentOnNewGameObject, ComponentInNewPrefab }

    // One binding: how its contract's value is made, and whether it is kept.
    class Binding
    {
        internal readonly DiContainer Container;
        internal readonly Type ContractType;
        internal object Id, Instance;
        internal BindMode Mode;
        internal bool Single, HasInstance, IsNonLazy;
        internal Object Prefab;
        internal string GameObjectName;
        internal Binding Product;

        internal Binding(DiContainer container, Type contractType)
        {
            Container = container;
            ContractType = contractType;
        }

        internal object Get(Args args)
        {
            if (HasInstance) return Instance;
            // Kept before injection, so two singles that inject each other both resolve.
            Action<object> keep = o =>
            {
                if (Single) { Instance = o; HasInstance = true; }
                if (o is FactoryBase factory) factory.Product = Product;
            };
            if (Mode == BindMode.New) return Container.Construct(ContractType, args, keep);
            return Container.Spawn(Mode == BindMode.ComponentInNewPrefab ? Prefab : null, GameObjectName, ContractType, args, keep);
        }
    }

    public class BindingBuilder<TContract>
    {
        readonly Binding _binding;

        internal BindingBuilder(Binding binding) { _binding = binding; }

        BindingBuilder<TContract> Set(Action<Binding> change) { change(_binding); return this; }

        public BindingBuilder<TContract> WithId(object id) => Set(b => b.Id = id);
        public BindingBuilder<TContract> FromNew() => Set(b => b.Mode = BindMode.New);
        public BindingBuilder<TContract> FromInstance(TContract instance) => Set(b => { b.Mode = BindMode.Instance; b.Instance = instance; b.HasInstance = true; });
        public BindingBuilder<TContract> FromNewComponentOnNewGameObject() => Set(b => b.Mode = BindMode.NewComponentOnNewGameObject);
        public BindingBuilder<TContract> FromComponentInNewPrefab(Object prefab) => Set(b => { b.Mode = BindMode.ComponentInNewPrefab; b.Prefab = prefab; });
        public BindingBuilder<TContract> WithGameObjectName(string name) => Set(b => b.GameObjectName = name);
        public BindingBuilder<TContract> AsSingle() => Set(b => b.Single = true);
        public void NonLazy() => _binding.IsNonLazy = true;
    }
}
