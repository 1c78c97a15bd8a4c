// Stand-in for the data-binding library (Gravity.DataBinding): sources and bindings. A source is an object
// registered under a name; a binding's path "Source.Property" names a property of a registered source and
// ties it to a property of its target: a change the source notifies is copied to the target, and
// UpdateSource copies the target's value back. A binding is live while it is in a data context (here the
// one context is the BindingManager itself); a source added later attaches the bindings waiting for it,
// a removed source no longer resolves and its bindings stop.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;

namespace Gravity.DataBinding
{
    public interface IBinding
    {
        void UpdateSource();
    }

    public interface IDataContext
    {
        void AddBinding(IBinding binding);
        void RemoveBinding(IBinding binding);
    }

    public class Binding : IBinding
    {
        internal readonly string sourceName;
        readonly string sourceProperty, targetProperty;
        readonly object target;
        object source;

        public Binding(string path, object target, string targetProperty)
        {
            int dot = path.IndexOf('.');
            sourceName = dot < 0 ? path : path.Substring(0, dot);
            sourceProperty = dot < 0 ? null : path.Substring(dot + 1);
            this.target = target;
            this.targetProperty = targetProperty;
        }

        internal void Attach(object newSource)
        {
            Detach();
            source = newSource;
            if (source is INotifyPropertyChanged n) n.PropertyChanged += OnSourceChanged;
            UpdateTarget();
        }

        internal void Detach()
        {
            if (source is INotifyPropertyChanged n) n.PropertyChanged -= OnSourceChanged;
            source = null;
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == sourceProperty) UpdateTarget();
        }

        void UpdateTarget() { if (source != null) Set(target, targetProperty, Get(source, sourceProperty)); }
        public void UpdateSource() { if (source != null) Set(source, sourceProperty, Get(target, targetProperty)); }

        static object Get(object o, string property) => property == null ? o : o.GetType().GetProperty(property)?.GetValue(o);

        static void Set(object o, string property, object value)
        {
            var p = o.GetType().GetProperty(property);
            if (p == null || !p.CanWrite) return;
            Type t = p.PropertyType;
            if (value != null && !t.IsInstanceOfType(value))
                value = t == typeof(string) ? value.ToString() : Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
            p.SetValue(o, value ?? (t.IsValueType ? Activator.CreateInstance(t) : null));
        }
    }

    public class BindingManager : IDataContext
    {
        public static BindingManager Instance { get; } = new BindingManager();

        readonly Dictionary<string, object> sources = new Dictionary<string, object>();
        readonly List<Binding> bindings = new List<Binding>();

        /// <summary>Registers a source under a name (a later one under the same name replaces it).</summary>
        public void AddSource(object source, string name)
        {
            sources[name] = source;
            foreach (var b in bindings.ToArray()) if (b.sourceName == name) b.Attach(source);
        }

        public void RemoveSource(object source)
        {
            foreach (var name in sources.Where(p => ReferenceEquals(p.Value, source)).Select(p => p.Key).ToArray())
            {
                sources.Remove(name);
                foreach (var b in bindings) if (b.sourceName == name) b.Detach();
            }
        }

        public object GetSource(string name) => sources.TryGetValue(name, out var s) ? s : null;

        public void AddBinding(IBinding binding)
        {
            if (!(binding is Binding b) || bindings.Contains(b)) return;
            bindings.Add(b);
            if (sources.TryGetValue(b.sourceName, out var s)) b.Attach(s);
        }

        public void RemoveBinding(IBinding binding)
        {
            if (binding is Binding b && bindings.Remove(b)) b.Detach();
        }
    }

    public static class BindingUtility
    {
        /// <summary>The data context a view part under this transform binds in: the BindingManager.</summary>
        public static IDataContext FindDataContext(Transform transform) => BindingManager.Instance;

        public static bool AddBinding(IBinding binding, Transform transform, out IDataContext dataContext)
        {
            dataContext = FindDataContext(transform);
            dataContext.AddBinding(binding);
            return true;
        }

        public static void RemoveBinding(IBinding binding, IDataContext dataContext) => dataContext?.RemoveBinding(binding);
    }
}
