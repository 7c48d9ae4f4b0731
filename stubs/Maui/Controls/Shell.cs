// Stand-in for MAUI Shell: items, tabs and contents (pages made from ContentTemplate), each tab's navigation stack, the flyout and its menu items.
using System.Collections;
using System.Reflection;

namespace Microsoft.Maui.Controls
{
    /// <summary>A list of shell elements that also takes what MAUI converts implicitly (a MenuItem, a ShellContent, a page).</summary>
    public class ShellElementCollection<T> : ElementCollection<T>, IList where T : Element
    {
        public ShellElementCollection(Element owner) : base(owner) { }
        int IList.Add(object value)
        {
            Add(Convert(value));
            return Count - 1;
        }

        static T Convert(object value)
        {
            if (value is T t) return t;
            foreach (var m in typeof(T).GetMethods(BindingFlags.Public | BindingFlags.Static))
                if (m.Name == "op_Implicit" && m.ReturnType == typeof(T) && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                    return (T)m.Invoke(null, new[] { value });
            throw new ArgumentException($"{value?.GetType().Name} can not be added to a list of {typeof(T).Name}");
        }
    }

    public partial class BaseShellItem : Element
    {
        public static readonly BindableProperty TitleProperty = BP.Make<BaseShellItem, string>(nameof(Title));
        public static readonly BindableProperty IconProperty = BP.Make<BaseShellItem, ImageSource>(nameof(Icon));
        public static readonly BindableProperty IsEnabledProperty = BP.Make<BaseShellItem, bool>(nameof(IsEnabled), true);
        public static readonly BindableProperty IsVisibleProperty = BP.Make<BaseShellItem, bool>(nameof(IsVisible), true);
        public static readonly BindableProperty FlyoutItemIsVisibleProperty = BP.Attached<BaseShellItem, bool>(nameof(FlyoutItemIsVisible), true);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool FlyoutItemIsVisible { get => (bool)GetValue(FlyoutItemIsVisibleProperty); set => SetValue(FlyoutItemIsVisibleProperty, value); }
        public string Route { get; set; }

        /// <summary>The name shown for the item: its title, else its icon's name.</summary>
        public virtual string ShownName => !string.IsNullOrEmpty(Title) ? Title : Icon?.ToString() is { } i ? Path.GetFileNameWithoutExtension(i) : Route ?? GetType().Name;
    }

    [ContentProperty(nameof(Content))]
    public partial class ShellContent : BaseShellItem
    {
        public static readonly BindableProperty ContentProperty = BP.Make<ShellContent, object>(nameof(Content), changed: ContentSlot.Changed);
        public static readonly BindableProperty ContentTemplateProperty = BP.Make<ShellContent, DataTemplate>(nameof(ContentTemplate));
        Page made;

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

        /// <summary>The page: Content if it is one, else made once from ContentTemplate.</summary>
        public Page Page
        {
            get
            {
                if (Content is Page p) return p;
                if (made == null && ContentTemplate != null)
                {
                    made = (Page)ContentTemplate.CreateContent();
                    AddLogicalChild(made);
                }
                return made;
            }
        }

        public override string ShownName => !string.IsNullOrEmpty(Title) || Icon != null ? base.ShownName : (Content as Page)?.Title ?? made?.Title ?? base.ShownName;

        public static implicit operator ShellContent(TemplatedPage page) => new ShellContent { Content = page };
    }

    [ContentProperty(nameof(Items))]
    public partial class ShellSection : BaseShellItem
    {
        ShellContent current;
        public ShellSection()
        {
            Items = new ShellElementCollection<ShellContent>(this);
            Stack = new NavStack(this, 0);
        }

        public IList<ShellContent> Items { get; }
        internal NavStack Stack { get; }
        public ShellContent CurrentItem
        {
            get => current ?? Items.FirstOrDefault();
            // Switching tabs here raises no Shell Navigated event and leaves the Shell's
            // CurrentState unchanged, unlike MAUI.
            set { current = value; OnPropertyChanged(); Window.UpdateVisible(this); }
        }

        /// <summary>The page shown: the top of the tab's stack, else its content's page.</summary>
        public Page CurrentPage => Stack.Top ?? CurrentItem?.Page;

        public override string ShownName => !string.IsNullOrEmpty(Title) || Icon != null ? base.ShownName : CurrentItem?.ShownName ?? base.ShownName;

        public static implicit operator ShellSection(ShellContent content) => new ShellSection { Items = { content } };
        public static implicit operator ShellSection(TemplatedPage page) => (ShellContent)page;
    }

    public partial class Tab : ShellSection { }

    [ContentProperty(nameof(Items))]
    public partial class ShellItem : BaseShellItem
    {
        ShellSection current;
        public ShellItem() { Items = new ShellElementCollection<ShellSection>(this); }

        public IList<ShellSection> Items { get; }
        public ShellSection CurrentItem
        {
            get => current ?? Items.FirstOrDefault(i => i.IsVisible);
            set { current = value; OnPropertyChanged(); Window.UpdateVisible(this); }
        }

        public static implicit operator ShellItem(ShellSection section) => new ShellItem { Items = { section } };
        public static implicit operator ShellItem(ShellContent content) => (ShellSection)content;
        public static implicit operator ShellItem(TemplatedPage page) => (ShellSection)(ShellContent)page;
        public static implicit operator ShellItem(MenuItem item) => item.Parent as MenuShellItem ?? new MenuShellItem(item);
    }

    public partial class FlyoutItem : ShellItem { }

    /// <summary>A MenuItem placed among the Shell's items: shown in the flyout, tapped like the item.</summary>
    public sealed partial class MenuShellItem : ShellItem
    {
        public MenuShellItem(MenuItem menuItem)
        {
            MenuItem = menuItem;
            AddLogicalChild(menuItem);
        }
        public MenuItem MenuItem { get; }
        public override string ShownName => MenuItem.Text ?? base.ShownName;
    }

    public class ShellNavigationState
    {
        public ShellNavigationState() { }
        public ShellNavigationState(string location) { Location = new Uri(location ?? "", UriKind.RelativeOrAbsolute); }
        public ShellNavigationState(Uri location) { Location = location; }
        public Uri Location { get; set; }
        public static implicit operator ShellNavigationState(string value) => new ShellNavigationState(value);
        public static implicit operator ShellNavigationState(Uri value) => new ShellNavigationState(value);
        public override string ToString() => Location?.OriginalString ?? "";
    }

    public class ShellNavigatedEventArgs : EventArgs
    {
        public ShellNavigatedEventArgs(ShellNavigationState previous, ShellNavigationState current) { Previous = previous; Current = current; }
        public ShellNavigationState Previous { get; }
        public ShellNavigationState Current { get; }
    }

    [ContentProperty(nameof(Items))]
    public partial class Shell : Page
    {
        public static readonly BindableProperty TitleViewProperty = BP.Attached<Shell, View>("TitleView", changed: (b, o, n) => { ((Element)b).RemoveLogicalChild(o as Element); ((Element)b).AddLogicalChild(n as Element); });
        public static readonly BindableProperty NavBarIsVisibleProperty = BP.Attached<Shell, bool>("NavBarIsVisible", true);
        public static readonly BindableProperty TabBarIsVisibleProperty = BP.Attached<Shell, bool>("TabBarIsVisible", true);
        public static new readonly BindableProperty BackgroundColorProperty = BP.Attached<Shell, Color>("BackgroundColor");
        public static readonly BindableProperty ForegroundColorProperty = BP.Attached<Shell, Color>("ForegroundColor");
        public static readonly BindableProperty TitleColorProperty = BP.Attached<Shell, Color>("TitleColor");
        public static readonly BindableProperty TabBarBackgroundColorProperty = BP.Attached<Shell, Color>("TabBarBackgroundColor");
        public static readonly BindableProperty TabBarTitleColorProperty = BP.Attached<Shell, Color>("TabBarTitleColor");
        public static readonly BindableProperty TabBarUnselectedColorProperty = BP.Attached<Shell, Color>("TabBarUnselectedColor");
        public static readonly BindableProperty FlyoutHeaderTemplateProperty = BP.Make<Shell, DataTemplate>(nameof(FlyoutHeaderTemplate));
        public static readonly BindableProperty ItemTemplateProperty = BP.Make<Shell, DataTemplate>(nameof(ItemTemplate));
        public static readonly BindableProperty MenuItemTemplateProperty = BP.Make<Shell, DataTemplate>(nameof(MenuItemTemplate));
        public static readonly BindableProperty FlyoutIsPresentedProperty = BP.Make<Shell, bool>(nameof(FlyoutIsPresented), false, BindingMode.TwoWay);

        ShellItem current;
        ShellNavigationState state = new ShellNavigationState("//");

        public Shell() { Items = new ShellElementCollection<ShellItem>(this); }

        public IList<ShellItem> Items { get; }
        public DataTemplate FlyoutHeaderTemplate { get => (DataTemplate)GetValue(FlyoutHeaderTemplateProperty); set => SetValue(FlyoutHeaderTemplateProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate MenuItemTemplate { get => (DataTemplate)GetValue(MenuItemTemplateProperty); set => SetValue(MenuItemTemplateProperty, value); }
        public bool FlyoutIsPresented { get => (bool)GetValue(FlyoutIsPresentedProperty); set => SetValue(FlyoutIsPresentedProperty, value); }
        public ShellNavigationState CurrentState => state;

        public ShellItem CurrentItem
        {
            get => current ?? Items.FirstOrDefault(i => i is not MenuShellItem && i.IsVisible);
            set
            {
                if (value is MenuShellItem m) { m.MenuItem.OnClicked(); return; }
                var old = CurrentState;
                current = value;
                // The location holds only the item's route, or its shown name when it has none,
                // while MAUI's CurrentState lists the routes of the item, section and content.
                state = new ShellNavigationState("//" + (value?.Route ?? value?.ShownName));
                OnPropertyChanged();
                Window.UpdateVisible(this);
                // Only Navigated is raised, after the change; MAUI also raises Navigating before
                // it, and a handler of that event can cancel the change.
                Navigated?.Invoke(this, new ShellNavigatedEventArgs(old, state));
            }
        }

        /// <summary>The page shown: the current tab's page.</summary>
        public Page CurrentPage => CurrentItem?.CurrentItem?.CurrentPage;

        /// <summary>What the flyout lists: the visible flyout items, then the menu items.</summary>
        public IEnumerable<ShellItem> FlyoutItems => Items.Where(i => i.IsVisible && i.FlyoutItemIsVisible);

        public event EventHandler<ShellNavigatedEventArgs> Navigated;

        public static View GetTitleView(BindableObject b) => (View)b.GetValue(TitleViewProperty);
        public static bool GetNavBarIsVisible(BindableObject b) => (bool)b.GetValue(NavBarIsVisibleProperty);
        public static bool GetTabBarIsVisible(BindableObject b) => (bool)b.GetValue(TabBarIsVisibleProperty);

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true) return true;
            var stack = CurrentItem?.CurrentItem?.Stack;
            if (stack == null || stack.Pages.Count == 0) return false;
            // Popping goes straight to the tab's stack, so no Navigated event follows and
            // CurrentState stays as it was, unlike back navigation in MAUI's Shell.
            stack.Pop();
            return true;
        }
    }
}
