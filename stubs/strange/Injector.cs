// Stand-in for StrangeIoC's injection binder: binds a type to a value or to one instance made on first use,
// fills [Inject] properties (any attribute named Inject, by name where given) and calls [PostConstruct] methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder
    {
        private class Binding
        {
            public Type Type;
            public object Value;
        }

        private readonly Dictionary<(Type, object), Binding> _bindings = new Dictionary<(Type, object), Binding>();

        /// <summary>Where bound MonoBehaviour types are added; they are never made with new.</summary>
        public GameObject Host;

        public void Bind(Type key, Type impl = null, object name = null)
        {
            _bindings[(key, name)] = new Binding { Type = impl ?? key };
        }

        public void BindValue(Type key, object value, object name = null)
        {
            _bindings[(key, name)] = new Binding { Type = value == null ? key : value.GetType(), Value = value };
        }

        public void Unbind(Type key, object name = null)
        {
            _bindings.Remove((key, name));
        }

        public bool IsBound(Type key, object name = null)
        {
            return _bindings.ContainsKey((key, name));
        }

        public void Clear()
        {
            _bindings.Clear();
        }

        public object GetInstance(Type key, object name = null)
        {
            Binding binding;
            // An unbound key gives null here, and a name with no binding of its own falls back to
            // the unnamed binding of the same type; StrangeIoC's binder throws an
            // InjectionException when it finds no binding.
            if (!_bindings.TryGetValue((key, name), out binding))
            {
                if (name == null) return null;
                return GetInstance(key, null);
            }
            if (binding.Value is UnityEngine.Object unityObject && unityObject == null) binding.Value = null;
            if (binding.Value == null)
            {
                if (typeof(Component).IsAssignableFrom(binding.Type))
                {
                    GameObject host = Host != null ? Host : new GameObject(binding.Type.Name);
                    binding.Value = host.GetComponent(binding.Type) ?? host.AddComponent(binding.Type);
                }
                else
                {
                    binding.Value = Activator.CreateInstance(binding.Type, true);
                    Inject(binding.Value);
                }
            }
            return binding.Value;
        }

        public T GetInstance<T>(object name = null)
        {
            return (T)GetInstance(typeof(T), name);
        }

        /// <summary>Fills the [Inject] properties; onlyMissing fills those still empty and calls no [PostConstruct].</summary>
        public void Inject(object target, bool onlyMissing = false)
        {
            if (target == null) return;
            foreach (PropertyInfo property in AllProperties(target.GetType()))
            {
                Attribute inject = property.GetCustomAttributes(true).OfType<Attribute>()
                    .FirstOrDefault(a => a.GetType().Name == "Inject" || a.GetType().Name == "InjectAttribute");
                if (inject == null || !property.CanWrite) continue;
                if (onlyMissing && property.CanRead && property.GetValue(target) != null) continue;
                PropertyInfo nameProperty = inject.GetType().GetProperty("name");
                object name = nameProperty != null ? nameProperty.GetValue(inject) : null;
                object value = GetInstance(property.PropertyType, name);
                if (value == null)
                {
                    if (onlyMissing) continue;
                    Debug.LogWarning("Injector: nothing bound to " + property.PropertyType.Name + " for " + target.GetType().Name + "." + property.Name);
                    continue;
                }
                property.SetValue(target, value);
            }
            if (onlyMissing) return;
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.GetParameters().Length == 0 && m.GetCustomAttributes(true).Any(a => a.GetType().Name == "PostConstruct" || a.GetType().Name == "PostConstructAttribute")))
            {
                method.Invoke(target, null);
            }
        }

        private static IEnumerable<PropertyInfo> AllProperties(Type type)
        {
            var seen = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (seen.Add(p.Name)) yield return p;
                }
            }
        }
    }
}
