// Stand-in for MAUI's Application, Window, IPlatformApplication, DependencyService, Device, platform-specifics and handler mappers, on the console device.
using System.Reflection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using StandIn.Device;

namespace Microsoft.Maui
{
    public interface IApplication { }
    public interface IActivationState { }

    /// <summary>The platform's application (MainApplication on Android): its services and the MAUI Application.</summary>
    public interface IPlatformApplication
    {
        private static IPlatformApplication current;
        static IPlatformApplication Current { get => current; set => current = value; }
        IServiceProvider Services { get; }
        IApplication Application { get; }
    }
}

namespace Microsoft.Maui.Controls
{
    public partial class Application : IApplication
    {
        readonly List<Window> windows = new();
        Page mainPage;

        public IReadOnlyList<Window> Windows => windows.AsReadOnly();
        public AppTheme UserAppTheme { get; set; }
        public event EventHandler<Page> PageAppearing, PageDisappearing;

        /// <summary>The page of the first window (or the page the first window will show).</summary>
        public Page MainPage
        {
            get => windows.Count > 0 ? windows[0].Page : mainPage;
            set
            {
                mainPage = value;
                if (windows.Count > 0) windows[0].Page = value;
                OnPropertyChanged();
            }
        }

        protected virtual Window CreateWindow(IActivationState activationState)
        {
            if (mainPage == null) throw new NotImplementedException("Either set MainPage or override CreateWindow.");
            return new Window(mainPage);
        }

        /// <summary>What the platform does at start: make the window, show its page, then OnStart.</summary>
        public Window OpenWindow()
        {
            var w = CreateWindow(null);
            windows.Add(w);
            w.Parent = this;
            if (w.Page != null && mainPage == null) mainPage = w.Page;
            w.Created();
            // OnStart runs synchronously right after the window is marked created, before
            // OpenWindow returns.
            OnStart();
            return w;
        }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        internal void RaisePageAppearing(Page p) => PageAppearing?.Invoke(this, p);
        internal void RaisePageDisappearing(Page p) => PageDisappearing?.Invoke(this, p);

        public IPlatformElementConfiguration<T, Application> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, Application>(this);
    }

    /// <summary>A window: its page, the modal pages over it, and the Appearing/Disappearing of the pages that come into and out of view.</summary>
    public partial class Window : Element
    {
        public static readonly BindableProperty TitleProperty = BP.Make<Window, string>(nameof(Title));
        public static readonly BindableProperty PageProperty = BP.Make<Window, Page>(nameof(Page), changed: (b, o, n) =>
        {
            var w = (Window)b;
            if (o is Page op) w.RemoveLogicalChild(op);
            if (n is Page np) w.AddLogicalChild(np);
            w.UpdateVisible();
        });

        internal readonly List<Page> ModalPages = new();
        List<Page> shown = new();
        INavigation navigation;

        public Window() { }
        public Window(Page page) { Page = page; }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Page Page { get => (Page)GetValue(PageProperty); set => SetValue(PageProperty, value); }
        public INavigation Navigation => navigation ??= new PageNavigation(this);
        public bool IsCreated { get; private set; }

        public event EventHandler<ModalPushedEventArgs> ModalPushed;
        public event EventHandler<ModalPoppedEventArgs> ModalPopped;

        internal void Created() { IsCreated = true; UpdateVisible(); }

        /// <summary>
        /// No animation or platform navigation: the page joins the modal stack, and once the window
        /// is created Appearing fires before this returns.
        /// </summary>
        internal void PushModal(Page page)
        {
            ModalPages.Add(page);
            AddLogicalChild(page);
            ModalPushed?.Invoke(this, new ModalPushedEventArgs(page));
            UpdateVisible();
        }

        internal Page PopModal()
        {
            if (ModalPages.Count == 0) return null;
            var page = ModalPages[^1];
            ModalPages.RemoveAt(ModalPages.Count - 1);
            RemoveLogicalChild(page);
            ModalPopped?.Invoke(this, new ModalPoppedEventArgs(page));
            UpdateVisible();
            return page;
        }

        public static Window Of(Element element)
        {
            for (var e = element; e != null; e = e.Parent) if (e is Window w) return w;
            return null;
        }

        internal static void UpdateVisible(Element element) => Of(element)?.UpdateVisible();

        /// <summary>The pages in view, outermost first: the top modal page (or the window's page) and the pages its containers show.</summary>
        public IReadOnlyList<Page> VisiblePages
        {
            get
            {
                var list = new List<Page>();
                // Only NavigationPage and Shell are followed, so the child a tabbed or flyout page
                // is showing does not appear in the list.
                for (var p = ModalPages.Count > 0 ? ModalPages[^1] : Page; p != null;)
                {
                    list.Add(p);
                    p = p switch { NavigationPage np => np.CurrentPage, Shell s => s.CurrentPage, _ => null };
                }
                return list;
            }
        }

        /// <summary>The page a user sees.</summary>
        public Page CurrentPage => VisiblePages.LastOrDefault();

        void UpdateVisible()
        {
            if (!IsCreated) return;
            var now = VisiblePages.ToList();
            // Pages that left view get Disappearing innermost first; the new set is then laid out,
            // and pages that came into view get Appearing outermost first, all synchronously
            // within the change.
            foreach (var p in Enumerable.Reverse(shown)) if (!now.Contains(p)) { p.SendDisappearing(); (Parent as Application)?.RaisePageDisappearing(p); }
            var before = shown;
            shown = now;
            var d = DeviceDisplay.MainDisplayInfo;
            // A page never laid out (width below zero) is sized to the display in
            // device-independent units: a 1080 by 2400 pixel display at density 2.75 gives about
            // 392.7 by 872.7.
            foreach (var p in now) if (p.Width < 0) p.Layout(new Rect(0, 0, d.Width / d.Density, d.Height / d.Density));
            foreach (var p in now) if (!before.Contains(p)) { p.SendAppearing(); (Parent as Application)?.RaisePageAppearing(p); }
        }
    }

    public class ModalPushedEventArgs : EventArgs { public ModalPushedEventArgs(Page modal) { Modal = modal; } public Page Modal { get; } }
    public class ModalPoppedEventArgs : EventArgs { public ModalPoppedEventArgs(Page modal) { Modal = modal; } public Page Modal { get; } }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
        public Type Implementor { get; }
    }

    /// <summary>Registered implementations, one shared instance each (or a new one on request).</summary>
    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> types = new();
        static readonly Dictionary<Type, object> instances = new();
        static bool scanned;

        public static void Register<T, TImpl>() where T : class where TImpl : class, T { lock (types) { types[typeof(T)] = typeof(TImpl); instances.Remove(typeof(T)); } }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (types)
            {
                if (!types.TryGetValue(typeof(T), out var impl)) { Scan(); if (!types.TryGetValue(typeof(T), out impl)) return null; }
                if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl);
                if (!instances.TryGetValue(typeof(T), out var o)) instances[typeof(T)] = o = Activator.CreateInstance(impl);
                return (T)o;
            }
        }

        // Implementations named by [assembly: Dependency(typeof(X))] in the loaded assemblies.
        static void Scan()
        {
            if (scanned) return;
            scanned = true;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var d in a.GetCustomAttributes<DependencyAttribute>())
                    foreach (var i in d.Implementor.GetInterfaces().Append(d.Implementor))
                        types.TryAdd(i, d.Implementor);
        }
    }

    public static class Device
    {
        public const string Android = "Android";
        public const string iOS = "iOS";
        public const string WinUI = "WinUI";
        public const string MacCatalyst = "MacCatalyst";
        public static void BeginInvokeOnMainThread(Action action) => MainThread.BeginInvokeOnMainThread(action);
    }

    public interface IConfigPlatform { }
    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    internal sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element) { Element = element; }
        public TElement Element { get; }
    }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform { }
    public sealed class iOS : IConfigPlatform { }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific
{
    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }

    public static class Application
    {
        public static readonly BindableProperty WindowSoftInputModeAdjustProperty =
            BindableProperty.Create("WindowSoftInputModeAdjust", typeof(WindowSoftInputModeAdjust), typeof(Application), WindowSoftInputModeAdjust.Pan);
        public static WindowSoftInputModeAdjust GetWindowSoftInputModeAdjust(IPlatformElementConfiguration<PlatformConfiguration.Android, Controls.Application> config)
            => (WindowSoftInputModeAdjust)config.Element.GetValue(WindowSoftInputModeAdjustProperty);
        public static IPlatformElementConfiguration<PlatformConfiguration.Android, Controls.Application> UseWindowSoftInputModeAdjust(
            IPlatformElementConfiguration<PlatformConfiguration.Android, Controls.Application> config, WindowSoftInputModeAdjust value)
        {
            config.Element.SetValue(WindowSoftInputModeAdjustProperty, value);
            return config;
        }
    }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific
{
    public static class Cell
    {
        public static readonly BindableProperty DefaultBackgroundColorProperty = BindableProperty.CreateAttached("DefaultBackgroundColor", typeof(Color), typeof(Cell), null);
    }
}

namespace Microsoft.Maui.Handlers
{
    /// <summary>Platform mappings: kept, never run (there is no platform view).</summary>
    public class PropertyMapper<TView, THandler>
    {
        readonly Dictionary<string, Action<THandler, TView>> map = new();
        public void AppendToMapping(string key, Action<THandler, TView> method) => map[key] = method;
    }

    /// <summary>
    /// PlatformView is always null here, whereas a connected MAUI handler returns its native view.
    /// </summary>
    public class ViewHandler : IViewHandler { public object PlatformView => null; }
    public class EntryHandler : ViewHandler { public static PropertyMapper<Entry, EntryHandler> Mapper { get; } = new(); }
}

// Namespaces the files import.
namespace Microsoft.Maui.Controls.Compatibility { internal static class CompatibilityNamespace { } }
namespace Microsoft.Maui.Platform { internal static class PlatformNamespace { } }
