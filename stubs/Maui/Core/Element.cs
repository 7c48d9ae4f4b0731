// Stands in for Microsoft.Maui.Controls Element (the element tree, names, resources, dynamic resources), NameScope and the Application's resources.
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls
{
    public interface IResourcesProvider
    {
        bool IsResourcesCreated { get; }
        ResourceDictionary Resources { get; set; }
    }

    public partial class Element : BindableObject
    {
        Element _parent;
        readonly List<Element> _logicalChildren = new();
        internal NameScope NameScope;

        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);

        public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
        public string StyleId { get; set; }

        public event EventHandler<ElementEventArgs> ChildAdded;
        public event EventHandler<ElementEventArgs> ChildRemoved;
        public event EventHandler ParentChanged;

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value) return;
                OnPropertyChanging(nameof(Parent));
                _parent = value;
                if (value != null) SetInheritedBindingContext(this, value.BindingContext);
                OnParentSet();
                OnPropertyChanged(nameof(Parent));
                ParentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public IReadOnlyList<Element> LogicalChildren => new ReadOnlyCollection<Element>(_logicalChildren);

        public void AddLogicalChild(Element element) => InsertLogicalChild(_logicalChildren.Count, element);

        public void InsertLogicalChild(int index, Element element)
        {
            if (element == null || _logicalChildren.Contains(element)) return;
            _logicalChildren.Insert(Math.Min(index, _logicalChildren.Count), element);
            OnChildAdded(element);
        }

        public bool RemoveLogicalChild(Element element)
        {
            if (element == null || !_logicalChildren.Remove(element)) return false;
            // The removed child's old index is always given as 0; MAUI's Element passes the index
            // the child held in the logical children before it was removed.
            OnChildRemoved(element, 0);
            return true;
        }

        protected virtual void OnChildAdded(Element child)
        {
            child.Parent = this;
            ChildAdded?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            if (child.Parent == this) child.Parent = null;
            ChildRemoved?.Invoke(this, new ElementEventArgs(child));
        }

        protected virtual void OnParentSet()
        {
            ResolveDynamicResourcesBelow(this);
            if (this is not VisualElement ve) return;
            ve.ApplyImplicitStyle();
            var up = Parent;
            while (up != null && up is not VisualElement) up = up.Parent;
            if (up is VisualElement { IsLoaded: true } && !ve.IsLoaded) ve.SendLoaded(true);
        }

        protected override void OnBindingContextChanged()
        {
            var ctx = BindingContext;
            foreach (var c in _logicalChildren.ToList()) SetInheritedBindingContext(c, ctx);
            base.OnBindingContextChanged();
        }

        public object FindByName(string name)
        {
            for (var e = this; e != null; e = e._parent)
                if (e.NameScope != null) return e.NameScope.FindByName(name);
            return null;
        }

        // Elements that use dynamic resources, looked up again when they (or an ancestor) join a tree or the application's resources change.
        static readonly List<WeakReference<Element>> DynamicUsers = new();

        internal static void ResolveDynamicResourcesBelow(Element top)
        {
            List<Element> users;
            lock (DynamicUsers)
            {
                DynamicUsers.RemoveAll(w => !w.TryGetTarget(out _));
                users = DynamicUsers.Select(w => w.TryGetTarget(out var e) ? e : null).ToList();
            }
            foreach (var e in users)
                for (var up = e; up != null; up = up._parent)
                    if (top == null || up == top) { e.ResolveDynamicResources(); break; }
        }

        public void SetDynamicResource(BindableProperty property, string key)
        {
            if (!DynamicKeys().Any()) lock (DynamicUsers) DynamicUsers.Add(new WeakReference<Element>(this));
            SetDynamicKey(property, key);
            if (TryFindResource(key, out var v)) SetValueCore(property, v, Origin.Binding);
        }

        internal void ResolveDynamicResources()
        {
            foreach (var (p, key) in DynamicKeys())
                if (TryFindResource(key, out var v)) SetValueCore(p, v, Origin.Binding);
        }

        /// <summary>Looks a resource up this element, its parents, then the application.</summary>
        internal bool TryFindResource(string key, out object value)
        {
            for (var e = this; e != null; e = e._parent)
                if (e is IResourcesProvider { IsResourcesCreated: true } rp && rp.Resources.TryGetValue(key, out value)) return true;
            if (Application.Current is { } app && app.IsResourcesCreated && app.Resources.TryGetValue(key, out value)) return true;
            value = null;
            return false;
        }

        internal IEnumerable<Element> Descendants()
        {
            foreach (var c in _logicalChildren)
            {
                yield return c;
                foreach (var d in c.Descendants()) yield return d;
            }
        }
    }

    public class ElementEventArgs : EventArgs
    {
        public ElementEventArgs(Element element) => Element = element;
        public Element Element { get; }
    }

    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }
}

namespace Microsoft.Maui.Controls.Internals
{
    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> _names = new();
        public object FindByName(string name) => _names.TryGetValue(name, out var v) ? v : null;
        public void RegisterName(string name, object scopedElement)
        {
            if (_names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            _names[name] = scopedElement;
        }
    }
}

namespace Microsoft.Maui.Controls
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    /// <summary>The application's part that the resources need; the rest of Application is in the Controls stand-in.</summary>
    public partial class Application : Element, IResourcesProvider
    {
        ResourceDictionary _resources;
        public static Application Current { get; set; }
        public Application() { Current = this; }
        public bool IsResourcesCreated => _resources != null;
        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set { _resources = value; OnPropertyChanged(); ResolveDynamicResourcesBelow(null); }
        }
    }
}
