/*
 * Stand-in for StrangeIoC's injection binder: bindings from a type (and optional name) to a
 * type, a singleton or a value, and an injector that fills [Inject] properties and fields by
 * reflection and then calls [PostConstruct] methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.impl;

namespace strange.extensions.injector.api
{
    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();
        IInjectionBinding ToValue(object o);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToName(object n);
    }

    public interface IInjectionBinder
    {
        IInjectionBinding Bind<T>();
        T GetInstance<T>();
    }
}

namespace strange.extensions.injector.impl
{
    using strange.extensions.injector.api;

    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message)
        {
        }
    }

    public class InjectionBinding : IInjectionBinding
    {
        internal object instance;
        internal bool injected;

        public InjectionBinding(Type key)
        {
            this.key = key;
            value = key;
        }

        public Type key { get; private set; }
        public object name { get; private set; }
        /// <summary>The type to create, or the instance given to ToValue.</summary>
        public object value { get; private set; }
        public bool isSingleton { get; private set; }

        public IInjectionBinding To<T>()
        {
            value = typeof(T);
            return this;
        }

        public IInjectionBinding ToValue(object o)
        {
            value = o;
            instance = o;
            isSingleton = true;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            isSingleton = true;
            return this;
        }

        public IInjectionBinding ToName(object n)
        {
            name = n;
            return this;
        }
    }

    public class InjectionBinder : IInjectionBinder
    {
        readonly List<InjectionBinding> bindings = new List<InjectionBinding>();
        readonly Injector _injector;

        public InjectionBinder()
        {
            _injector = new Injector(this);
            Bind<IInjectionBinder>().ToValue(this);
        }

        public Injector injector
        {
            get { return _injector; }
        }

        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        /// <summary>A later binding of the same type and name hides an earlier one.</summary>
        public IInjectionBinding Bind(Type key)
        {
            InjectionBinding binding = new InjectionBinding(key);
            bindings.Add(binding);
            return binding;
        }

        public InjectionBinding GetBinding(Type key, object name)
        {
            for (int i = bindings.Count - 1; i >= 0; i--)
            {
                if (bindings[i].key == key && Equals(bindings[i].name, name))
                {
                    return bindings[i];
                }
            }
            return null;
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null);
        }

        public object GetInstance(Type key, object name)
        {
            InjectionBinding binding = GetBinding(key, name);
            if (binding == null)
            {
                throw new InjectionException("No injection binding for type " + key.FullName
                    + (name == null ? "" : " with name " + name));
            }
            return Resolve(binding);
        }

        public object Inject(object target)
        {
            return _injector.Inject(target);
        }

        /// <summary>
        /// Singletons are created once and stored before injection, so two singletons may
        /// refer to each other. Values are injected the first time they are asked for.
        /// </summary>
        internal object Resolve(InjectionBinding binding)
        {
            if (binding.isSingleton && binding.instance != null)
            {
                if (!binding.injected)
                {
                    binding.injected = true;
                    _injector.Inject(binding.instance);
                }
                return binding.instance;
            }
            // Objects are made only through a parameterless constructor, a non-public one
            // included; StrangeIoC can instead inject constructor parameters, taking a constructor
            // marked [Construct] when there is one.
            object created = Activator.CreateInstance((Type)binding.value, true);
            if (binding.isSingleton)
            {
                binding.instance = created;
                binding.injected = true;
            }
            return _injector.Inject(created);
        }
    }

    public class Injector
    {
        class InjectPoint
        {
            public MemberInfo member;
            public Type type;
            public object name;
        }

        static readonly Dictionary<Type, List<InjectPoint>> pointCache = new Dictionary<Type, List<InjectPoint>>();
        static readonly Dictionary<Type, List<MethodInfo>> postConstructCache = new Dictionary<Type, List<MethodInfo>>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        readonly InjectionBinder binder;

        public Injector(InjectionBinder binder)
        {
            this.binder = binder;
        }

        public object Inject(object target)
        {
            return Inject(target, null, null);
        }

        /// <summary>
        /// Fills every [Inject] member of target, then calls its [PostConstruct] methods.
        /// values/types (may be null) are handed out first: each value goes to the first unnamed
        /// [Inject] member not yet given one whose type accepts types[i]; members are taken
        /// derived class first, properties before fields, in declaration order. The rest come
        /// from the binder.
        /// </summary>
        public object Inject(object target, object[] values, Type[] types)
        {
            List<InjectPoint> points = GetPoints(target.GetType());
            bool[] given = new bool[points.Count];
            object[] givenValues = new object[points.Count];
            if (values != null)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    for (int j = 0; j < points.Count; j++)
                    {
                        if (!given[j] && points[j].name == null && points[j].type.IsAssignableFrom(types[i]))
                        {
                            given[j] = true;
                            givenValues[j] = values[i];
                            break;
                        }
                    }
                }
            }
            for (int j = 0; j < points.Count; j++)
            {
                InjectPoint point = points[j];
                object value = givenValues[j];
                if (!given[j])
                {
                    if (binder.GetBinding(point.type, point.name) == null)
                    {
                        throw new InjectionException("No injection binding for type " + point.type.FullName
                            + (point.name == null ? "" : " with name " + point.name)
                            + ", needed by " + target.GetType().FullName + "." + point.member.Name);
                    }
                    value = binder.GetInstance(point.type, point.name);
                }
                if (point.member is PropertyInfo)
                {
                    ((PropertyInfo)point.member).SetValue(target, value, null);
                }
                else
                {
                    ((FieldInfo)point.member).SetValue(target, value);
                }
            }
            // The order is base class first, then declaration order; StrangeIoC sorts
            // [PostConstruct] methods by a priority the attribute can carry, and this stub's
            // attribute has no such priority.
            foreach (MethodInfo method in GetPostConstructs(target.GetType()))
            {
                method.Invoke(target, null);
            }
            return target;
        }

        static List<InjectPoint> GetPoints(Type type)
        {
            lock (pointCache)
            {
                List<InjectPoint> points;
                if (pointCache.TryGetValue(type, out points))
                {
                    return points;
                }
                points = new List<InjectPoint>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (PropertyInfo p in t.GetProperties(Flags))
                    {
                        InjectAttribute attr = p.GetCustomAttribute<InjectAttribute>(false);
                        if (attr != null)
                        {
                            points.Add(new InjectPoint { member = p, type = p.PropertyType, name = attr.name });
                        }
                    }
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        InjectAttribute attr = f.GetCustomAttribute<InjectAttribute>(false);
                        if (attr != null)
                        {
                            points.Add(new InjectPoint { member = f, type = f.FieldType, name = attr.name });
                        }
                    }
                }
                pointCache[type] = points;
                return points;
            }
        }

        /// <summary>Base class methods first; an overridden method is called once.</summary>
        static List<MethodInfo> GetPostConstructs(Type type)
        {
            lock (postConstructCache)
            {
                List<MethodInfo> methods;
                if (postConstructCache.TryGetValue(type, out methods))
                {
                    return methods;
                }
                methods = new List<MethodInfo>();
                HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    List<MethodInfo> declared = new List<MethodInfo>();
                    foreach (MethodInfo m in t.GetMethods(Flags))
                    {
                        if (m.GetCustomAttribute<PostConstructAttribute>(false) != null && seen.Add(m.GetBaseDefinition()))
                        {
                            declared.Add(m);
                        }
                    }
                    methods.InsertRange(0, declared);
                }
                postConstructCache[type] = methods;
                return methods;
            }
        }
    }
}
